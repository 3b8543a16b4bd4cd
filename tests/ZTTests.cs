/*
 * Drives several game scripts one frame at a time through the StandIn stepper: a player that
 * walks, sprints, shoots and loses hp to enemy1 triggers, a portrait switcher that follows that
 * player, and the tower-defence spawner, enemy base, reach triggers and the melee and goblin
 * units. Each test builds its objects with the Scene helpers, feeds keys through Press/Release and
 * contacts through Touch/Part, then asserts on animator state, velocity, active flags, played
 * clips and spawned clones. The counts passed to Frame carry the timing being checked, so changing
 * a script's tick thresholds means recounting them here.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ZTTests : Scene
{
    /// <summary>
    /// Make has already run Fill, which gave rb a body on a separate object named rb; setup
    /// replaces it with a body on the player itself, so Vx reads the body the script moves.
    /// </summary>
    static zombie_player_strl Zombie() => Make<zombie_player_strl>("player", z =>
    {
        z.rb = z.gameObject.AddComponent<Rigidbody2D>();
        z.gameObject.AddComponent<AudioSource>();
    }, "Player");

    /// <summary>
    /// Unlike the base Hit, strikes with a given object, so every round comes from the same
    /// collider; each round is one enter and one exit.
    /// </summary>
    static void Hit(Component target, GameObject by, int times = 1)
    {
        for (int i = 0; i < times; i++)
        {
            StandIn.Touch(target.gameObject, by);
            StandIn.Part(target.gameObject, by);
        }
    }

    /// <summary>
    /// Requires a Rigidbody2D on the component's own object, which each test's setup adds.
    /// </summary>
    static float Vx(Component c) => c.GetComponent<Rigidbody2D>().velocity.x;

    [Fact]
    public void zombie_player_strl_moves_sprints_and_shoots_with_its_hitbox_at_its_ticks()
    {
        var z = Zombie();
        StandIn.Frame(1);
        Assert.False(z.weapon.activeSelf || z.gun_light.activeSelf);
        Assert.Equal("player_idle", State(z.animator));
        StandIn.Press(KeyCode.A);
        StandIn.Frame(2);
        Assert.Equal(-3, Vx(z));
        Assert.Equal(-1, z.transform.localScale.x);
        Assert.Equal("player_run", State(z.animator));
        StandIn.Press(KeyCode.LeftShift);
        StandIn.Frame(1);
        Assert.Equal("player_sprint", State(z.animator));
        // A is still held, so both directions are down; the player stops and idles.
        StandIn.Press(KeyCode.D);
        StandIn.Frame(2);
        Assert.Equal(0, Vx(z));
        Assert.Equal("player_idle", State(z.animator));

        // D and LeftShift stay held; they only take effect once the shot is over.
        StandIn.Release(KeyCode.A);
        StandIn.Press(KeyCode.J);
        StandIn.Frame(11);   // the press, then shot ticks 1-10
        Assert.Equal("player_atk", State(z.animator));
        Assert.Equal(0, Vx(z));
        Assert.Equal(new[] { z.gun }, StandIn.Played(z.GetComponent<AudioSource>()));
        // The press frame plus ten ticks, then 19 more frames, reach tick 29, one before the
        // hitbox and muzzle light turn on at tick 30.
        StandIn.Frame(19);
        Assert.False(z.weapon.activeSelf);
        StandIn.Frame(1);
        Assert.True(z.weapon.activeSelf && z.gun_light.activeSelf);
        // At tick 34 both are off again.
        StandIn.Frame(4);
        Assert.False(z.weapon.activeSelf || z.gun_light.activeSelf);
        StandIn.Frame(48);   // the shot ends after tick 80
        // 82 ticks have passed, so with D and LeftShift still held the player sprints right at 3.
        Assert.Equal(3, Vx(z));
        Assert.Equal(1, z.transform.localScale.x);
        Assert.Equal("player_sprint", State(z.animator));
    }

    [Fact]
    public void zombie_player_strl_loses_hp_to_enemy1_and_dies_at_zero()
    {
        var z = Zombie();
        StandIn.Frame(1);
        var zombie = Obj("zombie", "enemy1", true);
        // Each enemy1 touch takes one hp and spawns one blood particle; two touches leave hp at 1.
        Hit(z, zombie, 2);
        Assert.Equal(1, z.hp);
        Assert.Equal(2, StandIn.Objects("particle_blood(Clone)").Count());
        StandIn.Frame(1);
        // Losing hp short of death plays no sound.
        Assert.Empty(StandIn.Played(z.GetComponent<AudioSource>()));
        Hit(z, zombie);
        StandIn.Frame(1);
        Assert.Equal("player_die", State(z.animator));
        Assert.Equal(1.1f, z.GetComponent<AudioSource>().pitch);
        Assert.Equal(new[] { z.scream }, StandIn.Played(z.GetComponent<AudioSource>()));
        // Once dead, movement and shooting keys are ignored: the scale stays at 1 and the state at
        // player_die.
        StandIn.Press(KeyCode.A);
        StandIn.Press(KeyCode.J);
        StandIn.Frame(2);
        Assert.Equal(1, z.transform.localScale.x);
        Assert.Equal("player_die", State(z.animator));
    }

    [Fact]
    public void zombie_player_strl_dies_when_two_enemy1_hits_in_one_step_take_its_last_hp()
    {
        var z = Zombie();
        var zombie = Obj("zombie", "enemy1", true);
        // No frame runs before these hits, unlike the previous test.
        Hit(z, zombie, 2);
        StandIn.Frame(1);
        // Both hits land in one step and carry hp from 1 past zero; the player must still die and
        // scream once.
        Hit(z, zombie, 2);
        StandIn.Frame(1);
        Assert.Equal("player_die", State(z.animator));
        Assert.Equal(new[] { z.scream }, StandIn.Played(z.GetComponent<AudioSource>()));
    }

    [Fact]
    public void 立绘切换_shows_the_portrait_for_the_players_hp_and_loads_CG1_300_ticks_after_death()
    {
        var z = Zombie();
        var art = Make<立绘切换>("portraits", c => c.player = z.gameObject);
        var cgs = new[] { art.cg1, art.cg2, art.cg3, art.cg4 };
        var zombie = Obj("zombie", "enemy1", true);
        // After i hits exactly cgs[i] is active and the other three are off; the fourth round's
        // hit is the one that kills.
        for (int i = 0; i < 4; i++)
        {
            if (i > 0) Hit(z, zombie);
            StandIn.Frame(1);
            Assert.Equal(cgs.Select(g => g == cgs[i]), cgs.Select(g => g.activeSelf));
        }
        // Counting from the frame that showed death and cg4, the 299th frame still leaves the
        // scene named "scene" and the 300th loads CG1.
        StandIn.Frame(299);
        Assert.Equal("scene", SceneManager.GetActiveScene().name);
        StandIn.Frame(1);
        Assert.Equal("CG1", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void 塔防spawn_puts_a_unit_at_its_point_on_each_click()
    {
        // Fill gave pos its own object, so setup only places it.
        var s = Make<塔防spawn>("spawn", x =>
        {
            x.unit = StandIn.Prefab("unit");
            x.pos.transform.position = new Vector3(-8, -2);
        });
        s.spawn();
        s.spawn();
        // Clones of a StandIn prefab are named with "(Clone)"; both land on pos, not on the
        // spawner.
        Assert.Equal(new[] { new Vector3(-8, -2), new Vector3(-8, -2) }, StandIn.Objects("unit(Clone)").Select(u => u.transform.position));
    }

    [Fact]
    public void 塔防enemybase_sends_a_goblin_every_300_ticks()
    {
        Make<塔防enemybase>("base", x =>
        {
            x.golbin1 = StandIn.Prefab("goblin");
            x.pos.transform.position = new Vector3(9, -2);
        });
        // The first goblin appears on frame 300, not earlier, and a second after 300 more.
        StandIn.Frame(299);
        Assert.Empty(StandIn.Objects("goblin(Clone)"));
        StandIn.Frame(1);
        Assert.Equal(new[] { new Vector3(9, -2) }, StandIn.Objects("goblin(Clone)").Select(g => g.transform.position));
        StandIn.Frame(300);
        Assert.Equal(2, StandIn.Objects("goblin(Clone)").Count());
    }

    [Fact]
    public void 塔防trigger_sees_a_塔防enemy_staying_in_it_and_no_other()
    {
        var t = Obj("atk_collider", "Untagged", true, typeof(塔防trigger)).GetComponent<塔防trigger>();
        var goblin = Obj("goblin", "塔防enemy");
        // Touch alone does not set is_collide; it is set during the next frame, while the goblin
        // stays.
        StandIn.Touch(t.gameObject, goblin);
        Assert.False(t.is_collide);
        StandIn.Frame(1);
        Assert.True(t.is_collide);
        StandIn.Part(t.gameObject, goblin);
        StandIn.Frame(1);
        Assert.False(t.is_collide);
        // An object tagged 塔防player does not count.
        StandIn.Touch(t.gameObject, Obj("ally", "塔防player"));
        StandIn.Frame(1);
        Assert.False(t.is_collide);
        StandIn.Touch(t.gameObject, goblin);
        // A second, untagged contact does not clear the flag while the goblin remains.
        StandIn.Touch(t.gameObject, Obj("ground"));
        StandIn.Frame(2);
        Assert.True(t.is_collide);
        // Retagging is enough to clear the flag, with no exit event.
        goblin.tag = "dead_body";
        StandIn.Frame(1);
        Assert.False(t.is_collide);
    }

    [Fact]
    public void goblin_trigger_sees_a_塔防player_staying_in_it_and_no_other()
    {
        // Mirrors the 塔防trigger test with the tags swapped.
        var t = Obj("atk_collider", "Untagged", true, typeof(goblin_trigger)).GetComponent<goblin_trigger>();
        var ally = Obj("ally", "塔防player");
        StandIn.Touch(t.gameObject, ally);
        Assert.False(t.is_collide);
        StandIn.Frame(1);
        Assert.True(t.is_collide);
        StandIn.Part(t.gameObject, ally);
        StandIn.Frame(1);
        Assert.False(t.is_collide);
        StandIn.Touch(t.gameObject, Obj("goblin", "塔防enemy"));
        StandIn.Frame(1);
        Assert.False(t.is_collide);
        StandIn.Touch(t.gameObject, ally);
        StandIn.Touch(t.gameObject, Obj("ground"));
        StandIn.Frame(2);
        Assert.True(t.is_collide);
        ally.tag = "dead_body";
        StandIn.Frame(1);
        Assert.False(t.is_collide);
    }

    [Fact]
    public void 塔防小人melee_walks_right_attacks_a_塔防enemy_in_reach_and_dies_as_a_dead_body()
    {
        var m = Make<塔防小人melee>("melee", x =>
        {
            x.gameObject.AddComponent<Rigidbody2D>();
            // The melee unit reads its reach from the 塔防trigger on atk_collider, which Fill left
            // as a bare object.
            x.atk_collider.AddComponent<BoxCollider2D>().isTrigger = true;
            x.atk_collider.AddComponent<塔防trigger>();
        });
        StandIn.Frame(1);
        Assert.Equal("melee walk", State(m.animator));
        Assert.Equal(1.5f, Vx(m));
        Assert.False(m.weapon.activeSelf);
        StandIn.Touch(m.atk_collider, Obj("goblin", "塔防enemy"));
        StandIn.Frame(2);    // the trigger sees it after the first tick
        Assert.Equal("melee atk1", State(m.animator));
        Assert.Equal(0, Vx(m));
        // Counting the swing's first frame as tick 1, 29 more frames reach tick 30, when the
        // weapon hitbox turns on; two frames later it is off.
        StandIn.Frame(29);
        Assert.True(m.weapon.activeSelf);
        StandIn.Frame(2);
        Assert.False(m.weapon.activeSelf);
        // 11 frames later the unit moves left at 1.5.
        StandIn.Frame(11);
        Assert.Equal(-1.5f, Vx(m));
        StandIn.Frame(31);   // the next swing's tick 30
        Assert.True(m.weapon.activeSelf);

        // Six touches by a monster-tagged trigger kill it; the death animation is one of two, so
        // either is accepted.
        Hit(m, Obj("club", "monster", true), 6);
        StandIn.Frame(1);
        Assert.Contains(State(m.animator), new[] { "melee death1", "melee death2" });
        Assert.False(m.weapon.activeSelf);
        Assert.Equal("dead_body", m.gameObject.tag);
        // Retagging and moving to the dead enemy layer stop the goblin triggers from seeing it.
        Assert.Equal(LayerMask.NameToLayer("dead enemy"), m.gameObject.layer);
        Assert.Equal(new[] { m.scream2 }, StandIn.Played(m.audio_source));
    }

    [Fact]
    public void goblin_ctrl_walks_left_attacks_a_塔防player_in_reach_and_dies_as_a_dead_body()
    {
        var g = Make<goblin_ctrl>("goblin", x =>
        {
            x.gameObject.AddComponent<Rigidbody2D>();
            x.atk_collider.AddComponent<BoxCollider2D>().isTrigger = true;
            // Goblins read reach from goblin_trigger instead of 塔防trigger.
            x.atk_collider.AddComponent<goblin_trigger>();
        });
        StandIn.Frame(1);
        Assert.Equal("goblin walk", State(g.animator));
        Assert.Equal(-1.4f, Vx(g));
        Assert.False(g.weapon.activeSelf);
        // The ally is never parted, so the goblin keeps swinging.
        StandIn.Touch(g.atk_collider, Obj("melee", "塔防player"));
        StandIn.Frame(2);
        Assert.Equal("goblin melee", State(g.animator));
        Assert.Equal(0, Vx(g));
        // From swing start, 37 frames turn the weapon on and two more turn it off; 12 frames later
        // the goblin moves right at 1.4.
        StandIn.Frame(37);
        Assert.True(g.weapon.activeSelf);
        StandIn.Frame(2);
        Assert.False(g.weapon.activeSelf);
        StandIn.Frame(12);
        Assert.Equal(1.4f, Vx(g));
        StandIn.Frame(2);    // a tick of walking between swings
        Assert.Equal("goblin walk", State(g.animator));

        var sword = Obj("sword", "player_weapon", true);
        // Five sword hits leave hp at 1 and the goblin alive; the sixth kills it.
        Hit(g, sword, 5);
        StandIn.Frame(1);
        Assert.Equal(1, g.hp);
        Assert.NotEqual("dead_body", g.gameObject.tag);
        Hit(g, sword);
        StandIn.Frame(1);
        Assert.Equal("goblin die", State(g.animator));
        Assert.Equal("dead_body", g.gameObject.tag);
        Assert.Equal(LayerMask.NameToLayer("dead enemy"), g.gameObject.layer);
        Assert.Equal(new[] { g.scream2 }, StandIn.Played(g.audio_source));
    }
}
