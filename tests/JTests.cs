/*
 * Drives the player, camera shake, portrait, enemy, shuriken, spin and ninja behaviours tick by
 * tick through StandIn input, contact and frame calls. After each step the tests assert on
 * velocities, animator states, spawned clones and played clips. Each test first builds its objects
 * with Hero, Cam, RedNinja or Make and wires the references each behaviour reads, and only then
 * advances frames, so setup is complete before the first tick runs. Tick counts add up within a
 * test, so adding or removing one Frame call shifts every later expectation in that test.
 */
using System.Linq;
using System.Reflection;
using Cinemachine;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class JTests : Scene
{
    /// <summary>
    /// Layer index shared by the platforms built in the first test and by the player's platform
    /// mask. The mask is the single bit 1 &lt;&lt; 6 = 64, so only objects put on this layer count
    /// as platforms for the player.
    /// </summary>
    const int Platforms = 6;

    static player_ctrl Hero(float x = 0, float y = 0) => Make<player_ctrl>("player", p =>
    {
        p.transform.position = new Vector3(x, y);
        p.box_collider = p.gameObject.AddComponent<BoxCollider2D>();
        p.cir_collider = p.gameObject.AddComponent<CircleCollider2D>();
        p.gameObject.AddComponent<Rigidbody2D>();
        // The platform mask is a non-public instance field, so it is set through reflection. If
        // the field is renamed, GetField returns null and the SetValue call throws, which fails
        // every test that calls Hero.
        typeof(player_ctrl).GetField("platformLayermask", BindingFlags.Instance | BindingFlags.NonPublic)
            .SetValue(p, (LayerMask)(1 << Platforms));
    }, "Player");

    /// <summary>
    /// Adds a virtual camera with a Perlin noise channel to a camera_shake object and returns that
    /// channel, whose m_AmplitudeGain the shake assertions read.
    /// </summary>
    static CinemachineBasicMultiChannelPerlin Cam() =>
        Make<camera_shake>("vcam", c => c.gameObject.AddComponent<CinemachineVirtualCamera>().AddCinemachineComponent<CinemachineBasicMultiChannelPerlin>())
            .GetComponent<CinemachineVirtualCamera>().GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>();

    /// <summary>
    /// Builds a ninja aimed at the given player, with knife prefabs for its clones, and makes each
    /// of its five trigger and attack objects a sensor so that StandIn.Touch on them reaches the
    /// ninja.
    /// </summary>
    static ninja_ctrl RedNinja(GameObject player) => Make<ninja_ctrl>("ninja", n =>
    {
        n.player = player;
        n.gameObject.AddComponent<Rigidbody2D>();
        n.knife1 = StandIn.Prefab("knife1");
        n.knife2 = StandIn.Prefab("knife2");
        foreach (GameObject g in new[] { n.trigger_collider, n.atk_collider, n.atk_collider2, n.atk_collider3, n.atk_collider4 }) Sensor(g);
    });

    /// <summary>
    /// Reads the horizontal velocity of the object's Rigidbody2D; it fails if the object has none,
    /// which is why each enemy builder adds one.
    /// </summary>
    static float Vx(Component c) => c.GetComponent<Rigidbody2D>().velocity.x;

    [Fact]
    public void player_ctrl_runs_attacks_in_a_combo_with_a_camera_shake_dashes_and_wall_jumps()
    {
        var noise = Cam();
        void Platform(float x, float y, float w, float h)
        {
            var g = Obj("platform");
            g.layer = Platforms;
            g.transform.position = new Vector3(x, y);
            g.GetComponent<BoxCollider2D>().size = new Vector2(w, h);
        }
        // A 20-wide floor under the origin gives the player ground for the idle, run and jump
        // checks.
        Platform(0, -1, 20, 1);
        var p = Hero();
        var rb = p.GetComponent<Rigidbody2D>();
        StandIn.Frame(1);
        Assert.False(p.weapon.activeSelf);
        Assert.Equal("player_idle", State(p.animator));

        // Holding left for one tick gives a run speed of -8.8, mirrors the sprite with scale x -1
        // and switches the box collider to its running size.
        StandIn.Axis("Horizontal", -1);
        StandIn.Frame(1);
        Assert.Equal(-8.8, rb.velocity.x, 3);
        Assert.Equal(-1, p.transform.localScale.x);
        Assert.Equal("player_run", State(p.animator));
        Assert.Equal(new Vector2(1.35f, 2), p.box_collider.size);

        StandIn.Axis("Horizontal", 0);
        StandIn.Press(KeyCode.J);
        StandIn.Frame(8);   // the press, then attack ticks 1-7
        Assert.Equal("player_atk1", State(p.animator));
        Assert.False(p.weapon.activeSelf);
        // Attack tick 8 turns the weapon on and starts the shake at 1.3. Five ticks later, at tick
        // 13, both are off again, and idle returns 13 ticks after that.
        StandIn.Frame(1);
        Assert.True(p.weapon.activeSelf);
        Assert.Equal(1.3f, noise.m_AmplitudeGain);
        StandIn.Frame(5);
        Assert.False(p.weapon.activeSelf);
        Assert.Equal(0, noise.m_AmplitudeGain);
        StandIn.Frame(13);
        Assert.Equal("player_idle", State(p.animator));
        // Each call presses J, records the state one tick later and waits 26 more, so presses are
        // 27 ticks apart, inside the 40-tick combo window. Counting the first swing above, the
        // chain therefore runs atk1, atk3, atk2, atk1.
        string Attack()
        {
            StandIn.Press(KeyCode.J);
            StandIn.Frame(1);
            string s = State(p.animator);
            StandIn.Frame(26);
            return s;
        }
        var combo = new[] { Attack(), Attack(), Attack() };
        StandIn.Frame(15);  // more than 40 ticks since the last J: the combo starts over
        // The last Attack ended 26 ticks after its press, and 15 more make 41, so the fourth swing
        // starts again at atk1.
        Assert.Equal(new[] { "player_atk3", "player_atk2", "player_atk1", "player_atk1" }, combo.Append(Attack()));

        // The dash shows flash on the press tick and holds -260 through tick 11, then drops to 0
        // with idle on tick 12. A second L right after stays idle, so the dash can't repeat on the
        // very next tick.
        StandIn.Press(KeyCode.L);
        StandIn.Frame(1);
        Assert.Equal("player_flash", State(p.animator));
        StandIn.Frame(10);
        Assert.Equal(-260, rb.velocity.x, 3);
        StandIn.Frame(1);
        Assert.Equal(0, rb.velocity.x);
        Assert.Equal("player_idle", State(p.animator));
        StandIn.Press(KeyCode.L);
        StandIn.Frame(1);
        Assert.Equal("player_idle", State(p.animator));
        // A jump sets the vertical speed to exactly 16.
        StandIn.Press(KeyCode.K);
        StandIn.Frame(1);
        Assert.Equal(16, rb.velocity.y);
        Assert.Equal("player_jump", State(p.animator));

        // Moving the player beside a tall, narrow platform on its right makes that platform a
        // wall. The wall jump then gives (0, 16), with no sideways push.
        p.transform.position = new Vector3(30, 5);
        Platform(31.2f, 5, 1, 10);
        StandIn.Frame(1);
        Assert.Equal("player_wall", State(p.animator));
        StandIn.Press(KeyCode.K);
        StandIn.Frame(1);
        Assert.Equal(new Vector2(0, 16), rb.velocity);
        Assert.Equal("player_jump", State(p.animator));
    }

    [Fact]
    public void player_ctrl_dies_by_what_hits_it_unless_attacking_or_dashing_and_R_reloads_the_scene()
    {
        // Names the active scene so the reload at the end can be checked against it.
        StandIn.Reset("ninja1");
        Cam();
        var p = Hero();
        var blade = Obj("blade", "enemy1", true);
        // R pressed while the player is alive must not reload, since p is still present at the
        // later check.
        StandIn.Press(KeyCode.R);
        // The blade touches once during the swing and again during the dash, and neither contact
        // kills.
        StandIn.Press(KeyCode.J);
        StandIn.Frame(2);
        StandIn.Touch(blade, p.gameObject);
        StandIn.Part(blade, p.gameObject);
        StandIn.Frame(30);
        StandIn.Press(KeyCode.L);
        StandIn.Frame(2);
        StandIn.Touch(blade, p.gameObject);
        Assert.False(p.is_dead);
        // A death zone kills even so: it records the fall death and freezes every axis of the
        // body.
        StandIn.Touch(Obj("pit", "death zone", true), p.gameObject);
        Assert.True(p.is_dead);
        Assert.Equal("fall", p.player_death);
        Assert.Equal(RigidbodyConstraints2D.FreezeAll, p.GetComponent<Rigidbody2D>().constraints);

        // Each enemy tag maps to its own death string and animation. These deaths freeze only x
        // movement and rotation, so the body can still fall.
        foreach (var (tag, death, anim) in new[] { ("enemy1", "decap", "player_death1"), ("enemy2", "shuriken", "player_death2"), ("boss1", "boss1", "player_death3") })
        {
            var q = Hero();
            StandIn.Frame(1);
            StandIn.Touch(Obj(tag, tag, true), q.gameObject);
            StandIn.Frame(1);
            Assert.Equal((true, death, anim), (q.is_dead, q.player_death, State(q.animator)));
            Assert.Equal(RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation, q.GetComponent<Rigidbody2D>().constraints);
        }
        Assert.Equal(4, StandIn.Objects("blood(Clone)").Count());
        Assert.True(p != null);
        // Once the player is dead, R reloads the active scene. That destroys p, so Unity's
        // overloaded == reports it as null.
        StandIn.Press(KeyCode.R);
        StandIn.Frame(1);
        Assert.True(p == null);
        Assert.Equal("ninja1", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void camera_shake_sets_the_noise_amplitude_for_the_given_time_then_clears_it()
    {
        var noise = Cam();
        // With amplitude 2 for 0.1 seconds, the gain reads 2 four ticks on and is back to 0 by the
        // sixth.
        camera_shake.Instance.shake_camera(2, 0.1f);
        StandIn.Frame(4);
        Assert.Equal(2, noise.m_AmplitudeGain);
        StandIn.Frame(2);
        Assert.Equal(0, noise.m_AmplitudeGain);
    }

    [Fact]
    public void 立绘ctrl_shows_the_portrait_of_the_players_death_and_destroys_itself()
    {
        // Each tag is paired with the index of the portrait it should show: enemy1 and boss1 share
        // death1, enemy2 shows death2 and the death zone shows death_fall.
        foreach (var (tag, shown) in new[] { ("enemy1", 0), ("boss1", 0), ("enemy2", 1), ("death zone", 2) })
        {
            var p = Hero();
            var art = Make<立绘ctrl>("portraits", a =>
            {
                a.player = p.gameObject;
                a.death1.AddComponent<SpriteRenderer>();
            });
            var portraits = new[] { art.death1, art.death2, art.death_fall };
            // Two ticks without a death leave every portrait hidden and the controller alive. On
            // the tick after the death exactly one portrait shows and the controller has destroyed
            // itself.
            StandIn.Frame(2);
            Assert.All(portraits, g => Assert.False(g.activeSelf));
            Assert.True(art != null);
            StandIn.Touch(Obj(tag, tag, true), p.gameObject);
            StandIn.Frame(1);
            Assert.Equal(portraits.Select((g, i) => i == shown), portraits.Select(g => g.activeSelf));
            Assert.True(art == null);
        }
    }

    [Fact]
    public void enemy1_ctrl_patrols_turns_at_a_wall_dash_attacks_the_player_in_its_trigger_and_dies_to_one_hit()
    {
        var player = Hero(5, 0);
        var e = Make<enemy1_ctrl>("enemy1", x =>
        {
            x.player = player.gameObject;
            x.gameObject.AddComponent<Rigidbody2D>();
            Sensor(x.trigger_collider);
        });
        StandIn.Frame(1);
        Assert.Equal("enemy1_idle", State(e.animator));
        Assert.False(e.weapon.activeSelf);
        StandIn.Frame(100);  // patrol tick 101
        Assert.Equal("enemy1_walk", State(e.animator));
        // Patrol walks left at speed 2 with scale x 1, and touching a wall reverses both.
        Assert.Equal(-2, Vx(e));
        Assert.Equal(1, e.transform.localScale.x);
        StandIn.Frame(249);
        StandIn.Touch(e.gameObject, Obj("wall", "wall"));
        StandIn.Frame(1);
        Assert.Equal(2, Vx(e));
        Assert.Equal(-1, e.transform.localScale.x);

        // The player at x 5 entering the trigger starts the attack: a slow 0.5 creep, then a lunge
        // at 8 with the weapon on 20 ticks later, then a stop with the weapon off and idle after
        // 16 more.
        StandIn.Touch(e.trigger_collider, player.gameObject);
        StandIn.Frame(2);    // seen in Update, then attack tick 1
        Assert.Equal("enemy1_atk", State(e.animator));
        Assert.Equal(0.5, Vx(e), 3);
        StandIn.Frame(20);
        Assert.True(e.weapon.activeSelf);
        Assert.Equal(8, Vx(e));
        StandIn.Frame(16);
        Assert.False(e.weapon.activeSelf);
        Assert.Equal(0, Vx(e));
        Assert.Equal("enemy1_idle", State(e.animator));

        // One weapon hit kills: the die state plays, the enemy's weapon object is destroyed and a
        // single blood clone appears.
        StandIn.Touch(e.gameObject, Obj("sword", "player_weapon", true));
        StandIn.Frame(1);
        Assert.Equal("enemy1_die", State(e.animator));
        Assert.True(e.weapon == null);
        Assert.Single(StandIn.Objects("blood(Clone)"));
    }

    [Fact]
    public void enemy2_ctrl_throws_shurikens_toward_the_player_in_its_trigger_and_dies_to_one_hit()
    {
        var player = Hero(-5, 0);
        var e = Make<enemy2_ctrl>("enemy2", x =>
        {
            x.player = player.gameObject;
            x.gameObject.AddComponent<Rigidbody2D>();
            x.shuriken_left = StandIn.Prefab("shuriken_left");
            x.shuriken_right = StandIn.Prefab("shuriken_right");
            // death_number 2 selects the die2 state asserted at the end of the test.
            x.death_number = 2;
            Sensor(x.trigger_collider);
        });
        StandIn.Touch(e.trigger_collider, player.gameObject);
        StandIn.Frame(2);
        Assert.Equal("enemy2 atk", State(e.animator));
        StandIn.Frame(19);
        Assert.Empty(StandIn.Objects("shuriken_left(Clone)"));
        StandIn.Frame(2);    // attack ticks 21 and 22
        // Both shurikens thrown so far start at (0, 8) and use the left prefab, since the player
        // is at x -5.
        Assert.Equal(new[] { new Vector3(0, 8), new Vector3(0, 8) }, StandIn.Objects("shuriken_left(Clone)").Select(s => s.transform.position));
        // Moving the player to x 5 switches later throws to the right prefab, so after 100 more
        // ticks there are two of each.
        player.transform.position = new Vector3(5, 0);
        StandIn.Frame(100);
        Assert.Equal(2, StandIn.Objects("shuriken_right(Clone)").Count());
        Assert.Equal(2, StandIn.Objects("shuriken_left(Clone)").Count());

        // In the 100 ticks after the kill no more right shurikens appear.
        StandIn.Touch(e.gameObject, Obj("sword", "player_weapon", true));
        StandIn.Frame(100);
        Assert.Equal("enemy2 die2", State(e.animator));
        Assert.Single(StandIn.Objects("blood(Clone)"));
        Assert.Equal(2, StandIn.Objects("shuriken_right(Clone)").Count());
    }

    [Fact]
    public void shuriken_ctrl_flies_at_its_speed_spinning_and_breaks_on_a_parry()
    {
        // The speed of -12 is expected to show up directly as the horizontal velocity.
        shuriken_ctrl Star() => Make<shuriken_ctrl>("shuriken", x =>
        {
            x.speed = -12;
            x.gameObject.AddComponent<Rigidbody2D>();
        });
        var s = Star();
        var s2 = Star();
        StandIn.Frame(2);
        Assert.Equal(-12, Vx(s));
        // 330 is -30 degrees wrapped into the 0–360 range, reached after two ticks.
        Assert.Equal(330, s.transform.eulerAngles.z, 3);
        // A Player contact leaves the shuriken in place, while a player weapon breaks it whether
        // or not that collider is a trigger.
        StandIn.Touch(s.gameObject, Obj("player", "Player", true));
        StandIn.Frame(1);
        Assert.True(s != null);
        StandIn.Touch(s.gameObject, Obj("sword", "player_weapon", true));
        StandIn.Touch(s2.gameObject, Obj("sword", "player_weapon"));
        StandIn.Frame(1);
        Assert.True(s == null);
        Assert.True(s2 == null);
    }

    [Fact]
    public void spin_turns_its_body_2_degrees_a_tick()
    {
        var s = Make<spin>("spin", x => x.gameObject.AddComponent<Rigidbody2D>());
        StandIn.Frame(3);
        // Three ticks at 2 degrees each give 6 on both the body and the transform.
        Assert.Equal(6, s.GetComponent<Rigidbody2D>().rotation);
        Assert.Equal(6, s.transform.eulerAngles.z, 3);
    }

    [Fact]
    public void ninja_ctrl_waits_then_chases_slashes_and_dies_after_8_hits()
    {
        var player = Obj("player", "Player");
        player.transform.position = new Vector3(-5, 0);
        var n = RedNinja(player);
        // While asleep the ninja is idle, still and unarmed until the player enters its trigger.
        StandIn.Frame(3);
        Assert.Equal("ninja idle", State(n.animator));
        Assert.Equal(0, Vx(n));
        Assert.False(n.weapon.activeSelf || n.weapon2.activeSelf || n.weapon3.activeSelf);
        StandIn.Touch(n.trigger_collider, player);
        // Waking retags the ninja as monster. Five ticks later it runs at speed 2 toward the
        // player at x -5.
        StandIn.Frame(1);
        Assert.Equal("enemy3 trigger", State(n.animator));
        Assert.Equal("monster", n.gameObject.tag);
        StandIn.Frame(5);
        Assert.Equal("ninja run", State(n.animator));
        Assert.Equal(-2, Vx(n));

        StandIn.Touch(n.atk_collider, player);
        StandIn.Frame(31);   // tick 40: the first cooldown is over
        Assert.Equal("ninja atk2", State(n.animator));
        Assert.Equal(0, Vx(n));
        // The attack state shows at tick 40. 29 ticks later the weapon is on, the ninja lunges at
        // -80, throws one knife1 clone and plays its slash clip once.
        StandIn.Frame(29);
        Assert.True(n.weapon.activeSelf);
        Assert.Equal(-80, Vx(n));
        Assert.Single(StandIn.Objects("knife1(Clone)"));
        Assert.Equal(new[] { n.slash }, StandIn.Played(n.audio_source2));

        var sword = Obj("sword", "player_weapon", true);
        // Eight touch-and-part pairs within a single tick each count as a hit. Hp ends at 0, with
        // one particle_blood clone and one scream1 per hit, followed by a final scream2.
        for (int i = 0; i < 8; i++)
        {
            StandIn.Touch(n.gameObject, sword);
            StandIn.Part(n.gameObject, sword);
        }
        StandIn.Frame(1);
        Assert.Equal(0, n.hp);
        Assert.Equal(8, StandIn.Objects("particle_blood(Clone)").Count());
        Assert.Equal("ninja disappear", State(n.animator));
        Assert.False(n.weapon.activeSelf);
        Assert.Equal(0, Vx(n));
        // A dead ninja moves to the dead enemy layer, stops and puts its weapon away.
        Assert.Equal(LayerMask.NameToLayer("dead enemy"), n.gameObject.layer);
        Assert.Equal(Enumerable.Repeat(n.scream1, 8).Append(n.scream2), StandIn.Played(n.audio_source));
    }

    [Fact]
    public void ninja_ctrl_wakes_when_hit_and_uses_the_attack_of_each_collider()
    {
        var player = Obj("player", "Player");
        player.transform.position = new Vector3(-5, 0);
        var n = new[] { RedNinja(player), RedNinja(player), RedNinja(player) };
        var sword = Obj("sword", "player_weapon", true);
        // A sword hit wakes each ninja without its trigger object being touched.
        foreach (var x in n)
        {
            StandIn.Touch(x.gameObject, sword);
            StandIn.Part(x.gameObject, sword);
        }
        // Each ninja sees the player in a different collider: atk_collider2 gives atk2,
        // atk_collider3 the dash and atk_collider4 atk.
        StandIn.Touch(n[0].atk_collider2, player);
        StandIn.Touch(n[1].atk_collider3, player);
        StandIn.Touch(n[2].atk_collider4, player);
        StandIn.Frame(1);
        Assert.All(n, x => Assert.Equal("enemy3 trigger", State(x.animator)));
        StandIn.Frame(39);   // tick 40: attack tick 1
        Assert.Equal(new[] { "ninja atk2", "ninja dash", "ninja atk" }, n.Select(x => State(x.animator)));
        // At attack tick 5, atk2 stands still, the dash moves at -90 and atk moves at 30.
        StandIn.Frame(4);
        Assert.Equal(new[] { 0f, -90, 30 }, n.Select(Vx));
        StandIn.Frame(25);   // attack tick 30
        Assert.True(n[0].weapon.activeSelf);
        Assert.Equal(-20, Vx(n[0]));
        Assert.Single(StandIn.Objects("knife1(Clone)"));
        // At attack tick 45 the third ninja is at (15, 0). Its weapon3 is on at attack tick 75 and
        // off again at tick 80.
        StandIn.Frame(15);
        Assert.Equal(new Vector3(15, 0), n[2].transform.position);
        StandIn.Frame(30);
        Assert.True(n[2].weapon3.activeSelf);
        StandIn.Frame(5);
        Assert.False(n[2].weapon3.activeSelf);
    }
}
