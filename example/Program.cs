// The host's part: builds the levels as the scene files would, wired the same way, then runs
// frames of the stand-in engine on typed input, one line a step (see README).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Begin registers the level builders and loads the menu; Step turns one typed line into input and
/// runs frames; both return Show's one-line report.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Console.WriteLine(Begin());
        for (string line; (line = Console.ReadLine()) != null;)
            Console.WriteLine(Step(line));
    }

    public static string Begin()
    {
        Application.levels["MainMenu"] = MainMenuLevel;
        Application.levels["Game"] = GameLevel;
        Application.levels["Credits"] = () => Make("Credits").AddComponent<Credits>();
        // Clears keys left held by an earlier run, so the menu's first frame sees none.
        Input.held.Clear();
        // LoadLevel only queues the name. The Frame call removes the objects not kept and builds
        // the menu at the end of that frame, so the menu's behaviours first Awake on the next
        // frame.
        Application.LoadLevel("MainMenu");
        Application.Frame();
        return Show();
    }

    // [count] then names held (Space, Mouse0, X, Y), Axis=value, Object.Component.field=value,
    // Object.Message or Object.Message=value.
    public static string Step(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).ToList();
        int frames = 1;
        // A leading number is the frame count, so "30 Horizontal=1" runs 30 frames. A line without
        // one runs a single frame, and 0 sets the input but runs no frame.
        if (words.Count > 0 && int.TryParse(words[0], out var count)) { frames = count; words.RemoveAt(0); }
        // Input lasts only for this line's frames. A key named on two lines in a row still counts
        // as one hold, since GetButtonDown compares with the keys of the frame before.
        Input.held.Clear();
        Input.axes.Clear();
        foreach (var word in words)
        {
            var kv = word.Split('=');
            var path = kv[0].Split('.');
            // No '=' gives null. A number is parsed with the invariant culture into a boxed float,
            // so "cHealth=0.5" gives 0.5f; anything else stays a string.
            object value = kv.Length < 2 ? null : float.TryParse(kv[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : kv[1];
            // Three parts set a public field by reflection, so a float field needs a numeric
            // value. Two parts send a message to the named object at once, passing the value only
            // to a method that takes a parameter. A single name with a value sets an axis, and a
            // single name alone is held. All of these take effect before the frames run.
            if (path.Length == 3)
            {
                var c = GameObject.Find(path[0]).GetComponent(path[1]);
                c.GetType().GetField(path[2]).SetValue(c, value);
            }
            else if (path.Length == 2) GameObject.Find(path[0]).SendMessage(path[1], value);
            else if (value != null) Input.axes[kv[0]] = (float)value;
            else Input.held.Add(word);
        }
        for (int i = 0; i < frames; i++)
            Application.Frame();
        return Show();
    }

    /// <summary>
    /// The engine's colliders treat position as the box centre and localScale as its size, so width
    /// and height here size the collision boxes.
    /// </summary>
    static GameObject Make(string name, float x = 0, float y = 0, float width = 1, float height = 1, GameObject parent = null)
    {
        var g = new GameObject(name);
        g.transform.position = new Vector3(x, y, 0);
        g.transform.localScale = new Vector3(width, height, 1);
        g.transform.parent = parent?.transform;
        return g;
    }

    static void MainMenuLevel()
    {
        var sound = Make("SoundManager");
        sound.AddComponent<AudioSource>().Play(); // the song plays on awake
        var manager = sound.AddComponent<SoundManager>();
        // Gives each AudioClip field of SoundManager a clip named after the field, so the reported
        // sounds read as field names and volumes.
        foreach (var clip in typeof(SoundManager).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
            clip.SetValue(manager, new AudioClip { name = clip.Name });
        var menu = Make("MainMenu").AddComponent<MainMenu>();
        menu.targetLevel = "Game";
        var button = Make("Button", 0, -2);
        button.AddComponent<Renderer>();
        menu.button = button.AddComponent<tk2dTextMesh>();
    }

    static void GameLevel()
    {
        var scene = Make("GameScene").AddComponent<GameScene>();
        var players = Make("Players");
        scene.player1 = Player("Player1", 0, 0, players);
        scene.player2 = Player("Player2", -6, 1, players);
        // Worked fit: the Ground box spans y -1.5 to -0.5, so Player1 at y 0 with height 1 stands
        // on it. The Platform's top is 0.5, just under Player2 at y 1.
        Make("Ground", 0, -1, 40, 1).AddComponent<Collider>();
        Make("Platform", -6, 0, 3, 1).AddComponent<Collider>();
        // The ladder trigger spans x 2.5 to 3.5 and y -0.5 to 3.5, and a character controller
        // overlapping it gets OnTriggerStay each frame.
        var ladder = Make("Ladder", 3, 1.5f, 1, 4);
        ladder.tag = "Ladder";
        ladder.AddComponent<Collider>().isTrigger = true;
    }

    static HealthHandler Player(string name, float x, float y, GameObject parent)
    {
        var player = Make(name, x, y, 1, 1, parent);
        player.AddComponent<CharacterController>();
        player.AddComponent<tk2dSprite>();
        player.AddComponent<tk2dSpriteAnimator>();
        player.AddComponent<PlayerMovement>();
        // The camera rig is a separate root object, not a child of the player; it sits at z -10
        // and follows the player through lookTarget.
        var cam = Make(name + "Camera").AddComponent<CameraMain>();
        cam.transform.position = new Vector3(0, 0, -10);
        cam.lookTarget = player.transform;
        cam.Main = Make("Main", parent: cam.gameObject).AddComponent<Camera>();
        cam.GUI = Make("GUI", parent: cam.gameObject).AddComponent<Camera>();
        cam.MipMap = Make("MipMap", parent: cam.gameObject).AddComponent<Camera>();
        cam.MipMap.enabled = false;
        // Both bars hang under the GUI camera at a full width of 2, and the stamina bar reads
        // stamina instead of health.
        Make(name + "HealthBar", 0, 0, 2, 0.2f, cam.GUI.gameObject).AddComponent<BarScaleToHealth>();
        Make(name + "StaminaBar", 0, 0, 2, 0.2f, cam.GUI.gameObject).AddComponent<BarScaleToHealth>().useStamina = true;
        return player.AddComponent<HealthHandler>();
    }

    // One line of what a player would see.
    static string Show()
    {
        var s = $"frame {Time.frameCount} {Application.loadedLevelName}";
        var menu = GameObject.Find("MainMenu");
        // A missing or destroyed object converts to false, so the button part appears only on the
        // menu level.
        if (menu) s += " button " + (menu.GetComponent<MainMenu>().button.renderer.enabled ? "shown" : "hidden");
        foreach (var name in new[] { "Player1", "Player2" })
        {
            var player = GameObject.Find(name);
            if (!player) continue;
            var cam = GameObject.Find(name + "Camera").GetComponent<CameraMain>();
            var on = new[] { cam.Main, cam.GUI, cam.MipMap }.Where(c => c.enabled).Select(c => c.gameObject.name);
            s += $" | {name} at {player.transform.position} {player.GetComponent<PlayerMovement>().charState}" +
                 $" {player.GetComponent<tk2dSpriteAnimator>().CurrentClip.name}" +
                 $" facing {(player.GetComponent<tk2dSprite>().scale.x < 0 ? "left" : "right")}" +
                 $" cameras {string.Join(",", on)} camera at {cam.transform.position}" +
                 $" bars {GameObject.Find(name + "HealthBar").transform.localScale.x:0.00}/{GameObject.Find(name + "StaminaBar").transform.localScale.x:0.00}";
        }
        if (!SoundManager.inst) return s;
        var audio = SoundManager.inst.audio;
        s += $" | song {(audio.isPlaying ? "on" : "off")}, sounds: {string.Join(", ", audio.played)}";
        // Clearing makes each report list only the sounds played since the one before.
        audio.played.Clear();
        return s;
    }
}
