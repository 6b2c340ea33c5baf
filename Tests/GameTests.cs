/*
 * Plays each feature end to end through the program's commands. Each test loads a fresh scene with
 * Play. It then drives the scene with input and frame commands and checks the printed lines and
 * object state. A frame is 1/60 second at a time scale of 1, so "frames 60" is one second of game
 * time. Input, time and objects are static and shared, which is why Play resets them on every
 * load.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One test for each thing the game does, through the scenes as the program runs them.</summary>
public class GameTests {
    [Fact]
    public void SiteLockRedirectsThePageAndTheMenuNeverLoads () {
        // The page address is a local file, so the lock redirects through ExternalEval and the
        // menu is never built.
        var output = Play.Load("Lock") + Play.Run("frames 10");
        Assert.Contains("ExternalEval: document.location='http://www.google.com';", output);
        Assert.DoesNotContain("scene loaded: Menu", output);
        Assert.Null(Play.Find("KAPI"));
    }

    [Fact]
    public void PortalSignInShowsTheNameAndSubmitsTheTime () {
        Assert.Contains("kongregateUnitySupport.initAPI('KAPI', 'OnKongregateAPILoaded')", Play.Load("Menu"));
        // Plays the page's reply to the sign-in, as id, name and token split by "|".
        Play.Run("send KAPI OnKongregateAPILoaded 7|alice|t0k");
        Assert.Equal("alice", Play.Find("KAPI").GetComponent<TextMesh>().text);
        Assert.Contains("ExternalCall: kongregate.stats.submit(Time, 205)", Play.Capture(() => KAPI.Instance.SubmitScore(205)));
    }

    [Fact]
    public void MenuPlaysSlidesLightsUpAndStartLoadsMain () {
        Play.Load("Menu");
        var start = Play.Find("Start").transform;
        // Start slides in from x -400. It is at 0 after 32 frames, and the intro sound plays
        // between frames 21 and 32.
        Assert.Equal(-400, start.position.x);
        Assert.DoesNotContain("sound: Intro", Play.Run("frames 20"));
        Assert.Contains("sound: Intro", Play.Run("frames 12"));
        Assert.Equal(0, start.position.x);
        Assert.True(Play.Find("Title").transform.localScale.x > 1.1f);
        Assert.True(Play.Find("Background").renderer.sharedMaterial.GetTextureOffset("_MainTex").x > 0);
        // Pixel (400, 250) is 50 below the screen centre, the middle of Start.
        Play.Run("mouse 400 250", "frames 1");
        Assert.Equal(new Color(1, 0.8f, 0), Play.Find("Start_Text").GetComponent<TextMesh>().color);
        // Press and release fall in separate frames so that the button sees a full click.
        var click = Play.Run("press Mouse0", "frames 1", "release Mouse0", "frames 1");
        Assert.Contains("animation: UChan JUMP01", click);
        Assert.Contains("sound: Start", click);
        // "Main" loads between 111 and 125 frames after the click.
        Assert.DoesNotContain("scene loaded: Main", Play.Run("frames 110"));
        Assert.Contains("scene loaded: Main", Play.Run("frames 15"));
        Assert.NotNull(Play.Find("JukeBox"));
    }

    [Fact]
    public void MenuQuitQuits () {
        Play.Load("Menu");
        // After 60 frames Quit has arrived at y -150, which is pixel (400, 150).
        Assert.Contains("Quit", Play.Run("frames 60", "mouse 400 150", "press Mouse0", "frames 1", "release Mouse0", "frames 5"));
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void MazeIsBuiltFromTheLevelImage () {
        Play.Load("Main");
        // Level.png holds 20 collectibles and 222 wall tiles.
        Assert.Equal(20, Kata_Game.totalPickable);
        Assert.Equal(20, Play.Layer("Pickable").Length);
        Assert.Equal(222, LabyrintheBuilder.Array.Sum(row => row.Count(tile => tile == (int)LabyrintheBuilder.MapDefinition.WALL)));
        Assert.Equal(new Vector3(5, 51.17941f, -85), Play.Ball.position);
        Assert.Equal(new Vector3(5, 61.47504f, 95), Play.Layer("ZombieSpawner").Single().transform.position);
        var teleport = (Kata_Teleport)UnityEngine.Object.FindObjectsOfType(typeof(Kata_Teleport)).Single();
        Assert.Equal(new Vector3(85, 47.23093f, 95), teleport.m_Gate.transform.position);
    }

    [Fact]
    public void UpArrowRollsTheBallWhichCollectsAndGrows () {
        Play.Load("Main");
        var uchan = Play.Find("UChan").GetComponent<Animator>();
        // The first frame runs Start before the key is held.
        var output = Play.Run("frames 1", "press UpArrow", "frames 100");
        Assert.True(Play.Ball.position.z > -75);
        Assert.Equal(1, uchan.GetFloat("Speed"));
        Assert.Contains("sound: Collect", output);
        Assert.Equal("Level : 5%", Play.Find("Percentage").GetComponent<TextMesh>().text);
        // One pickup grows the radius from 1 to 1.5 and the camera distance from 20 to 20.01. It
        // also parents the pickup to the ball on the SimpleObject layer.
        Assert.Equal(1.5f, Play.Ball.GetComponent<SphereCollider>().radius);
        Assert.Equal(20.01f, Play.Find("Main Camera").GetComponent<Kata_Camera>().GetDistance());
        Assert.Equal(Play.Ball, Play.Layer("SimpleObject").Single().transform.parent);
        Assert.Contains("animation: UChan Wait", Play.Run("release UpArrow", "frames 1"));
        Assert.Equal(0, uchan.GetFloat("Speed"));
    }

    [Fact]
    public void SpawnerMakesZombiesEveryThreeSecondsUpToItsCapAndTheyWalk () {
        Play.Load("Main");
        // The ball is moved far away so that no zombie reaches it while the spawner is timed.
        Play.Ball.position = new Vector3(1000, 0, 1000);
        Play.Run("frames 1");
        var first = Play.Layer("ZombieSmall").Single();
        var spawned = first.transform.position;
        // After 176 frames (2.93 s) there is one zombie, after 186 (3.1 s) there are two, and the
        // cap of 2 holds for 600 more frames.
        Play.Run("frames 175");
        Assert.Single(Play.Layer("ZombieSmall"));
        Play.Run("frames 10");
        Assert.Equal(2, Play.Layer("ZombieSmall").Length);
        Play.Run("frames 600");
        Assert.Equal(2, Play.Layer("ZombieSmall").Length);
        Assert.True(Play.Distance(spawned, first.transform.position) > 5);
    }

    [Fact]
    public void ZombieAtLevelZeroKillsTheBall () {
        Play.Load("Main");
        Play.Run("frames 1");
        // The zombie level is 0 after a load, so touching even a small zombie ends the game.
        var output = Play.Move(Play.Layer("ZombieSmall").Single().transform.position) + Play.Run("frames 30");
        Assert.Contains("animation: UChan DIE", output);
        Assert.Contains("particles: Explosion", output);
        Assert.Contains("sound: Explode", output);
        Assert.Equal(0, Play.Ball.localScale.x);
        // Restart stays hidden until about 100 frames later, when time has also stopped.
        Assert.False(Play.Find("Restart"));
        Play.Run("frames 100");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Play.Find("Restart"));
    }

    [Fact]
    public void AllCollectedThenTheExitWinsAndSubmitsTheTime () {
        Play.Load("Menu");
        // Menu loads first, as in play. The level is switched before "Main" is built, so MainScene
        // reads Small.png.
        Scenes.level = Scenes.level.Replace("Level.png", "Small.png");
        var output = Play.Capture(() => Application.LoadLevel("Main"));
        foreach (var pickable in Play.Layer("Pickable")) output += Play.Move(pickable.transform.position);
        // The exit is the spawner's tile. The run takes well under a second, so the submitted time
        // is 0.
        output += Play.Move(Play.Layer("ZombieSpawner").Single().transform.position) + Play.Run("frames 40");
        Assert.Contains("ExternalCall: kongregate.stats.submit(Time, 0)", output);
        Assert.Contains("sound: Win", output);
        Assert.Contains("animation: UChan WIN", output);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Play.Find("Restart"));
        Assert.True(Play.Distance(Play.Find("WinView").transform.position, Play.Find("Main Camera").transform.position) < 1);
    }

    [Fact]
    public void RestartClearsTheGameOverAndReloadsMain () {
        Play.Load("Main");
        Play.Run("frames 1");
        Play.Move(Play.Layer("ZombieSmall").Single().transform.position);
        // Restart shows within 130 frames and is clicked at the HUD's centre pixel.
        var output = Play.Run("frames 130", "mouse 400 300", "press Mouse0", "frames 1", "release Mouse0", "frames 1");
        Assert.Contains("scene loaded: Main", output);
        Assert.False(Kata_Game.GameOver);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(new Vector3(5, 51.17941f, -85), Play.Ball.position);
    }

    [Fact]
    public void TeleportMovesTheBallToItsGate () {
        Play.Load("Main");
        var teleport = (Kata_Teleport)UnityEngine.Object.FindObjectsOfType(typeof(Kata_Teleport)).Single();
        Play.Move(teleport.transform.position);
        Assert.Equal(teleport.m_Gate.transform.position, Play.Ball.position);
    }

    [Fact]
    public void MinimapMarksAndTurnsAndTheHudShowsLevelHintsExitAndTime () {
        Play.Load("Main");
        Play.Run("frames 1");
        // The player's marker starts at (-4, -68) inside the minimap.
        Assert.Equal(new Vector3(-4, -68), Play.Find("Map_Player").transform.localPosition);
        Play.Move(Play.Layer("Pickable").First().transform.position);
        // One pickup of 20 leaves 19 collectible markers.
        Assert.Equal(19, UnityEngine.Object.FindObjectsOfType(typeof(GameObject)).Count(g => g.name == "Map_Collectible"));
        Play.Run("axis Mouse X 0.5", "frames 2", "axis Mouse X 0", "frames 60");
        Assert.Equal(Play.Find("UChan").transform.eulerAngles.y, Play.Find("Map").transform.eulerAngles.z, 0.1f);
        Assert.Equal("Level : 5%", Play.Find("Percentage").GetComponent<TextMesh>().text);
        // 63 frames make just over one second, shown as "0:01".
        Assert.Equal("0:01", Play.Find("Time").GetComponent<TextMesh>().text);
        Assert.False(Play.Find("SmallRoll").renderer.enabled);
        // Forcing the count to 0 shows the hints and the exit marker without collecting anything.
        Kata_Game.PickableToCollect = 0;
        Play.Run("frames 2");
        Assert.True(Play.Find("SmallRoll").renderer.enabled && Play.Find("BigRoll").renderer.enabled && Play.Find("Exit").renderer.enabled);
        Assert.True(Play.Find("Map_Exit").renderer.enabled);
    }

    [Fact]
    public void CameraOrbitsWithMouseXAndTheFogFadesIn () {
        Play.Load("Main");
        Play.Run("frames 1");
        Assert.True(RenderSettings.fog && RenderSettings.fogDensity > 0.15f);
        var camera = Play.Find("Main Camera").transform;
        Play.Run("axis Mouse X 0.5", "frames 1", "axis Mouse X 0", "frames 40");
        // One frame of Mouse X at 0.5 turns the camera to 24 degrees of yaw. Its horizontal
        // distance stays 20 × cos 20° ≈ 18.79.
        Assert.Equal(24, camera.eulerAngles.y, 0.01f);
        var offset = camera.position - Play.Ball.position;
        Assert.Equal(20 * MathF.Cos(20 * Mathf.Deg2Rad), MathF.Sqrt(offset.x * offset.x + offset.z * offset.z), 0.01f);
        Assert.Equal(0.012f, RenderSettings.fogDensity, 0.0001f);
    }

    [Fact]
    public void FaceButtonCrossFadesAndTheMouseHoldsTheFaceLayer () {
        Play.Load("Menu");
        var anim = Play.Find("UChan").GetComponent<Animator>();
        // Pixel (50, 570) is near the top left. Holding the button there keeps the face layer at
        // weight 1; releasing plays Angry, and the weight then fades.
        Play.Run("mouse 50 570", "press Mouse0", "frames 1");
        Assert.Equal(1, anim.GetLayerWeight(1));
        Assert.Contains("animation: UChan Angry", Play.Run("release Mouse0", "frames 1"));
        Play.Run("frames 10");
        Assert.InRange(anim.GetLayerWeight(1), 0.05f, 0.9f);
    }
}
