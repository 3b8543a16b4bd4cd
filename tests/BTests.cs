/*
 * Drives the player controllers, enemies, bosses and level-end scripts through StandIn and checks
 * their timing frame by frame. Each test builds its cast with Girl, Foe or Make, begins contacts
 * with StandIn.Touch and ends them with StandIn.Part, presses keys or sets axes, then runs whole
 * frames with StandIn.Frame. The frame counts between asserts are the timings under test, so a
 * changed delay in a script shifts the numbers here. Results are read back as velocities, the
 * active pose object, animator state names, played clips, live clones found by their "(Clone)"
 * names, and the active scene's name.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BTests : Scene
{
    // The ground's contact: it stops a body falling through it, as Unity's solver would.
    static string Scene() => SceneManager.GetActiveScene().name;

    /// <summary>
    /// Only live objects with exactly this name count, so a destroyed clone drops out; clones carry
    /// the "(Clone)" suffix that Instantiate adds, as in Count("blood(Clone)").
    /// </summary>
    static int Count(string name) => StandIn.Objects(name).Count();

    /// <summary>
    /// Picks the last match when several live objects share the name; at least one must exist, or
    /// Last throws.
    /// </summary>
    static Vector2 Velocity(string name) => StandIn.Objects(name).Last().GetComponent<Rigidbody2D>().velocity;

    // Every object field of c gets a body, so that the prefabs it throws can be pushed.
    static void Bodies(Component c)
    {
        // GetFields() without flags sees only public instance fields, and only those holding a
        // GameObject are touched; one that already has a Rigidbody2D is skipped, so no object gets
        // a second body.
        foreach (var f in c.GetType().GetFields())
            if (f.GetValue(c) is GameObject g && g.GetComponent<Rigidbody2D>() == null) g.AddComponent<Rigidbody2D>();
    }

    // Animation state objects, the first one shown.
    static GameObject[] States(int n)
    {
        var states = Objs("state", n);
        // Every entry after the first starts hidden, so exactly one pose, state[0], is active at
        // the start; the pose asserts read activeSelf on these objects.
        foreach (var st in states.Skip(1)) st.SetActive(false);
        return states;
    }

    // The 血姬 sword girl at the origin, facing right.
    static 新血姬player Girl() => Make<新血姬player>("player", p =>
    {
        p.gameObject.AddComponent<Rigidbody2D>();
        // Seventeen pose objects; the tests read indices from 0, the idle pose, up to 14.
        p.state = States(17);
        p.hang_collider.AddComponent<hang_detection>();
        // Runs last, so every GameObject field, the thrown prefabs among them, has a Rigidbody2D
        // that Instantiate copies and Velocity can read.
        Bodies(p);
    }, "Player");

    // An enemy at x 5 hunting the girl, with sensors on its trigger and attack colliders.
    static T Foe<T>(新血姬player girl, Action<T> setup = null) where T : MonoBehaviour => Make<T>("enemy", e =>
    {
        // The girl stands at the origin, so each enemy starts to her right and faces left toward
        // her; that is why its run and dash speeds come out negative, e.g. -3 for 血姬enemy1's run.
        e.transform.position = new Vector3(5, 0);
        e.gameObject.AddComponent<Rigidbody2D>();
        Bodies(e);
        // Each public field whose name contains "collider" must hold a GameObject for this cast;
        // it goes to Sensor so that trigger_collider, atk_collider, atk_collider4 or
        // exit_trigger_collider can be touched with the girl.
        foreach (var f in typeof(T).GetFields())
            if (f.Name.Contains("collider")) Sensor((GameObject)f.GetValue(e));
        // Each enemy type used here needs a public field named player; GetField returns null
        // otherwise and SetValue then throws.
        typeof(T).GetField("player").SetValue(e, girl.gameObject);
        // setup runs after everything above, so a test can change walk_offset or hide death before
        // the first frame.
        setup?.Invoke(e);
    });

    static void Hitbox(GameObject weapon, string tag, Component girl)
    {
        // The tag says whose hit the girl takes, as the claw and blade objects tagged "boss1",
        // "enemy2" or "boss5" do in other tests.
        weapon.tag = tag;
        weapon.AddComponent<BoxCollider2D>().isTrigger = true;
        // The contact begins now, while the weapon may still be hidden; in the enemy1 and enemy2
        // tests the girl is only dead on the frame the weapon shows.
        StandIn.Touch(weapon, girl.gameObject);
    }

    // An inactive boss whose hp a level end reads: nothing until kill sets it to 0, the curtain at tick 300, the next scene at 600.
    static void EndsLevel<B>(Func<GameObject, GameObject> end, Action<B> kill, string next) where B : Component
    {
        var boss = new GameObject("boss");
        boss.SetActive(false);
        var b = boss.AddComponent<B>();
        var mubu = end(boss);
        // 600 frames with the boss still alive must leave the curtain down, so the count can only
        // start from the fall.
        StandIn.Frame(600);
        Assert.False(mubu.activeSelf);
        // kill sets hp to 0, or to -1 for 结束detect3; the 300 and 600 frames below are counted from
        // here.
        kill(b);
        // Frame 299 after the kill leaves the curtain down and frame 300 raises it.
        StandIn.Frame(299);
        Assert.False(mubu.activeSelf);
        StandIn.Frame(1);
        Assert.True(mubu.activeSelf);
        // 299 more frames keep the start scene "scene"; the 600th after the kill loads next, and
        // since a load takes effect at the end of a frame, the name has changed when that Frame
        // call returns.
        StandIn.Frame(299);
        Assert.Equal("scene", Scene());
        StandIn.Frame(1);
        Assert.Equal(next, Scene());
    }

    /// <summary>
    /// The contact is never parted, so the body stands on this ground for the rest of the test, and
    /// the landing asserts rely on it.
    /// </summary>
    static void Ground(Component c) => StandIn.Touch(c.gameObject, Obj("ground", parts: typeof(Floor)));

    [Fact]
    public void 新血姬player_runs_jumps_twice_slashes_a_combo_dashes_zooms_and_reloads()
    {
        var p = Girl();
        var rb = p.GetComponent<Rigidbody2D>();
        Ground(p);
        // Holding left for two frames: speed -4.32 and localScale.x -1, so she runs facing left,
        // and the knife clones later fly with negative x.
        StandIn.Axis("Horizontal", -1);
        StandIn.Frame(2);
        Assert.Equal(-4.32, rb.velocity.x, 3);
        Assert.Equal(-1, p.transform.localScale.x);
        Assert.True(p.state[1].activeSelf);
        Assert.False(p.state[0].activeSelf);

        StandIn.Axis("Horizontal", 0);
        // A jump: 3 frames after K the vertical speed is 11 and the jump pose state[2] shows.
        StandIn.Press(KeyCode.K);
        StandIn.Frame(3);
        Assert.Equal(11, rb.velocity.y, 3);
        Assert.True(p.state[2].activeSelf);
        StandIn.Frame(4);
        // A second K while airborne, 4 frames later, gives the double jump: vertical speed 20.85
        // against 11 for the first.
        StandIn.Press(KeyCode.K);
        StandIn.Frame(1);
        Assert.Equal(20.85, rb.velocity.y, 3);
        // 60 frames are enough to land on the ground contact: vertical speed 0 and the idle pose
        // again.
        StandIn.Frame(60);
        Assert.Equal(0, rb.velocity.y);
        Assert.True(p.state[0].activeSelf);

        // First slash of the combo: pose 6 and the slash clip on audio_source2 in the same frame.
        StandIn.Press(KeyCode.J);
        StandIn.Frame(1);
        Assert.True(p.state[6].activeSelf);
        Assert.Equal(new[] { p.slash }, StandIn.Played(p.audio_source2));
        StandIn.Frame(4);
        // Four frames later the first slash's light clone moves at -0.5 in x, matching her
        // left-facing scale.
        Assert.Equal(new Vector2(-0.5f, 0), Velocity("knife_light1(Clone)"));
        StandIn.Frame(14);
        // J again, 19 frames after the first press (1 + 4 + 14), opens the second stage, pose 11.
        StandIn.Press(KeyCode.J);
        StandIn.Frame(1);
        Assert.True(p.state[11].activeSelf);
        StandIn.Frame(3);
        // The knife_light3 clone appears on the 4th frame after the second slash, not the 3rd,
        // mirrored with scale -1.
        Assert.Equal(0, Count("knife_light3(Clone)"));
        StandIn.Frame(1);
        Assert.Equal(-1, StandIn.Objects("knife_light3(Clone)").Single().transform.localScale.x);
        StandIn.Frame(16);
        // A third J, 21 frames after the second (1 + 3 + 1 + 16), reaches pose 12.
        StandIn.Press(KeyCode.J);
        StandIn.Frame(1);
        Assert.True(p.state[12].activeSelf);

        StandIn.Frame(20);
        // The dash: L shows pose 3 at once, speed -48 with the woosh clip after 8 frames, and two
        // frames later she stops at 0 and idles.
        StandIn.Press(KeyCode.L);
        StandIn.Frame(1);
        Assert.True(p.state[3].activeSelf);
        StandIn.Frame(8);
        Assert.Equal(-48, rb.velocity.x, 3);
        Assert.Equal(new[] { p.woosh }, StandIn.Played(p.audio_source1));
        StandIn.Frame(2);
        Assert.Equal(0, rb.velocity.x);
        Assert.True(p.state[0].activeSelf);
        // K, then J three frames into the jump, gives the air attack pose 7.
        StandIn.Press(KeyCode.K);
        StandIn.Frame(3);
        StandIn.Press(KeyCode.J);
        StandIn.Frame(1);
        Assert.True(p.state[7].activeSelf);
        StandIn.Frame(1);
        var claw = Obj("claw", "boss1", trigger: true);
        StandIn.Touch(p.gameObject, claw); // an attack after a dash still shields her
        StandIn.Frame(1);
        Assert.False(p.is_dead);
        StandIn.Part(p.gameObject, claw);

        // Q toggles the camera zoom: 50 frames bring the lens from the size 5 that
        // CinemachineVirtualCamera starts with here down to 3.56, and a second Q with 60 frames
        // returns it to 5.
        StandIn.Press(KeyCode.Q);
        StandIn.Frame(50);
        Assert.Equal(3.56, p.ortho.m_Lens.OrthographicSize, 3);
        StandIn.Press(KeyCode.Q);
        StandIn.Frame(60);
        Assert.Equal(5, p.ortho.m_Lens.OrthographicSize, 3);
        Time.timeScale = 0.5f; // Q on a frame with no fixed step still zooms
        StandIn.Press(KeyCode.Q);
        // At half time scale it takes 100 frames to reach the 3.56 that 50 frames gave at full
        // speed.
        StandIn.Frame(100);
        Assert.Equal(3.56, p.ortho.m_Lens.OrthographicSize, 3);
        Time.timeScale = 1;

        // R: within one frame the girl is destroyed, while the active scene keeps its name
        // "scene".
        StandIn.Press(KeyCode.R);
        StandIn.Frame(1);
        // p == null goes through UnityEngine.Object's equality, which holds for a destroyed
        // object; Assert.Null would check the plain reference instead.
        Assert.True(p == null);
        Assert.Equal("scene", Scene());
    }

    [Fact]
    public void 新血姬player_dies_to_an_enemy_hitbox_with_its_pose_and_loads_its_death_CG()
    {
        var p = Girl();
        var claw = Obj("claw", "boss1", trigger: true);
        // The first claw touch comes two frames after J and leaves HP at 3.
        StandIn.Press(KeyCode.J);
        StandIn.Frame(2);
        StandIn.Touch(p.gameObject, claw);
        Assert.Equal(3, p.HP);
        StandIn.Part(p.gameObject, claw);
        StandIn.Frame(20);
        // A fresh touch after parting and 20 frames takes HP from 3 to -2 and drops one pic_blood
        // clone; is_dead, pose 14 and the scream follow one frame later.
        StandIn.Touch(p.gameObject, claw);
        Assert.Equal(-2, p.HP);
        Assert.Equal(1, Count("pic_blood(Clone)"));
        StandIn.Frame(1);
        Assert.True(p.is_dead);
        Assert.True(p.state[14].activeSelf);
        Assert.Equal(new[] { p.scream }, StandIn.Played(p.audio_source1));
        // The next frame scatters one intestine1 and six intestine2 clones.
        StandIn.Frame(1);
        Assert.Equal(1, Count("intestine1(Clone)"));
        Assert.Equal(6, Count("intestine2(Clone)"));
        // 70 frames after the fatal touch (1 + 1 + 68) the lens has closed in to 2.93.
        StandIn.Frame(68);
        Assert.Equal(2.93, p.ortho.m_Lens.OrthographicSize, 3);
        // After 1 + 1 + 68 + 280 frames the scene is still "scene"; the next frame, the 351st
        // after the fatal touch, loads 腰斩CG.
        StandIn.Frame(280);
        Assert.Equal("scene", Scene());
        StandIn.Frame(1);
        Assert.Equal("腰斩CG", Scene());

        // A second girl, killed by an "enemy2" sword instead, takes pose 10, throws her head at
        // (-20, 20) beside one sword clone, and loads "decap CG" 351 frames (2 + 349) after that
        // touch, the same delay as above.
        p = Girl();
        StandIn.Frame(1);
        StandIn.Touch(p.gameObject, Obj("sword", "enemy2", trigger: true));
        StandIn.Frame(2);
        Assert.True(p.state[10].activeSelf);
        Assert.Equal(new Vector2(-20, 20), Velocity("head(Clone)"));
        Assert.Equal(1, Count("sword(Clone)"));
        StandIn.Frame(349);
        Assert.Equal("decap CG", Scene());
    }
    [Fact]
    public void 血姬玩家控制_runs_turns_and_jumps_once_until_it_lands()
    {
        // rb is assigned here; the three poses are read as 0 idle, 1 running and 2 in the air.
        var p = Make<血姬玩家控制>("player", c => { c.rb = c.gameObject.AddComponent<Rigidbody2D>(); c.state = States(3); });
        StandIn.Axis("Horizontal", 1);
        StandIn.Frame(2);
        // A full axis gives speed 1.8 either way; only the sign and the scale flip with direction.
        Assert.Equal(1.8, p.rb.velocity.x, 3);
        Assert.True(p.state[1].activeSelf);
        Assert.False(p.state[0].activeSelf);
        StandIn.Axis("Horizontal", -1);
        StandIn.Frame(2);
        Assert.Equal(-1.8, p.rb.velocity.x, 3);
        Assert.Equal(-1, p.transform.localScale.x);

        StandIn.Axis("Horizontal", 0);
        StandIn.Press(KeyCode.Space);
        StandIn.Frame(2);
        // The jump is read after W: velocity (0, 6) and pose 2.
        StandIn.Press(KeyCode.W);
        StandIn.Frame(1);
        Assert.Equal(new Vector2(0, 6), p.rb.velocity);
        Assert.True(p.state[2].activeSelf);
        // Zeroing the velocity by hand is enough for the controller to idle on the next frame and
        // take W again, jumping to 6.
        p.rb.velocity = Vector2.zero;
        StandIn.Frame(1);
        Assert.True(p.state[0].activeSelf);
        StandIn.Press(KeyCode.W);
        StandIn.Frame(1);
        Assert.Equal(6, p.rb.velocity.y);
    }

    [Fact]
    public void ninjga_girl_move_runs_sprints_jumps_hangs_and_dies_into_its_CG()
    {
        var p = Make<ninjga_girl_move>("player", n =>
        {
            n.rb = n.gameObject.AddComponent<Rigidbody2D>();
            n.state = States(14);
            n.hang_collider.AddComponent<hang_detection>();
        }, "Player");
        Ground(p);
        StandIn.Axis("Horizontal", 1);
        StandIn.Frame(2);
        // Running speed 21.6; holding LeftShift sprints at 28.8 with pose 8, and releasing it
        // returns to 21.6 within two frames.
        Assert.Equal(21.6, p.rb.velocity.x, 3);
        Assert.True(p.state[1].activeSelf);
        StandIn.Press(KeyCode.LeftShift);
        StandIn.Frame(2);
        Assert.Equal(28.8, p.rb.velocity.x, 3);
        Assert.True(p.state[8].activeSelf);
        StandIn.Release(KeyCode.LeftShift);
        StandIn.Frame(2);
        Assert.Equal(21.6, p.rb.velocity.x, 3);

        StandIn.Axis("Horizontal", 0);
        // The jump is delayed: within 5 frames pose 2 shows while the vertical speed is still 0,
        // and speed 11 arrives on the 6th.
        StandIn.Press(KeyCode.K);
        StandIn.Frame(5);
        Assert.True(p.state[2].activeSelf);
        Assert.Equal(0, p.rb.velocity.y);
        StandIn.Frame(1);
        Assert.Equal(11, p.rb.velocity.y);
        StandIn.Frame(40);
        Assert.True(p.state[0].activeSelf);

        var wall = Obj("wall");
        // J while the hang sensor touches a wall gives the hang pose 4; parting from the wall
        // returns to idle the next frame.
        StandIn.Touch(p.hang_collider, wall);
        StandIn.Press(KeyCode.J);
        StandIn.Frame(1);
        Assert.True(p.state[4].activeSelf);
        StandIn.Part(p.hang_collider, wall);
        StandIn.Frame(1);
        Assert.True(p.state[0].activeSelf);

        // L, then J 12 frames later; a blade touch 3 frames into that attack does not kill, but a
        // fresh touch 21 frames after parting does, with pose 10 and "decap CG" 351 frames after
        // that touch.
        StandIn.Press(KeyCode.L);
        StandIn.Frame(12);
        StandIn.Press(KeyCode.J);
        StandIn.Frame(3);
        var blade = Obj("blade", "enemy2", trigger: true);
        StandIn.Touch(p.gameObject, blade); // a hit mid-attack, after a dash, does not hurt
        StandIn.Frame(1);
        Assert.False(p.is_dead);
        StandIn.Part(p.gameObject, blade);
        StandIn.Frame(20);
        StandIn.Touch(p.gameObject, blade);
        StandIn.Frame(1);
        Assert.True(p.is_dead);
        Assert.True(p.state[10].activeSelf);
        StandIn.Frame(350);
        Assert.Equal("decap CG", Scene());
    }
    [Fact]
    public void 血姬enemy1_patrols_and_dies_to_one_sneak_attack()
    {
        var e = Foe<血姬enemy1>(Girl(), x => x.walk_offset = 100);
        var rb = e.GetComponent<Rigidbody2D>();
        // Patrol timing from the first frame: walking at 1 with scale -1 on frame 1, idle by frame
        // 401, walking at -1 with scale 1 by 601, still walking at 1001 and idle at 1002.
        StandIn.Frame(1);
        Assert.Equal(1, rb.velocity.x);
        Assert.Equal("enemy1_walk", State(e.animator));
        Assert.Equal(-1, e.transform.localScale.x);
        StandIn.Frame(400);
        Assert.Equal(0, rb.velocity.x);
        Assert.Equal("enemy1_idle", State(e.animator));
        StandIn.Frame(200);
        Assert.Equal(-1, rb.velocity.x);
        Assert.Equal(1, e.transform.localScale.x);
        StandIn.Frame(400);
        Assert.Equal("enemy1_walk", State(e.animator));
        StandIn.Frame(1);
        Assert.Equal("enemy1_idle", State(e.animator));

        // One hit while it is unaware kills it: two frames later it plays die, the slash then
        // scream1 clips, moves to the "dead enemy" layer, and throws one blood, one body_part at
        // (80, 40) and two particle_blood clones.
        Hit(e);
        StandIn.Frame(2);
        Assert.Equal("enemy1_die", State(e.animator));
        Assert.Equal(new[] { e.slash, e.scream1 }, StandIn.Played(e.audio_source));
        Assert.Equal(LayerMask.NameToLayer("dead enemy"), e.gameObject.layer);
        Assert.Equal(1, Count("blood(Clone)"));
        Assert.Equal(new Vector2(80, 40), Velocity("body_part(Clone)"));
        Assert.Equal(2, Count("particle_blood(Clone)"));
    }

    [Fact]
    public void 血姬enemy1_wakes_chases_takes_less_once_moving_and_slashes_the_player()
    {
        var g = Girl();
        var e = Foe<血姬enemy1>(g);
        var rb = e.GetComponent<Rigidbody2D>();
        StandIn.Frame(1);
        // Its weapon becomes an "enemy1" hitbox touching the girl before any attack.
        Hitbox(e.weapon, "enemy1", g);
        // With both the exit and trigger sensors on the girl, it plays its trigger animation and
        // carries the tag "monster" after 15 frames, and runs at -3 on the 16th.
        StandIn.Touch(e.exit_trigger_collider, g.gameObject);
        StandIn.Touch(e.trigger_collider, g.gameObject);
        StandIn.Frame(15);
        Assert.Equal("enemy1_trigger", State(e.animator));
        Assert.Equal("monster", e.gameObject.tag);
        StandIn.Frame(1);
        Assert.Equal("enemy1_run", State(e.animator));
        Assert.Equal(-3, rb.velocity.x);
        // Two hits once it is running leave it alive and still running, where a single hit killed
        // it while unaware.
        Hit(e, 2);
        StandIn.Frame(1);
        Assert.Equal("enemy1_run", State(e.animator));

        // One frame after the atk sensor touches, it is in atk; 29 frames later it stands at 0
        // with the swing clip and the girl alive, and on the 30th it lunges at -40, shows the
        // weapon, mirrors knife_light1 to -1 and kills her.
        StandIn.Touch(e.atk_collider, g.gameObject);
        StandIn.Frame(1);
        Assert.Equal("enemy1_atk", State(e.animator));
        StandIn.Frame(29);
        Assert.Equal(0, rb.velocity.x);
        Assert.Equal(new[] { e.swing }, StandIn.Played(e.audio_source2));
        Assert.False(g.is_dead);
        StandIn.Frame(1);
        Assert.True(e.weapon.activeSelf);
        Assert.Equal(-40, rb.velocity.x);
        Assert.Equal(-1, StandIn.Objects("knife_light1(Clone)").Single().transform.localScale.x);
        Assert.True(g.is_dead);
        StandIn.Frame(1);
        // On the frame after the kill its trigger_collider is destroyed, so == null holds; two
        // frames later the weapon hides.
        Assert.True(e.trigger_collider == null);
        StandIn.Frame(2);
        Assert.False(e.weapon.activeSelf);
    }

    [Fact]
    public void 血姬enemy2_wakes_dash_slashes_stands_down_when_the_player_dies_and_bleeds_out()
    {
        var g = Girl();
        var e = Foe<血姬enemy2>(g);
        var rb = e.GetComponent<Rigidbody2D>();
        StandIn.Frame(1);
        Hitbox(e.weapon, "enemy2", g);
        // Idle under the state name "enemy3 idle"; this enemy's animator states carry enemy3
        // names.
        Assert.Equal("enemy3 idle", State(e.animator));
        StandIn.Touch(e.trigger_collider, g.gameObject);
        StandIn.Touch(e.atk_collider, g.gameObject);
        // With both sensors touched: the trigger animation after 5 frames, then running at -5 on
        // the 6th.
        StandIn.Frame(5);
        Assert.Equal("enemy3 trigger", State(e.animator));
        StandIn.Frame(1);
        Assert.Equal("enemy3 run", State(e.animator));
        Assert.Equal(-5, rb.velocity.x);
        StandIn.Frame(33); // the attack waits for its 40-tick cooldown
        Assert.Equal("enemy3 atk1", State(e.animator));
        Assert.Equal(0, rb.velocity.x);
        // 48 frames into atk1 the girl still lives; the 49th dash-slashes at speed 130 with the
        // weapon and one knife_light2, killing her.
        StandIn.Frame(48);
        Assert.False(g.is_dead);
        StandIn.Frame(1);
        Assert.Equal(130, rb.velocity.x);
        Assert.True(e.weapon.activeSelf);
        Assert.Equal(1, Count("knife_light2(Clone)"));
        Assert.True(g.is_dead);
        // After the kill it stands down: the weapon hides 10 frames later, both sensors go
        // inactive and it stops 26 frames after that, and 100 more frames bring no second
        // knife_light2.
        StandIn.Frame(10);
        Assert.False(e.weapon.activeSelf);
        StandIn.Frame(26);
        Assert.False(e.trigger_collider.activeSelf);
        Assert.False(e.atk_collider.activeSelf);
        Assert.Equal(0, rb.velocity.x);
        StandIn.Frame(100);
        Assert.Single(StandIn.Objects("knife_light2(Clone)"));

        // 25 hits strip the bra; 5 more, 30 in all, kill it with die1, two limbs thrown at (-5, 4)
        // and (-2, 4), scream2 last and the "dead enemy" layer.
        Hit(e, 25);
        StandIn.Frame(1);
        Assert.False(e.bra.activeSelf);
        Hit(e, 5);
        StandIn.Frame(1);
        Assert.Equal("enemy3 die1", State(e.animator));
        Assert.Equal(new Vector2(-5, 4), Velocity("limb1(Clone)"));
        Assert.Equal(new Vector2(-2, 4), Velocity("limb2(Clone)"));
        Assert.Equal(e.scream2, StandIn.Played(e.audio_source).Last());
        Assert.Equal(LayerMask.NameToLayer("dead enemy"), e.gameObject.layer);
    }
    [Fact]
    public void 血姬enemy3_patrols_chases_until_the_player_leaves_throws_a_star_and_dies_with_its_body_part()
    {
        var g = Girl();
        var e = Foe<血姬enemy3>(g, x => x.walk_offset = 700);
        var rb = e.GetComponent<Rigidbody2D>();
        StandIn.Frame(1);
        Assert.Equal(-1, rb.velocity.x);
        Assert.Equal("enemy2_walk", State(e.animator));
        // Once sensed: the trigger animation after 15 frames, then running at -3 on the 16th.
        StandIn.Touch(e.exit_trigger_collider, g.gameObject);
        StandIn.Touch(e.trigger_collider, g.gameObject);
        StandIn.Frame(15);
        Assert.Equal("enemy2_trigger", State(e.animator));
        StandIn.Frame(1);
        Assert.Equal("enemy2_run", State(e.animator));
        Assert.Equal(-3, rb.velocity.x);
        // Parting from both sensors makes it idle and stop the next frame; touching again repeats
        // the same 16-frame wake.
        StandIn.Part(e.exit_trigger_collider, g.gameObject);
        StandIn.Part(e.trigger_collider, g.gameObject);
        StandIn.Frame(1);
        Assert.Equal("enemy2_idle", State(e.animator));
        Assert.Equal(0, rb.velocity.x);
        StandIn.Touch(e.exit_trigger_collider, g.gameObject);
        StandIn.Touch(e.trigger_collider, g.gameObject);
        StandIn.Frame(16);
        Assert.Equal("enemy2_run", State(e.animator));
        // Two hits while it runs do not stop it.
        Hit(e, 2);
        StandIn.Frame(1);
        Assert.Equal("enemy2_run", State(e.animator));

        // 59 frames after the atk sensor touches it is in its attack with no star yet; the star
        // leaves on the 60th at (-50, 0), and 30 frames later it pauses.
        StandIn.Touch(e.atk_collider, g.gameObject);
        StandIn.Frame(59);
        Assert.Equal("enemy2_atk", State(e.animator));
        Assert.Equal(0, Count("star(Clone)"));
        StandIn.Frame(1);
        Assert.Equal(new Vector2(-50, 0), Velocity("star(Clone)"));
        StandIn.Frame(30);
        Assert.Equal("enemy2_pause", State(e.animator));
        // A claw tagged "enemy1" touches the girl; 40 frames later this enemy is in its attack
        // again.
        StandIn.Touch(g.gameObject, Obj("claw", "enemy1", trigger: true));
        StandIn.Frame(40);
        Assert.Equal("enemy2_atk", State(e.animator));

        // The killing hit is the third: three slash clips, matching the three hits, then scream1,
        // one blood2 and a body_part at (80, 40).
        Hit(e);
        StandIn.Frame(2);
        Assert.Equal("enemy2_die", State(e.animator));
        Assert.Equal(new[] { e.slash, e.slash, e.slash, e.scream1 }, StandIn.Played(e.audio_source));
        Assert.Equal(1, Count("blood2(Clone)"));
        Assert.Equal(new Vector2(80, 40), Velocity("body_part(Clone)"));
    }

    [Fact]
    public void enemy3_ctrl_chases_once_sensed_then_dash_slashes_and_leaps_and_dies_in_five_hits()
    {
        var g = Girl();
        var e = Foe<enemy3_ctrl>(g);
        var rb = e.GetComponent<Rigidbody2D>();
        // trigger_collider alone does not start it: after one frame it is still at rest.
        StandIn.Touch(e.trigger_collider, g.gameObject);
        StandIn.Frame(1);
        Assert.Equal(Vector2.zero, rb.velocity);
        StandIn.Touch(e.trigger_collider3, g.gameObject);
        StandIn.Frame(31); // 30 ticks of chase before trigger 1 may fire
        Assert.Equal(-3, rb.velocity.x);
        Assert.Equal("enemy3 run", State(e.animator));
        // Three frames later it starts atk1 with the weapon hidden; 18 on it slashes at -20 with
        // the weapon shown, 11 later it idles with the weapon hidden, and 18 after that it leaps
        // in atk2 at (-5, 10), weapon shown.
        StandIn.Frame(3);
        Assert.Equal("enemy3 atk1", State(e.animator));
        Assert.False(e.weapon.activeSelf);
        StandIn.Frame(18);
        Assert.Equal(-20, rb.velocity.x);
        Assert.True(e.weapon.activeSelf);
        StandIn.Frame(11);
        Assert.Equal("enemy3 idle", State(e.animator));
        Assert.False(e.weapon.activeSelf);
        StandIn.Frame(18);
        Assert.Equal("enemy3 atk2", State(e.animator));
        Assert.Equal(new Vector2(-5, 10), rb.velocity);
        Assert.True(e.weapon.activeSelf);

        // Four hits leave it standing; the fifth destroys its weapon and plays die1, falling at
        // -10, with two limbs and six blood clones in all.
        Hit(e, 4);
        StandIn.Frame(1);
        Assert.True(e.weapon != null);
        Hit(e);
        StandIn.Frame(1);
        Assert.True(e.weapon == null);
        Assert.Equal("enemy3 die1", State(e.animator));
        Assert.Equal(-10, rb.velocity.y);
        Assert.Equal(new Vector2(-5, 4), Velocity("limb1(Clone)"));
        Assert.Equal(new Vector2(-2, 4), Velocity("limb2(Clone)"));
        Assert.Equal(6, Count("blood(Clone)"));
    }
    [Fact]
    public void enemy3_ctrl_holds_back_while_the_player_is_in_its_second_zone_then_strikes_again()
    {
        var g = Girl();
        var e = Foe<enemy3_ctrl>(g);
        StandIn.Touch(e.trigger_collider3, g.gameObject);
        StandIn.Frame(31);
        StandIn.Touch(e.trigger_collider2, g.gameObject);
        StandIn.Frame(1);
        StandIn.Part(e.trigger_collider2, g.gameObject);
        StandIn.Touch(e.trigger_collider, g.gameObject);
        // One frame inside trigger_collider2 holds it back: where the first test saw atk1 3 frames
        // after the 31, here it is still running 128 frames later and strikes on the 129th.
        StandIn.Frame(128);
        Assert.Equal("enemy3 run", State(e.animator));
        StandIn.Frame(1);
        Assert.Equal("enemy3 atk1", State(e.animator));
    }
    [Fact]
    public void boss1_ctrl_walks_at_the_player_dash_slashes_pushes_and_breaks_apart_after_ten_hits()
    {
        var g = Girl();
        var e = Foe<boss1_ctrl>(g);
        var rb = e.GetComponent<Rigidbody2D>();
        StandIn.Touch(e.trigger_collider, g.gameObject);
        StandIn.Frame(30); // 30 walking ticks before the trigger counts
        // Walking at -2.5 after 30 frames; 3 more start boss1_atk at -8, the weapon shows on the
        // 28th frame of it and hides 20 frames later as it walks again.
        Assert.Equal(-2.5, rb.velocity.x, 3);
        Assert.Equal("boss_walk", State(e.animator));
        StandIn.Frame(3);
        Assert.Equal("boss1_atk", State(e.animator));
        Assert.Equal(-8, rb.velocity.x);
        StandIn.Frame(27);
        Assert.False(e.weapon.activeSelf);
        StandIn.Frame(1);
        Assert.True(e.weapon.activeSelf);
        StandIn.Frame(20);
        Assert.False(e.weapon.activeSelf);
        Assert.Equal("boss_walk", State(e.animator));

        // Moving the girl to trigger_collider2 starts the push: no pusher1 after 43 frames, one
        // pusher2 at the boss's own position on the 44th, and neither remains 20 frames later.
        StandIn.Part(e.trigger_collider, g.gameObject);
        StandIn.Touch(e.trigger_collider2, g.gameObject);
        StandIn.Frame(43);
        Assert.Equal(0, Count("pusher1(Clone)"));
        StandIn.Frame(1);
        Assert.Equal(e.transform.position, StandIn.Objects("pusher2(Clone)").Single().transform.position);
        StandIn.Frame(20);
        Assert.Equal(0, Count("pusher1(Clone)") + Count("pusher2(Clone)"));

        // Nine hits leave it; the tenth destroys the boss itself, throws limb2 at (-9, 4), puts
        // limb3 at (5.5, 1), half a unit right of and one above the boss at x 5, and leaves 11
        // blood clones.
        Hit(e, 9);
        StandIn.Frame(1);
        Assert.True(e != null);
        Hit(e);
        StandIn.Frame(1);
        Assert.True(e == null);
        Assert.Equal(new Vector2(-9, 4), Velocity("limb2(Clone)"));
        Assert.Equal(new Vector3(5.5f, 1), StandIn.Objects("limb3(Clone)").Single().transform.position);
        Assert.Equal(11, Count("blood(Clone)"));
    }

    [Fact]
    public void archer_ctrl_wakes_steps_in_shoots_an_arrow_and_falls_apart_in_two_hits()
    {
        var g = Girl();
        // death starts hidden, so the last asserts can see the archer show it.
        var e = Foe<archer_ctrl>(g, x => x.death.SetActive(false));
        var rb = e.GetComponent<Rigidbody2D>();
        StandIn.Frame(1);
        Assert.Equal("archer_idle", State(e.animator));
        StandIn.Touch(e.trigger_collider, g.gameObject);
        StandIn.Touch(e.atk_collider, g.gameObject);
        // The trigger animation, under an enemy3 state name, after 5 frames, then a slow step in
        // at -0.1.
        StandIn.Frame(5);
        Assert.Equal("enemy3 trigger", State(e.animator));
        StandIn.Frame(1);
        Assert.Equal(-0.1, rb.velocity.x, 3);
        StandIn.Frame(33); // the first shot waits for its 40-tick cooldown
        Assert.Equal("archer_atk", State(e.animator));
        Assert.Equal(0, rb.velocity.x);
        // 35 frames into the attack an arrow_left clone exists but has not moved; 9 frames later
        // it flies at (-12, 0) with the bow_shoot clip.
        StandIn.Frame(35);
        Assert.Equal(Vector2.zero, Velocity("arrow_left(Clone)"));
        StandIn.Frame(9);
        Assert.Equal(new Vector2(-12, 0), Velocity("arrow_left(Clone)"));
        Assert.Equal(new[] { e.bow_shoot }, StandIn.Played(e.audio_source));

        // Two hits end it: archer_disappear, scream2 on audio_source2, death shown, head, limb and
        // bow clones thrown at (1, 16), (6, 6) and (-2, 2), and one particle_blood2.
        Hit(e, 2);
        StandIn.Frame(1);
        Assert.Equal("archer_disappear", State(e.animator));
        Assert.Equal(new[] { e.scream2 }, StandIn.Played(e.audio_source2));
        Assert.True(e.death.activeSelf);
        Assert.Equal(new Vector2(1, 16), Velocity("head(Clone)"));
        Assert.Equal(new Vector2(6, 6), Velocity("limb(Clone)"));
        Assert.Equal(new Vector2(-2, 2), Velocity("bow(Clone)"));
        Assert.Equal(1, Count("particle_blood2(Clone)"));
    }
    [Fact]
    public void boss4_ctrl_sits_until_sensed_then_dash_slashes_teleports_above_to_slam_and_dies_in_30_hits()
    {
        var g = Girl();
        var e = Foe<boss4_ctrl>(g);
        var rb = e.GetComponent<Rigidbody2D>();
        // shocks counts each call of the boss's shock event through an ordinary AddListener.
        int shocks = 0;
        e.shock.AddListener(() => shocks++);
        StandIn.Frame(1);
        Assert.Equal("final sitting", State(e.animator));
        StandIn.Touch(e.trigger_collider, g.gameObject);
        // 45 frames after sensing it shows its trigger animation; on the 46th it runs at -2 with
        // scale -1, toward the girl at the origin.
        StandIn.Frame(45);
        Assert.Equal("final trigger", State(e.animator));
        StandIn.Frame(1);
        Assert.Equal("final run", State(e.animator));
        Assert.Equal(-2, rb.velocity.x);
        Assert.Equal(-1, e.transform.localScale.x);

        StandIn.Touch(e.atk_collider, g.gameObject);
        StandIn.Frame(1);
        // Either of two attacks may open, and the test accepts both names.
        Assert.Contains(State(e.animator), new[] { "final atk1", "final atk4" });
        // 39 frames in it dashes at -80 with the slash clip; 4 later the weapon shows beside one
        // knife2.
        StandIn.Frame(39);
        Assert.Equal(-80, rb.velocity.x);
        Assert.Equal(new[] { e.slash }, StandIn.Played(e.audio_source2));
        StandIn.Frame(4);
        Assert.True(e.weapon.activeSelf);
        Assert.Equal(1, Count("knife2(Clone)"));
        StandIn.Frame(26);
        // Moving the girl to atk_collider4 starts atk2 within 2 frames; 44 frames later the boss
        // stands at (20, 2), 20 units right of the girl at x 0, and 17 more bring its slam with
        // weapon3, one shock and a second knife2.
        StandIn.Part(e.atk_collider, g.gameObject);
        StandIn.Touch(e.atk_collider4, g.gameObject);
        StandIn.Frame(2);
        Assert.Equal("final atk2", State(e.animator));
        StandIn.Frame(44);
        Assert.Equal(new Vector3(20, 2), e.transform.position);
        StandIn.Frame(17);
        Assert.True(e.weapon3.activeSelf);
        Assert.Equal(1, shocks);
        Assert.Equal(2, Count("knife2(Clone)"));

        // 30 hits kill it: final die, scream2 last, weapon3 hidden, and limb1 thrown at (-1, 9)
        // spinning at -1.
        Hit(e, 30);
        StandIn.Frame(1);
        Assert.Equal("final die", State(e.animator));
        Assert.Equal(e.scream2, StandIn.Played(e.audio_source).Last());
        Assert.False(e.weapon3.activeSelf);
        var limb = StandIn.Objects("limb1(Clone)").Single().GetComponent<Rigidbody2D>();
        Assert.Equal(new Vector2(-1, 9), limb.velocity);
        Assert.Equal(-1, limb.angularVelocity);
    }

    [Fact]
    public void boss4_ctrl_facing_right_teleports_left_of_the_player_and_slams_toward_it()
    {
        var g = Girl();
        // With the girl at x 10, right of the boss at 5, it faces her with scale 1 after waking,
        // teleports to x -10, 20 to her left, and slams at +30 toward her.
        g.transform.position = new Vector3(10, 0);
        var e = Foe<boss4_ctrl>(g);
        var rb = e.GetComponent<Rigidbody2D>();
        StandIn.Touch(e.trigger_collider, g.gameObject);
        StandIn.Frame(46);
        Assert.Equal(1, e.transform.localScale.x);
        StandIn.Touch(e.atk_collider4, g.gameObject);
        StandIn.Frame(55);
        Assert.Equal(-10, e.transform.position.x);
        Assert.Equal(30, rb.velocity.x);
    }

    [Fact]
    public void boss5_ctrl_wakes_dash_slashes_teleports_and_dies_into_its_second_phase()
    {
        var g = Girl();
        var e = Foe<boss5_ctrl>(g);
        var rb = e.GetComponent<Rigidbody2D>();
        int shocks = 0;
        e.shock.AddListener(() => shocks++);
        StandIn.Frame(1);
        Assert.Equal("boss5 sitting", State(e.animator));
        // boss2, the second-phase object, starts hidden.
        Assert.False(e.boss2.activeSelf);
        StandIn.Touch(e.trigger_collider, g.gameObject);
        // The trigger animation 55 frames after sensing, then running at -6 on the 56th.
        StandIn.Frame(55);
        Assert.Equal("boss5 trigger", State(e.animator));
        StandIn.Frame(1);
        Assert.Equal("boss5 run", State(e.animator));
        Assert.Equal(-6, rb.velocity.x);

        StandIn.Touch(e.atk_collider, g.gameObject);
        StandIn.Frame(1);
        Assert.Contains(State(e.animator), new[] { "boss5 atk1", "boss5 atk4" });
        // 17 frames into the attack it dashes at -80; 4 later the weapon and one knife2 show, and
        // 13 after that it moves at 230.
        StandIn.Frame(17);
        Assert.Equal(-80, rb.velocity.x);
        StandIn.Frame(4);
        Assert.True(e.weapon.activeSelf);
        Assert.Equal(1, Count("knife2(Clone)"));
        StandIn.Frame(13);
        Assert.Equal(230, rb.velocity.x);
        StandIn.Frame(15);
        StandIn.Part(e.atk_collider, g.gameObject);
        // atk_collider4 gives atk3 within 2 frames and, 39 frames later, a teleport to (10, 3.2),
        // 10 units right of the girl at the origin.
        StandIn.Touch(e.atk_collider4, g.gameObject);
        StandIn.Frame(2);
        Assert.Equal("boss5 atk3", State(e.animator));
        StandIn.Frame(39);
        Assert.Equal(new Vector3(10, 3.2f), e.transform.position);

        // 12 hits: boss5 die, scream2 last, weapon3 hidden; boss2 appears at the boss's position
        // on the 225th frame after, 76 shock calls have fired by then, and the boss hides itself 5
        // frames later.
        Hit(e, 12);
        StandIn.Frame(1);
        Assert.Equal("boss5 die", State(e.animator));
        Assert.Equal(e.scream2, StandIn.Played(e.audio_source).Last());
        Assert.False(e.weapon3.activeSelf);
        StandIn.Frame(224);
        Assert.False(e.boss2.activeSelf);
        StandIn.Frame(1);
        Assert.True(e.boss2.activeSelf);
        Assert.Equal(e.transform.position, e.boss2.transform.position);
        Assert.Equal(76, shocks);
        StandIn.Frame(4);
        Assert.True(e.gameObject.activeSelf);
        StandIn.Frame(1);
        Assert.False(e.gameObject.activeSelf);
    }

    [Fact]
    public void boss5_ctrl_facing_right_teleports_left_of_the_player_and_slams_toward_it()
    {
        var g = Girl();
        g.transform.position = new Vector3(10, 0);
        var e = Foe<boss5_ctrl>(g);
        var rb = e.GetComponent<Rigidbody2D>();
        StandIn.Touch(e.trigger_collider, g.gameObject);
        // With the girl at x 10 it ends at scale -1, the opposite sign from boss4 in the same
        // place, then teleports to x 0, 10 to her left, moving at +30.
        StandIn.Frame(56);
        Assert.Equal(-1, e.transform.localScale.x);
        StandIn.Touch(e.atk_collider4, g.gameObject);
        StandIn.Frame(51);
        Assert.Equal(0, e.transform.position.x);
        Assert.Equal(30, rb.velocity.x);
    }

    [Fact]
    public void boss5_ctrl_holds_its_finish_pose_once_the_player_is_dead()
    {
        var g = Girl();
        var e = Foe<boss5_ctrl>(g);
        StandIn.Frame(1);
        // The girl is touched by a blade tagged "boss5" before the boss senses her; 100 frames
        // later it holds its finish state at speed 0 instead of attacking.
        StandIn.Touch(g.gameObject, Obj("blade", "boss5", trigger: true));
        StandIn.Touch(e.trigger_collider, g.gameObject);
        StandIn.Frame(100);
        Assert.Equal("boss5 finish", State(e.animator));
        Assert.Equal(0, e.GetComponent<Rigidbody2D>().velocity.x);
    }

    [Fact]
    public void boss6_ctrl_sits_wakes_slashes_teleports_and_dies_in_12_hits()
    {
        var g = Girl();
        var e = Foe<boss6_ctrl>(g);
        var rb = e.GetComponent<Rigidbody2D>();
        StandIn.Frame(1);
        Assert.Equal("boss6 sitting", State(e.animator));
        StandIn.Touch(e.trigger_collider, g.gameObject);
        // 90 frames to the trigger animation, then running at -1.5 on the 91st.
        StandIn.Frame(90);
        Assert.Equal("boss6 trigger", State(e.animator));
        StandIn.Frame(1);
        Assert.Equal("boss6 run", State(e.animator));
        Assert.Equal(-1.5, rb.velocity.x, 3);

        StandIn.Touch(e.atk_collider, g.gameObject);
        StandIn.Frame(1);
        Assert.Contains(State(e.animator), new[] { "boss6 atk1", "boss6 atk4" });
        // 20 frames into the attack it moves at -30; 4 later the weapon and one knife2 show; 7
        // after that it has teleported to x 28 or x -25, both accepted.
        StandIn.Frame(20);
        Assert.Equal(-30, rb.velocity.x);
        StandIn.Frame(4);
        Assert.True(e.weapon.activeSelf);
        Assert.Equal(1, Count("knife2(Clone)"));
        StandIn.Frame(7);
        Assert.Contains(e.transform.position.x, new[] { 28f, -25f });

        // 12 hits kill it with boss6 die, limb1 thrown at (-1, 9) and the "dead enemy" layer.
        Hit(e, 12);
        StandIn.Frame(1);
        Assert.Equal("boss6 die", State(e.animator));
        Assert.Equal(new Vector2(-1, 9), Velocity("limb1(Clone)"));
        Assert.Equal(LayerMask.NameToLayer("dead enemy"), e.gameObject.layer);
    }

    [Fact]
    public void boss6_ctrl_holds_its_finish_pose_once_the_player_is_dead()
    {
        var g = Girl();
        var e = Foe<boss6_ctrl>(g);
        StandIn.Frame(1);
        // Same setup as the boss5 finish test, the "boss5" blade touching the girl first; boss6
        // likewise ends in its finish state at speed 0.
        StandIn.Touch(g.gameObject, Obj("blade", "boss5", trigger: true));
        StandIn.Touch(e.trigger_collider, g.gameObject);
        StandIn.Frame(100);
        Assert.Equal("boss6 finish", State(e.animator));
        Assert.Equal(0, e.GetComponent<Rigidbody2D>().velocity.x);
    }
    [Fact]
    public void 巨人boss_wakes_when_hurt_then_leaps_at_the_player_slams_and_dies_in_20_hits()
    {
        var g = Girl();
        var e = Foe<巨人boss>(g);
        var rb = e.GetComponent<Rigidbody2D>();
        int shocks = 0;
        e.shock.AddListener(() => shocks++);
        StandIn.Frame(1);
        Assert.Equal("boss1_idle", State(e.animator));
        // A hit, not a sensor, wakes it: the trigger animation 5 frames later, running at -3 on
        // the 6th.
        Hit(e);
        StandIn.Frame(5);
        Assert.Equal("enemy3 trigger", State(e.animator));
        StandIn.Frame(1);
        Assert.Equal("boss1_run", State(e.animator));
        Assert.Equal(-3, rb.velocity.x);

        StandIn.Touch(e.atk_collider2, g.gameObject);
        StandIn.Frame(33); // the first attack waits for its 40-tick cooldown
        Assert.Equal("boss1_atk1", State(e.animator));
        Assert.Equal(0, rb.velocity.x);
        // 44 frames into atk1 it rises at 6, leaps forward at -12 the next frame, and 37 frames
        // later slams down at -44 with weapon2 shown, one shock and the impact clip; weapon2 hides
        // 3 frames on.
        StandIn.Frame(44);
        Assert.Equal(6, rb.velocity.y, 3);
        StandIn.Frame(1);
        Assert.Equal(-12, rb.velocity.x);
        StandIn.Frame(37);
        Assert.True(e.weapon2.activeSelf);
        Assert.Equal(-44, rb.velocity.y, 3);
        Assert.Equal(1, shocks);
        Assert.Equal(new[] { e.impact }, StandIn.Played(e.audio_source2));
        StandIn.Frame(3);
        Assert.False(e.weapon2.activeSelf);

        // 19 more hits, 20 in all, kill it: boss1_die, limb3 at (-5, 4) and limb4 at (-2, 1)
        // spinning at 2.
        Hit(e, 19);
        StandIn.Frame(1);
        Assert.Equal("boss1_die", State(e.animator));
        Assert.Equal(new Vector2(-5, 4), Velocity("limb3(Clone)"));
        var limb = StandIn.Objects("limb4(Clone)").Single().GetComponent<Rigidbody2D>();
        Assert.Equal(new Vector2(-2, 1), limb.velocity);
        Assert.Equal(2, limb.angularVelocity);
    }

    [Fact]
    public void 破戒僧ctrl_wakes_walks_lunges_slashes_and_vanishes_after_30_hits()
    {
        var g = Girl();
        var e = Foe<破戒僧ctrl>(g, x => x.death.SetActive(false));
        var rb = e.GetComponent<Rigidbody2D>();
        StandIn.Frame(1);
        Assert.Equal("boss3_idle", State(e.animator));
        // With both sensors: the trigger animation after 5 frames, walking at -2 on the 6th, atk2
        // 33 frames later and a lunge at 110 four frames into it.
        StandIn.Touch(e.trigger_collider, g.gameObject);
        StandIn.Touch(e.atk_collider2, g.gameObject);
        StandIn.Frame(5);
        Assert.Equal("enemy3 trigger", State(e.animator));
        StandIn.Frame(1);
        Assert.Equal("boss3_walk", State(e.animator));
        Assert.Equal(-2, rb.velocity.x);
        StandIn.Frame(33);
        Assert.Equal("boss3_atk2", State(e.animator));
        StandIn.Frame(4);
        Assert.Equal(110, rb.velocity.x);
        StandIn.Frame(20);
        // From atk_collider it picks atk1 or atk5 within 10 frames; the weapon shows on the 35th
        // frame after that with the slash clip and hides 14 frames later.
        StandIn.Part(e.atk_collider2, g.gameObject);
        StandIn.Touch(e.atk_collider, g.gameObject);
        StandIn.Frame(10);
        Assert.Contains(State(e.animator), new[] { "boss3_atk1", "boss3_atk5" });
        StandIn.Frame(34);
        Assert.False(e.weapon.activeSelf);
        StandIn.Frame(1);
        Assert.True(e.weapon.activeSelf);
        Assert.Equal(new[] { e.slash }, StandIn.Played(e.audio_source2));
        StandIn.Frame(14);
        Assert.False(e.weapon.activeSelf);
        StandIn.Part(e.atk_collider, g.gameObject);
        // From atk_collider4, weapon3 is out 95 frames later.
        StandIn.Touch(e.atk_collider4, g.gameObject);
        StandIn.Frame(95);
        Assert.True(e.weapon3.activeSelf);

        // 30 hits: boss3_disappear, weapon3 hidden, death shown, scream2 last and 31
        // particle_blood clones.
        Hit(e, 30);
        StandIn.Frame(1);
        Assert.Equal("boss3_disappear", State(e.animator));
        Assert.False(e.weapon3.activeSelf);
        Assert.True(e.death.activeSelf);
        Assert.Equal(e.scream2, StandIn.Played(e.audio_source).Last());
        Assert.Equal(31, Count("particle_blood(Clone)"));
    }

    [Fact]
    public void 旗袍CTRL_wakes_chases_slashes_loses_its_dress_to_hits_and_vanishes()
    {
        var g = Girl();
        var e = Foe<旗袍CTRL>(g, x => x.death.SetActive(false));
        var rb = e.GetComponent<Rigidbody2D>();
        StandIn.Frame(1);
        Assert.Equal("melee enemy idle", State(e.animator));
        Assert.True(e.cloth1.activeSelf);
        Assert.False(e.cloth2.activeSelf);
        StandIn.Touch(e.trigger_collider, g.gameObject);
        StandIn.Touch(e.atk_collider, g.gameObject);
        StandIn.Frame(5);
        Assert.Equal("enemy3 trigger", State(e.animator));
        StandIn.Frame(1);
        Assert.Equal("melee enemy run", State(e.animator));
        // Running at -3.3 after waking, it attacks 33 frames later, and 41 frames into the attack
        // it lunges at -80 with the weapon shown for less than 3 frames.
        Assert.Equal(-3.3, rb.velocity.x, 3);
        StandIn.Frame(33);
        Assert.Equal("melee enemy atk", State(e.animator));
        StandIn.Frame(41);
        Assert.Equal(-80, rb.velocity.x);
        Assert.True(e.weapon.activeSelf);
        StandIn.Frame(3);
        Assert.False(e.weapon.activeSelf);
        StandIn.Part(e.atk_collider, g.gameObject);
        // weapon3 is out 92 frames after the girl enters atk_collider4.
        StandIn.Touch(e.atk_collider4, g.gameObject);
        StandIn.Frame(92);
        Assert.True(e.weapon3.activeSelf);

        // Each two hits take one dress stage: cloth1 off and cloth2 on after 2, cloth2 off after 4
        // with death still hidden, and on the 6th it disappears with death shown, weapon3 hidden
        // and scream2 last.
        Hit(e, 2);
        StandIn.Frame(1);
        Assert.False(e.cloth1.activeSelf);
        Assert.True(e.cloth2.activeSelf);
        Hit(e, 2);
        StandIn.Frame(1);
        Assert.False(e.cloth2.activeSelf);
        Assert.False(e.death.activeSelf);
        Hit(e, 2);
        StandIn.Frame(1);
        Assert.Equal("melee enemy disappear", State(e.animator));
        Assert.False(e.weapon3.activeSelf);
        Assert.True(e.death.activeSelf);
        Assert.Equal(e.scream2, StandIn.Played(e.audio_source).Last());
    }

    [Fact]
    public void 女敌人ai_wakes_when_hurt_runs_in_strikes_twice_and_dies_in_three_hits()
    {
        var g = Girl();
        var e = Foe<女敌人ai>(g, x => { x.death.SetActive(false); x.death2.SetActive(false); });
        var rb = e.GetComponent<Rigidbody2D>();
        StandIn.Frame(1);
        Assert.Equal("female_enemy_idle", State(e.animator));
        // Woken by a hit: the trigger animation after 5 frames, running at -2.5 on the 6th; 33
        // frames after the atk sensor touches it stands still in atk3.
        Hit(e);
        StandIn.Frame(5);
        Assert.Equal("enemy3 trigger", State(e.animator));
        StandIn.Frame(1);
        Assert.Equal("female_enemy_run", State(e.animator));
        Assert.Equal(-2.5, rb.velocity.x, 3);

        StandIn.Touch(e.atk_collider, g.gameObject);
        StandIn.Frame(33);
        Assert.Equal("female_enemy_atk3", State(e.animator));
        Assert.Equal(0, rb.velocity.x);
        // Where is lazy, so no frame runs until ToArray below; then each t from 2 to 61 runs one
        // frame and is kept if the weapon is out, giving 32, 33, 50 and 51, two strikes of two
        // frames each.
        var ticks = Enumerable.Range(2, 60).Where(t => { StandIn.Frame(1); return e.weapon.activeSelf; });
        Assert.Equal(new[] { 32, 33, 50, 51 }, ticks.ToArray());

        // Two more hits, three in all, kill it; exactly one of death and death2 shows.
        Hit(e, 2);
        StandIn.Frame(1);
        Assert.Equal("female_enemy_dead", State(e.animator));
        Assert.Equal(e.scream2, StandIn.Played(e.audio_source).Last());
        Assert.NotEqual(e.death.activeSelf, e.death2.activeSelf);
    }
    /// <summary>
    /// 结束detect is given only its boss and loads "starting scene2" by itself.
    /// </summary>
    [Fact]
    public void 结束detect_draws_the_curtain_300_ticks_after_its_boss_falls_and_loads_starting_scene2_at_600() =>
        EndsLevel<血姬enemy2>(boss => Make<结束detect>("end", d => d.boss = boss).mubu, b => b.hp = 0, "starting scene2");

    /// <summary>
    /// 结束detect2 and 结束detect3 load whatever level name the test sets.
    /// </summary>
    [Fact]
    public void 结束detect2_draws_the_curtain_300_ticks_after_its_boss_falls_and_loads_its_level_at_600() =>
        EndsLevel<巨人boss>(boss => Make<结束detect2>("end", d => { d.boss = boss; d.level = "starting scene3"; }).mubu, b => b.hp = 0, "starting scene3");

    /// <summary>
    /// hp -1 here shows that 结束detect3 also responds to hp below zero.
    /// </summary>
    [Fact]
    public void 结束detect3_draws_the_curtain_300_ticks_after_its_boss_falls_and_loads_its_level_at_600() =>
        EndsLevel<破戒僧ctrl>(boss => Make<结束detect3>("end", d => { d.boss = boss; d.level = "starting scene4"; }).mubu, b => b.hp = -1, "starting scene4");

    [Fact]
    public void 结束detect4_draws_the_curtain_300_ticks_after_its_boss_falls_and_loads_starting_scene5_at_600() =>
        EndsLevel<boss4_ctrl>(boss => Make<结束detect4>("end", d => d.boss = boss).mubu, b => b.hp = 0, "starting scene5");

    [Fact]
    public void 结束detect5_draws_the_curtain_300_ticks_after_its_boss_falls_and_loads_starting_scene6_at_600() =>
        EndsLevel<boss6_ctrl>(boss => Make<结束detect5>("end", d => d.boss = boss).mubu, b => b.hp = 0, "starting scene6");

    [Fact]
    public void 二阶段ctrl_reddens_both_backgrounds_for_229_ticks_after_boss5_falls()
    {
        // The boss stays inactive, as in EndsLevel.
        var boss = new GameObject("boss5");
        boss.SetActive(false);
        var b = boss.AddComponent<boss5_ctrl>();
        var red = Make<二阶段ctrl>("phase two", t =>
        {
            t.boss1 = boss;
            t.bg.AddComponent<SpriteRenderer>();
            t.bg2.AddComponent<SpriteRenderer>();
        });
        // 100 frames with the boss alive leave the background white.
        StandIn.Frame(100);
        Assert.Equal(Color.white, red.bg.GetComponent<SpriteRenderer>().color);
        b.hp = 0;
        // 101 frames after hp reaches 0 the background's green channel is 0.8; 200 more, 301 in
        // all, leave bg2 at (1, 0.542, 0.542, 1), compared after rounding since the channels are
        // floats.
        StandIn.Frame(101);
        Assert.Equal(0.8, red.bg.GetComponent<SpriteRenderer>().color.g, 3);
        StandIn.Frame(200);
        var c = red.bg2.GetComponent<SpriteRenderer>().color;
        Assert.Equal(new[] { 1, 0.542, 0.542, 1 }, new double[] { c.r, Math.Round(c.g, 3), Math.Round(c.b, 3), c.a });
    }
}
