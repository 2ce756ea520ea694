// The game's start: plays the engine's part. It builds the menu (scene 0) and play (scene 1) scenes
// with the scripts of src/, loads scene 0, then reads one command a line: `Type.method [argument]`
// (a tap on a button or toggle), `tilt X`, `wait S` or `look`.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Game
{
    /// <summary>
    /// The four enemy prefabs that Boot builds. Each side segment in the play scene gets this same
    /// array, so every reload of scene 1 reuses the same prefab objects.
    /// </summary>
    static GameObject[] enemies;

    public static void Main()
    {
        // With the invariant culture, float.Parse and ToString("0.#") use a dot in every locale,
        // so "tilt 0.5" reads as 0.5 and positions print as "-70" or "12.3".
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Boot();
        string line;
        // The loop stops at the end of input, or after a command calls Application.Quit, which
        // sets hasQuit.
        while (!Application.hasQuit && (line = Console.ReadLine()) != null)
        {
            try
            {
                // Repeated spaces give no empty words, and a blank line gives an empty array,
                // which Do ignores.
                Do(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            }
            catch (Exception e)
            {
                // A failing command only prints its message, and the loop goes on. A method run
                // through reflection throws TargetInvocationException, so the script's own
                // exception is taken from InnerException.
                Console.WriteLine((e.InnerException ?? e).Message);
            }
        }
    }

    // Makes the enemy prefabs outside any scene, registers both scenes and loads the menu.
    public static void Boot()
    {
        enemies = new GameObject[4];
        for (int i = 0; i < enemies.Length; i++)
        {
            enemies[i] = new GameObject("enemy " + (i + 1)) { tag = "enemy" };
            enemies[i].AddComponent<enemymove>();
            // The box is 6 by 6, the same as the fish's, so a copy and the fish overlap when their
            // centres are less than 6 apart on both axes: |dx| * 2 < 6 + 6.
            enemies[i].AddComponent<BoxCollider2D>().size = new Vector2(6, 6);
        }
        // Register only stores each build method. A load runs the method again, so every load of a
        // scene makes new objects.
        Engine.Register(0, Menu);
        Engine.Register(1, Play);
        Engine.Load(0);
    }

    public static void Wait(float seconds)
    {
        // One frame stands for 1/60 s whatever the time scale. Wait(0.1) gives Math.Round(6) = 6
        // frames, and Wait(4 / 60f) gives 4. At time scale 2 those frames advance twice as much
        // scaled time, and at 0 they advance none.
        for (int i = 0; i < Math.Round(seconds * 60); i++)
        {
            Engine.Frame();
        }
    }

    /// <summary>
    /// The first word picks the command. A missing or badly formed argument throws, and Main prints
    /// the error.
    /// </summary>
    static void Do(string[] w)
    {
        if (w.Length == 0)
        {
            return;
        }
        if (w[0] == "tilt")
        {
            // Each tilt replaces the whole vector, so only x is ever non-zero.
            Input.acceleration = new Vector3(float.Parse(w[1]), 0, 0);
        }
        else if (w[0] == "wait")
        {
            Wait(float.Parse(w[1]));
        }
        else if (w[0] == "look")
        {
            Look();
        }
        else
        {
            string[] p = w[0].Split('.');
            // The first component whose class name equals the text before the dot, exactly and
            // case-sensitively. Objects are searched in creation order, then components in order.
            // Inactive objects and clones added by Instantiate are searched too.
            Component script = Engine.objects.SelectMany(o => o.components).FirstOrDefault(c => c.GetType().Name == p[0]);
            // With no dot the method name is empty, so no method is found. A method name with
            // overloads makes GetMethod throw AmbiguousMatchException, which Main prints.
            var method = script?.GetType().GetMethod(p.Length > 1 ? p[1] : "");
            if (method == null)
            {
                // Also reached when the loaded scene has no script of that type, such as
                // "Spaceship.onpress" while the menu is shown.
                Console.WriteLine("scene " + Application.loadedLevel + " has no " + w[0]);
                return;
            }
            // Each parameter takes the next word, converted by Convert.ChangeType:
            // "start.LoadLevel 1" passes the int 1, and "Toggle_change false" passes false. Too
            // few words throw IndexOutOfRangeException, and extra words are ignored.
            method.Invoke(script, method.GetParameters().Select((a, i) => Convert.ChangeType(w[i + 1], a.ParameterType)).ToArray());
        }
    }

    // The screen: each active object within 150 of the camera's height.
    static void Look()
    {
        Console.WriteLine("scene " + Application.loadedLevel + ", time scale " + Time.timeScale);
        // The test uses y alone: an object at y 150 is listed, and one at 150.5 or at y -200 is
        // not.
        foreach (GameObject o in Engine.objects.Where(o => o.activeInHierarchy && Math.Abs(o.transform.position.y) <= 150))
        {
            string s = o.name + " (" + o.transform.position.x.ToString("0.#") + ", " + o.transform.position.y.ToString("0.#") + ")";
            // A text's string, a slider value to two decimals and a toggle's state are added in
            // component order, so one object can show several of them.
            foreach (Component c in o.components)
            {
                if (c is TMP_Text t)
                {
                    s += " \"" + t.text + "\"";
                }
                if (c is Slider b)
                {
                    s += " " + b.value.ToString("0.##");
                }
                if (c is Toggle g)
                {
                    s += g.isOn ? " on" : " off";
                }
            }
            Console.WriteLine(s);
        }
    }

    /// <summary>
    /// The own flag is set before parenting. An object made with on true under an inactive parent
    /// still counts as inactive in the hierarchy, as the loading bar does under the hidden loading
    /// screen.
    /// </summary>
    static GameObject Obj(string name, bool on = true, GameObject parent = null)
    {
        var o = new GameObject(name);
        o.SetActive(on);
        o.transform.parent = parent?.transform;
        return o;
    }

    /// <summary>
    /// The object is active, has no parent, and is placed at z 0.
    /// </summary>
    static GameObject At(string name, float x, float y)
    {
        GameObject o = Obj(name);
        o.transform.position = new Vector3(x, y, 0);
        return o;
    }

    /// <summary>
    /// Every field of the menu script is set inside this build call, before any frame. Its Awake
    /// and Start, sent on the first frame, therefore already see them.
    /// </summary>
    static void Menu()
    {
        var s = Obj("menu").AddComponent<start>();
        s.loadingScreen = Obj("loading screen", false);
        s.slider = Obj("loading bar", true, s.loadingScreen).AddComponent<Slider>();
        s.aboutscreen = Obj("about screen", false);
        s.scorescreen = Obj("score screen", false);
        s.score = Obj("high score", true, s.scorescreen).AddComponent<TextMeshProUGUI>();
        s.scroll = Obj("help scroll", false);
        s.music = Obj("music");
        s.startbutton = Obj("start button");
        s.scorebutton = Obj("score button");
        s.aboutbutton = Obj("about button");
        s.helpbutton = Obj("help button");
        s.musicbutton = Obj("music button");
        s.musictoggle = s.musicbutton.AddComponent<Toggle>();
        s.sharebutton = Obj("share button");
        s.quitebutton = Obj("quit button");
    }

    /// <summary>
    /// The camera is at the origin and the fish at (0, -70). Spawn points and side segments are
    /// placed relative to that.
    /// </summary>
    static void Play()
    {
        At("camera", 0, 0).AddComponent<Camera>();
        // These three objects are shared: the ship, the manager and the ad manager each get the
        // same references. Showing or hiding one of them through any script is seen by the others.
        GameObject over = Obj("game-over screen", false), pause = Obj("pause button"), boost = Obj("boost button");

        GameObject fish = At("fish", 0, -70);
        // Only colliders on an object with a Rigidbody2D are moved and tested against the others,
        // so this body is what lets enemies and pickups register a touch with the fish.
        fish.AddComponent<Rigidbody2D>();
        fish.AddComponent<BoxCollider2D>().size = new Vector2(6, 6);
        var ship = fish.AddComponent<Spaceship>();
        ship.gameOverScreen = over;
        ship.pauses = pause;
        ship.boostbutton = boost;
        ship.boostprogress = Obj("boost meter").AddComponent<Slider>();
        // The slider clamps every value into [minValue, maxValue], with a default maximum of 1.
        // Raising the maximum to 100 here lets the meter hold values such as 33.33.
        ship.boostprogress.maxValue = 100;
        ship.fish = new[] { Obj("fish icon 1", false), Obj("fish icon 2", false), Obj("fish icon 3", false) };
        ship.helpobject = Obj("help", false);
        ship.avoid = Obj("avoid", false);
        ship.fishhelp = Obj("fish help", false);
        ship.boosterobject = Obj("booster help", false);
        ship.particle = Obj("particles", false);
        ship.shield = Obj("shield", false);

        var m = Obj("game").AddComponent<manager>();
        m.overmenu = over;
        m.pausebutton = pause;
        m.boosterbutton = boost;
        m.pausepanel = Obj("pause panel", false);
        m.music = Obj("music");
        // The toggle sits under the hidden pause panel, so it stays inactive in the hierarchy
        // until the panel is shown, but GetComponent still finds it.
        m.toggle = Obj("music toggle", true, m.pausepanel);
        m.toggle.AddComponent<Toggle>();

        var sc = Obj("score").AddComponent<score>();
        sc.scoreText = sc.gameObject.AddComponent<TextMeshPro>();
        sc.levelpanel = Obj("level panel", false);
        sc.level = Obj("level", true, sc.levelpanel).AddComponent<TextMeshPro>();
        sc.levelupaudio = Obj("level-up sound", false);

        var g = over.AddComponent<gameover>();
        g.gscorep = Obj("run score", true, over).AddComponent<TextMeshProUGUI>();
        g.hscorep = Obj("best score", true, over).AddComponent<TextMeshProUGUI>();

        // The ad manager shares the "game" object with the manager.
        var ad = m.gameObject.AddComponent<admanager>();
        ad.rewardbutton = Obj("watch-ad button", false, over);
        ad.GameplayPanel = over;
        ad.pauses = pause;
        ad.boostbutton = boost;

        // All four spawn points are at y 110, above the camera, at x -20, 13, -8 and 5.
        var spawns = new[] { At("spawn 0", -20, 110), At("spawn 1", 13, 110), At("spawn 2", -8, 110), At("spawn 3", 5, 110) };
        // Each pickup starts inactive as a template and carries the tag "boost" or "life".
        GameObject booster = Pickup("booster", "boost"), life = Pickup("life", "life");
        for (int i = 0; i < 3; i++)
        {
            // The three segments sit at y 0, 100 and 200, each a 1-by-100 box, so segment i spans
            // i * 100 - 50 to i * 100 + 50 and they meet end to end. All of them get the same
            // pickups, enemies and spawn points.
            GameObject side = At("side " + (i + 1), -30, i * 100);
            side.tag = "SideBound";
            side.AddComponent<BoxCollider2D>().size = new Vector2(1, 100);
            var s = side.AddComponent<sides>();
            s.boosterobject = booster;
            s.life = life;
            s.enemies = enemies;
            s.spawnPositions = spawns;
        }
    }

    /// <summary>
    /// With a 4-by-4 box against the fish's 6-by-6, a pickup touches the fish when the centres are
    /// within (4 + 6) / 2 = 5 on each axis.
    /// </summary>
    static GameObject Pickup(string name, string tag)
    {
        GameObject o = Obj(name, false);
        o.tag = tag;
        o.AddComponent<boostermove>();
        o.AddComponent<BoxCollider2D>().size = new Vector2(4, 4);
        return o;
    }
}
