/*
 * Drives each enemy controller through a scripted encounter, one [Fact] per behaviour, and checks
 * animator states, Rigidbody2D velocities, spawned clones, played clips and hitbox activity frame
 * by frame. Enemy builds the player and an enemy at x 10, then walks the enemy's public GameObject
 * fields by reflection: fields named like sensors become touchable, and the rest get bodies. Tests
 * advance time with StandIn.Frame, start contact with Meet or StandIn.Touch and end it with
 * StandIn.Part, and read results through V, Count, Splashes and FramesOn. Many tests set Player.HP
 * to 0 to check the enemy's reaction to the player's death, then set Player.atk_damage to the
 * enemy's remaining hp so the next Hit kills it, ending with Dead's checks.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Inherits Scene for NewPlayer, Make, Sensor, Obj, State and Hit. Frame counts add up within a
/// test, so adding or removing a StandIn.Frame call shifts which state every later assertion sees.
/// </summary>
public class N2Tests : Scene
{
    // An enemy at x 10 and the player at x 0: sensors on the enemy's *collider* objects, bodies on its other object fields.
    static T Enemy<T>(Action<T> setup = null) where T : MonoBehaviour
    {
        // The player is built before the enemy. Player later finds it by the name 新玩家.
        var p = NewPlayer();
        // At x 10 the enemy is to the right of the player, so movement toward him has negative x
        // velocity, such as the zombie's -1.8 walk. The enemy's Rigidbody2D is added before the
        // optional setup runs inside Make's callback, so setup can rely on it.
        T e = Make<T>("enemy", c => { c.transform.position = new Vector3(10, 0, 0); c.gameObject.AddComponent<Rigidbody2D>(); setup?.Invoke(c); });
        // GetFields returns only public fields. Any GameObject field whose name contains
        // "collider" (trigger_collider, atk_collider2, ...) becomes a sensor for Meet. Other
        // GameObject fields, such as weapon, get a Rigidbody2D unless they already have one. Null
        // or non-GameObject values fail the is-pattern and are skipped.
        foreach (FieldInfo f in typeof(T).GetFields())
            if (f.GetValue(e) is GameObject g)
                if (f.Name.Contains("collider")) Sensor(g);
                else if (g.GetComponent<Rigidbody2D>() == null) g.AddComponent<Rigidbody2D>();
        return e;
    }

    /// <summary>
    /// Looked up by name on every use, so it returns whichever player the current test created. If
    /// no such object exists, Find returns null and the GetComponent call throws
    /// NullReferenceException.
    /// </summary>
    static 新玩家ctrl Player => GameObject.Find("新玩家").GetComponent<新玩家ctrl>();

    /// <summary>
    /// Contact lasts until StandIn.Part ends it. Tests that switch attacks call Part on the old
    /// sensor before Meet on the new one, so only the new sensor is touching.
    /// </summary>
    static void Meet(GameObject sensor) => StandIn.Touch(sensor, Player.gameObject);

    /// <summary>
    /// Also used on spawned bullets and bubbles. Each object must carry its own Rigidbody2D, or
    /// GetComponent returns null and reading velocity throws.
    /// </summary>
    static Vector2 V(Component e) => e.GetComponent<Rigidbody2D>().velocity;

    /// <summary>
    /// Sets no_blood to false on the 没血 component of the object named "no blood". The 鱼怪ctrl and
    /// 大怪ctrl tests call this before the hits whose blood they count.
    /// </summary>
    static void Bloody() => GameObject.Find("no blood").GetComponent<没血>().no_blood = false;

    /// <summary>
    /// Sums clones of all four splash prefabs, so an expected 1 accepts whichever variant spawned.
    /// </summary>
    static int Splashes() => Count("pic_blood1") + Count("pic_blood2") + Count("pic_blood3") + Count("pic_blood4");

    /// <summary>
    /// Matches Unity's "(Clone)" suffix, so only instantiated copies of the prefab count. For
    /// example, 9 gold means nine instantiations.
    /// </summary>
    static int Count(string prefab) => StandIn.Objects(prefab + "(Clone)").Count();

    /// <summary>
    /// Steps one frame at a time and counts the frames after which the hitbox is active. This
    /// measures how long a weapon stays on: the butcher's weapon is on for 8 of 289 frames across
    /// its four chops.
    /// </summary>
    static int FramesOn(GameObject hitbox, int frames)
    {
        int on = 0;
        for (int i = 0; i < frames; i++) { StandIn.Frame(1); if (hitbox.activeSelf) on++; }
        return on;
    }

    /// <summary>
    /// Shared death check: the expected animator state, the "dead enemy" layer and zero horizontal
    /// velocity. Tests call it one frame after the killing Hit, or five frames after it in the
    /// mid-chop butcher test.
    /// </summary>
    static void Dead(Component e, Animator a, string state)
    {
        Assert.Equal(state, State(a));
        Assert.Equal(LayerMask.NameToLayer("dead enemy"), e.gameObject.layer);
        Assert.Equal(0, V(e).x);
    }

    [Fact]
    public void real_zombie_ctrl_wakes_walks_lunges_with_a_knife_stops_when_the_player_dies_and_drops_gold_and_a_limb()
    {
        var z = Enemy<real_zombie_ctrl>();
        // Five frames without contact show the zombie stays idle on its own.
        StandIn.Frame(5);
        Assert.Equal("zombie_idle", State(z.animator));
        Meet(z.trigger_collider);
        // Ten frames after Meet it is tagged monster and the roar has played once, but it has not
        // moved yet. It starts walking on the eleventh frame.
        StandIn.Frame(10);
        Assert.Equal("monster", z.gameObject.tag);
        Assert.Equal(new[] { z.roar }, StandIn.Played(z.audio_source));
        Assert.Equal(0, V(z).x);
        StandIn.Frame(1);
        Assert.Equal("zombie_walk", State(z.animator));
        Assert.Equal(-1.8f, V(z).x);
        StandIn.Frame(30);
        Meet(z.atk_collider);
        // 51 frames after atk contact the lunge sets x velocity to -30. The knife hitbox turns on
        // one frame later, spawning one knife1, and is off two frames after that.
        StandIn.Frame(51);
        Assert.Equal("zombie_atk", State(z.animator));
        Assert.Equal(-30, V(z).x);
        Assert.False(z.weapon.activeSelf);
        StandIn.Frame(1);
        Assert.True(z.weapon.activeSelf);
        Assert.Equal(1, Count("knife1"));
        StandIn.Frame(2);
        Assert.False(z.weapon.activeSelf);
        // With the player dead, the zombie is idle and still within 60 frames.
        Player.HP = 0;
        StandIn.Frame(60);
        Assert.Equal("zombie_idle", State(z.animator));
        Assert.Equal(0, V(z).x);
        // A single default Hit kills it. It drops one gold and one limb1 and spawns no Big_BLOOD.
        Hit(z);
        StandIn.Frame(1);
        Dead(z, z.animator, "zombie_death");
        Assert.Equal(1, Count("gold"));
        Assert.Equal(1, Count("limb1"));
        Assert.Equal(0, Count("Big_BLOOD"));
    }

    [Fact]
    public void 鱼怪ctrl_wakes_swims_down_at_the_player_lunges_with_a_knife_staggers_and_dies_bleeding()
    {
        var f = Enemy<鱼怪ctrl>();
        StandIn.Frame(5);
        Assert.Equal("fish idle", State(f.animator));
        Meet(f.trigger_collider);
        // The trigger state is reached 30 frames after Meet. 71 more frames reach the run, which
        // heads down and left toward the player at (-4, -2).
        StandIn.Frame(30);
        Assert.Equal("fish trigger", State(f.animator));
        Assert.Equal(new[] { f.roar }, StandIn.Played(f.audio_source));
        StandIn.Frame(71);
        Assert.Equal("fish run", State(f.animator));
        Assert.Equal(new Vector2(-4, -2), V(f));
        Meet(f.atk_collider);
        StandIn.Frame(20);
        Assert.Equal("fish atk1", State(f.animator));
        // The atk1 lunge's x velocity is compared to 3 decimal places.
        Assert.Equal(-40, V(f).x, 3);
        StandIn.Frame(16);
        Assert.True(f.weapon.activeSelf);
        Assert.Equal(1, Count("knife2"));
        StandIn.Frame(2);
        Assert.False(f.weapon.activeSelf);
        // Bloody runs before this hit, which leaves hp at 1, staggers the fish and spawns one
        // splash.
        Bloody();
        Hit(f);
        StandIn.Frame(1);
        Assert.Equal("fish hit", State(f.animator));
        Assert.Equal(1, f.hp);
        Assert.Equal(1, Splashes());
        // The player's death switches the fish to monster1_finish within 2 frames, and the next
        // Hit takes its last hp.
        Player.HP = 0;
        StandIn.Frame(2);
        Assert.Equal("monster1_finish", State(f.animator));
        Hit(f);
        StandIn.Frame(1);
        Dead(f, f.animator, "fish die");
        Assert.Equal(1, Count("gold"));
        Assert.Equal(1, Count("Big_BLOOD"));
    }

    [Fact]
    public void 触手ctrl_creeps_then_sits_is_unhurt_until_it_bursts_out_then_chases_strikes_and_dies_into_four_tentacles()
    {
        // Setting max_walk_timer to 30 shortens the opening creep: it is walking at -0.7 at frame
        // 10 and sitting idle by frame 30.
        var t = Enemy<触手ctrl>(c => c.max_walk_timer = 30);
        StandIn.Frame(10);
        Assert.Equal("tentacle walk", State(t.animator));
        Assert.Equal(-0.7f, V(t).x);
        // hp is still 16 after this hit, while the same default Hit after the burst leaves 15. So
        // hits before the burst do no damage.
        Hit(t);
        StandIn.Frame(20);
        Assert.Equal("tentacle idle", State(t.animator));
        Assert.Equal(0, V(t).x);
        Assert.Equal(16, t.hp);
        Meet(t.trigger_collider);
        StandIn.Frame(20);
        Assert.Equal("tentacle boom", State(t.animator));
        Assert.Equal(new[] { t.boom }, StandIn.Played(t.audio_source2));
        // 70 frames into the burst the weapon hitbox is on and one Big_BLOOD exists. Eleven frames
        // later it chases at -1.5.
        StandIn.Frame(70);
        Assert.True(t.weapon.activeSelf);
        Assert.Equal(1, Count("Big_BLOOD"));
        StandIn.Frame(11);
        Assert.Equal("tentacle walk2", State(t.animator));
        Assert.Equal(-1.5f, V(t).x);
        Meet(t.atk_collider);
        StandIn.Frame(1);
        Assert.Equal("monster1_atk", State(t.animator));
        StandIn.Frame(47);
        Assert.False(t.weapon.activeSelf);
        Hit(t);
        StandIn.Frame(1);
        Assert.Equal("tentacle fall", State(t.animator));
        Assert.Equal(15, t.hp);
        // With hp at 15, 15 damage is exactly lethal. Death spawns four tenticle clones and no
        // second Big_BLOOD.
        Player.atk_damage = 15;
        Hit(t);
        StandIn.Frame(1);
        Dead(t, t.animator, "tentacle die");
        Assert.Equal(4, Count("tenticle"));
        Assert.Equal(1, Count("gold"));
        Assert.Equal(1, Count("Big_BLOOD"));
    }

    [Fact]
    public void laser_ctrl_wakes_keeps_its_distance_fires_a_bullet_after_charging_and_dies_into_gold()
    {
        var l = Enemy<laser_ctrl>();
        StandIn.Frame(5);
        // Both sensors are touched at once, so the laser wakes already in attack range. After
        // waking it moves at (3, -1), away from the player at x 0.
        Meet(l.trigger_collider);
        Meet(l.atk_collider);
        StandIn.Frame(30);
        Assert.Equal(new[] { l.roar }, StandIn.Played(l.audio_source));
        StandIn.Frame(71);
        Assert.Equal(new Vector2(3, -1), V(l));
        StandIn.Frame(136); // the 120-tick cooldown ends at frame 120, the shot comes at attack tick 124
        Assert.Equal(0, Count("bulletPrefab"));
        StandIn.Frame(1);
        // The bullet exists only from the 137th frame after the run check, and it flies at (30,
        // 0).
        var b = StandIn.Objects("bulletPrefab(Clone)").Single();
        Assert.Equal(new Vector2(30, 0), V(b.transform));
        StandIn.Frame(100);
        // Unity's overloaded == makes a destroyed object compare equal to null, so this confirms
        // the bullet was destroyed within 100 frames.
        Assert.True(b == null);
        Hit(l);
        StandIn.Frame(1);
        Assert.Equal("laser_hit", State(l.animator));
        // HP is set to 0 during the stagger, so when the stagger ends the laser idles and stands
        // still instead of resuming.
        Player.HP = 0;
        StandIn.Frame(31); // past the 30-tick stagger
        Assert.Equal("laser_idle", State(l.animator));
        Assert.Equal(0, V(l).x);
        // 14 damage kills it, and the death drops five gold and one limb1.
        Player.atk_damage = 14;
        Hit(l);
        StandIn.Frame(1);
        Dead(l, l.animator, "laser_disappear");
        Assert.Equal(5, Count("gold"));
        Assert.Equal(1, Count("limb1"));
    }

    [Fact]
    public void 大头control_wakes_walks_strikes_with_a_knife_sprints_below_half_hp_dashes_and_dies_into_limbs()
    {
        var d = Enemy<大头control>();
        StandIn.Frame(5);
        Assert.Equal("boss5 sitting", State(d.animator));
        Meet(d.trigger_collider);
        StandIn.Frame(30);
        Assert.Equal("monster1_trigger", State(d.animator));
        Assert.Equal(new[] { d.roar }, StandIn.Played(d.audio_source));
        StandIn.Frame(71);
        Assert.Equal("monster1_run", State(d.animator));
        Assert.Equal(-2, V(d).x);
        Meet(d.atk_collider);
        // 46 frames after atk contact the strike's weapon is on and one knife2 has spawned. The
        // weapon is off two frames later.
        StandIn.Frame(46);
        Assert.Equal("monster1_atk", State(d.animator));
        Assert.True(d.weapon.activeSelf);
        Assert.Equal(1, Count("knife2"));
        StandIn.Frame(2);
        Assert.False(d.weapon.activeSelf);
        // Ends the atk_collider contact before the damage phase.
        StandIn.Part(d.atk_collider, Player.gameObject);
        // 4 damage triggers the fall and one particle_blood. 105 frames later it sprints at -6,
        // the faster low-hp mode named in the test.
        Player.atk_damage = 4;
        Hit(d);
        StandIn.Frame(1);
        Assert.Equal("monster1_fall", State(d.animator));
        Assert.Equal(1, Count("particle_blood"));
        StandIn.Frame(105);
        Assert.Equal("monster_sprint", State(d.animator));
        Assert.Equal(-6, V(d).x);
        // Touching atk_collider3 during the sprint starts the dash at -100 within 3 frames.
        Meet(d.atk_collider3);
        StandIn.Frame(3);
        Assert.Equal("boss5 dash", State(d.animator));
        Assert.Equal(-100, V(d).x);
        // The player's death stops the dash: monster1_finish with zero velocity within 2 frames.
        Player.HP = 0;
        StandIn.Frame(2);
        Assert.Equal("monster1_finish", State(d.animator));
        Assert.Equal(0, V(d).x);
        Hit(d);
        StandIn.Frame(1);
        Dead(d, d.animator, "monster1_die");
        Assert.Equal(1, Count("gold"));
        // Range(1, 7) yields 1 to 7, so this sums limb1 to limb7. It checks for six limbs in
        // total, whichever ones spawned.
        Assert.Equal(6, Enumerable.Range(1, 7).Sum(i => Count("limb" + i)));
    }

    [Fact]
    public void 大头control_slashes_up_close_and_dives_from_above_at_the_player()
    {
        var d = Enemy<大头control>();
        Meet(d.trigger_collider);
        Meet(d.atk_collider2);
        // 101 frames is the same time the first test needs to reach the run (30 plus 71). Here
        // atk_collider2 is touched, so atk2 starts instead.
        StandIn.Frame(101);
        Assert.Equal("monster1_atk2", State(d.animator));
        // weapon2 is on for exactly 2 of the next 73 frames.
        Assert.Equal(2, FramesOn(d.weapon2, 73));
        StandIn.Part(d.atk_collider2, Player.gameObject);
        Meet(d.atk_collider4);
        // The player is moved to x 3 before the dive. The enemy rises to (13, 3.2), 10 units to
        // the player's right.
        Player.transform.position = new Vector3(3, 0, 0);
        StandIn.Frame(44); // a 5-tick cooldown, then the dive's tick 40
        Assert.Equal("boss5 atk3", State(d.animator));
        Assert.Equal(new Vector3(13, 3.2f, 0), d.transform.position);
        StandIn.Frame(11);
        // Eleven frames later it plunges at x -30. weapon3 is then on for 13 of 28 frames, and one
        // knife2 spawns.
        Assert.Equal(-30, V(d).x);
        Assert.Equal(13, FramesOn(d.weapon3, 28));
        Assert.Equal(1, Count("knife2"));
    }

    [Fact]
    public void 特工ctrl_wakes_walks_fires_five_bullets_steps_back_up_close_staggers_and_drops_head_and_gun()
    {
        // Starts mirrored with localScale x -1. The velocities below are asserted with that scale.
        var a = Enemy<特工ctrl>(c => c.transform.localScale = new Vector3(-1, 1, 1));
        StandIn.Frame(5);
        Assert.Equal("enemy_idle", State(a.animator));
        Meet(a.trigger_collider);
        StandIn.Frame(1);
        Assert.Equal("enemy_trigger", State(a.animator));
        StandIn.Frame(40);
        Assert.Equal("enemy_walk", State(a.animator));
        Assert.Equal(-4, V(a).x);
        Meet(a.atk_collider);
        StandIn.Frame(35);
        Assert.Equal("enemy_atk", State(a.animator));
        Assert.Equal(0, V(a).x);
        // Exactly one bullet exists at first, flying at x -35. Sixty frames later there are five.
        var b = StandIn.Objects("bullet(Clone)").Single();
        Assert.Equal(-35, V(b.transform).x, 3);
        StandIn.Frame(60);
        Assert.Equal(5, Count("bullet"));
        StandIn.Part(a.atk_collider, Player.gameObject);
        Meet(a.atk_collider2);
        StandIn.Frame(44); // 20 ticks to end the volley, a 15-tick cooldown, then tick 10 of the step back
        Assert.Equal("enemy_atk2", State(a.animator));
        // Only the sign is checked: the step back moves away from the player.
        Assert.True(V(a).x > 0);
        Hit(a);
        StandIn.Frame(1);
        Assert.Equal("enemy_fall", State(a.animator));
        // One hit leaves hp at 7. With HP 0 it idles after the 36-tick stagger, and 7 damage then
        // kills it, dropping gold, head and gun.
        Assert.Equal(7, a.hp);
        Player.HP = 0;
        StandIn.Frame(36); // past the 36-tick stagger
        Assert.Equal("enemy_idle", State(a.animator));
        Assert.Equal(0, V(a).x);
        Player.atk_damage = 7;
        Hit(a);
        StandIn.Frame(1);
        Dead(a, a.animator, "enemy_disappear");
        Assert.Equal(1, Count("gold"));
        Assert.Equal(1, Count("head"));
        Assert.Equal(1, Count("gun"));
    }

    [Fact]
    public void butcher_ctrl_wakes_when_hurt_walks_chops_staggers_only_from_the_sixth_hit_and_drops_nine_gold()
    {
        var b = Enemy<butcher_ctrl>();
        StandIn.Frame(5);
        Assert.Equal("knife_sitting", State(b.animator));
        // A Hit wakes it instead of Meet. After 20 frames it is in the trigger state, with scream1
        // then roar played in that order.
        Hit(b);
        StandIn.Frame(20);
        Assert.Equal("knife_trigger", State(b.animator));
        Assert.Equal(new[] { b.scream1, b.roar }, StandIn.Played(b.audio_source));
        // It walks at -2 after 151 more frames, 171 after the waking hit.
        StandIn.Frame(151);
        Assert.Equal("knife_walk", State(b.animator));
        Assert.Equal(-2, V(b).x);
        Meet(b.atk_collider);
        StandIn.Frame(65);
        Assert.Equal("knife_atk1", State(b.animator));
        Assert.True(b.weapon.activeSelf);
        StandIn.Frame(3);
        Assert.False(b.weapon.activeSelf);
        // Counting the waking hit, these make five hits with no stagger. The sixth, next, switches
        // to knife_hit with hp 254.
        Hit(b, 4);
        StandIn.Frame(1);
        Assert.Equal("knife_atk1", State(b.animator));
        Hit(b);
        StandIn.Frame(1);
        Assert.Equal("knife_hit", State(b.animator));
        Assert.Equal(254, b.hp);
        Player.HP = 0;
        StandIn.Frame(40); // past the 40-tick stagger
        Assert.Equal("knife_finish", State(b.animator));
        // 254 damage matches the remaining hp, so this hit kills. Nine gold drop.
        Player.atk_damage = 254;
        Hit(b);
        StandIn.Frame(1);
        Dead(b, b.animator, "knife_death");
        Assert.Equal(9, Count("gold"));
    }

    [Fact]
    public void butcher_ctrl_drops_its_knife_hitbox_when_staggered_or_killed_mid_chop()
    {
        var b = Enemy<butcher_ctrl>();
        StandIn.Frame(1);
        Hit(b);
        // The butcher is walking 171 frames after the waking hit, as in the test above, before atk
        // contact.
        StandIn.Frame(171);
        Meet(b.atk_collider);
        StandIn.Frame(65);
        Assert.True(b.weapon.activeSelf);
        // These five hits plus the waking one make six. The stagger lands while the knife is on
        // and turns the hitbox off.
        Hit(b, 5);
        StandIn.Frame(1);
        Assert.Equal("knife_hit", State(b.animator));
        Assert.False(b.weapon.activeSelf);
        StandIn.Frame(39 + 65); // the stagger ends, the next chop's hitbox is on
        Assert.True(b.weapon.activeSelf);
        // Six default hits left hp at 254 in the test above, so 260 damage is lethal here. Five
        // frames after death the hitbox is still off.
        Player.atk_damage = 260;
        Hit(b);
        StandIn.Frame(5);
        Dead(b, b.animator, "knife_death");
        Assert.False(b.weapon.activeSelf);
    }

    [Fact]
    public void butcher_ctrl_chases_up_close_chopping_four_times()
    {
        var b = Enemy<butcher_ctrl>();
        Meet(b.trigger_collider);
        Meet(b.atk_collider2);
        // Reaches knife_atk2 after 171 frames, chasing at -4. Over the next 289 frames the weapon
        // is on for 8, two frames for each of the four chops.
        StandIn.Frame(171);
        Assert.Equal("knife_atk2", State(b.animator));
        Assert.Equal(-4, V(b).x);
        Assert.Equal(8, FramesOn(b.weapon, 289));
    }

    [Fact]
    public void 蜥蜴ctrl_wakes_runs_leaps_at_the_player_with_its_hitbox_on_staggers_and_drops_gold()
    {
        // The weapon starts inactive, so the check below can show it off at the start of the leap.
        var z = Enemy<蜥蜴ctrl>(c => c.weapon.SetActive(false));
        StandIn.Frame(5);
        Assert.Equal("lissard_idle", State(z.animator));
        Meet(z.trigger_collider);
        StandIn.Frame(5);
        Assert.Equal("lissasrd_trigger", State(z.animator));
        Assert.Equal(new[] { z.roar }, StandIn.Played(z.audio_source));
        StandIn.Frame(36);
        Assert.Equal("lissard_walk", State(z.animator));
        Assert.Equal(-4.5f, V(z).x);
        Meet(z.atk_collider);
        StandIn.Frame(50);
        Assert.Equal("lissard_atk", State(z.animator));
        // The leap launches at (-45, 58), up and toward the player. The hitbox turns on a frame
        // later and is off again 18 frames after that.
        Assert.Equal(new Vector2(-45, 58), V(z));
        Assert.False(z.weapon.activeSelf);
        StandIn.Frame(1);
        Assert.True(z.weapon.activeSelf);
        StandIn.Frame(18);
        Assert.False(z.weapon.activeSelf);
        // 51 frames later the x velocity is -54.
        StandIn.Frame(51);
        Assert.Equal(-54, V(z).x);
        Hit(z);
        StandIn.Frame(1);
        Assert.Equal("lissard_fall", State(z.animator));
        // hp is 24 after one hit. The player's death returns the lizard to idle with zero velocity
        // within 2 frames, and 24 damage then kills it.
        Assert.Equal(24, z.hp);
        Player.HP = 0;
        StandIn.Frame(2);
        Assert.Equal("lissard_idle", State(z.animator));
        Assert.Equal(0, V(z).x);
        Player.atk_damage = 24;
        Hit(z);
        StandIn.Frame(1);
        Dead(z, z.animator, "lissard_death");
        Assert.Equal(1, Count("gold"));
    }

    [Fact]
    public void 自爆怪_wakes_when_hurt_roars_runs_at_the_player_and_explodes_into_gore()
    {
        int shocks = 0;
        // The listener counts how many times the shock event fires.
        var g = Enemy<自爆怪>(c => c.shock.AddListener(() => shocks++));
        StandIn.Frame(5);
        // A hit wakes it and spawns one splash at once, without stepping a frame.
        Hit(g);
        Assert.Equal(1, Splashes());
        StandIn.Frame(89); // the hit stalls it 60 ticks, then it roars at trigger tick 30
        Assert.Equal(new[] { g.roar }, StandIn.Played(g.audio_source));
        StandIn.Frame(71);
        Assert.Equal("ghoul_run", State(g.animator));
        Assert.Equal(-9, V(g).x);
        Meet(g.atk_collider);
        // It explodes 98 frames after atk contact and turns its light on. 4 frames later the
        // weapon is on and shock has fired once. The weapon is off 2 frames after that.
        StandIn.Frame(98);
        Assert.Equal("ghoul_explode", State(g.animator));
        Assert.True(g.light.activeSelf);
        StandIn.Frame(4);
        Assert.True(g.weapon.activeSelf);
        Assert.Equal(1, shocks);
        StandIn.Frame(2);
        Assert.False(g.weapon.activeSelf);
        Assert.Equal(0, Count("Big_BLOOD"));
        // One more frame finishes it: light off, one Big_BLOOD, and one each of limb1 and limb2.
        StandIn.Frame(1);
        Dead(g, g.animator, "ghoul_dis");
        Assert.False(g.light.activeSelf);
        Assert.Equal(1, Count("Big_BLOOD"));
        Assert.Equal(1, Count("limb1"));
        Assert.Equal(1, Count("limb2"));
    }

    [Fact]
    public void 大奶近战ctrl_wakes_walks_lunges_with_knife_gas_staggers_from_the_second_hit_shows_below_ten_hp_and_drops_its_gun()
    {
        // tittys gets a SpriteRenderer so its alpha can be read: 0 at first, 1 once hp reaches 10.
        var m = Enemy<大奶近战ctrl>(c => c.tittys.AddComponent<SpriteRenderer>());
        var look = m.tittys.GetComponent<SpriteRenderer>();
        StandIn.Frame(5);
        Assert.Equal("enemy2_idle", State(m.animator));
        Assert.Equal(0, look.color.a);
        Meet(m.trigger_collider);
        StandIn.Frame(1);
        Assert.Equal("enemy2_trigger", State(m.animator));
        StandIn.Frame(40);
        Assert.Equal("enemy2_walk", State(m.animator));
        Assert.Equal(-7, V(m).x);
        Meet(m.atk_collider);
        StandIn.Frame(10);
        Assert.Equal("enemy2_atk", State(m.animator));
        // The lunge's x velocity is -504, checked to 2 decimal places. The knife_gas2 hitbox is on
        // 33 frames later.
        Assert.Equal(-504, V(m).x, 2);
        StandIn.Frame(33);
        Assert.True(m.weapon.activeSelf);
        Assert.Equal(1, Count("knife_gas2"));
        StandIn.Frame(2);
        Assert.False(m.weapon.activeSelf);
        // The first hit leaves it attacking, and the second staggers it.
        Hit(m);
        StandIn.Frame(1);
        Assert.Equal("enemy2_atk", State(m.animator));
        Hit(m);
        StandIn.Frame(1);
        Assert.Equal("enemy2_fall", State(m.animator));
        // 6 damage brings hp to 10, which makes the sprite visible.
        Player.atk_damage = 6;
        Hit(m);
        StandIn.Frame(1);
        Assert.Equal(10, m.hp);
        Assert.Equal(1, look.color.a);
        Player.HP = 0;
        StandIn.Frame(2);
        Assert.Equal("enemy2_idle", State(m.animator));
        Assert.Equal(0, V(m).x);
        // 10 damage kills it, and the death drops gold and gun.
        Player.atk_damage = 10;
        Hit(m);
        StandIn.Frame(1);
        Dead(m, m.animator, "enemy2_vanish");
        Assert.Equal(1, Count("gold"));
        Assert.Equal(1, Count("gun"));
    }

    [Fact]
    public void 大奶近战ctrl_leaps_back_slashing_knife_gas_up_close()
    {
        var m = Enemy<大奶近战ctrl>(c => c.tittys.AddComponent<SpriteRenderer>());
        Meet(m.trigger_collider);
        Meet(m.atk_collider2);
        // 50 frames after both sensors are touched it leaps back at +576, away from the player. 33
        // frames later the knife gas hitbox is on.
        StandIn.Frame(50);
        Assert.Equal("enemy2_atk2", State(m.animator));
        Assert.Equal(576, V(m).x, 2);
        StandIn.Frame(33);
        Assert.True(m.weapon.activeSelf);
        Assert.Equal(1, Count("knife_gas2"));
    }

    [Fact]
    public void 大怪ctrl_wakes_stomps_with_shaking_hitboxes_spawns_a_monster_unstaggered_and_dies_bleeding()
    {
        int shocks = 0;
        var b = Enemy<大怪ctrl>(c => c.shock.AddListener(() => shocks++));
        StandIn.Frame(5);
        Assert.Equal("mother_idle", State(b.animator));
        Meet(b.trigger_collider);
        StandIn.Frame(5);
        Assert.Equal(new[] { b.roar }, StandIn.Played(b.audio_source));
        StandIn.Frame(6);
        Assert.Equal("mother_walk", State(b.animator));
        Assert.Equal(-3.5f, V(b).x);
        // A stomp 124 frames into the walk turns weapon1 on. Within 2 frames weapon1 is off, shock
        // has fired once and step has played on audio_source2.
        StandIn.Frame(124);
        Assert.True(b.weapon1.activeSelf);
        StandIn.Frame(2);
        Assert.False(b.weapon1.activeSelf);
        Assert.Equal(1, shocks);
        Assert.Equal(new[] { b.step }, StandIn.Played(b.audio_source2));
        Meet(b.atk_collider);
        StandIn.Frame(100);
        Assert.Equal("mother_atk", State(b.animator));
        Assert.Equal(0, V(b).x);
        // Checked without a frame step: hp drops to 179, one particle_blood appears, and the
        // attack state is not interrupted.
        Hit(b);
        Assert.Equal(179, b.hp);
        Assert.Equal(1, Count("particle_blood"));
        StandIn.Frame(81);
        // A monster clone appears 82 frames after the hit, at spawn_point's position.
        Assert.Equal(0, Count("monster"));
        StandIn.Frame(1);
        Assert.Equal(b.spawn_point.transform.position, StandIn.Objects("monster(Clone)").Single().transform.position);
        Player.HP = 0;
        StandIn.Frame(2);
        Assert.Equal("mother_idle", State(b.animator));
        // Bloody runs before the lethal 179-damage hit, which leaves one Big_BLOOD.
        Bloody();
        Player.atk_damage = 179;
        Hit(b);
        StandIn.Frame(1);
        Dead(b, b.animator, "mother_death");
        Assert.Equal(1, Count("gold"));
        Assert.Equal(1, Count("Big_BLOOD"));
    }

    [Fact]
    public void 大蜗牛ctrl_wakes_crawls_at_the_player_strikes_staggers_and_drops_gold()
    {
        var s = Enemy<大蜗牛ctrl>();
        StandIn.Frame(5);
        Assert.Equal("snail2_idle", State(s.animator));
        Meet(s.trigger_collider);
        // It stays still for 20 frames after Meet and walks at -2.5 on the 21st.
        StandIn.Frame(20);
        Assert.Equal(0, V(s).x);
        StandIn.Frame(1);
        Assert.Equal("snail2_walk", State(s.animator));
        Assert.Equal(-2.5f, V(s).x);
        Meet(s.atk_collider);
        StandIn.Frame(58); // the first 40-tick cooldown ends in 14 frames
        Assert.Equal("snail2_atk", State(s.animator));
        Assert.False(s.weapon.activeSelf);
        StandIn.Frame(1);
        Assert.True(s.weapon.activeSelf);
        StandIn.Frame(2);
        Assert.False(s.weapon.activeSelf);
        Hit(s);
        StandIn.Frame(1);
        Assert.Equal("snail2_fall", State(s.animator));
        // One hit leaves hp at 19. After the 19-damage kill, gore is the only clip recorded on
        // audio_source.
        Assert.Equal(19, s.hp);
        Player.HP = 0;
        StandIn.Frame(35); // past the 35-tick stagger
        Assert.Equal("snail2_idle", State(s.animator));
        Assert.Equal(0, V(s).x);
        Player.atk_damage = 19;
        Hit(s);
        StandIn.Frame(1);
        Dead(s, s.animator, "snail2_die");
        Assert.Equal(1, Count("gold"));
        Assert.Equal(new[] { s.gore }, StandIn.Played(s.audio_source));
    }

    [Fact]
    public void 虫子control_wakes_walks_sheds_a_limb_at_each_hit_and_dies_into_gold_and_blood()
    {
        var b = Enemy<虫子control>();
        StandIn.Frame(5);
        Assert.Equal("boss5 sitting", State(b.animator));
        Meet(b.trigger_collider);
        StandIn.Frame(20);
        Assert.Equal("monster2_trigger", State(b.animator));
        Assert.Equal(new[] { b.roar }, StandIn.Played(b.audio_source));
        StandIn.Frame(41);
        Assert.Equal("monster2_walk", State(b.animator));
        Assert.Equal(-2, V(b).x);
        // Each hit sheds a limb. The first hides misslimb1 and spawns one limb1 and one splash.
        Hit(b);
        StandIn.Frame(1);
        Assert.Equal("monser2_hit", State(b.animator));
        Assert.False(b.misslimb1.activeSelf);
        Assert.Equal(1, Count("limb1"));
        Assert.Equal(1, Splashes());
        // Two more hits, with no frame step, spawn limb2 and limb3 and show misslimb4. The fourth
        // hit kills, hides misslimb4 and spawns limb4.
        Hit(b, 2);
        Assert.Equal(2, Count("limb2") + Count("limb3"));
        Assert.True(b.misslimb4.activeSelf);
        Hit(b);
        StandIn.Frame(1);
        Dead(b, b.animator, "monster2_die");
        Assert.False(b.misslimb4.activeSelf);
        Assert.Equal(1, Count("limb4"));
        Assert.Equal(1, Count("gold"));
        Assert.Equal(1, Count("Big_BLOOD"));
    }

    [Fact]
    public void 虫子control_knifes_the_player_to_death_and_plays_its_finish_beside_him()
    {
        // The weapon gets the enemy2 tag and a trigger BoxCollider2D before it is touched against
        // the player below.
        var b = Enemy<虫子control>(c => { c.weapon.tag = "enemy2"; c.weapon.AddComponent<BoxCollider2D>().isTrigger = true; });
        StandIn.Frame(5);
        Meet(b.trigger_collider);
        StandIn.Frame(61);
        Meet(b.atk_collider);
        StandIn.Touch(b.weapon, Player.gameObject);
        // With HP 1 the player is still alive 46 frames after atk contact. He is dead on the 47th
        // frame, when the knife2 spawns, and enemy_number reads 2.
        Player.HP = 1;
        StandIn.Frame(46);
        Assert.Equal("monster2_atk", State(b.animator));
        Assert.False(Player.is_dead);
        StandIn.Frame(1);
        Assert.Equal(1, Count("knife2"));
        Assert.True(Player.is_dead);
        Assert.Equal(2, Player.enemy_number);
        StandIn.Frame(1);
        // One frame later the finish plays at x 12 with zero velocity.
        Assert.Equal("monster2_finish", State(b.animator));
        Assert.Equal(12, b.transform.position.x);
        Assert.Equal(0, V(b).x);
    }

    [Fact]
    public void 虫子control_shoves_up_close_and_dives_from_above_at_the_player()
    {
        var b = Enemy<虫子control>();
        Meet(b.trigger_collider);
        Meet(b.atk_collider2);
        // 78 frames after contact it shoves at x +98, compared to 3 decimal places.
        StandIn.Frame(78);
        Assert.Equal("monster2_atk2", State(b.animator));
        Assert.Equal(98, V(b).x, 3);
        StandIn.Frame(37);
        StandIn.Part(b.atk_collider2, Player.gameObject);
        Meet(b.atk_collider4);
        Player.transform.position = new Vector3(3, 0, 0);
        StandIn.Frame(44); // a 5-tick cooldown, then the dive's tick 40
        Assert.Equal("boss5 atk3", State(b.animator));
        Assert.Equal(new Vector3(13, 3.2f, 0), b.transform.position);
        // weapon3 is on for 13 of the 40 frames after the dive's check.
        Assert.Equal(13, FramesOn(b.weapon3, 40));
        Assert.Equal(1, Count("knife2"));
    }

    [Fact]
    public void 蜗牛ctrl_wakes_crawls_at_the_player_spits_a_bubble_at_him_and_dies_at_one_hit()
    {
        var s = Enemy<蜗牛ctrl>();
        StandIn.Frame(5);
        Assert.Equal("snail_idle", State(s.animator));
        Meet(s.trigger_collider);
        StandIn.Frame(21);
        Assert.Equal("snail_walk", State(s.animator));
        Assert.Equal(-1.5f, V(s).x);
        Meet(s.atk_collider);
        StandIn.Frame(65); // the first 40-tick cooldown ends in 14 frames
        Assert.Equal("snail_atk", State(s.animator));
        var v = V(StandIn.Objects("bubble(Clone)").Single().transform);
        // The bubble's velocity (-21.65, 12.5) has length 25 (468.7 + 156.25 = 625) and points 30
        // degrees above the leftward direction, toward the player.
        Assert.Equal(-21.65, v.x, 2);
        Assert.Equal(12.5, v.y, 2);
        // One default hit kills it.
        Hit(s);
        StandIn.Frame(1);
        Dead(s, s.animator, "snail_death");
        Assert.Equal(1, Count("gold"));
    }

    [Fact]
    public void crow_ctrl_wakes_walks_charges_staggers_and_takes_double_damage_from_the_third_hit_and_dies_into_gold_and_its_body()
    {
        // blood1 starts inactive, and the death turns it on.
        var c = Enemy<crow_ctrl>(e => e.blood1.SetActive(false));
        StandIn.Frame(5);
        Assert.Equal("crow_idle", State(c.animator));
        Meet(c.trigger_collider);
        StandIn.Frame(20);
        Assert.Equal("crow_trigger", State(c.animator));
        Assert.Equal(new[] { c.roar }, StandIn.Played(c.audio_source));
        StandIn.Frame(31);
        Assert.Equal("crow_walk", State(c.animator));
        Assert.Equal(-3, V(c).x);
        Meet(c.atk_collider);
        StandIn.Frame(30);
        Assert.Equal("crow_atk1", State(c.animator));
        Assert.Equal(-24, V(c).x);
        Assert.True(c.weapon.activeSelf);
        // Two hits leave it attacking at hp 18. The third staggers it, turns the weapon off and
        // takes 2 hp (18 to 16).
        Hit(c, 2);
        StandIn.Frame(1);
        Assert.Equal("crow_atk1", State(c.animator));
        Assert.Equal(18, c.hp);
        Hit(c);
        StandIn.Frame(1);
        Assert.Equal("crow_hit", State(c.animator));
        Assert.False(c.weapon.activeSelf);
        Assert.Equal(16, c.hp);
        Player.HP = 0;
        StandIn.Frame(2);
        Assert.Equal("crow_idle", State(c.animator));
        Player.atk_damage = 16;
        Hit(c);
        StandIn.Frame(1);
        Dead(c, c.animator, "crow_die");
        // The death drops nine gold and one dead body clone.
        Assert.Equal(9, Count("gold"));
        Assert.Equal(1, Count("dead"));
        Assert.True(c.blood1.activeSelf);
    }

    [Fact]
    public void crow_ctrl_pecks_up_close_with_its_second_attack()
    {
        var c = Enemy<crow_ctrl>();
        Meet(c.trigger_collider);
        Meet(c.atk_collider2);
        // Reaches atk2 after 51 frames. The weapon is on for 4 of the next 129 frames.
        StandIn.Frame(51);
        Assert.Equal("crow_atk2", State(c.animator));
        Assert.Equal(4, FramesOn(c.weapon, 129));
    }

    [Fact]
    public void 新蜘蛛ctrl_wakes_runs_strikes_with_a_knife_staggers_loses_its_cloth_below_fifteen_hp_and_drops_gold()
    {
        // cloth starts inactive but is active by frame 5.
        var s = Enemy<新蜘蛛ctrl>(c => c.cloth.SetActive(false));
        StandIn.Frame(5);
        Assert.Equal("spider_idle", State(s.animator));
        Assert.True(s.cloth.activeSelf);
        Meet(s.trigger_collider);
        StandIn.Frame(30);
        Assert.Equal("spider_trigger", State(s.animator));
        Assert.Equal(new[] { s.roar }, StandIn.Played(s.audio_source));
        StandIn.Frame(31);
        Assert.Equal("spider_run", State(s.animator));
        Assert.Equal(-6, V(s).x);
        Meet(s.atk_collider);
        StandIn.Frame(42);
        Assert.Equal("spider_atk", State(s.animator));
        Assert.True(s.weapon.activeSelf);
        Assert.Equal(1, Count("knife2"));
        StandIn.Frame(2);
        Assert.False(s.weapon.activeSelf);
        Hit(s);
        StandIn.Frame(1);
        Assert.Equal("spider_fall", State(s.animator));
        Assert.True(s.cloth.activeSelf);
        // 15 damage hides the cloth. 14 damage later kills it.
        Player.atk_damage = 15;
        Hit(s);
        StandIn.Frame(1);
        Assert.False(s.cloth.activeSelf);
        Player.HP = 0;
        StandIn.Frame(70); // past the 68-tick stagger
        Assert.Equal("monster1_finish", State(s.animator));
        Assert.Equal(0, V(s).x);
        Player.atk_damage = 14;
        Hit(s);
        StandIn.Frame(1);
        Dead(s, s.animator, "spider_die");
        Assert.Equal(1, Count("gold"));
    }

    [Fact]
    public void 新蜘蛛ctrl_strikes_up_close_with_its_second_hitbox()
    {
        var s = Enemy<新蜘蛛ctrl>();
        Meet(s.trigger_collider);
        Meet(s.atk_collider2);
        // Reaches atk2 after 61 frames. weapon2 is on for 2 of the next 66 frames.
        StandIn.Frame(61);
        Assert.Equal("spider_atk2", State(s.animator));
        Assert.Equal(2, FramesOn(s.weapon2, 66));
    }

    [Fact]
    public void white_man_ctrl_wakes_runs_slows_near_the_player_strikes_staggers_from_the_third_hit_and_drops_a_limb()
    {
        int shocks = 0;
        var w = Enemy<white_man_ctrl>(c => c.shock.AddListener(() => shocks++));
        StandIn.Frame(5);
        Assert.Equal("white monster idle", State(w.animator));
        Meet(w.trigger_collider);
        StandIn.Frame(2);
        Assert.Equal("white monster trigger", State(w.animator));
        Assert.Equal(new[] { w.roar }, StandIn.Played(w.audio_source));
        StandIn.Frame(19);
        Assert.Equal("white monster walk", State(w.animator));
        Assert.Equal(-8, V(w).x);
        // Moving the player to x 7, 3 units away, halves the run speed from -8 to -4 within one
        // frame.
        Player.transform.position = new Vector3(7, 0, 0);
        StandIn.Frame(1);
        Assert.Equal(-4, V(w).x);
        Meet(w.atk_collider);
        StandIn.Frame(54); // the first 40-tick cooldown ends in 13 frames, the strike is at attack tick 42
        Assert.Equal("white monster atk", State(w.animator));
        Assert.True(w.weapon.activeSelf);
        Assert.Equal(1, Count("knife2"));
        Assert.Equal(1, shocks);
        StandIn.Frame(2);
        Assert.False(w.weapon.activeSelf);
        // Two hits keep it attacking. The third staggers it at hp 17, and 17 damage later kills
        // it.
        Hit(w, 2);
        StandIn.Frame(1);
        Assert.Equal("white monster atk", State(w.animator));
        Hit(w);
        StandIn.Frame(1);
        Assert.Equal("white monster fall", State(w.animator));
        Assert.Equal(17, w.hp);
        Player.HP = 0;
        StandIn.Frame(2);
        Assert.Equal("white monster finish", State(w.animator));
        Assert.Equal(0, V(w).x);
        Player.atk_damage = 17;
        Hit(w);
        StandIn.Frame(1);
        Dead(w, w.animator, "white monster die");
        Assert.Equal(1, Count("gold"));
        Assert.Equal(1, Count("limb1"));
    }

    [Fact]
    public void 食人花ctrl_bites_while_the_player_touches_its_atk_collider()
    {
        // Built with Make and Obj instead of Enemy, so the plant gets no Rigidbody2D and the
        // player comes from Obj rather than NewPlayer.
        var plant = Make<食人花ctrl>("plant");
        Sensor(plant.atk_collider);
        var player = Obj("新玩家", "Player");
        // While contact holds, it is in the bite state with the bite clip played by frame 40. The
        // weapon is on at frame 78 and off two frames later, and the plant is idle 129 frames
        // after that.
        StandIn.Touch(plant.atk_collider, player);
        StandIn.Frame(40);
        Assert.Equal("mouth atk", State(plant.animator));
        Assert.Equal(new[] { plant.bite }, StandIn.Played(plant.audio_source));
        StandIn.Frame(38);
        Assert.True(plant.weapon.activeSelf);
        StandIn.Frame(2);
        Assert.False(plant.weapon.activeSelf);
        StandIn.Frame(129);
        Assert.Equal("mouth idle", State(plant.animator));
        // After Part, 300 frames pass and the only clip ever played is the first bite.
        StandIn.Part(plant.atk_collider, player);
        StandIn.Frame(300);
        Assert.Single(StandIn.Played(plant.audio_source));
    }
}
