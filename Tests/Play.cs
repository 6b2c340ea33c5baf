/*
 * Runs the game's scenes for the tests. Load destroys every object and resets input, time scale,
 * the quit flag and the level path. It then registers the scenes again and returns what the scene
 * load printed. Run, Move and Capture route commands through Program.Run with the console
 * redirected, so each returns the printed text. Parallel tests are off because the console and
 * engine state are shared statics.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads one of Game/'s scenes afresh and runs the program's commands on it, returning what they print.</summary>
static class Play {
    public static string Load (string scene, string level = "Level.png") {
        // Everything goes, including objects a load would keep, so no test sees another's objects.
        foreach (GameObject go in UnityEngine.Object.FindObjectsOfType(typeof(GameObject))) UnityEngine.Object.Destroy(go);
        Input.ResetInputAxes();
        Time.timeScale = 1;
        Application.hasQuit = false;
        Scenes.level = Path.Combine(AppContext.BaseDirectory, level);
        Scenes.Register();
        return Capture(() => Application.LoadLevel(scene));
    }

    public static string Run (params string[] commands) => Capture(() => Array.ForEach(commands, Program.Run));

    public static string Capture (Action action) {
        var old = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try {
            action();
        } finally {
            // Restored in finally so that a throwing action does not leave later output captured.
            Console.SetOut(old);
        }
        return output.ToString();
    }

    public static GameObject Find (string name) => GameObject.Find(name);
    public static Transform Ball => Find("Ball").transform;

    public static GameObject[] Layer (string layer) =>
        UnityEngine.Object.FindObjectsOfType(typeof(GameObject)).Cast<GameObject>().Where(g => g.layer == LayerMask.NameToLayer(layer)).ToArray();

    /// <summary>Puts the ball at the position and runs a frame.</summary>
    public static string Move (Vector3 position) {
        // The ball is placed directly; the next frame's physics step then finds what it touches.
        Ball.position = position;
        return Run("frames 1");
    }

    public static float Distance (Vector3 a, Vector3 b) => MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
}
