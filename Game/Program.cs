/*
 * Starts a scene from the command line and then drives it from standard input. The level path from
 * the second argument is checked first, scenes are registered, and the chosen scene is built at
 * once. Each input line then goes to Run until quit is set or input ends. Run splits the line into
 * words and picks a case by the first word; a case whose guard fails drops through to the
 * unknown-command line. Show writes one object's state as a single line.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Starts the game: `dotnet run --project Game -- [SCENE [LEVEL]]` loads SCENE (by default "Lock") with the
/// level image LEVEL, then runs the commands read from standard input, one a line.
/// </summary>
public static class Program {
    public static void Main (string[] args) {
        // The level file is checked for every scene, including "Lock", which does not read it.
        if (args.Length > 1) Scenes.level = args[1];
        if (!File.Exists(Scenes.level)) {
            Console.WriteLine("no level image " + Scenes.level);
            return;
        }
        Scenes.Register();
        // No frame is running yet, so the scene is built before the first command is read.
        Application.LoadLevel(args.Length > 0 ? args[0] : "Lock");
        string line;
        while (!Application.hasQuit && (line = Console.ReadLine()) != null) Run(line);
    }

    /// <summary>Runs one command; a wrong one is answered with one line.</summary>
    public static void Run (string line) {
        // Removing empty entries means repeated spaces make no empty words, and a blank or
        // all-space line does nothing.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        // Everything after the command word, joined with single spaces; key names and the show
        // filter are read from it.
        var rest = string.Join(" ", words.Skip(1));
        switch (words[0]) {
        // A negative count runs no frames. The loop stops early if a frame quits. "frames x" or
        // extra words fail the guard and reach the unknown-command line.
        case "frames" when words.Length == 2 && int.TryParse(words[1], out var n):
            for (var i = 0; i < n && !Application.hasQuit; i++) Application.Frame();
            return;
        // Enum.TryParse also accepts numbers, so "press 999" parses; IsDefined then rejects any
        // value that names no key.
        case "press" when Enum.TryParse<KeyCode>(rest, out var key) && Enum.IsDefined(key):
            Input.held.Add(key);
            return;
        case "release" when Enum.TryParse<KeyCode>(rest, out var key) && Enum.IsDefined(key):
            Input.held.Remove(key);
            return;
        case "mouse" when words.Length == 3 && float.TryParse(words[1], out var x) && float.TryParse(words[2], out var y):
            Input.mousePosition = new Vector3(x, y);
            return;
        // The axis name is every word between the first and the last, so "axis Mouse X 0.5" sets
        // "Mouse X" to 0.5.
        case "axis" when words.Length > 2 && float.TryParse(words[^1], out var value):
            Input.axes[string.Join(" ", words[1..^1])] = value;
            return;
        case "send" when words.Length > 2:
            var target = GameObject.Find(words[1]);
            // The message argument is the words from the fourth on, and an empty string when there
            // are none.
            if (target) target.SendMessage(words[2], string.Join(" ", words.Skip(3)));
            else Console.WriteLine("no object " + words[1]);
            return;
        case "show" when words.Length > 1:
            // The filter is a substring of the name, so "show Map" lists "Map" and every "Map_..."
            // marker, one line each.
            var found = UnityEngine.Object.FindObjectsOfType(typeof(GameObject)).Cast<GameObject>().Where(go => go.name.Contains(rest)).ToArray();
            foreach (var go in found) Console.WriteLine(Show(go));
            if (found.Length == 0) Console.WriteLine("no object " + rest);
            return;
        }
        // This is also reached when a known command word fails its guard, as with "frames x" or
        // "press Nope".
        Console.WriteLine("unknown command: " + line.Trim());
    }

    /// <summary>
    /// Each optional part is added only when the object has that component, so the line's length
    /// depends on the object.
    /// </summary>
    static string Show (GameObject go) {
        var text = $"{go.name} layer={go.layer} pos={go.transform.position} scale={go.transform.localScale}";
        if (go.GetComponent<TextMesh>() is TextMesh mesh) text += $" text=\"{mesh.text}\" color={mesh.color}";
        if (go.renderer) text += " renderer=" + (go.renderer.enabled ? "shown" : "hidden");
        // The texture offset is read only when a renderer has a shared material; the menu test
        // reads it on "Background".
        if (go.renderer && go.renderer.sharedMaterial) text += " offset=" + go.renderer.sharedMaterial.GetTextureOffset("_MainTex");
        if (go.GetComponent<Animator>() is Animator anim) text += $" anim={anim.state} speed={anim.GetFloat("Speed")} layer1={anim.GetLayerWeight(1):F2}";
        return text;
    }
}
