/*
 * Builds each enemy, boss and boss health-bar component in a scene, then drives it frame by frame
 * through StandIn. The tests check animator states, velocities, hit points, spawned clones and
 * scene changes at exact frame counts. Enemy prepares a creature with physics, audio and a
 * collider, and wires up its sensor, player and rigid-body fields. Hit, Enter and StandIn.Frame
 * then feed it contacts and time. Many frame counts sit right on a change, with one assertion just
 * before it and one just after, so a shift of a single frame in any timer breaks them.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class L2Tests : Scene
{
    /// <summary>
    /// Creates a T on an object named after the type, then walks T's public fields. GameObject
    /// fields are prepared by name. Any field whose name, with trailing digits 1 to 7 removed, is
    /// listed in bodies gets a Rigidbody2D, so V can read its velocity and that of clones made from
    /// it. For example, "body" covers body1 to body4 and "spike" covers spike to spike7. setup runs
    /// after the loop, so a value it assigns, such as a replaced player, wins over what the loop
    /// prepared.
    /// </summary>
    static T Enemy<T>(Action<T> setup = null, params string[] bodies) where T : MonoBehaviour =>
        Make<T>(typeof(T).Name, e =>
        {
            e.gameObject.AddComponent<Rigidbody2D>();
            e.gameObject.AddComponent<AudioSource>();
            e.gameObject.AddComponent<BoxCollider2D>();
            // GetFields without flags returns only public fields, so private GameObject fields are
            // never tagged, made sensors or given bodies here.
            foreach (FieldInfo f in typeof(T).GetFields())
            {
                // This string check must come before the GameObject test, because the continue
                // below skips every field not holding a GameObject, and monster_idle is one of
                // them.
                if (f.Name == "monster_idle") f.SetValue(e, "idle");
                // Null fields and fields of other types are skipped, so only GameObjects already
                // assigned when this loop runs are prepared.
                if (!(f.GetValue(e) is GameObject go)) continue;
                // A prefix match also takes numbered variants such as atk_collider2 and
                // trigger_collider2.
                if (f.Name.StartsWith("trigger_collider") || f.Name.StartsWith("atk_collider")) Sensor(go);
                // The chase assertions below expect positive x velocities (3, 4, 2.5 and so on)
                // with the player placed here at x = 5.
                if (f.Name == "player") { go.tag = "Player"; go.transform.position = new Vector3(5, 0, 0); }
                // TrimEnd strips any run of trailing 1–7 characters, so "body12" also maps to
                // "body". Names ending in 8, 9 or 0 keep that digit and never match.
                if (bodies.Contains(f.Name.TrimEnd('1', '2', '3', '4', '5', '6', '7'))) go.AddComponent<Rigidbody2D>();
            }
            setup?.Invoke(e);
        });

    /// <summary>
    /// Makes one hitter tagged tag at (2,2,0) and reuses it for every pass. Each Touch is paired
    /// with a Part before the next Touch, so `times` passes are separate contacts rather than one
    /// long overlap. The blood positions of (1,1,0) asserted below are measured with the hitter at
    /// this spot.
    /// </summary>
    static void Hit(Component e, string tag, int times = 1)
    {
        GameObject by = Obj(tag, tag, tag == "player_weapon");
        by.transform.position = new Vector3(2, 2, 0);
        for (int i = 0; i < times; i++) { StandIn.Touch(e.gameObject, by); StandIn.Part(e.gameObject, by); }
    }

    /// <summary>
    /// Reads "hp" by reflection, public or not, so one helper serves every enemy type. The unboxing
    /// cast requires the field to be declared exactly float, otherwise it throws
    /// InvalidCastException. A missing field makes GetField return null and the call throw.
    /// </summary>
    static float Hp(object e) => (float)e.GetType().GetField("hp", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(e);
    /// <summary>
    /// Single throws unless exactly one clone exists, so every One call also asserts a count of
    /// one. The "(Clone)" suffix matches Unity's naming of instantiated copies.
    /// </summary>
    static GameObject One(string name) => StandIn.Objects(name + "(Clone)").Single();
    static int Count(string name) => StandIn.Objects(name + "(Clone)").Count();
    /// <summary>
    /// Both overloads need a Rigidbody2D on the target, which Enemy's bodies list or a setup
    /// callback supplies.
    /// </summary>
    static Vector2 V(Component c) => c.GetComponent<Rigidbody2D>().velocity;
    static Vector2 V(GameObject g) => g.GetComponent<Rigidbody2D>().velocity;

    /// <summary>
    /// No Part follows the Touch, so tests that need the player out of one collider before using
    /// another call StandIn.Part themselves, as the spider and boss2 tests do.
    /// </summary>
    static void Enter(GameObject sensor, GameObject player, int ticks)
    {
        StandIn.Touch(sensor, player);
        StandIn.Frame(ticks);
    }

    /// <summary>
    /// Traces monster1 from idle through trigger, chase and attack to destruction. The hit points
    /// show a bullet costing 1 and a cut costing 5: from 59, 11 cuts leave 4, and four bullets
    /// finish it.
    /// </summary>
    [Fact]
    public void monster1_ctrl_wakes_on_its_trigger_chases_attacks_and_dies_in_pieces()
    {
        var m = Enemy<monster1_ctrl>(null, "body");
        StandIn.Frame(30);
        Assert.Equal("idle", State(m.animator));
        // The trigger animation is still playing 75 frames after contact; the run begins on the
        // next frame.
        Enter(m.trigger_collider, m.player, 75);
        Assert.Equal("monster1_trigger", State(m.animator));
        StandIn.Frame(1);
        Assert.Equal("monster1_run", State(m.animator));
        Assert.Equal(3, V(m).x);
        // After 34 frames in the attack collider the body stands still. The weapon turns on at
        // frame 35 and off ten frames later.
        Enter(m.atk_collider, m.player, 34);
        Assert.Equal("monster1_atk", State(m.animator));
        Assert.Equal(0, V(m).x);
        Assert.False(m.weapon.activeSelf);
        StandIn.Frame(1);
        Assert.True(m.weapon.activeSelf);
        StandIn.Frame(10);
        Assert.False(m.weapon.activeSelf);
        Hit(m, "bullet");
        Assert.Equal(59, Hp(m));
        Assert.Equal(new Vector3(1, 1, 0), One("blood").transform.position);
        // Exactly one clip, the roar, has played after the first hit; a second clip would fail
        // this list comparison.
        Assert.Equal(new[] { m.roar }, StandIn.Played(m.GetComponent<AudioSource>()));
        Hit(m, "player_weapon", 11);
        Assert.Equal(4, Hp(m));
        Hit(m, "bullet", 4);
        StandIn.Frame(1);
        // Unity's overloaded == makes a destroyed object compare equal to null. This test and
        // later ones use that to check for destruction.
        Assert.True(m == null);
        // The pieces only have readable velocities because "body" was passed to Enemy.
        Assert.Equal(new Vector2(-16, 3), V(One("body1")));
        Assert.Equal(new Vector2(-4, 1), V(One("body4")));
        // Death drops exactly one ammo_case and one big_blood.
        Assert.Equal(1, Count("ammo_case"));
        Assert.Equal(1, Count("big_blood"));
    }

    /// <summary>
    /// A bullet alone, with no trigger contact, puts monster1 into its trigger state by the next
    /// frame.
    /// </summary>
    [Fact]
    public void monster1_ctrl_wakes_when_shot()
    {
        var m = Enemy<monster1_ctrl>(null, "body");
        StandIn.Frame(1);
        Hit(m, "bullet");
        StandIn.Frame(1);
        Assert.Equal("monster1_trigger", State(m.animator));
    }

    /// <summary>
    /// Before monster2 wakes, neither a bullet nor a cut changes hp from 80 or wakes it. Once it
    /// moves, 79 − 15 × 5 = 4, and four bullets finish it.
    /// </summary>
    [Fact]
    public void monster2_ctrl_is_hurt_only_while_moving_attacks_pauses_and_dies()
    {
        var m = Enemy<monster2_ctrl>();
        StandIn.Frame(1);
        Hit(m, "bullet");
        Hit(m, "player_weapon");
        StandIn.Frame(10);
        Assert.Equal("idle", State(m.animator));
        Assert.Equal(80, Hp(m));
        Enter(m.trigger_collider, m.player, 75);
        Assert.Equal("monster1_trigger", State(m.animator));
        Assert.Equal("monster", m.gameObject.tag);
        StandIn.Frame(1);
        Assert.Equal("monster1_run", State(m.animator));
        Assert.Equal(4, V(m).x);
        // In the attack state the weapon is on at frame 53 and off 5 frames later. After 17 more
        // frames it pauses, and 10 frames after that it attacks again.
        Enter(m.atk_collider, m.player, 52);
        Assert.Equal("monster1_atk", State(m.animator));
        Assert.False(m.weapon.activeSelf);
        StandIn.Frame(1);
        Assert.True(m.weapon.activeSelf);
        StandIn.Frame(5);
        Assert.False(m.weapon.activeSelf);
        StandIn.Frame(17);
        Assert.Equal("monster2_pause", State(m.animator));
        StandIn.Frame(10);
        Assert.Equal("monster1_atk", State(m.animator));
        Hit(m, "bullet");
        Assert.Equal(79, Hp(m));
        Assert.Equal(new Vector3(1, 1, 0), One("blood").transform.position);
        Hit(m, "player_weapon", 15);
        Assert.Equal(4, Hp(m));
        Hit(m, "bullet", 4);
        StandIn.Frame(1);
        // Unlike monster1, a dead monster2 stays in the scene: its animator can still be read, its
        // weapon is off and it sits on the "dead enemy" layer.
        Assert.Equal("monster2_die", State(m.animator));
        Assert.Equal(1, Count("ammo_case"));
        Assert.False(m.weapon.activeSelf);
        Assert.Equal(LayerMask.NameToLayer("dead enemy"), m.gameObject.layer);
    }

    [Fact]
    public void 自爆蘑菇_wakes_runs_at_the_player_and_explodes()
    {
        var m = Enemy<自爆蘑菇>(null, "body");
        // Moving explosion_pos off the origin lets the explosion's position prove where it was
        // spawned.
        m.explosion_pos.transform.position = new Vector3(0, 1, 0);
        StandIn.Frame(20);
        Assert.Equal("idle", State(m.animator));
        Enter(m.trigger_collider, m.player, 30);
        Assert.Equal("small_mushroom_trigger", State(m.animator));
        StandIn.Frame(1);
        Assert.Equal("small_mushroom_run", State(m.animator));
        Assert.Equal(6, V(m).x);
        Enter(m.atk_collider, m.player, 54);
        Assert.Equal("small_mushroom_atk", State(m.animator));
        Assert.False(m.weapon.activeSelf);
        StandIn.Frame(1);
        Assert.True(m.weapon.activeSelf);
        StandIn.Frame(2);
        Assert.False(m.weapon.activeSelf);
        // The explosion appears on the frame after the weapon switches off, and the mushroom is
        // destroyed by the same frame.
        Assert.Equal(0, Count("explosion"));
        StandIn.Frame(1);
        Assert.Equal(new Vector3(0, 1, 0), One("explosion").transform.position);
        Assert.True(m == null);
    }

    /// <summary>
    /// One bullet takes hp to 9 and one cut to 4. A second cut of 5 goes below zero and destroys
    /// the mushroom on the next frame, launching body1 and body2.
    /// </summary>
    [Fact]
    public void 自爆蘑菇_wakes_when_hurt_and_dies_in_pieces()
    {
        var m = Enemy<自爆蘑菇>(null, "body");
        StandIn.Frame(1);
        Hit(m, "bullet");
        StandIn.Frame(1);
        Assert.Equal("small_mushroom_trigger", State(m.animator));
        Assert.Equal(9, Hp(m));
        Assert.Equal(new Vector3(1, 1, 0), One("blood").transform.position);
        Hit(m, "player_weapon");
        Assert.Equal(4, Hp(m));
        Hit(m, "player_weapon");
        StandIn.Frame(1);
        Assert.True(m == null);
        Assert.Equal(new Vector2(30, 6), V(One("body1")));
        Assert.Equal(new Vector2(-24, 8), V(One("body2")));
        Assert.Equal(1, Count("blood3"));
        Assert.Equal(1, Count("ammo_case"));
    }

    [Fact]
    public void 蘑菇怪_wakes_on_its_trigger_chases_attacks_and_dies()
    {
        var m = Enemy<蘑菇怪>();
        StandIn.Frame(10);
        // Five frames after contact 蘑菇怪 is still idle and still; it starts running at speed 1 on
        // the sixth frame.
        Enter(m.trigger_collider, m.player, 5);
        Assert.Equal("idle", State(m.animator));
        Assert.Equal(0, V(m).x);
        StandIn.Frame(1);
        Assert.Equal("mushroom run", State(m.animator));
        Assert.Equal(1, V(m).x);
        Assert.Equal("monster", m.gameObject.tag);
        Enter(m.atk_collider, m.player, 52);
        Assert.Equal("mushroom atk", State(m.animator));
        Assert.False(m.weapon.activeSelf);
        StandIn.Frame(1);
        Assert.True(m.weapon.activeSelf);
        StandIn.Frame(5);
        Assert.False(m.weapon.activeSelf);
        // 15 cuts take 80 to 5, and five bullets finish it.
        Hit(m, "player_weapon", 15);
        Assert.Equal(5, Hp(m));
        Hit(m, "bullet", 5);
        StandIn.Frame(1);
        Assert.Equal("mushroom die", State(m.animator));
        Assert.Equal(1, Count("ammo_case"));
        Assert.Equal(LayerMask.NameToLayer("dead enemy"), m.gameObject.layer);
    }

    /// <summary>
    /// A cut on a sleeping 蘑菇怪 does nothing, but a bullet both costs 1 (80 to 79) and sets it
    /// running within 6 frames.
    /// </summary>
    [Fact]
    public void 蘑菇怪_is_woken_by_bullets_but_cut_only_while_moving()
    {
        var m = Enemy<蘑菇怪>();
        StandIn.Frame(1);
        Hit(m, "player_weapon");
        StandIn.Frame(10);
        Assert.Equal(80, Hp(m));
        Assert.Equal("idle", State(m.animator));
        Hit(m, "bullet");
        Assert.Equal(79, Hp(m));
        Assert.Equal(new Vector3(1, 1, 0), One("blood").transform.position);
        StandIn.Frame(6);
        Assert.Equal("mushroom run", State(m.animator));
    }

    [Fact]
    public void 女蘑菇_wakes_on_its_trigger_chases_stops_near_the_player_attacks_and_dies()
    {
        var m = Enemy<女蘑菇>();
        StandIn.Frame(10);
        Assert.Equal("女蘑菇待机", State(m.animator));
        Enter(m.trigger_collider, m.player, 5);
        Assert.Equal("monster1_trigger", State(m.animator));
        StandIn.Frame(1);
        Assert.Equal("女蘑菇run", State(m.animator));
        Assert.Equal(2.5f, V(m).x);
        // Moving the player to x = 0.3, close to 女蘑菇, ends the chase on the next frame and returns
        // it to 女蘑菇待机.
        m.player.transform.position = new Vector3(0.3f, 0, 0);
        StandIn.Frame(1);
        Assert.Equal("女蘑菇待机", State(m.animator));
        // One frame in the attack collider starts the attack state. The weapon stays off for 28
        // more frames, turns on at the 29th frame and goes off 7 frames later.
        Enter(m.atk_collider, m.player, 1);
        Assert.Equal("女蘑菇atk", State(m.animator));
        StandIn.Frame(27);
        Assert.False(m.weapon.activeSelf);
        StandIn.Frame(1);
        Assert.True(m.weapon.activeSelf);
        StandIn.Frame(7);
        Assert.False(m.weapon.activeSelf);
        // 40 − 7 × 5 = 5. Each cut also spawns one particle_blood, so there are 7 in all.
        Hit(m, "player_weapon", 7);
        Assert.Equal(5, Hp(m));
        Assert.Equal(7, Count("particle_blood"));
        Hit(m, "bullet", 5);
        StandIn.Frame(1);
        Assert.Equal("女蘑菇死亡", State(m.animator));
        Assert.Equal(1, Count("ammo_case"));
        Assert.Equal(LayerMask.NameToLayer("dead enemy"), m.gameObject.layer);
    }

    /// <summary>
    /// The same pattern as 蘑菇怪, with hp 40: a cut is ignored, while a bullet costs 1 and brings the
    /// trigger state on the next frame.
    /// </summary>
    [Fact]
    public void 女蘑菇_is_woken_by_bullets_but_cut_only_while_moving()
    {
        var m = Enemy<女蘑菇>();
        StandIn.Frame(1);
        Hit(m, "player_weapon");
        StandIn.Frame(10);
        Assert.Equal(40, Hp(m));
        Assert.Equal("女蘑菇待机", State(m.animator));
        Hit(m, "bullet");
        Assert.Equal(39, Hp(m));
        Assert.Equal(new Vector3(1, 1, 0), One("blood").transform.position);
        StandIn.Frame(1);
        Assert.Equal("monster1_trigger", State(m.animator));
    }

    /// <summary>
    /// Starts at 120 and is untouched while asleep. After one bullet (119), 23 cuts remove 115,
    /// leaving 4 for four bullets to finish.
    /// </summary>
    [Fact]
    public void 细长人ctrl_is_hurt_only_while_moving_chases_attacks_and_dies()
    {
        var m = Enemy<细长人ctrl>();
        StandIn.Frame(1);
        Hit(m, "bullet");
        Hit(m, "player_weapon");
        StandIn.Frame(10);
        Assert.Equal("idle", State(m.animator));
        Assert.Equal(120, Hp(m));
        Enter(m.trigger_collider, m.player, 75);
        Assert.Equal("细长人trigger", State(m.animator));
        StandIn.Frame(1);
        Assert.Equal("细长人run", State(m.animator));
        Assert.Equal(4, V(m).x);
        Enter(m.atk_collider, m.player, 45);
        Assert.Equal("细长人atk", State(m.animator));
        Assert.False(m.weapon.activeSelf);
        StandIn.Frame(1);
        Assert.True(m.weapon.activeSelf);
        StandIn.Frame(9);
        Assert.False(m.weapon.activeSelf);
        Hit(m, "bullet");
        Assert.Equal(119, Hp(m));
        Assert.Equal(new Vector3(1, 1, 0), One("blood").transform.position);
        Hit(m, "player_weapon", 23);
        Assert.Equal(4, Hp(m));
        Hit(m, "bullet", 4);
        StandIn.Frame(1);
        Assert.Equal("细长人die", State(m.animator));
        Assert.Equal(1, Count("ammo_case"));
        Assert.Equal(LayerMask.NameToLayer("dead enemy"), m.gameObject.layer);
    }

    [Fact]
    public void zombie_ctrl_wakes_on_its_trigger_chases_attacks_pauses_and_dies()
    {
        var m = Enemy<zombie_ctrl>();
        StandIn.Frame(10);
        Assert.Equal("idle", State(m.animator));
        Enter(m.trigger_collider, m.player, 35);
        Assert.Equal("zombie_trigger", State(m.animator));
        StandIn.Frame(1);
        Assert.Equal("zombie_run", State(m.animator));
        Assert.Equal(1.8f, V(m).x);
        Enter(m.atk_collider, m.player, 27);
        Assert.Equal("zombie_atk", State(m.animator));
        Assert.False(m.weapon.activeSelf);
        StandIn.Frame(1);
        Assert.True(m.weapon.activeSelf);
        StandIn.Frame(7);
        Assert.False(m.weapon.activeSelf);
        StandIn.Frame(15);
        Assert.Equal("zombie_pause", State(m.animator));
        // Three cuts take the zombie's hp from 17 to 2; the 17 is inferred from a single bullet
        // leaving 16.
        Hit(m, "player_weapon", 3);
        Assert.Equal(2, Hp(m));
        // Both the cut blood and the bullet blood (blood2) spawn mirrored, with an x scale of −1.
        Assert.Equal(new Vector3(-1, 1, 1), One("blood").transform.localScale);
        Hit(m, "bullet", 2);
        Assert.Equal(new Vector3(-1, 1, 1), One("blood2").transform.localScale);
        StandIn.Frame(1);
        Assert.Equal("zombie_die", State(m.animator));
        Assert.Equal(1, Count("ammo_case"));
        Assert.Equal(LayerMask.NameToLayer("dead enemy"), m.gameObject.layer);
    }

    [Fact]
    public void zombie_ctrl_wakes_when_shot()
    {
        var m = Enemy<zombie_ctrl>();
        StandIn.Frame(1);
        Hit(m, "bullet");
        Assert.Equal(16, Hp(m));
        Assert.Equal(new Vector3(1, 1, 0), One("blood").transform.position);
        StandIn.Frame(1);
        Assert.Equal("zombie_trigger", State(m.animator));
    }

    [Fact]
    public void enemy_lab_vtrl_is_hurt_only_while_moving_shoots_and_dies()
    {
        // Listing "bullet" gives the bullet field's object a Rigidbody2D, which the spawned copies
        // carry, so their velocity of (70,0) can be read. The firepoint is placed at (1,1,0) so
        // the spawn position can be checked.
        var m = Enemy<enemy_lab_vtrl>(null, "bullet");
        m.firepoint.transform.position = new Vector3(1, 1, 0);
        StandIn.Frame(1);
        Hit(m, "bullet");
        Hit(m, "player_weapon");
        StandIn.Frame(10);
        Assert.Equal("idle", State(m.animator));
        Assert.Equal(40, Hp(m));
        Enter(m.trigger_collider, m.player, 50);
        Assert.Equal("enemy_trigger", State(m.animator));
        StandIn.Frame(1);
        Assert.Equal("enemy_run", State(m.animator));
        Assert.Equal(3, V(m).x);
        Enter(m.atk_collider, m.player, 49);
        Assert.Equal("enemy_atk", State(m.animator));
        Assert.Equal(0, Count("bullet"));
        StandIn.Frame(1);
        Assert.Equal(new Vector3(1, 1, 0), One("bullet").transform.position);
        Assert.Equal(new Vector2(70, 0), V(One("bullet")));
        StandIn.Frame(20);
        Assert.Equal("enemy_pause", State(m.animator));
        Hit(m, "bullet");
        Assert.Equal(39, Hp(m));
        Assert.Equal(new Vector3(1, 1, 0), One("blood").transform.position);
        // 39 − 7 × 5 = 4, and four bullets finish it.
        Hit(m, "player_weapon", 7);
        Assert.Equal(4, Hp(m));
        Hit(m, "bullet", 4);
        StandIn.Frame(1);
        Assert.Equal("enemy_die", State(m.animator));
        Assert.Equal(1, Count("ammo_case"));
        Assert.Equal(LayerMask.NameToLayer("dead enemy"), m.gameObject.layer);
    }

    [Fact]
    public void 蜘蛛control_wakes_chases_bites_with_either_collider_and_dies()
    {
        var m = Enemy<蜘蛛control>();
        StandIn.Frame(10);
        Assert.Equal("idle", State(m.animator));
        Enter(m.trigger_collider, m.player, 75);
        Assert.Equal("spider_trigger", State(m.animator));
        StandIn.Frame(1);
        Assert.Equal("spider_run", State(m.animator));
        Assert.Equal(3.5f, V(m).x);
        Enter(m.atk_collider, m.player, 54);
        Assert.Equal("spider_atk", State(m.animator));
        Assert.False(m.weapon.activeSelf);
        StandIn.Frame(1);
        Assert.True(m.weapon.activeSelf);
        StandIn.Frame(20);
        Assert.False(m.weapon.activeSelf);
        // The player must leave atk_collider first, so that only atk_collider2 holds it and the
        // second bite (spider_atk2, weapon2) is the one that starts.
        StandIn.Part(m.atk_collider, m.player);
        Enter(m.atk_collider2, m.player, 53);
        Assert.Equal("spider_atk2", State(m.animator));
        Assert.True(m.weapon2.activeSelf);
        Assert.False(m.weapon.activeSelf);
        StandIn.Frame(5);
        Assert.False(m.weapon2.activeSelf);
        // 120 − 23 × 5 = 5, and the next cut kills.
        Hit(m, "player_weapon", 23);
        Assert.Equal(5, Hp(m));
        Hit(m, "player_weapon");
        StandIn.Frame(1);
        Assert.Equal("spider_die", State(m.animator));
        Assert.Equal(1, Count("ammo_case"));
        Assert.Equal(LayerMask.NameToLayer("dead enemy"), m.gameObject.layer);
    }

    /// <summary>
    /// Entering atk_collider2 right after the trigger phase leaves weapon2 on. 24 cuts of 5 remove
    /// all 120, and weapon2 must be off once the spider dies.
    /// </summary>
    [Fact]
    public void 蜘蛛control_puts_away_its_second_bite_when_killed_mid_attack()
    {
        var m = Enemy<蜘蛛control>();
        StandIn.Frame(1);
        Enter(m.trigger_collider, m.player, 76);
        Enter(m.atk_collider2, m.player, 53);
        Assert.True(m.weapon2.activeSelf);
        Hit(m, "player_weapon", 24);
        StandIn.Frame(10);
        Assert.Equal("spider_die", State(m.animator));
        Assert.False(m.weapon2.activeSelf);
    }

    [Fact]
    public void 蜘蛛control_wakes_when_shot()
    {
        var m = Enemy<蜘蛛control>();
        StandIn.Frame(1);
        Hit(m, "bullet");
        Assert.Equal(119, Hp(m));
        // The spider bleeds particle_blood rather than blood, at the same (1,1,0).
        Assert.Equal(new Vector3(1, 1, 0), One("particle_blood").transform.position);
        StandIn.Frame(1);
        Assert.Equal("spider_trigger", State(m.animator));
    }

    [Fact]
    public void boss2_ctrl_wakes_tracks_the_player_swings_both_arms_and_dies_into_lab1()
    {
        // "weapon" in bodies covers weapon through weapon4, so the arm swing velocities can be
        // read.
        var b = Enemy<boss2_ctrl>(null, "weapon");
        StandIn.Frame(10);
        Assert.Equal(0, V(b).x);
        // Velocity stays 0 through the 150-frame trigger phase. The boss starts moving at 1.5 in
        // its "boss2 idle" state.
        Enter(b.trigger_collider, b.player, 150);
        Assert.Equal("boss2 trigger", State(b.animator));
        Assert.Equal(0, V(b).x);
        Assert.Equal("monster", b.gameObject.tag);
        StandIn.Frame(1);
        Assert.Equal("boss2 idle", State(b.animator));
        Assert.Equal(1.5f, V(b).x);
        Assert.False(b.boss_light.activeSelf);
        // The first attack lights weapon1_light and boss_light at once. Fifty-four frames later
        // the arm swings at (−90,−90) and its light goes out; 15 frames after that it swings back
        // at (30,30) and boss_light goes out.
        Enter(b.atk_collider, b.player, 1);
        Assert.Equal("boss2 atk", State(b.animator));
        Assert.True(b.weapon1_light.activeSelf);
        Assert.True(b.boss_light.activeSelf);
        StandIn.Frame(54);
        Assert.Equal(new Vector2(-90, -90), V(b.weapon));
        Assert.False(b.weapon1_light.activeSelf);
        StandIn.Frame(15);
        Assert.Equal(new Vector2(30, 30), V(b.weapon));
        Assert.False(b.boss_light.activeSelf);
        StandIn.Frame(70);
        StandIn.Part(b.atk_collider, b.player);
        Enter(b.atk_collider2, b.player, 1);
        Assert.True(b.weapon2_light.activeSelf);
        StandIn.Frame(54);
        Assert.Equal(new Vector2(90, -90), V(b.weapon2));
        Enter(b.atk_collider, b.player, 1); // the second swing is still on: the first waits
        Assert.False(b.weapon1_light.activeSelf);
        Hit(b, "player_weapon");
        // 600 − 5 = 595; the 600 is shown by one bullet leaving 599. The next 119 cuts remove the
        // remaining 595.
        Assert.Equal(595, b.hp);
        Hit(b, "player_weapon", 119);
        StandIn.Frame(1);
        Assert.Equal("boss2 die", State(b.animator));
        Assert.True(b.blocker == null);
        Assert.Equal(1, Count("ammo_case"));
        Assert.False(b.weapon.activeSelf || b.weapon2.activeSelf || b.weapon3.activeSelf || b.weapon4.activeSelf);
        // The scene switches to lab1 exactly 200 frames after the death frame, and not on frame
        // 199.
        StandIn.Frame(199);
        Assert.Equal("scene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        StandIn.Frame(1);
        Assert.Equal("lab1", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void boss2_ctrl_wakes_when_shot()
    {
        var b = Enemy<boss2_ctrl>(null, "weapon");
        StandIn.Frame(1);
        Hit(b, "bullet");
        Assert.Equal(599, b.hp);
        Assert.Equal(new Vector3(1, 1, 0), One("particle_blood").transform.position);
        StandIn.Frame(1);
        Assert.Equal("boss2 trigger", State(b.animator));
    }

    [Fact]
    public void boss2_light_ctrl_lights_up_in_turn_once_the_player_enters()
    {
        var l = Make<boss2_light_ctrl>("boss2 lights");
        Sensor(l.trigger_collider);
        GameObject[] parts = { l.light1, l.light2, l.light3, l.light4, l.weapon };
        // Encodes light1 to light4 and then weapon as a five-character 1/0 string in that order.
        string Lit() => string.Concat(parts.Select(g => g.activeSelf ? 1 : 0));
        StandIn.Frame(20);
        Assert.Equal("00000", Lit());
        GameObject player = Obj("player", "Player");
        Enter(l.trigger_collider, player, 9);
        Assert.Equal("00000", Lit());
        // The steps are cumulative from contact. light1 comes on at frame 10, light2 at 25, light3
        // at 40, and light4 with the weapon at 55. The weapon goes off at 60, light4 at 70, light1
        // at 75, light2 at 80 and light3 at 85.
        foreach (var (ticks, lit) in new[] { (1, "10000"), (15, "11000"), (15, "11100"), (15, "11111"), (5, "11110"), (10, "11100"), (5, "01100"), (5, "00100"), (5, "00000") })
        {
            StandIn.Frame(ticks);
            Assert.Equal(lit, Lit());
        }
        // Once the player has left, 100 more frames light nothing.
        StandIn.Part(l.trigger_collider, player);
        StandIn.Frame(100);
        Assert.Equal("00000", Lit());
    }

    [Fact]
    public void boss2_spike_warns_then_stabs_left_and_returns_every_450_ticks()
    {
        // The spike is given its own Rigidbody2D so V can read its thrust.
        var s = Make<boss2_spike>("spike", x => x.gameObject.AddComponent<Rigidbody2D>());
        // The first warning light comes on at frame 1440. It is followed by a stab left at 60, a
        // stop at 70, a return at 90 and a stop at 110, and the light comes on again 340 frames
        // later: 60 + 10 + 20 + 20 + 340 = 450.
        StandIn.Frame(1439);
        Assert.False(s.light.activeSelf);
        StandIn.Frame(1);
        Assert.True(s.light.activeSelf);
        StandIn.Frame(60);
        Assert.Equal(new Vector2(-160, 0), V(s));
        Assert.False(s.light.activeSelf);
        StandIn.Frame(10);
        Assert.Equal(Vector2.zero, V(s));
        StandIn.Frame(20);
        Assert.Equal(new Vector2(80, 0), V(s));
        StandIn.Frame(20);
        Assert.Equal(Vector2.zero, V(s));
        StandIn.Frame(339);
        Assert.False(s.light.activeSelf);
        StandIn.Frame(1);
        Assert.True(s.light.activeSelf);
    }

    [Fact]
    public void show_boss2_HP_fills_with_boss2_hp_over_its_starting_hp()
    {
        var b = Enemy<boss2_ctrl>(null, "weapon");
        var bar = Make<show_boss2_HP>("hp", h => { h.boss = b.gameObject; h.gameObject.AddComponent<Image>(); });
        StandIn.Frame(1);
        Hit(b, "player_weapon", 30);
        StandIn.Frame(1);
        // 30 cuts of 5 take 600 to 450, and 450 / 600 = 0.75. boss2 takes cuts even before it
        // wakes.
        Assert.Equal(0.75f, bar.GetComponent<Image>().fillAmount);
    }

    [Fact]
    public void flower_boss_ctrl_raises_its_barrier_cycles_three_attacks_and_opens_school5()
    {
        // setup gives the boss a door carrying door_dash_script, whose scene_name the boss's death
        // sets. "spike" and "big_spike" get bodies so their motion can be read.
        var f = Enemy<flower_boss_ctrl>(x => x.door = Make<door_dash_script>("door").gameObject, "spike", "big_spike");
        StandIn.Frame(1);
        Assert.Equal("boss1_idle", State(f.animator));
        Assert.False(f.hp_bar.activeSelf);
        Hit(f, "player_weapon");
        Hit(f, "bullet");
        // Hits before the trigger contact leave hp at 500.
        Assert.Equal(500, f.hp);
        Enter(f.trigger_collider, f.player, 5);
        Assert.Equal("boss1_trigger", State(f.animator));
        // big_spike rises at 50 and has stopped 11 frames later. The health bar appears on the
        // 26th frame after contact (5 + 11 + 9 + 1).
        Assert.Equal(new Vector2(0, 50), V(f.big_spike));
        StandIn.Frame(11);
        Assert.Equal(Vector2.zero, V(f.big_spike));
        StandIn.Frame(9);
        Assert.False(f.hp_bar.activeSelf);
        StandIn.Frame(1);
        Assert.True(f.hp_bg.activeSelf && f.hp_bar.activeSelf);
        Assert.Equal("boss1_walk", State(f.animator));
        Assert.Equal(2.5f, V(f).x);
        // Attack begins 62 frames into the attack collider and the weapon turns on the next frame.
        // Ninety frames later boss1_atk2 raises the spike at 25, and 20 frames after that it falls
        // at 25.
        Enter(f.atk_collider, f.player, 62);
        Assert.Equal("boss1_atk", State(f.animator));
        Assert.False(f.weapon.activeSelf);
        StandIn.Frame(1);
        Assert.True(f.weapon.activeSelf);
        StandIn.Frame(90);
        Assert.Equal("boss1_atk2", State(f.animator));
        Assert.Equal(new Vector2(0, 25), V(f.spike));
        StandIn.Frame(20);
        Assert.Equal(new Vector2(0, -25), V(f.spike));
        StandIn.Frame(585);
        Assert.Equal(0, Count("explode_mush"));
        StandIn.Frame(1);
        Assert.Equal(3, Count("explode_mush"));
        Hit(f, "player_weapon");
        // 500 − 5 = 495, and 99 more cuts remove the rest.
        Assert.Equal(495, f.hp);
        Hit(f, "player_weapon", 99);
        StandIn.Frame(1);
        Assert.Equal("school5", f.door.GetComponent<door_dash_script>().scene_name);
        Assert.Equal("boss1_die", State(f.animator));
        Assert.Equal(1, Count("ammo_case"));
        // Death destroys both spikes and hides the health bar and the weapon.
        Assert.True(f.spike == null && f.big_spike == null);
        Assert.False(f.hp_bar.activeSelf || f.weapon.activeSelf);
    }

    [Fact]
    public void show_boss_HP_fills_with_the_flower_boss_hp_over_its_starting_hp()
    {
        var f = Enemy<flower_boss_ctrl>(x => x.door = Make<door_dash_script>("door").gameObject, "spike", "big_spike");
        var bar = Make<show_boss_HP>("hp", h => { h.boss = f.gameObject; h.gameObject.AddComponent<Image>(); });
        // The 26 frames after contact wake the boss first, since hits before that leave hp at 500.
        // Then 25 cuts remove 125, and 375 / 500 = 0.75.
        Enter(f.trigger_collider, f.player, 26);
        Hit(f, "player_weapon", 25);
        StandIn.Frame(1);
        Assert.Equal(0.75f, bar.GetComponent<Image>().fillAmount);
    }

    [Fact]
    public void boss3ctrl_walks_in_then_fires_fans_throws_its_scythe_opens_black_holes_teleports_and_dies()
    {
        // "bullet_pre" and "sythe" get bodies so that their spawned copies carry a Rigidbody2D.
        // Rotating firepoint2 by 45° separates the second bullet's direction from the first's
        // straight up.
        var b = Enemy<boss3ctrl>(null, "bullet_pre", "sythe");
        b.tp_point1.transform.position = new Vector3(-3, 2, 0);
        b.firepoint2.rotation = Quaternion.Euler(0, 0, 45);
        StandIn.Frame(10);
        // A cut at frame 10 leaves hp at 300, because the boss takes no damage during its 26-frame
        // walk-in.
        Hit(b, "player_weapon");
        StandIn.Frame(15);
        Assert.Equal(300, b.hp);
        Assert.False(b.hp_bar.activeSelf);
        StandIn.Frame(1);
        Assert.True(b.hp_bg.activeSelf && b.hp_bar.activeSelf);
        Assert.Equal("boss3 idle2", State(b.animator));
        Assert.Equal(2.5f, V(b).x);
        Enter(b.atk_collider, b.player, 23);
        Assert.Equal("boss3 atk2", State(b.animator));
        Assert.Equal(0, Count("bullet_pre"));
        StandIn.Frame(1);
        // Each volley is 18 bullets. The 270 after 56 more frames is 15 × 18.
        Assert.Equal(18, Count("bullet_pre"));
        Assert.Equal(new Vector2(0, 30), V(StandIn.Objects("bullet_pre(Clone)").First()));
        Assert.Equal(b.firepoint2.up * 30, (Vector3)V(StandIn.Objects("bullet_pre(Clone)").ElementAt(1)));
        StandIn.Frame(56);
        Assert.Equal(270, Count("bullet_pre"));
        // Tick numbers in these comments count from contact with the attack collider: 23 + 1 + 56
        // + 199 = 279.
        StandIn.Frame(199); // tick 279: the scythe, thrown at the player
        Assert.Equal("boss3 atk", State(b.animator));
        Assert.Equal(new Vector2(90, 0), V(One("sythe")));
        StandIn.Frame(40);
        Assert.Equal(new Vector2(-360, 0), V(One("sythe")));
        StandIn.Frame(100);
        Assert.Equal(0, Count("sythe"));
        StandIn.Frame(117); // tick 536
        Assert.Equal(0, Count("black_hole"));
        StandIn.Frame(1);
        Assert.Equal(3, Count("black_hole"));
        StandIn.Frame(704); // tick 1241
        Assert.Equal(20, Count("black_hole"));
        // The boss holds the origin until tick 1242, then jumps to tp_point1.
        Assert.Equal(new Vector3(0, 0, 0), b.transform.position);
        StandIn.Frame(1);
        Assert.Equal(new Vector3(-3, 2, 0), b.transform.position);
        Hit(b, "player_weapon");
        Assert.Equal(295, b.hp);
        // 300 − 5 = 295, and 59 more cuts of 5 reach 0.
        Hit(b, "player_weapon", 59);
        StandIn.Frame(1);
        Assert.Equal("boss3 die", State(b.animator));
        Assert.False(b.hp_bar.activeSelf);
        // Death stops the boss and hides its health bar. Black holes keep appearing (20 to 25
        // within 102 frames), and the object is destroyed 200 frames after death.
        Assert.Equal(Vector2.zero, V(b));
        StandIn.Frame(102);
        Assert.Equal(25, Count("black_hole"));
        StandIn.Frame(98);
        Assert.True(b == null);
    }

    [Fact]
    public void boss3ctrl_lands_each_teleport_on_a_black_hole_and_dies_alike_at_any_frame_rate()
    {
        var b = Enemy<boss3ctrl>(null, "bullet_pre", "sythe");
        b.tp_point2.transform.position = new Vector3(4, 2, 0);
        Enter(b.atk_collider, b.player, 3768); // tick 3794: the third teleport
        // Fifty-eight black holes exist by the third teleport. On the next frame exactly one of
        // them sits at tp_point2, and the boss lands there 100 frames later.
        Assert.Equal(58, Count("black_hole"));
        StandIn.Frame(1);
        Assert.Equal(1, StandIn.Objects("black_hole(Clone)").Count(h => h.transform.position == b.tp_point2.transform.position));
        StandIn.Frame(100);
        Assert.Equal(b.tp_point2.transform.position, b.transform.position);
        Time.timeScale = 0.5f; // two frames a physics tick: one black hole a tick still
        // 60 cuts of 5 remove all 300 hit points.
        Hit(b, "player_weapon", 60);
        StandIn.Frame(206);
        Assert.Equal(65, Count("black_hole"));
        Time.timeScale = 2; // two physics ticks a frame, from tick 103 on: 200 falls between two frames
        StandIn.Frame(49);
        Assert.True(b == null);
    }

    [Fact]
    public void show_boss3_hp_fills_with_boss3_hp_over_its_starting_hp()
    {
        var b = Enemy<boss3ctrl>();
        var bar = Make<show_boss3_hp>("hp", h => { h.boss = b.gameObject; h.gameObject.AddComponent<Image>(); });
        // Waits out the 26-frame walk-in so the cuts count. 15 cuts remove 75, and 225 / 300 =
        // 0.75.
        StandIn.Frame(26);
        Hit(b, "player_weapon", 15);
        StandIn.Frame(1);
        Assert.Equal(0.75f, bar.GetComponent<Image>().fillAmount);
    }

    [Fact]
    public void boss_final_ctrl_cycles_fans_spikes_black_holes_and_a_teleport_and_its_death_saves_the_unlock()
    {
        // Unity applies LoadScene on the following frame, which is why one frame runs before
        // anything is built.
        UnityEngine.SceneManagement.SceneManager.LoadScene("final");
        StandIn.Frame(1);
        // The player is a 玩家控制 with its rb assigned and tagged "Player", because the death is
        // checked through its unlock flag.
        var player = Make<玩家控制>("player", p => p.rb = p.gameObject.AddComponent<Rigidbody2D>(), "Player");
        // setup swaps in this player after Enemy's loop has tagged and moved the original player
        // object. It also hides endgame_box so that the death is seen switching it on. "spike"
        // covers spike to spike7.
        var b = Enemy<boss_final_ctrl>(x => { x.player = player.gameObject; x.endgame_box.SetActive(false); }, "bullet_pre", "spike", "loliboss_corpse");
        b.tp_point1.transform.position = new Vector3(3, 2, 0);
        b.firepoint2.rotation = Quaternion.Euler(0, 0, 45);
        StandIn.Frame(10);
        Hit(b, "player_weapon");
        StandIn.Frame(15);
        Assert.Equal(300, b.hp);
        Assert.False(b.hp_bar.activeSelf);
        StandIn.Frame(1);
        Assert.True(b.hp_bg.activeSelf && b.hp_bar.activeSelf);
        // With this player, the final boss walks toward negative x.
        Assert.Equal(-2.5f, V(b).x);
        Enter(b.atk_collider, player.gameObject, 24);
        Assert.Equal("loli boss atk", State(b.animator));
        Assert.Equal(18, Count("bullet_pre"));
        Assert.Equal(b.firepoint2.up * 30, (Vector3)V(StandIn.Objects("bullet_pre(Clone)").ElementAt(1)));
        // 24 + 145 = 169 frames from contact. After 15 more frames the first spike falls while
        // spike2 rises.
        StandIn.Frame(145); // tick 169: the first of seven spikes
        Assert.Equal(new Vector2(0, 30), V(b.spike));
        StandIn.Frame(15);
        Assert.Equal(new Vector2(0, -30), V(b.spike));
        Assert.Equal(new Vector2(0, 30), V(b.spike2));
        StandIn.Frame(143); // tick 327
        Assert.Equal(3, Count("black_hole"));
        StandIn.Frame(335); // tick 662
        Assert.Equal("loli boss hide", State(b.animator));
        Assert.Equal(20, Count("black_hole"));
        StandIn.Frame(49);
        Assert.Equal(new Vector3(0, 0, 0), b.transform.position);
        StandIn.Frame(1);
        Assert.Equal(new Vector3(3, 2, 0), b.transform.position);
        // 300 / 5 = 60 cuts kill it in one burst.
        Hit(b, "player_weapon", 60);
        StandIn.Frame(1);
        Assert.Equal("loli boss die", State(b.animator));
        Assert.Equal(new Vector2(2, 10), V(One("loliboss_corpse")));
        Assert.True(player.unlock);
        // The unlock must be both set on the live player and written to the save that
        // save_system.load_player reads back.
        Assert.True(save_system.load_player().unlock);
        Assert.True(b.spike == null && b.spike7 == null);
        Assert.False(b.hp_bar.activeSelf);
        Assert.True(b.endgame_box.activeSelf);
    }

    [Fact]
    public void show_boss_final_HP_fills_with_the_final_boss_hp_over_its_starting_hp()
    {
        var b = Enemy<boss_final_ctrl>();
        var bar = Make<show_boss_final_HP>("hp", h => { h.boss = b.gameObject; h.gameObject.AddComponent<Image>(); });
        // As with boss3, 26 frames pass before the cuts so that they count. 15 cuts of 5 leave 225
        // of 300, giving 0.75.
        StandIn.Frame(26);
        Hit(b, "player_weapon", 15);
        StandIn.Frame(1);
        Assert.Equal(0.75f, bar.GetComponent<Image>().fillAmount);
    }
}
