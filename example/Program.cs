// Does Unity's part for the game's scripts: builds the menu and the first level in code, as their
// scenes hold them, feeds touches through the touch-pad stand-in and runs frames.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    /// <summary>
    /// The parent is set before localPosition, so position is relative to the parent; with no
    /// parent it is the world position.
    /// </summary>
    static GameObject Make(string name, Vector3 position, Transform parent = null)
    {
        GameObject g = new GameObject(name);
        g.transform.SetParent(parent);
        g.transform.localPosition = position;
        return g;
    }

    /// <summary>
    /// Builds the menu scene: one persistent manager holding progress and sound, two countries each
    /// with one city, and a camera whose pays_camera is wired to its texts, flag, star, loading
    /// object and star group.
    /// </summary>
    static void Menu()
    {
        GameObject manager = Make("GameManager", Vector3.zero);
        GameManager gm = manager.AddComponent<GameManager>();
        // Entries for two levels: easy.finish writes lvl[GameManager.me.inlevel], so inlevel has
        // to stay 0 or 1.
        gm.lvl = new int[2];
        gm.lvl_star = new int[2];
        // Sonman.play_sound indexes clips by (int)Sonnore, so one clip per value is needed: buy at
        // 0, boost at 1.
        manager.AddComponent<Sonman>().clips = new[] { new AudioClip(), new AudioClip() };
        manager.AddComponent<MyCrossLoad>();
        string[][] countries = { new[] { "France", "Paris" }, new[] { "Japan", "Tokyo" } };
        for (int i = 0; i < countries.Length; i++)
        {
            Pays pays = Make(countries[i][0], Vector3.zero).AddComponent<Pays>();
            // Each city sits under its country at z = 10 - 20 * i, which gives z = 10 for the
            // first and z = -10 for the second.
            pays.obj_city.Add(Make(countries[i][1], new Vector3(0, 0, 10 - 20 * i), pays.transform).transform);
        }
        GameObject camera = Make("Main Camera", Vector3.zero);
        // Camera.main looks the camera up by this tag.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        pays_camera globe = camera.AddComponent<pays_camera>();
        globe.Distance = 20;
        globe.txt_city = Make("City", Vector3.zero).AddComponent<Text>();
        globe.txt_pays = Make("Country", Vector3.zero).AddComponent<Text>();
        globe.txt_gold = Make("Gold", Vector3.zero).AddComponent<Text>();
        globe.BestScore = Make("Best", Vector3.zero).AddComponent<Text>();
        globe.flag = Make("Flag", Vector3.zero).AddComponent<Image>();
        globe.fake_flag = new Sprite();
        globe.Star = Make("Star", Vector3.zero);
        globe.Loading = Make("Loading", Vector3.zero);
        globe.Loading.SetActive(false);
        globe.BestStart = Make("Stars", Vector3.zero).AddComponent<GroupUi>();
    }

    /// <summary>
    /// Builds the first level: a ground box, a camera, the player with an animated child, a car
    /// whose driving script starts off, and one Level object holding the game state, sound,
    /// character switching, UI panels and crate spawning over three respawn points.
    /// </summary>
    static void Level1()
    {
        GameObject ground = Make("Ground", new Vector3(0, -0.5f, 0));
        // Centred at y = -0.5 with a height of 1, the box's top is at y = 0.
        ground.AddComponent<BoxCollider>().size = new Vector3(400, 1, 400);
        GameObject camera = Make("Main Camera", new Vector3(0, 10, -10));
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();

        GameObject player = Make("Player", Vector3.zero);
        // info registers with easy.me in Start, which runs on the first frame after the whole
        // scene is built, so easy, added further down, is awake by then.
        player.AddComponent<info>();
        player.AddComponent<cible>();
        player.AddComponent<CharacterController>();
        Make("Body", Vector3.zero, player.transform).AddComponent<Animator>();
        player.AddComponent<deplace>();
        player.AddComponent<MyPlayer>();

        GameObject car = Make("Car", new Vector3(-20, 0, 0));
        car.AddComponent<info>().iam = 1;
        car.AddComponent<BoxCollider>().center = new Vector3(0, 0.5f, 0);
        car.AddComponent<Rigidbody>();
        deplace drive = car.AddComponent<deplace>();
        // Disabled behaviours get no FixedUpdate or Update calls; the switcher holds this one in
        // scriptCheval.
        drive.enabled = false;

        GameObject level = Make("Level", Vector3.zero);
        easy game = level.AddComponent<easy>();
        game.player = player;
        game.car = car;
        // The player is the controlled object at the start; Run prints iam's name.
        game.iam = player;
        game.inpot = new[] { new easy.Inpot(), new easy.Inpot() };
        Sonman sound = level.AddComponent<Sonman>();
        sound.clips = new[] { new AudioClip(), new AudioClip() };
        sound.boost = level.AddComponent<AudioSource>();
        // Index 1 is the clip for Sonnore.boost.
        sound.boost.clip = sound.clips[1];
        SwitchPerso switcher = level.AddComponent<SwitchPerso>();
        switcher.inperso = true;
        switcher.scriptCheval.Add(drive);
        switcher.UIperso = new[] { Make("Shoot", Vector3.zero), Make("CallMount", Vector3.zero) };
        switcher.UIcheval = new[] { Make("Boost", Vector3.zero) };
        switcher.UIcheval[0].SetActive(false);
        switcher.UIperso[1].tag = "Stone";
        // ETCInput matches buttons by object name, so while this object is active and its
        // ETCButton is deactivated, CallMount reads as neither held, down nor up.
        switcher.UIperso[1].AddComponent<ETCButton>();
        LinkUi ui = level.AddComponent<LinkUi>();
        // mask_active(i) shows only panels[i]: 0 Play, 1 Pause, 2 End.
        ui.panels = new[] { Make("Play", Vector3.zero), Make("Pause", Vector3.zero), Make("End", Vector3.zero) };

        GameObject crate = new GameObject("Crate");
        crate.AddComponent<BoxCollider>().isTrigger = true;
        // Host.Resource takes the crate out of the scene, so it is only a template, returned by
        // Resources.Load("Crate").
        Host.Resource("Crate", crate);
        level.AddComponent<Create_on_respawn>().obj = new[] { crate };
        for (int i = 0; i < 3; i++)
        {
            // Three points tagged Respawn at x = -60, 0 and 60, all at z = 60.
            Make("Respawn" + i, new Vector3(60 * (i - 1), 0.5f, 60)).tag = "Respawn";
        }
    }

    /// <summary>
    /// Registers both scenes and the promo service's answers, then drives the game. The sequence is
    /// a one-frame press of droite, then START, three seconds of Horizontal input, a CallMount
    /// press and two direct switches, each followed by frames to let it play out.
    /// </summary>
    static void Main()
    {
        Host.Scene("Menu", Menu);
        Host.Scene("Level1", Level1);
        Host.Serve("https://promo.example/descriptor", Encoding.UTF8.GetBytes("https://promo.example/game"));
        Host.Serve("https://promo.example/image", new byte[] { 137, 80, 78, 71 });
        // The promo object is built and then made a resource, so it exists only for
        // Resources.Load("Promo").
        GameObject promo = new GameObject("Promo");
        promo.AddComponent<Canvas>();
        promo.AddComponent<RawImage>();
        promo.AddComponent<Button>();
        promo.AddComponent<MyCrossPromo>();
        Host.Resource("Promo", promo);

        // This only records the name: the menu is built at the end of the first Step, and its
        // scripts start on the second.
        SceneManager.LoadScene("Menu");
        Run(60);
        // A press is seen as down on the next frame only, so each Press gets exactly one Run frame
        // before its Release: a press after frame 60 makes GetButtonDown true on frame 61.
        ETCInput.Press("droite");
        Run(1);
        ETCInput.Release("droite");
        Run(50);
        ETCInput.Press("START");
        Run(1);
        ETCInput.Release("START");
        Run(49);
        // 150 frames of 0.02 s hold the axis for 3 s.
        ETCInput.SetAxis("Horizontal", 1);
        Run(150);
        ETCInput.SetAxis("Horizontal", 0);
        ETCInput.Press("CallMount");
        Run(1);
        ETCInput.Release("CallMount");
        Run(100);
        // Called between Steps, not from inside a frame.
        Object.FindObjectOfType<SwitchPerso>().Change_automatique();
        Run(50);
        Object.FindObjectOfType<SwitchPerso>().Change_automatique();
        Run(50);
    }

    // Runs frames, printing once a second what a player would see.
    static void Run(int frames)
    {
        for (int f = 0; f < frames; f++)
        {
            Host.Step();
            // At 0.02 s a frame, every 50th frame marks one second, so frames 50, 100 and so on
            // print.
            if (Time.frameCount % 50 != 0) continue;
            pays_camera globe = Object.FindObjectOfType<pays_camera>();
            // A pays_camera exists only in the menu, so finding one tells which scene is running.
            if (globe != null)
            {
                System.Console.WriteLine($"{Time.time:F0}s Menu: {globe.txt_city.text}, {globe.txt_pays.text}, gold {globe.txt_gold.text}, {globe.BestScore.text}");
                continue;
            }
            easy game = easy.me;
            // Crates are found among untagged objects by name prefix and listed by their parent's
            // name, so each one must have a parent.
            IEnumerable<string> spawned = GameObject.FindGameObjectsWithTag("Untagged").Where(g => g.name.StartsWith("Crate")).Select(g => g.transform.parent.name);
            // easy.me and GameManager.me are read without checks: the manager survives the scene
            // load, and the level's easy is awake.
            System.Console.WriteLine($"{Time.time:F0}s Level1 (level {GameManager.me.inlevel}): player {game.player.transform.position}, car {game.car.transform.position}, "
                + $"controlling {game.iam.name}, spawned at [{string.Join(", ", spawned)}], score {game.score}, finished {game.isfinish}");
        }
    }
}
