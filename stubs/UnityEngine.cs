// Stand-in for the UnityEngine game engine, which can't be had here: the members that the game's
// scripts call, and the engine's own part (the scene, its frames, box contacts, PlayerPrefs).
// Nothing is rendered, and the physics has no gravity, forces or rotation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

/// <summary>
/// The host's side: loads an empty scene, taps the screen and runs frames.
/// </summary>
public static class Engine
{
    internal static readonly List<GameObject> objects = new();
    internal static readonly List<MonoBehaviour> fresh = new();
    static readonly List<(float due, Action action)> timers = new();
    static HashSet<(BoxCollider, BoxCollider)> touching = new();
    static bool tapped;

    public static void Load()
    {
        objects.ToList().ForEach(g => g.Remove());
        fresh.Clear();
        timers.Clear();
        touching.Clear();
        tapped = false;
    }

    public static void Tap() => tapped = true;

    public static void Frame(float step)
    {
        Time.deltaTime = step;
        Time.time += step;
        Input.down = tapped;
        tapped = false;
        var born = fresh.ToList();
        fresh.Clear();
        // Awake and Start reach a new script only at the next Frame, even on a hidden object.
        // Unity instead calls Awake inside AddComponent on an active object, and not at all while
        // the object is inactive.
        born.ForEach(m => Send(m, "Awake"));
        born.ForEach(m => Send(m, "Start"));
        Live<MonoBehaviour>().Where(m => m.enabled).ToList().ForEach(m => Send(m, "Update"));
        var boxes = Live<BoxCollider>();
        var now = new HashSet<(BoxCollider, BoxCollider)>();
        // Each pair of shown boxes gets OnTriggerEnter or OnCollisionEnter on both sides, once,
        // when they begin to overlap. Unlike Unity, no Rigidbody is needed.
        for (int i = 0; i < boxes.Count; i++)
            for (int j = i + 1; j < boxes.Count; j++)
                if (boxes[i].Overlaps(boxes[j]) && now.Add((boxes[i], boxes[j])) && !touching.Contains((boxes[i], boxes[j])))
                {
                    Enter(boxes[i], boxes[j]);
                    Enter(boxes[j], boxes[i]);
                }
        touching = now;
        var due = timers.Where(t => t.due <= Time.time).ToList();
        timers.RemoveAll(t => t.due <= Time.time);
        due.ForEach(t => t.action());
    }

    internal static List<T> Live<T>() => objects.Where(g => g.activeSelf).SelectMany(g => g.components).OfType<T>().ToList();

    internal static void At(float delay, Action action) => timers.Add((Time.time + delay, action));

    internal static void Run(IEnumerator routine)
    {
        // Any yield other than WaitForSeconds resumes when timers next run. If the coroutine was
        // started during Update or Start, that is later in the same frame, whereas Unity waits for
        // the next frame.
        if (routine.MoveNext())
            At((routine.Current as WaitForSeconds)?.seconds ?? 0, () => Run(routine));
    }

    static void Enter(BoxCollider self, BoxCollider other)
    {
        foreach (var m in self.gameObject.components.OfType<MonoBehaviour>().ToList())
            if (self.isTrigger || other.isTrigger)
                Send(m, "OnTriggerEnter", other);
            else
                Send(m, "OnCollisionEnter", new Collision { gameObject = other.gameObject });
    }

    static void Send(MonoBehaviour m, string message, params object[] args) =>
        m.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(m, args);
}

public class Object
{
    public string name;
    internal bool destroyed;

    public static implicit operator bool(Object o) => o != null && !o.destroyed;

    public static T FindObjectOfType<T>() where T : Object => Engine.Live<T>().FirstOrDefault();

    public static T[] FindObjectsOfType<T>() where T : Object => Engine.Live<T>().ToArray();

    public static void Destroy(Object obj, float t) => Engine.At(t, obj.Remove);

    internal virtual void Remove() => destroyed = true;
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public readonly Transform transform;
    internal readonly List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.objects.Add(this);
    }

    public bool activeSelf { get; private set; } = true;

    public T AddComponent<T>() where T : Component, new()
    {
        var c = new T { gameObject = this };
        components.Add(c);
        if (c is MonoBehaviour m)
            Engine.fresh.Add(m);
        return c;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public void SetActive(bool value)
    {
        if (value != activeSelf)
            Debug.Log(name + (value ? " shown" : " hidden"));
        activeSelf = value;
    }

    /// <summary>
    /// A tag that no shown object has gives null here, whereas Unity throws for a tag not defined
    /// in the project.
    /// </summary>
    public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

    public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(g => g.activeSelf && g.tag == tag).ToArray();

    internal override void Remove()
    {
        base.Remove();
        components.ForEach(c => c.destroyed = true);
        transform.parent = null;
        Engine.objects.Remove(this);
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    public void StartCoroutine(IEnumerator routine) => Engine.Run(routine);
}

public class Transform : Component
{
    Transform parentTransform;
    readonly List<Transform> children = new();
    public Vector3 localPosition;
    public Vector3 eulerAngles;

    public int childCount => children.Count;

    public Transform GetChild(int index) => children[index];

    public Vector3 position
    {
        // Only the parent's position is added; the parent's rotation and scale, which Unity
        // applies, play no part.
        get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
        set => localPosition = parentTransform == null ? value : value - parentTransform.position;
    }

    public Transform parent
    {
        get => parentTransform;
        set
        {
            var world = position;
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
            position = world;
        }
    }
}

public record struct Vector3(float x, float y, float z)
{
    public static Vector3 up => new Vector3(0, 1, 0);
    /// <summary>
    /// Any axis other than 0 or 1 gives z, whereas Unity throws for an index outside 0 to 2.
    /// </summary>
    public float this[int axis] => axis == 0 ? x : axis == 1 ? y : z;
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + -b;
    public static Vector3 operator -(Vector3 a) => a * -1;
    public static Vector3 operator *(Vector3 a, float k) => new Vector3(a.x * k, a.y * k, a.z * k);

    public static float Distance(Vector3 a, Vector3 b)
    {
        var d = a - b;
        return MathF.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
    }
}

public record struct Color(float r, float g, float b)
{
    public static Color red => new Color(1, 0, 0);
    public static Color green => new Color(0, 1, 0);
    public static Color blue => new Color(0, 0, 1);
    public static Color grey => new Color(0.5f, 0.5f, 0.5f);
}

public class Material
{
    readonly Dictionary<string, Color> colors = new();

    public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }

    public void SetColor(string property, Color value) => colors[property] = value;

    public Color GetColor(string property) => colors.GetValueOrDefault(property);
}

public class MeshRenderer : Component
{
    public Material material = new Material();
}

public class TrailRenderer : Component
{
    public Material[] materials = { new Material() };
}

public class Animator : Component
{
    public void SetTrigger(string trigger) => Debug.Log($"{gameObject.name} animation {trigger}");
}

public class ParticleSystem : Component
{
    public void Play() => Debug.Log(gameObject.name + " played");
}

public class AudioClip : Object { }

public class AudioSource : Component
{
    public void PlayOneShot(AudioClip clip) => Debug.Log("sound " + clip.name);
}

[Flags]
public enum RigidbodyConstraints
{
    FreezePositionX = 2,
    FreezePositionY = 4,
    FreezePositionZ = 8,
    FreezeRotationX = 16,
    FreezeRotationY = 32,
    FreezeRotationZ = 64,
    FreezePosition = FreezePositionX | FreezePositionY | FreezePositionZ,
}

public class Rigidbody : Component
{
    public RigidbodyConstraints constraints;
}

public class Collider : Component
{
    public bool isTrigger;
}

public class BoxCollider : Collider
{
    public Vector3 size = new Vector3(1, 1, 1);
    internal Vector3 min => transform.position - size * 0.5f;
    internal Vector3 max => transform.position + size * 0.5f;

    internal bool Overlaps(BoxCollider o) => Enumerable.Range(0, 3).All(a => min[a] < o.max[a] && o.min[a] < max[a]);
}

public class Collision
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
}

public struct RaycastHit
{
    public Vector3 point;
}

public static class Physics
{
    /// <summary>Hits the nearest box along the ray, leaving out any box that the origin is inside.</summary>
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
    {
        hit = default;
        float best = maxDistance;
        bool found = false;
        foreach (var box in Engine.Live<BoxCollider>())
        {
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int a = 0; a < 3; a++)
            {
                if (direction[a] == 0)
                {
                    if (origin[a] < box.min[a] || origin[a] > box.max[a])
                        far = -1;
                    continue;
                }
                float t1 = (box.min[a] - origin[a]) / direction[a], t2 = (box.max[a] - origin[a]) / direction[a];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            if (near >= 0 && near <= far && near <= best)
            {
                best = near;
                found = true;
                hit.point = origin + direction * near;
            }
        }
        return found;
    }
}

public class WaitForSeconds
{
    internal readonly float seconds;

    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public class SerializeField : Attribute { }

public static class Mathf
{
    public static float Abs(float f) => Math.Abs(f);
}

public static class Time
{
    public static float time { get; internal set; }
    public static float deltaTime { get; internal set; }
}

public static class Input
{
    internal static bool down;

    public static bool GetMouseButtonDown(int button) => button == 0 && down;
}

/// <summary>Kept in a file beside the program, so that the values last from one run to the next.</summary>
public static class PlayerPrefs
{
    static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
    static readonly Dictionary<string, int> values = File.Exists(file)
        ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
        : new();

    public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out var v) ? v : defaultValue;

    public static void SetInt(string key, int value)
    {
        values[key] = value;
        // The whole file is rewritten on every SetInt, whereas Unity writes its prefs out on Save
        // or on quitting.
        File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
    }
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine($"{Time.time:0.00}s {message}");
}
