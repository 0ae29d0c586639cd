/*
 * Builds a level from a layout string through the stub engine, then drives it by frames of Step
 * seconds. Load must come first. It clears the engine and creates the player with one cube already
 * stacked, along with the camera, GameManager, UI and sound objects. It then lays one floor per
 * slot, with cubes, obstacles or finish steps on it. Play then watches the Player's z against end.
 */
using Dreamteck.Splines;
using UnityEngine;

/// <summary>
/// Builds one level as its scene would hold it, with one layout character a slot along the track,
/// and runs it the way a player plays it.
/// </summary>
public static class Level
{
    public const float Step = 0.02f;
    const float Cube = 0.05f;
    /// <summary>
    /// Length of the last loaded layout. Slots sit at z 0 to Length - 1, so a z equal to this is
    /// past the last slot.
    /// </summary>
    static float end;

    public static void Load(string layout, params string[] flags)
    {
        Engine.Load();
        end = layout.Length;
        var player = Make("Player", "Player");
        var follower = player.AddComponent<SplineFollower>();
        follower.followSpeed = 2;
        var trail = player.AddComponent<TrailRenderer>();
        var p = player.AddComponent<Player>();
        p.character = Make("Character");
        p.charanim = p.character.AddComponent<Animator>();
        AddCube(player.transform, 0);
        var camera = Make("Camera", "Cameraparent").AddComponent<SplineFollower>();
        camera.followSpeed = 2;

        var game = Make("GameManager").AddComponent<GameManager>();
        game.player = follower;
        game.cameraa = camera;
        game.trail = trail;
        game.camerarotateangle = 90;
        // Each flag must name a public bool field of GameManager, which reflection sets to true. A
        // name with no such field makes GetField give null, and SetValue then throws.
        foreach (var flag in flags)
            typeof(GameManager).GetField(flag).SetValue(game, true);

        var ui = Make("UI").AddComponent<UIManager>();
        ui.LF = Make("LF", shown: false);
        ui.LC = Make("LC", shown: false);
        ui.Particle = Make("Particle", shown: false);
        ui.taptoplay = Make("taptoplay");
        ui.Privacypolicy = Make("Privacypolicy");
        ui.LCEffect1 = Make("LCEffect1").AddComponent<ParticleSystem>();
        ui.LCEffect2 = Make("LCEffect2").AddComponent<ParticleSystem>();
        ui.colors = new[] { new Color(0.5f, 0, 1), new Color(0.5f, 0.8f, 1), new Color(1, 0.5f, 0) };
        ui.Obstaclecolors = new[] { Color.red, Color.grey, new Color(1, 1, 0), new Color(1, 0, 1) };

        var audio = Make("Audio").AddComponent<AudioManager>();
        audio.source = audio.gameObject.AddComponent<AudioSource>();
        audio.rotation = new AudioClip { name = "rotation" };
        audio.levelFail = new AudioClip { name = "level fail" };
        audio.levelComplete = new AudioClip { name = "level complete" };
        Make("Ads").AddComponent<AdManager>();

        var loose = Make("Cubes").transform;
        // Counts the finish slots so far, so each 'f' stands one cube taller than the one before:
        // "ff" gives heights 1 and 2.
        int steps = 0;
        for (int z = 0; z < layout.Length; z++)
        {
            char slot = layout[z];
            // Every slot gets a 1-unit floor whose top, at -0.525 + 0.5 = -0.025, is level with
            // the bottom of a cube centred at y 0. Overlaps compares strictly, so floor and cubes
            // register no contact. A '_' drops the floor 2 units, leaving a pit, and any other
            // character, such as '.', gets floor only.
            AddBox(Make("Floor"), new Vector3(0, (slot == '_' ? -2.5f : -0.5f) - Cube / 2, z), new Vector3(1, 1, 1));
            if (slot == 'c')
                AddCube(loose, z);
            else if (slot >= '1' && slot <= '9')
                AddBlock(Make("Obstacle").AddComponent<DangerCubes>().gameObject, slot - '0', z);
            else if (slot == 'f')
                AddBlock(Make("Finish").AddComponent<FinalStages>().gameObject, ++steps, z).isTrigger = true;
        }
    }

    public static Transform Stack => Object.FindObjectOfType<Player>().transform;

    /// <summary>
    /// Runs a frame, taps once, then runs until the level has failed or is complete or the player
    /// has passed the last slot, then 2 seconds more.
    /// </summary>
    public static void Play()
    {
        Engine.Frame(Step);
        // Only the next Frame reads the tap. That frame hands it to Input for its Updates and then
        // clears it.
        Engine.Tap();
        while (!UIManager.instance.LF.activeSelf && !UIManager.instance.LC.activeSelf && Stack.position.z < end)
            Engine.Frame(Step);
        Run(2);
    }

    public static void Run(float seconds)
    {
        for (float t = 0; t < seconds; t += Step)
            Engine.Frame(Step);
    }

    static GameObject Make(string name, string tag = "Untagged", bool shown = true)
    {
        var g = new GameObject(name) { tag = tag };
        g.SetActive(shown);
        return g;
    }

    static void AddCube(Transform parent, float z)
    {
        var cube = Make("Cube", "CollectedCubes");
        cube.AddComponent<Collectingcubes>();
        cube.AddComponent<Rigidbody>();
        cube.AddComponent<MeshRenderer>();
        // The parent is set before the position, because the position setter subtracts the
        // parent's position. That way z ends up as world z whatever the parent is.
        cube.transform.parent = parent;
        AddBox(cube, new Vector3(0, 0, z), new Vector3(Cube, Cube, Cube));
    }

    /// <summary>An obstacle or finish step, height cubes high from the floor up.</summary>
    static BoxCollider AddBlock(GameObject block, int height, float z)
    {
        block.AddComponent<MeshRenderer>();
        // Centre and size put the block's bottom at -Cube / 2, level with a cube's bottom. For
        // example, height 3 gives centre 0.05 and size 0.15, spanning -0.025 to 0.125.
        return AddBox(block, new Vector3(0, (height - 1) * Cube / 2, z), new Vector3(1, height * Cube, Cube));
    }

    static BoxCollider AddBox(GameObject g, Vector3 position, Vector3 size)
    {
        g.transform.position = position;
        var box = g.AddComponent<BoxCollider>();
        box.size = size;
        return box;
    }
}
