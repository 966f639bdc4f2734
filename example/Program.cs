// The start: does the Unity engine's part for the game's scripts, which no scene file holds here.
// It lays out the objects that each scene would hold, runs frames, passes on keys, touches,
// contacts and clicks, and prints what a player would see.
using System;
using System.Collections.Generic;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Drives the game from the console. It keeps which scene is laid out, which objects have had Start
/// and which objects Show prints, and every command that does something ends by printing Show's
/// report.
/// </summary>
public static class Host
{
    /// <summary>
    /// Printed for any line that Run cannot parse. The name after load must be one of scenes.
    /// </summary>
    public const string Help = "commands: frames N [KEY...] | touch X Y N | hit TAG | click NAME | load SCENE (mainmenu, level, boss, race)";
    /// <summary>
    /// These are the only names the load command accepts. Main's first argument is not checked
    /// against them.
    /// </summary>
    static readonly string[] scenes = { "mainmenu", "level", "boss", "race" };
    /// <summary>
    /// Set by Load. Frames compares it with Application.loadedLevelName to notice when a script has
    /// asked for another scene.
    /// </summary>
    public static string scene;
    /// <summary>
    /// Objects already sent Start. Load clears it, and an object made during a frame is not in it
    /// yet, so StartAll gives that object Start before its first Update.
    /// </summary>
    static HashSet<GameObject> started = new HashSet<GameObject>();
    /// <summary>
    /// The objects Show lists, in the order they were made.
    /// </summary>
    static List<GameObject> shown = new List<GameObject>();

    public static void Main(string[] args)
    {
        // Any name other than mainmenu, race or boss takes Load's last branch, so an unknown name
        // lays out the level with playercontroller.
        Load(args.Length > 0 ? args[0] : "mainmenu");
        Console.WriteLine(Show());
        string line;
        while ((line = Console.ReadLine()) != null) Console.WriteLine(Run(line));
    }

    // One command line; any other line gives the list of commands and changes nothing.
    public static string Run(string line)
    {
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Each word after the second becomes a KeyCode or null. IsDefined rejects numeric words
        // such as "9" that TryParse would accept, so "frames 3 W Q" holds a null for Q and gets
        // Help.
        var keys = w.Skip(2).Select(k => Enum.TryParse(k, out KeyCode c) && Enum.IsDefined(c) ? c : (KeyCode?)null).ToArray();
        int n;
        float x, y;
        // The key list may be empty: "frames 10" runs ten frames with nothing held.
        if (w.Length >= 2 && w[0] == "frames" && int.TryParse(w[1], out n) && !keys.Contains(null)) Frames(n, keys.Cast<KeyCode>().ToArray());
        else if (w.Length == 4 && w[0] == "touch" && float.TryParse(w[1], out x) && float.TryParse(w[2], out y) && int.TryParse(w[3], out n))
        {
            // One finger is held still at (x, y). The camera maps screen to world unchanged, so
            // these are world units: "touch -5 0 4" holds a finger at y 0 for four frames.
            Input.touches = new[] { new Touch { phase = TouchPhase.Stationary, position = new Vector2(x, y) } };
            Frames(n);
            // The finger is lifted after the frames, so later commands run with no touch.
            Input.touches = new Touch[0];
        }
        else if (w.Length == 2 && w[0] == "hit") { if (!Hit(w[1])) return "no player's car and object tagged " + w[1] + " here"; }
        else if (w.Length == 2 && w[0] == "click")
        {
            // Find sees only active objects, so a hidden button is reported as not active.
            var button = GameObject.Find(w[1])?.GetComponent<Button>();
            if (button == null) return w[1] + " is not an active button";
            button.onClick.Invoke();
        }
        else if (w.Length == 2 && w[0] == "load" && scenes.Contains(w[1])) Load(w[1]);
        else return Help;
        return Show();
    }

    public static void Frames(int n, params KeyCode[] keys)
    {
        // The same keys are held through all n frames and released after, so "frames 0" with keys
        // changes nothing.
        Input.heldKeys = new HashSet<KeyCode>(keys);
        for (int i = 0; i < n; i++)
        {
            // Runs first in each frame, so objects made by the previous frame's Updates get Start
            // before their first Update.
            StartAll();
            // The list is taken once per frame, so objects made by this frame's Updates get no
            // Update until the next frame.
            foreach (var g in Object.FindObjectsOfType<GameObject>()) g.SendMessage("Update");
            // A script that called Application.LoadLevel has emptied the scene. The host lays out
            // the new scene, and the remaining frames run there.
            if (Application.loadedLevelName != scene) Load(Application.loadedLevelName);
        }
        Input.heldKeys.Clear();
    }

    // The contact both ways, as the engine's physics makes it.
    public static bool Hit(string tag)
    {
        var car = GameObject.FindWithTag("Player");
        var other = GameObject.FindWithTag(tag);
        if (car == null || other == null) return false;
        // The car is told first, then the other object. Each receives the other's collider, and
        // the layout gives every tagged hazard a Collider2D.
        car.SendMessage("OnTriggerEnter2D", other.GetComponent<Collider2D>());
        other.SendMessage("OnTriggerEnter2D", car.GetComponent<Collider2D>());
        return true;
    }

    // Start runs once on each MonoBehaviour of an active object, before its first Update.
    static void StartAll()
    {
        GameObject g;
        // The search restarts after each Start, because a Start may create objects. It ends when
        // every active object has had Start; inactive objects wait until they are active.
        while ((g = Object.FindObjectsOfType<GameObject>().FirstOrDefault(o => !started.Contains(o))) != null)
        {
            started.Add(g);
            g.SendMessage("Start");
        }
    }

    public static void Load(string name)
    {
        // Empties the old scene first. scene is set right after, so Frames does not load it again.
        Application.LoadLevel(name);
        scene = name;
        started.Clear();
        shown.Clear();
        if (name == "mainmenu")
        {
            // Order matters here: Find and FindWithTag return the first match, and Show lists
            // objects in this order.
            Button("UpgradeButton", typeof(UpgradeButton), "TurnUpgradeOn");
            Make("imageScreen", true, typeof(Image));
            Button("XButton", typeof(XButtonScript), "TurnUpgradeOff");
            Button("leftPowerChooser", typeof(UpgradeChooser), "changeUpgradeLeft");
            Button("rightPowerChooser", typeof(UpgradeChooser), "changeUpgradeRight");
            Button("BuyButton", typeof(BuyButtonScript), "Buy");
            Make("upgradeImage", true, typeof(Image));
            Make("UpgradeText", true, typeof(Text));
        }
        else if (name == "race")
        {
            // Twenty tiles are placed 0.96 apart from x -7.96, so the last sits at -7.96 + 19 ×
            // 0.96 = 10.28.
            for (int i = 0; i < 20; i++)
                Make("raceRoadTile", false, typeof(raceRoadTile), typeof(Animator)).transform.position = new Vector3(-7.96f + i * 0.96f, -1f, 0f);
        }
        else
        {
            bool boss = name == "boss";
            var car = Make("car", false, boss ? typeof(playercontrollerBoss) : typeof(playercontroller), typeof(Animator), typeof(SpriteRenderer), typeof(AudioSource), typeof(BoxCollider2D));
            // Player is the tag that Hit, Show and the tests look for.
            car.tag = "Player";
            car.transform.position = new Vector3(-5f, -1f, 0f);
            if (!boss) Make("Heart1", true);
            Make("diep_0", false, typeof(Collider2D)).tag = "DIEP";
            Make("RetryButton", true);
            Make("ScoreBack", false);
            if (!boss) Make("PointsText", true, typeof(Text));
            Make("ScoreType", true, typeof(Text));
            if (!boss) Make("OldScore", true, typeof(Text)).GetComponent<Text>().text = "0";
            Make("BackBTN", true);
            Make("grasshill_back", false);
            Make("grasshill_back2_pixel", false);
            Make("roadtile", false, boss ? typeof(roadtileBoss) : typeof(roadtile), typeof(Animator));
            // Each hazard is tagged with its own name, so "hit redCar" finds it.
            foreach (var tag in boss ? new[] { "redCar", "SpeedArrow", "Spikes", "Boss" } : new[] { "redCar", "SpeedArrow" })
                Make(tag, false, typeof(Collider2D)).tag = tag;
            if (boss)
            {
                // The object tagged Boss was just made above, so the script goes on that object.
                GameObject.FindWithTag("Boss").AddComponent<BossCarScript>();
                Make("monText", true, typeof(Text));
                Make("cashImage", true, typeof(Image));
            }
        }
        // Start runs only after the whole layout exists, so each script's Start can find any
        // object of the scene.
        StartAll();
    }

    static GameObject Make(string name, bool print, params Type[] components)
    {
        var g = new GameObject(name);
        foreach (var type in components) g.AddComponent(type);
        if (print) shown.Add(g);
        return g;
    }

    // A button wired in the scene to a method of its script, as the Inspector's OnClick would be.
    static void Button(string name, Type script, string method)
    {
        var g = Make(name, true, typeof(Button), script);
        // The click sends the message to the object's own scripts, so method runs on the script
        // added with the button.
        g.GetComponent<Button>().onClick.AddListener(() => g.SendMessage(method));
    }

    // What a player would see after a command.
    public static string Show()
    {
        var s = "scene " + scene;
        var car = GameObject.FindWithTag("Player");
        if (car != null)
        {
            var p = car.transform.position;
            s += $"\ncar {p.x:0.###} {p.y:0.###} {p.z:0.###}" + (scene == "boss"
                ? $" multispeed {playercontrollerBoss.multispeed:0.##} dead {playercontrollerBoss.dead} rewarded {playercontrollerBoss.rewarded} boss health {BossCarScript.bossHealth}"
                : $" multispeed {playercontroller.multispeed:0.##} dead {playercontroller.dead} banner {(BannerView.last.loaded ? "loaded" : "not loaded")}, {(BannerView.last.shown ? "on screen" : "hidden")}");
            // isPlaying is set by Play and never cleared, so this stays in the report once the
            // crash sound has played.
            if (car.GetComponent<AudioSource>().isPlaying) s += ", crash sound played";
        }
        // An object counts as hidden when it is inactive or its first Behaviour, such as its
        // Button or Text, is disabled. Its text is shown only when not empty.
        if (shown.Count > 0) s += "\n" + string.Join(" | ", shown.Select(g => g.name + (g.activeSelf && (g.GetComponent<Behaviour>()?.enabled ?? true) ? "" : " hidden")
            + (g.GetComponent<Text>() is Text t && t.text != "" ? $" \"{t.text}\"" : "")));
        // Every Animator except the car's is taken as a road tile. Only the first tile's flags are
        // printed, and race adds each tile's x.
        var tiles = Object.FindObjectsOfType<Animator>().Where(a => a.gameObject != car).ToList();
        if (tiles.Count > 0)
            s += $"\nroad tiles dead {tiles[0].GetBool("dead")}" + (scene == "race"
                ? $" stopped {tiles[0].GetBool("stopped")} started {tiles[0].GetBool("started")}, x " + string.Join(" ", tiles.Select(a => a.transform.position.x.ToString("0.##")))
                : "");
        // Only keys that were saved are listed, in this fixed order, followed by Boss1 as a
        // string.
        var saved = new[] { "highscore", "mon", "engineType" }.Where(PlayerPrefs.HasKey).Select(k => k + " " + PlayerPrefs.GetInt(k)).ToList();
        if (PlayerPrefs.HasKey("Boss1")) saved.Add("Boss1 " + PlayerPrefs.GetString("Boss1"));
        return s + "\nsaved: " + (saved.Count > 0 ? string.Join(", ", saved) : "nothing");
    }
}
