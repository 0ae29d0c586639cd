/*
 * Scene-wide setup and start control for a level. Awake publishes the static instance and collects
 * every object tagged CollectedCubes. It then colors those cubes, the trail and, for some flags,
 * the obstacle cubes according to the inspector color flags. Start sets Play, so the first mouse
 * press starts the player and camera spline followers and hides the start UI. Play is then
 * cleared, so later presses do nothing. Other scripts reach this through GameManager.instance,
 * which is only set once Awake has run.
 */
using Dreamteck.Splines;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    [SerializeField]
    public List<GameObject> CollectingObjectsList = new List<GameObject>();
    public static GameManager instance;
    /// <summary>
    /// Target Y angle for the camera turn when the level is completed.
    /// </summary>
    public float camerarotateangle;

    #region change the colour of player and collectingcubes of each stage
    /// <summary>
    /// The flags are applied in the order red, blue, green, grey, violet, skyblue, orange, each
    /// overwriting the same color, so the last true flag wins. For example, with blue and orange
    /// both set the cubes end up orange, while the obstacles keep the Obstaclecolors[2] set by
    /// blue.
    /// </summary>
    public bool redcolor;
    public bool bluecolor;
    public bool greycolor;
    public bool greencolor;
    public bool violet;
    public bool skyblue;
    public bool orange;
    #endregion
    public SplineFollower player;
    public SplineFollower cameraa;
    public float playerhitbackdistance;
    public bool Play;
    public TrailRenderer trail;
    UIManager UI;
    public DangerCubes[] dangercubes;

    void Awake()
    {
        UI = FindObjectOfType<UIManager>();
        // Obstacles are gathered here so the color flags can tint them in the same pass.
        dangercubes = FindObjectsOfType<DangerCubes>();
        instance = this;
        GameObject[] objectsWithTag = GameObject.FindGameObjectsWithTag("CollectedCubes");
        CollectingObjectsList.AddRange(objectsWithTag);

        #region colors

        if (redcolor)
        {
            for (int i = 0; i < CollectingObjectsList.Count; i++)
            {
                // Setting the color through .material gives each renderer its own material
                // instance, so each cube is tinted on its own.
                CollectingObjectsList[i].GetComponent<MeshRenderer>().material.SetColor("_BaseColor", Color.red);
                // The trail color is set inside the loop. It ends the same after every pass, but
                // if no cubes are tagged, the trail keeps its original color.
                trail.materials[0].color = Color.red;

            }
        }
        if (bluecolor)
        {
            for (int i = 0; i < CollectingObjectsList.Count; i++)
            {
                CollectingObjectsList[i].GetComponent<MeshRenderer>().material.SetColor("_BaseColor", Color.blue);
                trail.materials[0].color = Color.blue;
            }
            for (int i = 0; i <dangercubes.Length; i++)
            {
                // Blue, violet and skyblue use Obstaclecolors[2] and green uses [3]; red, grey and
                // orange leave the obstacles untouched.
                dangercubes[i].GetComponent<MeshRenderer>().material.SetColor("_BaseColor", UI.Obstaclecolors[2]);
            }
        }
        if (greencolor)
        {
            for (int i = 0; i < CollectingObjectsList.Count; i++)
            {
                CollectingObjectsList[i].GetComponent<MeshRenderer>().material.SetColor("_BaseColor", Color.green);
                trail.materials[0].color = Color.green;
            }
            for (int i = 0; i < dangercubes.Length; i++)
            {
                dangercubes[i].GetComponent<MeshRenderer>().material.SetColor("_BaseColor", UI.Obstaclecolors[3]);
            }
        }
        if (greycolor)
        {
            for (int i = 0; i < CollectingObjectsList.Count; i++)
            {
                CollectingObjectsList[i].GetComponent<MeshRenderer>().material.SetColor("_BaseColor", Color.grey);
                trail.materials[0].color = Color.grey;
            }
        }
        if (violet)
        {
            for (int i = 0; i < CollectingObjectsList.Count; i++)
            {
                // Violet, skyblue and orange take UIManager's colors at indices 0, 1 and 2, so
                // that array needs at least three entries when those flags are used.
                CollectingObjectsList[i].GetComponent<MeshRenderer>().material.SetColor("_BaseColor", UI.colors[0]);
                trail.materials[0].color = UI.colors[0];

            }
            for (int i = 0; i < dangercubes.Length; i++)
            {
                dangercubes[i].GetComponent<MeshRenderer>().material.SetColor("_BaseColor", UI.Obstaclecolors[2]);
            }
        }
        if (skyblue)
        {
            for (int i = 0; i < CollectingObjectsList.Count; i++)
            {
                CollectingObjectsList[i].GetComponent<MeshRenderer>().material.SetColor("_BaseColor", UI.colors[1]);
                trail.materials[0].color = UI.colors[1];
            }
            for (int i = 0; i < dangercubes.Length; i++)
            {
                dangercubes[i].GetComponent<MeshRenderer>().material.SetColor("_BaseColor", UI.Obstaclecolors[2]);
            }
        }
        if (orange)
        {
            for (int i = 0; i < CollectingObjectsList.Count; i++)
            {
                CollectingObjectsList[i].GetComponent<MeshRenderer>().material.SetColor("_BaseColor", UI.colors[2]);
                trail.materials[0].color = UI.colors[2];
            }
        }
        #endregion
    }
    private void Start()
    {
        Play = true;
    }
    private void Update()
    {
        // GetMouseButtonDown is true only on the frame of the press, and Play limits the start to
        // a single press.
        if(Input.GetMouseButtonDown(0)&&Play)
        {
            //to move the player and camera forward
            player.autoFollow = true;
            cameraa.autoFollow = true;
            UIManager.instance.taptoplay.SetActive(false);
            UIManager.instance.Privacypolicy.SetActive(false);

            Play=false;
        }

    }

}
