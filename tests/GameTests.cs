/*
 * Each test loads a layout through Level, drives Engine frames and taps itself, and checks the
 * scene and the console log. Every Load clears the scene, but PlayerPrefs persists in its file
 * across tests and runs. Tests that count ads therefore set their keys first.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// One test a job. The engine's scene is static, so the tests stay in one class, run one by one.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Freezes every position and rotation. Tests compare a cube's constraints with this, or with
    /// FreezePositionY cleared from it.
    /// </summary>
    const RigidbodyConstraints Frozen = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotationX
        | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
    readonly StringWriter log = new();

    /// <summary>
    /// Debug.Log in the stub writes to the console, so this captures the game's log. xUnit makes a
    /// new instance, and so a new writer, for each test.
    /// </summary>
    public GameTests() => Console.SetOut(log);

    /// <summary>
    /// Stops right after the tap, so the next frame is the first to see it.
    /// </summary>
    static void Start(string layout, params string[] flags)
    {
        Level.Load(layout, flags);
        Engine.Frame(Level.Step);
        Engine.Tap();
    }

    static void Play(string layout)
    {
        Level.Load(layout);
        Level.Play();
    }

    static void RunTo(float z)
    {
        // Runs at most 1000 frames, 20 seconds of game time, and stops as soon as the stack
        // reaches z.
        for (int i = 0; i < 1000 && Level.Stack.position.z < z; i++)
            Engine.Frame(Level.Step);
    }

    /// <summary>
    /// Counts "ad shown" in the whole log of this test, including earlier Play calls; a log without
    /// it splits into one piece, giving 0.
    /// </summary>
    int Ads() => log.ToString().Split("ad shown").Length - 1;

    static Color Colour(Component c) => c.GetComponent<MeshRenderer>().material.GetColor("_BaseColor");

    [Fact]
    public void FirstTapStartsTheRunAndLaterTapsChangeNothing()
    {
        Start("..");
        var ui = UIManager.instance;
        var game = GameManager.instance;
        Assert.True(ui.taptoplay.activeSelf && ui.Privacypolicy.activeSelf);
        Engine.Frame(Level.Step);
        Assert.False(ui.taptoplay.activeSelf || ui.Privacypolicy.activeSelf);
        Assert.True(game.player.autoFollow && game.cameraa.autoFollow);
        // Turns following off by hand, so a second tap that restarted the run would show up.
        game.player.autoFollow = false;
        Engine.Tap();
        Engine.Frame(Level.Step);
        Assert.False(game.player.autoFollow);
    }

    [Fact]
    public void StageFlagsRecolourCubesTrailAndObstacles()
    {
        Start(".1", "greencolor", "bluecolor");
        Assert.Equal(Color.green, Colour(Level.Stack.GetChild(0)));
        Assert.Equal(Color.green, GameManager.instance.trail.materials[0].color);
        Assert.Equal(UIManager.instance.Obstaclecolors[3], Colour(GameManager.instance.dangercubes[0]));
        Start(".1", "orange", "redcolor");
        Assert.Equal(UIManager.instance.colors[2], Colour(Level.Stack.GetChild(0)));
        Assert.Equal(default, Colour(GameManager.instance.dangercubes[0]));
    }

    [Fact]
    public void ReachedCubeJoinsTheStackOnTop()
    {
        Start("..c");
        RunTo(2);
        Engine.Frame(Level.Step);
        Assert.Equal(2, Level.Stack.childCount);
        Assert.Equal(new Vector3(0, 0.053f, 0), Level.Stack.GetChild(1).localPosition);
        Assert.Contains("Character animation Jump", log.ToString());
        Level.Run(0.9f);
        Assert.True(UIManager.instance.Particle.activeSelf);
        Level.Run(0.2f);
        Assert.False(UIManager.instance.Particle.activeSelf);
    }

    [Fact]
    public void StackCubeHighAboveTheGroundHasItsYFree()
    {
        Start(".c._");
        RunTo(3);
        Assert.Equal(Frozen & ~RigidbodyConstraints.FreezePositionY, Level.Stack.GetChild(0).GetComponent<Rigidbody>().constraints);
        Assert.Equal(Frozen, Level.Stack.GetChild(1).GetComponent<Rigidbody>().constraints);
    }

    [Fact]
    public void ObstaclesKnockCubesOutAndTheLastFailsTheLevel()
    {
        PlayerPrefs.SetInt("LFAds", 0);
        // Places a cube at z 2, and obstacles one and two cubes high at z 5 and 8.
        Start("..c..1..2");
        RunTo(3);
        var first = Level.Stack.GetChild(0);
        RunTo(6);
        Assert.Null(first.parent);
        Assert.Equal(Frozen & ~RigidbodyConstraints.FreezePositionY, first.GetComponent<Rigidbody>().constraints);
        Assert.False(UIManager.instance.LF.activeSelf);
        first.position = Level.Stack.GetChild(0).position;
        Level.Play();
        Assert.True(UIManager.instance.LF.activeSelf);
        Assert.False(GameManager.instance.player.autoFollow || GameManager.instance.cameraa.autoFollow);
        // Counting the fail from the Play above, the test expects no ad on the second fail, one on
        // the third, and the counter back at 0.
        Play("..1");
        Assert.Equal(0, Ads());
        Play("..1");
        Assert.Equal(1, Ads());
        Assert.Equal(0, PlayerPrefs.GetInt("LFAds", 0));
    }

    [Fact]
    public void FinishStepsTakeCubesOneByOneAndTheLastCompletesTheLevel()
    {
        PlayerPrefs.SetInt("LCAds", 0);
        PlayerPrefs.SetInt("LFAds", 1);
        // Places a cube at z 2, and finish steps one and two cubes high at z 5 and 6.
        Start("..c..ff");
        RunTo(5.5f);
        Assert.Equal(1, Level.Stack.childCount);
        Assert.False(UIManager.instance.LC.activeSelf);
        Level.Play();
        Assert.True(UIManager.instance.LC.activeSelf);
        Assert.Equal(90, GameObject.FindGameObjectWithTag("Cameraparent").transform.eulerAngles.y);
        Play("..f");
        Assert.Equal(0, Ads());
        Play("..f");
        Assert.Equal(1, Ads());
        Assert.Equal(1, PlayerPrefs.GetInt("LFAds", 0));
    }
}
