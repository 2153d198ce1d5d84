/*
 * Scene-based tests that build small game objects, attach the level's gameplay components, advance
 * the host a set number of steps and then check positions, tags, scores, flags and UI panels. Each
 * test builds its level through Level, and several also set GameManager.me.inlevel so
 * level-indexed state such as lvl scores is read from a known slot. Character assembles the common
 * fighter, and tests layer movement, bots, physics or switching on top of it. The spawner and
 * layout tests build their scene twice after Host.Reset and compare the two results, so the
 * outcome must be repeatable.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

public class LevelTests : Scene
{
    /// <summary>
    /// Builds a fighter carrying info, which holds its team and bot flag, plus cible for targeting.
    /// Team defaults to 0, so callers pass 1 or 2 to make opponents of team-0 characters.
    /// </summary>
    static GameObject Character(string name, Vector3 position, int team = 0, bool bot = false)
    {
        GameObject c = Make(name, position);
        info i = c.AddComponent<info>();
        i.team = team;
        i.bot = bot;
        c.AddComponent<cible>();
        return c;
    }

    [Fact]
    public void RigHeadsForItsTargetAndScoresOnlyAfterThreeSecondsWhileMoving()
    {
        easy level = Level();
        GameObject rig = Make("Rig");
        rig.AddComponent<Rigidbody>();
        // LeftHand sits one unit up under an Animator-bearing Body child of the rig; rope point 0
        // is later expected within half a unit of it.
        Transform hand = Make("LeftHand", new Vector3(0, 1, 0), Make("Body", default, rig.transform).AddComponent<Animator>().transform).transform;
        FollowRig follow = rig.AddComponent<FollowRig>();
        follow.speed_move = 50;
        follow.target = Make("Target", new Vector3(0, 0, 100)).transform;
        follow.line = Make("Rope").AddComponent<LineRenderer>();
        // Three entries match the three rope points; the test reads index 0 at the hand and index
        // 2 at the target.
        follow.offsetline = new Vector3[3];

        // After 150 steps at speed 50 the rig must be past z = 90 on its way to the target at z =
        // 100, with no score yet and the rope's last point exactly on the target.
        Host.Step(150);
        Assert.Equal(0, level.score);
        Assert.True(rig.transform.position.z > 90);
        Assert.True(Vector3.Distance(hand.position, follow.line.GetPosition(0)) < 0.5f);
        Assert.Equal(follow.target.position, follow.line.GetPosition(2));

        // Five more steps must start the score, so the boundary between step 150 and step 155 is
        // part of what is checked.
        Host.Step(5);
        Assert.True(level.score > 0);
        Host.Step(300);
        int score = level.score;
        // The score must be frozen by now: 50 further steps after the 300 must leave it unchanged.
        Host.Step(50);
        Assert.Equal(score, level.score);
    }

    [Fact]
    public void SpawnerFillsEmptyPointsNearThePlayerWithTheLevelSeed()
    {
        // Rebuilds the scene from Host.Reset at level 2 with three prefabs registered as resources
        // and six Respawn points, then returns the names of the children spawned under points 1 to
        // 4 so two runs can be compared.
        string[] Spawn()
        {
            Host.Reset();
            Level(Make("Player"));
            GameManager.me.inlevel = 2;
            GameObject[] prefabs = { new GameObject("A"), new GameObject("B"), new GameObject("C") };
            foreach (GameObject p in prefabs) Host.Resource(p.name, p);
            // Points sit at x = 50, 170, 290, 410, 530 and 650.
            GameObject[] points = Enumerable.Range(0, 6).Select(i => Make("Point" + i, new Vector3(120 * i + 50, 0, 0))).ToArray();
            foreach (GameObject p in points) p.tag = "Respawn";
            // Point 0 already has a child, so the spawner must leave it alone: it keeps the
            // Respawn tag and exactly one child.
            Make("Old", default, points[0].transform);
            Make("Spawner").AddComponent<Ginstance>().glist = prefabs;
            // Both runs seed Random with the same value before the spawner runs.
            Random.InitState(99);
            Host.Step(170);
            // Points 1 to 4 are retagged Box once filled, while point 5 at x = 650 stays Respawn,
            // so the fill range ends somewhere between 530 and 650.
            Assert.Equal(new[] { "Respawn", "Box", "Box", "Box", "Box", "Respawn" }, points.Select(p => p.tag));
            Assert.Equal(1, points[0].transform.childCount);
            return points.Skip(1).Take(4).Select(p => p.transform.GetChild(0).name).ToArray();
        }
        // Two identical builds must choose the same prefab for every filled point.
        Assert.Equal(Spawn(), Spawn());
    }

    [Fact]
    public void LayoutPlacesEachObjectAboveTheLastByTheLevelSeed()
    {
        // Builds a level-3 layout of four blocks with X range -5..5 and Y step range 1..2. It
        // first draws once from Random with a caller-chosen bound, so the global random state
        // differs between calls.
        Vector3[] Place(int noise)
        {
            Host.Reset();
            Level();
            GameManager.me.inlevel = 3;
            Position_by_level layout = Make("Layout").AddComponent<Position_by_level>();
            layout.obj = Enumerable.Range(0, 4).Select(i => Make("Block" + i)).ToArray();
            layout.X = new Vector2(-5, 5);
            layout.Y = new Vector2(1, 2);
            Random.Range(0, noise);
            Host.Step();
            return layout.obj.Select(o => o.transform.position).ToArray();
        }
        Vector3[] placed = Place(10);
        for (int i = 1; i < placed.Length; i++)
        {
            // Each block must sit 1 to 2 units above the previous one; for example steps of 1.4,
            // 1.7 and 1.1.
            Assert.InRange(placed[i].y - placed[i - 1].y, 1, 2);
        }
        // Different draws before stepping must still give identical positions, so placement cannot
        // depend on the global Random state left by earlier draws.
        Assert.Equal(placed, Place(1000));
    }

    [Fact]
    public void PlayerControlsAttackCallTheCarAndShowTheEnd()
    {
        GameObject player = Make("Player");
        Animator meca = Make("Body", default, player.transform).AddComponent<Animator>();
        MyPlayer controls = player.AddComponent<MyPlayer>();
        GameObject car = Make("Car", new Vector3(20, 0, 0));
        easy level = Level(player, car);
        Sonman sound = level.gameObject.AddComponent<Sonman>();
        sound.boost = level.gameObject.AddComponent<AudioSource>();
        sound.boost.clip = new AudioClip();
        LinkUi ui = level.gameObject.AddComponent<LinkUi>();
        // Panel indices are 0 = Play, 1 = Pause and 2 = End; the end-screen checks below read
        // index 2.
        ui.panels = new[] { Make("Play"), Make("Pause"), Make("End") };
        GameObject call = Make("CallMount");
        // The CallMount object is tagged Stone and carries the ETCButton whose activated flag acts
        // as the call cooldown.
        call.tag = "Stone";
        ETCButton button = call.AddComponent<ETCButton>();

        // Holding Shoot sets atk. Releasing it then sets atka and clears atk.
        ETCInput.Press("Shoot");
        Host.Step();
        Assert.True(meca.GetBool("atk"));
        ETCInput.Release("Shoot");
        Host.Step();
        Assert.True(meca.GetBool("atka"));
        Assert.False(meca.GetBool("atk"));

        // Calling the mount moves the car onto the player and plays the boost clip.
        ETCInput.Press("CallMount");
        Host.Step();
        Assert.Equal(player.transform.position, car.transform.position);
        Assert.True(sound.boost.isPlaying);
        ETCInput.Release("CallMount");
        Host.Step();
        // The button stays deactivated through the release step and 74 more steps, and turns
        // active again on the step after that.
        Assert.False(button.activated);
        Host.Step(74);
        Assert.False(button.activated);
        Host.Step();
        Assert.True(button.activated);

        // Entering combat must leave only the End panel active.
        controls.incombat = true;
        Host.Step();
        Assert.Equal(new[] { false, false, true }, ui.panels.Select(p => p.activeSelf));
        // After mask_active(0), setting isfinish alone must bring the End panel back on the next
        // step.
        ui.mask_active(0);
        level.isfinish = true;
        Host.Step();
        Assert.True(ui.panels[2].activeSelf);
    }

    [Fact]
    public void QuickSwitchSwapsPlayerAndCar()
    {
        GameObject player = Make("Player", new Vector3(3, 0, 4));
        GameObject car = Make("Car", new Vector3(-10, 0, 0));
        car.SetActive(false);
        easy level = Level(player, car);
        GameObject smoke = new GameObject("Smoke");
        Host.Resource("Smoke", smoke);
        SwitchPerso switcher = level.gameObject.AddComponent<SwitchPerso>();
        switcher.inperso = true;
        switcher.instance_on_swtich = smoke;
        switcher.UIperso = new[] { Make("Walk") };
        switcher.UIcheval = new[] { Make("Drive") };

        // Going from foot to car moves the inactive car to the player's spot at (3,0,4) and
        // enables it. It also hides the player, makes the car level.iam, shows the drive UI and
        // spawns a Smoke clone at the car.
        switcher.Simple_switch();

        Assert.Equal(new Vector3(3, 0, 4), car.transform.position);
        Assert.True(car.activeSelf);
        Assert.False(player.activeSelf);
        Assert.Same(car, level.iam);
        Assert.True(switcher.UIcheval[0].activeSelf);
        Assert.Contains(Object.FindObjectsOfType<Transform>(), t => t.name == "Smoke(Clone)" && t.position == car.transform.position);

        // Moving the car first shows that the return trip drops the player wherever the car now
        // is.
        car.transform.position = new Vector3(8, 0, 8);
        switcher.Simple_switch();
        Assert.Equal(new Vector3(8, 0, 8), player.transform.position);
        Assert.Same(player, level.iam);
        Assert.True(switcher.UIperso[0].activeSelf);
    }

    [Fact]
    public void NextCharacterTakesControlAndTheLastGoesBackToTheBot()
    {
        easy level = Level();
        GameObject[] team = Enumerable.Range(0, 3).Select(i => Character("Hero" + i, new Vector3(i * 3, 0, 0))).ToArray();
        GameObject enemy = Character("Enemy", new Vector3(0, 0, 30), 1);
        foreach (GameObject c in team.Append(enemy))
        {
            // IndexOf gives -1 for the enemy, so team members get iam 1, 2 and 3 and the enemy
            // gets 0.
            c.GetComponent<info>().iam = System.Array.IndexOf(team, c) + 1;
            c.AddComponent<deplace>();
            Make("Bot", default, c.transform).AddComponent<MecaBot>();
        }
        level.iam = team[0];
        level.scriptplayer = team[0].GetComponent<info>();
        SwitchPerso switcher = level.gameObject.AddComponent<SwitchPerso>();
        switcher.img = Make("Face").AddComponent<Image>();
        // Four sprites, so each iam value from 0 to 3 has a portrait.
        switcher.spr = Enumerable.Range(0, 4).Select(i => new Sprite()).ToArray();
        Host.Step();

        // Control passes to team[1], whose deplace stops being automatic and whose MecaBot is
        // disabled, while team[0] becomes a bot with MecaBot enabled. The portrait is spr[2],
        // which matches team[1]'s iam of 2.
        switcher.next_perso();

        Assert.Same(team[1], level.iam);
        Assert.False(team[1].GetComponent<deplace>().automatique || team[1].GetComponentInChildren<MecaBot>().enabled);
        Assert.True(team[0].GetComponent<info>().bot && team[0].GetComponentInChildren<MecaBot>().enabled);
        Assert.Same(switcher.spr[2], switcher.img.sprite);
        // Two more switches cycle 1 → 2 → 0 without handing control to the team-1 enemy.
        switcher.next_perso();
        switcher.next_perso();
        Assert.Same(team[0], level.iam);
    }

    [Fact]
    public void EnteringFreezesTheRiderAndLeavingPutsHimAboveTheCar()
    {
        GameObject player = Character("Player", Vector3.zero);
        Make("Body", default, player.transform).AddComponent<Animator>();
        player.AddComponent<CapsuleCollider>();
        Rigidbody playerBody = player.AddComponent<Rigidbody>();
        GameObject car = Make("Car", new Vector3(5, 0, 0));
        car.AddComponent<info>().iam = 1;
        follow engine = car.AddComponent<follow>();
        // The car starts parked: engine disabled and body kinematic, so entering must flip both.
        engine.enabled = false;
        Rigidbody carBody = car.AddComponent<Rigidbody>();
        carBody.isKinematic = true;
        easy level = Level(player, car);
        level.score = 7;
        SwitchPerso switcher = level.gameObject.AddComponent<SwitchPerso>();
        switcher.inperso = true;
        switcher.show_end = true;
        Host.Step(30);

        // Entering makes the car's info the scriptplayer and disables the rider's targeting. It
        // freezes the rider as a kinematic trigger, runs the car engine with live physics, and
        // leaves the level score of 7 in GameManager.me.lvl[0].
        switcher.Change_automatique();

        Assert.Same(car.GetComponent<info>(), level.scriptplayer);
        Assert.False(player.GetComponent<cible>().enabled);
        Assert.True(playerBody.isKinematic && player.GetComponent<CapsuleCollider>().isTrigger);
        Assert.True(engine.enabled && !carBody.isKinematic);
        Assert.Equal(7, GameManager.me.lvl[0]);

        // Leaving puts the rider 2 units above the car, so the car at (5,0,0) gives (5,2,0). It
        // restores targeting, and the car goes back to disabled and kinematic.
        switcher.Change_automatique();

        Assert.Same(player, level.iam);
        Assert.Equal(new Vector3(5, 2, 0), player.transform.position);
        Assert.True(player.GetComponent<cible>().enabled);
        Assert.False(engine.enabled || !carBody.isKinematic);
    }

    [Fact]
    public void CheckCarEntersTheNearestBoxAndLeavesAtTheExitTag()
    {
        GameObject player = Character("Player", Vector3.zero);
        Make("Body", default, player.transform).AddComponent<Animator>();
        easy level = Level(player);
        GameObject prefab = new GameObject("Buggy");
        prefab.AddComponent<info>();
        Host.Resource("Buggy", prefab);
        // Slot 1 of the car list holds the Buggy prefab, and the near box's info.iam of 1 selects
        // that slot.
        GameManager.me.car = new[] { new GameManager.Car(), new GameManager.Car { iam = prefab } };
        GameObject box = Make("Box", new Vector3(3, 0, 0));
        box.tag = "Box";
        box.AddComponent<info>().iam = 1;
        Make("Far", new Vector3(30, 0, 0)).tag = "Box";
        // The Stone tag matches Tag_out, so this object marks where the rider is put on leaving.
        Make("Exit", new Vector3(0, 0, -9)).tag = "Stone";
        SwitchPerso switcher = level.gameObject.AddComponent<SwitchPerso>();
        switcher.inperso = true;
        switcher.Check_Car = true;
        switcher.Tag_out = Tagg.Stone;
        switcher.ENTRER();
        Assert.Same(player, level.iam);
        Host.Step(60);

        // Entering uses the nearer box at x = 3 instead of the one at x = 30. It spawns the Buggy
        // at that box's position and destroys the box.
        switcher.Change_automatique();
        Host.Step();

        Assert.Equal("Buggy(Clone)", level.iam.name);
        Assert.Equal(new Vector3(3, 0, 0), level.car.transform.position);
        // Unity's bool conversion of an object is false once it has been destroyed.
        Assert.False(box);

        switcher.Change_automatique();
        // Leaving puts the player onto the Stone-tagged exit at (0,0,-9), not next to the car.
        Assert.Equal(new Vector3(0, 0, -9), player.transform.position);
    }

    [Fact]
    public void FarSpawnsFillPointsAwayFromThePlayerOnce()
    {
        Level(Make("Player"));
        GameObject crate = new GameObject("Crate");
        Host.Resource("Crate", crate);
        GameObject far = Make("Far", new Vector3(100, 0, 0));
        GameObject near = Make("Near", new Vector3(10, 0, 0));
        far.tag = near.tag = "Respawn";
        Make("Spawner").AddComponent<Create_on_respawn>().obj = new[] { crate };

        // No crate exists after 150 steps. By step 250 the far point holds a Crate clone while the
        // near point at x = 10 stays empty, and 50 more steps add no second crate.
        Host.Step(150);
        Assert.Equal(0, far.transform.childCount);
        Host.Step(100);

        Assert.Equal("Crate(Clone)", far.transform.GetChild(0).name);
        Assert.Equal(0, near.transform.childCount);
        Host.Step(50);
        Assert.Equal(1, far.transform.childCount);
    }

    [Fact]
    public void PadMovesThePlayerRelativeToTheCameraJumpsAndBoosts()
    {
        Make("Ground", new Vector3(0, -0.5f, 0)).AddComponent<BoxCollider>().size = new Vector3(100, 1, 100);
        GameObject camera = Make("Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        // The camera is turned 90° about y, so its forward is world +x and pad input should map to
        // +x.
        camera.transform.rotation = Quaternion.Euler(0, 90, 0);
        GameObject player = Character("Player", Vector3.zero);
        player.AddComponent<CharacterController>();
        Make("Body", default, player.transform).AddComponent<Animator>();
        deplace move = player.AddComponent<deplace>();
        move.can_jump = true;
        move.Jump_Power = 40;
        move.can_boost = true;
        easy level = Level(player);
        level.gameObject.AddComponent<Sonman>().clips = new[] { new AudioClip(), new AudioClip() };

        // Full Vertical input moves the player along the camera's forward: x passes 5, z stays 0
        // to two decimals and the player faces +x.
        ETCInput.SetAxis("Vertical", 1);
        Host.Step(50);
        Assert.True(player.transform.position.x > 5);
        Assert.Equal(0, player.transform.position.z, 2);
        Assert.Equal(Vector3.right, player.transform.forward);

        ETCInput.SetAxis("Vertical", 0);
        Host.Step(50);
        // Jumping must lift the player above y = 1 within 10 steps, and after 100 more steps it
        // must be back on the ground at y = 0.
        ETCInput.Press("Jump");
        Host.Step(10);
        Assert.True(player.transform.position.y > 1);
        Host.Step(100);
        Assert.Equal(0, player.transform.position.y);

        float x = player.transform.position.x;
        // With the pad released, the boost alone must carry the player more than one unit further
        // along x in 25 steps.
        move.Set_Boost();
        Host.Step(25);
        Assert.True(player.transform.position.x > x + 1);
    }

    [Fact]
    public void BotWalksToItsTargetAndStopsInsideTheAggroZone()
    {
        Level();
        Make("Ground", new Vector3(0, -0.5f, 0)).AddComponent<BoxCollider>().size = new Vector3(100, 1, 100);
        // The bot is on team 1 and starts turned 60° away from the team-0 hero at z = 20.
        GameObject bot = Character("Bot", Vector3.zero, 1, true);
        bot.transform.rotation = Quaternion.Euler(0, 60, 0);
        bot.AddComponent<CharacterController>();
        bot.AddComponent<deplace>();
        GameObject hero = Character("Hero", new Vector3(0, 0, 20));
        GameObject runner = Character("Runner", new Vector3(-10, 0, 0), 1, true);
        NavMeshAgent agent = runner.AddComponent<NavMeshAgent>();
        runner.AddComponent<deplace>();

        // After 300 steps the bot targets the hero and stops 4 to 5 units from it. The runner's
        // agent heads for the hero, closing from about 22.4 units to under 20.
        Host.Step(300);

        Assert.Same(hero, bot.GetComponent<cible>().Target);
        Assert.InRange(Vector3.Distance(bot.transform.position, hero.transform.position), 4, 5);
        Assert.Equal(hero.transform.position, agent.destination);
        Assert.True(Vector3.Distance(runner.transform.position, hero.transform.position) < 20);
    }

    [Fact]
    public void GroundCheckIsTrueStandingAndFalseInTheAir()
    {
        Level();
        Make("Ground", new Vector3(0, -0.5f, 0)).AddComponent<BoxCollider>().size = new Vector3(10, 1, 10);
        GameObject player = Character("Player", Vector3.zero);
        player.layer = 8;
        player.AddComponent<CharacterController>();
        deplace move = player.AddComponent<deplace>();
        // Movement is off, so the player stays where it is placed and only the ground check
        // changes.
        move.can_move = false;
        move.ground.check_ground = true;
        move.ground.Layer_Ground = 1;

        Host.Step();
        Assert.True(move.ground.OnGroud);
        // Raised to y = 10 above a ground whose top is at y = 0, the next step must read not
        // grounded.
        player.transform.position = new Vector3(0, 10, 0);
        Host.Step();
        Assert.False(move.ground.OnGroud);
    }

    [Fact]
    public void TargetIsTheNearestLivingEnemyUnlessOneWasGiven()
    {
        Level();
        GameObject hero = Character("Hero", Vector3.zero);
        Character("Friend", new Vector3(1, 0, 0));
        GameObject dead = Character("Dead", new Vector3(2, 0, 0), 1);
        GameObject near = Character("Near", new Vector3(5, 0, 0), 1);
        Character("Far", new Vector3(9, 0, 0), 1);
        GameObject given = Character("Given", new Vector3(0, 0, 50), 2);
        // Damage of 20 kills the enemy at x = 2, so it must be skipped as a target.
        dead.GetComponent<info>().takethis(20);
        Host.Step(2);
        // Friend at x = 1 shares the hero's team, so the nearest living enemy is Near at a
        // distance of exactly 5.
        Assert.Same(near, hero.GetComponent<cible>().Target);
        Assert.Equal(5, hero.GetComponent<cible>().target_distance);

        // A given target is kept even though Near is closer. Once it is destroyed, targeting falls
        // back to the nearest enemy.
        hero.GetComponent<cible>().Target = given;
        Host.Step();
        Assert.Same(given, hero.GetComponent<cible>().Target);
        Object.Destroy(given);
        Host.Step(2);
        Assert.Same(near, hero.GetComponent<cible>().Target);
    }

    [Fact]
    public void FinishKeepsOnlyABetterScore()
    {
        easy level = Level();
        GameManager.me.inlevel = 1;
        GameManager.me.lvl[1] = 50;
        level.score = 20;
        // A score of 20 under the stored 50 still finishes the level but leaves lvl[1] at 50; a
        // later score of 80 replaces it.
        level.finish("end");
        Assert.True(level.isfinish);
        Assert.Equal(50, GameManager.me.lvl[1]);
        level.score = 80;
        level.finish("end");
        Assert.Equal(80, GameManager.me.lvl[1]);
    }
}
