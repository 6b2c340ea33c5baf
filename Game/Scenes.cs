/*
 * Builds the game's scenes from code. Register fills layer names from index 8 and maps each scene
 * name to its build method. Make, Text, Button, Sound and Zombie create the pieces. Menu and Main
 * then wire the components to each other through their fields. Objects flagged prefab serve as
 * templates for the maze builder and the spawner. Awake is only sent after the build method
 * returns, so every field set here is in place by then.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The game's three scenes, as the editor would have saved them: each creates its objects, adds the
/// project's components and sets their fields. Art and sounds are blank placeholders named after their role.
/// </summary>
public static class Scenes {
    /// <summary>The level image that "Main" builds its maze from.</summary>
    public static string level = Path.Combine(AppContext.BaseDirectory, "Level.png");

    /// <summary>
    /// May run more than once: Program calls it and so does every test load. The indexer replaces
    /// the same entries each time.
    /// </summary>
    public static void Register () {
        string[] layers = { "Pickable", "SimpleObject", "Katamari", "ZombieSmall", "ZombieMiddle", "ZombieBig", "ZombieSpawner" };
        // Copied from index 8, so "Pickable" is layer 8 and "ZombieSpawner" is layer 14. The
        // NameToLayer calls below depend on this having run first.
        layers.CopyTo(LayerMask.names, 8);
        Application.scenes["Lock"] = () => new GameObject("Lock").AddComponent<Lock>();
        Application.scenes["Menu"] = MenuScene;
        Application.scenes["Main"] = MainScene;
    }

    /// <summary>
    /// The parent is set before the local position, so the position is relative to the parent; with
    /// no parent it is a world position.
    /// </summary>
    static GameObject Make (string name, Vector3 position, Transform parent = null, bool prefab = false) {
        var go = new GameObject(name) { prefab = prefab };
        go.transform.parent = parent;
        go.transform.localPosition = position;
        return go;
    }

    static TextMesh Text (string name, Vector3 position, string text, bool shown = true, Transform parent = null) {
        var go = Make(name, position, parent);
        // The renderer's enabled flag decides whether the text shows; HUD hints start hidden and
        // are turned on later.
        go.AddComponent<Renderer>().enabled = shown;
        var mesh = go.AddComponent<TextMesh>();
        mesh.text = text;
        return mesh;
    }

    /// <summary>
    /// A clip that holds only a name; the tests match printed "sound: " lines against these names.
    /// </summary>
    static AudioClip Sound (string name) => new AudioClip { name = name };

    /// <summary>A text button: a 200 x 50 box with its text as a child.</summary>
    static Kata_Button Button (string name, Vector3 position, Camera camera) {
        // The collider is centred on the position. The child text is named after the button plus
        // "_Text" and sits at no offset from it.
        var go = Make(name, position);
        go.AddComponent<BoxCollider2D>().size = new Vector2(200, 50);
        Text(name + "_Text", Vector3.zero, name, true, go.transform);
        var button = go.AddComponent<Kata_Button>();
        // The camera the button is seen through: the menu camera here, the HUD camera for Restart.
        button.m_Camera = camera;
        // The tests check that a hovered button's text takes this colour.
        button.m_selectColor = new Color(1, 0.8f, 0);
        return button;
    }

    /// <summary>The menu: one pixel is one world unit, the screen's centre at (0, 0).</summary>
    static void MenuScene () {
        var camera = Make("Main Camera", new Vector3(0, 0, -10)).AddComponent<Camera>();
        // With the size at half the screen height, one pixel is one unit. The tests' "mouse 400
        // 250" lands on Start at (0, -50), which puts the screen centre at pixel (400, 300).
        camera.orthographicSize = Screen.height / 2;

        // Shows "Guest" until a sign-in replaces the text.
        Text("KAPI", new Vector3(300, 270), "Guest").gameObject.AddComponent<KAPI>();

        // GameTests expects this object to survive the load of "Main". Load keeps a root object
        // only when it is marked kept.
        var juke = new GameObject("JukeBox");
        var music = juke.AddComponent<AudioSource>();
        music.clip = Sound("Music");
        music.playOnAwake = true;
        juke.AddComponent<JukeBox>();

        var uchan = Make("UChan", new Vector3(-250, -100));
        uchan.AddComponent<Animator>();
        var face = uchan.AddComponent<FaceUpdate>();
        // The order of these clips sets which face each entry plays.
        face.animations = new[] { new AnimationClip { name = "Smile" }, new AnimationClip { name = "Angry" }, new AnimationClip { name = "Wink" } };
        face.delayWeight = 0.1f;

        var start = Button("Start", new Vector3(0, -50), camera);
        start.gameObject.AddComponent<MenuScroller>();
        // Only Quit starts with a negative timer; Start keeps its default.
        Button("Quit", new Vector3(0, -150), camera).gameObject.AddComponent<MenuScroller>().m_Timer = -0.25f;

        var intro = new GameObject("Kata_Intro");
        intro.AddComponent<AudioSource>().clip = Sound("Intro");
        var kata = intro.AddComponent<Kata_Intro>();
        kata.m_UChan = uchan;
        kata.m_StartClip = Sound("Start");
        kata.m_StartB = start;
        // The loading text starts hidden.
        kata.m_Loading = Text("Loading", Vector3.zero, "Loading...", false);

        Text("Title", new Vector3(0, 200), "Roll and Grow").gameObject.AddComponent<MovingText>();

        // Placed at z 10, behind the menu. It gets a named shared material so that its texture
        // offset can be read and moved.
        var background = Make("Background", new Vector3(0, 0, 10));
        background.AddComponent<Renderer>().sharedMaterial = new Material { name = "Background" };
        var scroller = background.AddComponent<Scroller>();
        scroller.scrollSpeed = 0.1f;
        scroller.MainoffsetX = 1;
    }

    /// <summary>
    /// The game: tiles of 10 units; the HUD is in front of its own camera at (0, 1000, -10), where, as in
    /// the menu, one pixel is one world unit.
    /// </summary>
    static void MainScene () {
        // The camera is pitched 20 degrees down and follows the ball at distance 20.
        var cameraObject = Make("Main Camera", new Vector3(0, 60, 0));
        cameraObject.transform.rotation = Quaternion.Euler(20, 0, 0);
        cameraObject.AddComponent<Camera>().backgroundColor = new Color(0.2f, 0.2f, 0.25f);
        var follow = cameraObject.AddComponent<Kata_Camera>();
        follow.distance = 20;
        var decoy = Make("Decoy", Vector3.zero, cameraObject.transform);
        // The child's -20 pitch undoes the parent's, so the decoy keeps the camera's yaw but stays
        // level, as long as the camera only pitches by 20 and yaws.
        decoy.transform.localRotation = Quaternion.Euler(-20, 0, 0);

        // Set 1000 units above the maze, so HUD objects near y 1000 never mix with the world.
        // Restart at (0, 1000) is the HUD screen's centre, pixel (400, 300).
        var hud = Make("HUD Camera", new Vector3(0, 1000, -10)).AddComponent<Camera>();
        hud.orthographicSize = Screen.height / 2;
        var restart = Button("Restart", new Vector3(0, 1000), hud);

        new GameObject("Kata_Game").AddComponent<Kata_Game>();

        var uchan = Make("UChan", new Vector3(0, 47.5f, 0));
        uchan.AddComponent<Animator>();
        uchan.AddComponent<AudioSource>();
        var prince = uchan.AddComponent<Kata_UChan>();
        prince.m_DieClip = new[] { Sound("Die1"), Sound("Die2") };
        prince.m_WinClip = Sound("Win");
        prince.m_RestartButton = restart;
        prince.m_Camera = follow;
        // This view sits 8 units in front of UChan and is turned 180 degrees to face back at it.
        // The win test expects the camera to end within 1 unit of it.
        prince.m_WinTransition = Make("WinView", new Vector3(0, 3, 8), uchan.transform);
        prince.m_WinTransition.transform.localRotation = Quaternion.Euler(10, 180, 0);

        var ball = Make("Ball", new Vector3(0, 51.179410f, 0));
        // The name lookups here and below rely on Register having filled the layer names.
        ball.layer = LayerMask.NameToLayer("Katamari");
        // The radius starts at 1; one collected pickable brings it to 1.5 in the tests.
        ball.AddComponent<SphereCollider>().radius = 1;
        ball.AddComponent<Rigidbody>().drag = 2;
        ball.AddComponent<Renderer>();
        Make("Ball_Audio", Vector3.zero, ball.transform).AddComponent<AudioSource>().clip = Sound("Collect");
        var sphere = Make("Sphere", Vector3.zero, ball.transform);
        sphere.AddComponent<Renderer>();
        var control = ball.AddComponent<Kata_Control>();
        control.m_MySweetPrince = prince;
        control.m_Camera = follow;
        control.m_Decoy = decoy;
        control.m_Sphere = sphere;
        control.m_Speed = 30;
        control.m_Explosion = new GameObject("Explosion").AddComponent<ParticleSystem>();
        control.m_CollectSOund = Sound("Collect");
        control.m_DieSOund = Sound("Explode");
        // The follow camera and the control share this target, and both also hold the camera
        // reference.
        follow.target = ball.transform;

        var map = new GameObject("Kata_Map").AddComponent<Kata_Map>();
        // Every map sprite shares one 8 x 8 bound, so the minimap's markers are all the same size.
        var tile = new Bounds(Vector3.zero, new Vector3(8, 8));
        map.m_WallSprite = new Sprite { name = "Wall", bounds = tile };
        map.m_EmptySprite = new Sprite { name = "Empty", bounds = tile };
        map.m_PlayerSprite = new Sprite { name = "Player", bounds = tile };
        map.m_ZombieSprite = new Sprite { name = "Zombie", bounds = tile };
        map.m_CollectibleSprite = new Sprite { name = "Collectible", bounds = tile };
        map.m_ExitSprite = new Sprite { name = "Exit", bounds = tile };
        // 280 units right of and 180 above the HUD centre.
        map.m_MapStart = Make("Map", new Vector3(280, 1180));
        map.m_PercentageText = Text("Percentage", new Vector3(-300, 1270), "Level : 0%");
        map.m_TimeText = Text("Time", new Vector3(0, 1270), "0:00");
        // The three hints start hidden; the tests see all three, and the exit marker, shown once
        // nothing is left to collect.
        map.m_SmallRoll = Text("SmallRoll", new Vector3(-300, 1230), "Roll over the small zombies!", false);
        map.m_BigRoll = Text("BigRoll", new Vector3(-300, 1200), "Roll over the middle zombies!", false);
        map.m_Exit = Text("Exit", new Vector3(0, 1100), "Everything is collected: go to the exit!", false);
        map.m_uChan = uchan;

        var wall = Make("Wall", Vector3.zero, null, true);
        // A cube of 10 units, one maze tile.
        wall.AddComponent<BoxCollider>().size = new Vector3(10, 10, 10);
        wall.AddComponent<Renderer>();
        var pickable = Make("Pickable", Vector3.zero, null, true);
        pickable.layer = LayerMask.NameToLayer("Pickable");
        pickable.AddComponent<Rigidbody>();
        pickable.AddComponent<BoxCollider>().size = new Vector3(4, 10, 4);
        pickable.AddComponent<Renderer>();
        var spawner = Make("ZombieSpawner", Vector3.zero, null, true);
        spawner.layer = LayerMask.NameToLayer("ZombieSpawner");
        spawner.AddComponent<BoxCollider>().size = new Vector3(10, 30, 10);
        var spawns = spawner.AddComponent<Kata_ZombieSpawner>();
        // Prefab order small, middle, big is the order RuleTests uses to index layer names by
        // ZombieType. The caps {2, 4, 6} follow the same order; the tests see two small zombies at
        // most at level 0.
        spawns.m_ZombiePrefab = new[] { Zombie("ZombieSmall"), Zombie("ZombieMiddle"), Zombie("ZombieBig") };
        spawns.m_SpawnCap = new[] { 2, 4, 6 };

        var builder = new GameObject("LabyrintheBuilder").AddComponent<LabyrintheBuilder>();
        builder.m_Map = map;
        // The builder's m_Uchan field is given the ball, not UChan.
        builder.m_Uchan = ball;
        // 2 x 2 is only the starting size; LoadImage then reads the level file's bytes into the
        // texture.
        builder.m_LevelMap = new Texture2D(2, 2);
        builder.m_LevelMap.LoadImage(File.ReadAllBytes(level));
        builder.m_WallModel = wall;
        builder.m_TeleportModel = Make("TeleportModel", Vector3.zero, null, true);
        builder.m_TeleportModel.AddComponent<Renderer>();
        builder.m_ZombieSpawner = spawner;
        builder.m_PickableModel = new[] { pickable };
    }

    static GameObject Zombie (string layer) {
        // The prefab is named after its layer, and the tests find zombies by that layer.
        var zombie = Make(layer, Vector3.zero, null, true);
        zombie.layer = LayerMask.NameToLayer(layer);
        zombie.AddComponent<Animator>();
        zombie.AddComponent<Rigidbody>();
        zombie.AddComponent<BoxCollider>().size = new Vector3(3, 10, 3);
        zombie.AddComponent<Renderer>();
        zombie.AddComponent<Kata_Zombie>();
        return zombie;
    }
}
