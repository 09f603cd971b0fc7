// The start: it does Unity's part for the game's scripts. It builds each scene's objects in code, runs the frames,
// and reads lines of standard input: "KEYS FRAMES" holds keys (D, A, W, Space joined by +, or - for none) for that
// many frames; "say WORDS" has the speech stand-in hear WORDS, then runs one frame. After each line it prints a status.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Microsoft.CognitiveServices.Speech;

public static class Game
{
    /// <summary>
    /// Prefabs, rebuilt on each Begin and kept out of the scene; each scene build hands them to the
    /// scripts, which copy them.
    /// </summary>
    public static GameObject bullet, mace, saw, blood;
    public static bool quit;

    /// <summary>
    /// A static constructor runs once, so this handler is added once however often Begin runs;
    /// Application.Quit then stops Main's loop and Run's frame loop.
    /// </summary>
    static Game() => Application.quitting += () => quit = true;

    public static void Main()
    {
        Begin();
        string line;
        while (!quit && (line = Console.ReadLine()) != null) Console.Write(Run(line));
    }

    public static void Begin()
    {
        // Reset on each start, as a new run can follow one that quit.
        quit = false;
        blood = Engine.MakePrefab(new GameObject("Blood"));
        blood.AddComponent<DestroyBlood>();
        bullet = Engine.MakePrefab(Make("Bullet", 0, 0, 0.2f, 0.2f));
        bullet.GetComponent<Collider2D>().isTrigger = true;
        bullet.AddComponent<Bullet>();
        saw = Engine.MakePrefab(Make("Saw", 0, 0, 0.5f, 0.5f, "tagSaw"));
        saw.AddComponent<saw>();
        saw.AddComponent<DestroyOnGround>().bldRocks = blood;
        mace = Engine.MakePrefab(Mace(0, 0));
        Engine.Start(new[] { "tutorial", "level 1", "level 2", "game over" }, Build);
        Engine.Step(); // the first frame starts the scripts, the speech handler's recognizer among them
    }

    public static string Run(string line)
    {
        // At most two parts, so a phrase keeps its spaces: "say move forward" gives "say" and
        // "move forward"; "D+W 10" gives "D+W" and "10".
        var words = line.Trim().Split(' ', 2);
        if (words[0] == "say")
        {
            SpeechRecognizer.Hear(words.Length > 1 ? words[1] : "");
            Engine.Step();
        }
        else
        {
            // Key names must match KeyCode members exactly; "-" runs the frames with all keys up.
            var keys = words[0] == "-" ? new KeyCode[0] : words[0].Split('+').Select(Enum.Parse<KeyCode>).ToArray();
            // Stops early once the game quits, so no frames follow a quit.
            for (int i = int.Parse(words[1]); i > 0 && !quit; i--) Engine.Step(keys);
        }
        return Status();
    }

    static string Status()
    {
        var s = new StringBuilder($"t={F(Time.time)} scene={SceneManager.GetActiveScene().name}");
        var player = GameObject.Find("Player");
        // False in the game over scene, which builds no player.
        if (player)
            s.Append($" player=({F(player.transform.position.x)},{F(player.transform.position.y)}) health={F(player.GetComponent<PlayerControl>().healthSlider.value, "0.##")}" +
                $" facing={PlayerControl.playerDirection} heard=\"{GameObject.Find("SpeechHandler").GetComponent<Text>().text}\"");
        // Each other object that carries a script, such as maces, bullets or the camera; objects
        // with only a collider, like the ground, are left out.
        foreach (var g in Engine.Objects.Where(g => g != player && g.GetComponent<MonoBehaviour>() != null))
        {
            s.Append($"\n  {g.name} ({F(g.transform.position.x)},{F(g.transform.position.y)})");
            if (g.GetComponent<EnemyMaceLive>() is EnemyMaceLive m) s.Append(" health=" + F(m.healthSlider.value, "0.##"));
            if (g.GetComponent<EnemyBoss>() != null) s.Append(" health=" + F(EnemyBoss.getHealth(), "0.##"));
        }
        return s.Append('\n').ToString();
    }

    /// <summary>
    /// Invariant culture keeps a dot as the decimal point; "0.##" drops trailing zeros, so health
    /// 10 prints "10" and 1.99 prints "1.99".
    /// </summary>
    static string F(float v, string format = "0.00") => v.ToString(format, CultureInfo.InvariantCulture);

    // An object at (x, y); with a size, it has a box collider.
    static GameObject Make(string name, float x, float y, float w = 0, float h = 0, string tag = "Untagged", GameObject parent = null)
    {
        var g = new GameObject(name) { tag = tag };
        g.transform.parent = parent?.transform;
        g.transform.localPosition = new Vector3(x, y, 0);
        // Without a width no collider is added, so the object neither blocks bodies nor gets
        // contact messages.
        if (w > 0) g.AddComponent<Collider2D>().size = new Vector2(w, h);
        return g;
    }

    static GameObject Mace(float x, float y)
    {
        var g = Make("Mace", x, y, 1, 1, "Enemy");
        g.AddComponent<Rigidbody2D>();
        var m = g.AddComponent<EnemyMaceLive>();
        (m.speed, m.distance, m.health, m.bldRocks) = (2, 0.5f, 3, blood);
        // A child whose centre is 0.6 right of and 0.4 under the mace's: at y 0.1, just above the
        // ground when the mace stands at 0.5. As a child, like the slider below, it is copied
        // along with each mace.
        m.groundDetection = Make("GroundDetection", 0.6f, -0.4f, parent: g).transform;
        m.healthSlider = new GameObject("MaceHealth", typeof(RectTransform)).AddComponent<Slider>();
        m.healthSlider.transform.parent = g.transform;
        m.healthSlider.transform.localPosition = new Vector3(0, 0.8f, 0);
        return g;
    }

    // Ground tops are at y = 0. A gap of half a unit turns a mace or the boss; the player, a unit wide, walks over it.
    static void Build(string scene)
    {
        if (scene == "game over")
        {
            // No player, camera or speech handler here, so Status prints only the scripted
            // objects.
            new GameObject("GameOver").AddComponent<GameOver>();
            return;
        }
        var camera = new GameObject("Main Camera");
        camera.AddComponent<Camera>();
        camera.AddComponent<PlayerCamera>();
        var sound = new GameObject("SoundManager");
        sound.AddComponent<AudioSource>();
        sound.AddComponent<soundmanager>();
        var speech = new GameObject("SpeechHandler");
        // The handler writes to the Text on its own object, which Status prints as what was heard.
        speech.AddComponent<SpeechHandler>().text = speech.AddComponent<Text>();
        // A centre at 0.8 with a height of 1.6 puts the player's feet on the ground tops at y 0.
        var player = Make("Player", 0, 0.8f, 1, 1.6f);
        player.AddComponent<Rigidbody2D>();
        var control = player.AddComponent<PlayerControl>();
        control.bullet = bullet;
        // The health slider is an object of its own, not the player's child.
        control.healthSlider = new GameObject("PlayerHealth", typeof(RectTransform)).AddComponent<Slider>();
        if (scene == "tutorial")
        {
            // This box spans x -1 to 20 and the next -20 to -1.5, leaving the half-unit gap
            // between -1.5 and -1.
            Make("Ground", 9.5f, -0.5f, 21, 1, "tagGround");
            Make("Ground", -10.75f, -0.5f, 18.5f, 1, "tagGround");
            Mace(-8, 0.5f);
            Make("GrassCliff", 3, 3).AddComponent<GrassCliffVisibility>();
            Make("chest", 8, 0.5f, 1, 1);
        }
        else if (scene == "level 1")
        {
            Make("Ground", 0, -0.5f, 120, 1, "tagGround");
            // Handed the mace prefab, whose copies are named "Mace(Clone)".
            Make("enemySpawner", 0, 0.9f).AddComponent<enemySpawner>().enemy = mace;
            Make("chest", 3, 0.5f, 1, 1);
        }
        else
        {
            // This box spans -3 to 30 and the next -30 to -3.5: the gap lies between -3.5 and -3.
            Make("Ground", 13.5f, -0.5f, 33, 1, "tagGround");
            Make("Ground", -16.75f, -0.5f, 26.5f, 1, "tagGround");
            // A centre at 1 with a height of 2 stands the boss on the ground; its probe below sits
            // at y 0.1, 0.6 to the right.
            var boss = Make("MaceBoss", -15, 1, 1, 2, "tagBoss");
            var enemy = boss.AddComponent<EnemyBoss>();
            (enemy.sawBullet, enemy.bldRocks, enemy.distance) = (saw, blood, 0.5f);
            enemy.groundDetection = Make("GroundDetection", 0.6f, -0.9f, parent: boss).transform;
            Make("BossHealthBar", -15, 3).AddComponent<HealthBarE>();
            Make("LeaveGameObject", 8, 1, 1, 2);
        }
    }
}
