/*
 * Tests for several boss controllers, their HP bars and their end-of-level watchers, each run as a
 * fixed count of frames through StandIn.Frame with exact expectations per frame. Boss<T> builds a
 * boss by reflection: fields named like colliders become sensors and fields named like drops get
 * prefabs carrying a Rigidbody2D, so Xs can later read each drop's launch speed. Each boss is
 * woken either by touching its trigger collider or by hitting it, and then each attack is started
 * by touching the matching attack collider. FillAfterHit and EndsLevel hold the checks shared by
 * the bar classes and the end classes, which read PlayerPrefs keys and the active scene name.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class N3Tests : Scene
{
    // A boss 5 units right of the player, its colliders made Player sensors, its drops prefabs with bodies.
    static T Boss<T>(string name, Action<T> setup = null) where T : Component => Make<T>(name, b =>
    {
        // The body is added before the field loop and before setup, so setup callbacks and later
        // velocity checks can read it through GetComponent<Rigidbody2D>().
        b.gameObject.AddComponent<Rigidbody2D>();
        b.transform.position = new Vector3(5, 0);
        // Only public fields are visited; a name containing "collider" is checked first, so such a
        // field is never treated as a drop, and its value must be a GameObject or the cast throws.
        foreach (var f in typeof(T).GetFields())
            if (f.Name.Contains("collider")) Sensor((GameObject)f.GetValue(b));
            else if (f.Name == "gold" || f.Name.StartsWith("limb") || f.Name == "super_missle")
            {
                // Each drop prefab gets its own Rigidbody2D, so Xs can read the x velocity of
                // every clone spawned from it.
                var p = StandIn.Prefab(f.Name);
                p.AddComponent<Rigidbody2D>();
                f.SetValue(b, p);
            }
        // setup runs after the field rewrite, so a callback that changes position or fields
        // overrides the defaults above.
        setup?.Invoke(b);
    });

    static 新恐夜症boss1 Boss1()
    {
        // The bar exists before the boss is made; the tests look it up by name and expect it
        // hidden until the boss wakes.
        new GameObject("HP_bar");
        // BGM is renamed here, which sets it apart from the separate "BGM" object that the first
        // test expects to be destroyed when the boss dies.
        return Boss<新恐夜症boss1>("monster3", b => b.BGM.name = "boss music");
    }

    static 大黄人ctrl BigMan()
    {
        new GameObject("HP_bar");
        // The pillar is made beside the bar; the wake test expects both hidden until the tenth
        // frame after the trigger touch.
        new GameObject("pillar");
        // dead is hidden at setup, so the death test can tell that the boss shows it when it dies.
        return Boss<大黄人ctrl>("BIG man1 b", b => b.dead.SetActive(false));
    }

    /// <summary>
    /// bossRenderer gets two SpriteRenderers on "body" objects; the hit test checks the first one
    /// turning red and back to white.
    /// </summary>
    static final_ctrl Final() => Boss<final_ctrl>("turtle", b =>
        b.bossRenderer = Objs("body", 2).Select(g => g.AddComponent<SpriteRenderer>()).ToArray());

    // The bar's fill after one hit of 10 on its boss, which had 40 hp when the bar started.
    static float FillAfterHit<TBar>(新玩家ctrl player, Component boss) where TBar : Component
    {
        // The bar is made after the boss, so the boss hp at this moment is the starting value the
        // bar reads in its first frame.
        var bar = Make<TBar>("bar", b => b.gameObject.AddComponent<Image>());
        // One frame lets the bar record the starting hp before any damage, e.g. 40.
        StandIn.Frame(1);
        player.atk_damage = 10;
        Hit(boss);
        // After one hit of 10 the boss has 30 of 40 hp, so the fill read one frame later should be
        // 30 / 40 = 0.75.
        StandIn.Frame(1);
        return bar.GetComponent<Image>().fillAmount;
    }

    static void PlayerDies(新玩家ctrl player)
    {
        player.HP = 0;
        // Two frames are enough for each boss to react to the death; the tests then expect a
        // finish or idle animation state.
        StandIn.Frame(2);
    }

    /// <summary>
    /// Order follows StandIn.Objects, and the arrays are compared element by element, so a drop
    /// count or launch order that differs fails the assertion.
    /// </summary>
    static float[] Xs(string name) => StandIn.Objects(name).Select(g => g.GetComponent<Rigidbody2D>().velocity.x).ToArray();

    /// <summary>
    /// Expected x launch speeds of the eight gold clones, in spawn order; every boss death test
    /// uses this same list.
    /// </summary>
    static readonly float[] Gold = { -10, 10, -3, -4, -5, 4, 5, 6 };

    static string Loaded => SceneManager.GetActiveScene().name;

    // An unbeaten boss changes nothing; once beaten, level_lock rises (never lowers), the curtain shows, base2 loads.
    static void EndsLevel(GameObject mubu, Component boss, float damage, int hits, int level, int curtain, int load)
    {
        // Running a full load period before any hit shows that a living boss neither shows the
        // curtain, nor raises level_lock from 1, nor leaves "level".
        StandIn.Frame(load);
        GameObject.Find("新玩家").GetComponent<新玩家ctrl>().atk_damage = damage;
        Assert.False(mubu.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("level_lock"));
        Assert.Equal("level", Loaded);
        Hit(boss, hits);
        StandIn.Frame(1);
        Assert.Equal(level, PlayerPrefs.GetInt("level_lock"));
        // Writing 9 after the raise checks that the remaining frames do not write level_lock
        // again; it must still read 9 once base2 has loaded.
        PlayerPrefs.SetInt("level_lock", 9);
        // Counting the frame after the hits, curtain - 1 frames have passed here, so the curtain
        // is still hidden; e.g. with curtain 300 it shows on frame 300.
        StandIn.Frame(curtain - 2);
        Assert.False(mubu.activeSelf);
        StandIn.Frame(1);
        Assert.True(mubu.activeSelf);
        // This brings the count to load - 1 frames, still in "level"; the next frame makes it
        // load, e.g. 600, when base2 must be active.
        StandIn.Frame(load - curtain - 1);
        Assert.Equal("level", Loaded);
        StandIn.Frame(1);
        Assert.Equal("base2", Loaded);
        Assert.Equal(9, PlayerPrefs.GetInt("level_lock"));
    }

    [Fact]
    public void 新恐夜症boss1_wakes_on_its_trigger_slams_and_dies_with_its_drops()
    {
        var player = NewPlayer();
        var music = new GameObject("BGM");
        var boss = Boss1();
        var bar = GameObject.Find("HP_bar");
        // A hundred idle frames show that the boss stays asleep, with bar and laser hidden, until
        // something wakes it.
        StandIn.Frame(100);
        Assert.Equal("boss5 sitting", State(boss.animator));
        Assert.False(bar.activeSelf);
        Assert.False(boss.laser.activeSelf);
        StandIn.Touch(boss.trigger_collider, player.gameObject);
        // The trigger animation holds for 29 frames; the bar, BGM and one roar start together on
        // the 30th.
        StandIn.Frame(29);
        Assert.Equal("monster3_trigger", State(boss.animator));
        Assert.Equal("monster", boss.gameObject.tag);
        Assert.False(bar.activeSelf);
        StandIn.Frame(1);
        Assert.True(bar.activeSelf);
        Assert.True(boss.BGM.isPlaying);
        Assert.Equal(new[] { boss.roar }, StandIn.Played(boss.audio_source));
        // 30 + 71 = 101 frames after the trigger touch, the boss is idle and ready to pick an
        // attack.
        StandIn.Frame(71);
        Assert.Equal("monster3_idle", State(boss.animator));
        StandIn.Touch(boss.atk_collider, player.gameObject);
        // The weapon hitbox is off for the first 89 frames of atk1, on for the 90th, and off again
        // two frames later.
        StandIn.Frame(89);
        Assert.Equal("monster3_atk1", State(boss.animator));
        Assert.False(boss.weapon.activeSelf);
        StandIn.Frame(1);
        Assert.True(boss.weapon.activeSelf);
        StandIn.Frame(2);
        Assert.False(boss.weapon.activeSelf);
        // Two hits of 50 bring hp to 0; the boss switches BGM off and the loose "BGM" object is
        // destroyed, which Unity's == reports as null.
        player.atk_damage = 50;
        Hit(boss, 2);
        StandIn.Frame(1);
        Assert.Equal(0, boss.hp);
        Assert.Equal("monster3_die", State(boss.animator));
        Assert.False(boss.BGM.isPlaying);
        Assert.True(music == null);
        Assert.Equal(LayerMask.NameToLayer("dead enemy"), boss.gameObject.layer);
        Assert.Single(StandIn.Objects("Big_BLOOD(Clone)"));
        Assert.Equal(Gold, Xs("gold(Clone)"));
    }

    [Fact]
    public void 新恐夜症boss1_wakes_when_hit_picks_attacks_by_collider_and_staggers_after_nine_hits()
    {
        var player = NewPlayer();
        var boss = Boss1();
        var p = player.gameObject;
        StandIn.Frame(1);
        // A hit wakes the boss as the trigger touch does; after 1 + 101 frames it is idle.
        Hit(boss);
        StandIn.Frame(101);
        Assert.Equal("monster3_idle", State(boss.animator));
        StandIn.Touch(boss.atk_collider2, p);
        // weapon2 is on at frame 110 of atk2 and hands over to weapon3 at frame 185.
        StandIn.Frame(110);
        Assert.Equal("monster3_atk2", State(boss.animator));
        Assert.True(boss.weapon2.activeSelf);
        StandIn.Frame(75);
        Assert.False(boss.weapon2.activeSelf);
        Assert.True(boss.weapon3.activeSelf);
        // Parting atk_collider2 before touching atk_collider3 makes the third collider the only
        // one the player is in, so atk3 is picked next.
        StandIn.Part(boss.atk_collider2, p);
        StandIn.Touch(boss.atk_collider3, p);
        StandIn.Frame(65 + 40 + 109); // atk2 ends at 250, 40 ticks of cooldown, laser at 110
        Assert.Equal("monster3_atk3", State(boss.animator));
        Assert.True(boss.laser.activeSelf);
        StandIn.Frame(150);
        Assert.False(boss.laser.activeSelf);
        StandIn.Part(boss.atk_collider3, p);
        StandIn.Touch(boss.atk_collider4, p);
        StandIn.Frame(20 + 40 + 39); // laser attack ends at 280, 40 ticks of cooldown, leap at 40
        // The leap moves the boss from x 5 to x 10 and up to y 3.2.
        Assert.Equal(new Vector3(10, 3.2f), boss.transform.position);
        // These eight hits and the waking hit make nine, which starts the fall two frames later.
        Hit(boss, 8);
        StandIn.Frame(2);
        Assert.Equal("monster3_fall", State(boss.animator));
        StandIn.Frame(50); // the stagger stops the leap and starts no attack
        Assert.Equal("monster3_fall", State(boss.animator));
        Assert.Equal(0, boss.GetComponent<Rigidbody2D>().velocity.x);
        // The fall state ends when the player dies, and the boss plays monster1_finish.
        PlayerDies(player);
        Assert.Equal("monster1_finish", State(boss.animator));
    }

    [Fact]
    public void 新恐夜症boss1血条_fills_with_the_boss_hp_over_its_hp_at_start()
    {
        var player = NewPlayer();
        var boss = Boss1();
        // hp is set before the bar is made, so 40 is the starting value FillAfterHit measures
        // against.
        boss.hp = 40;
        Assert.Equal(0.75f, FillAfterHit<新恐夜症boss1血条>(player, boss));
    }

    [Fact]
    public void 新恐夜症boss1结束_ends_the_level_once_monster3_is_beaten()
    {
        NewPlayer();
        var boss = Boss1();
        var end = Make<新恐夜症boss1结束>("end", e => e.boss = boss.gameObject);
        // One hit of 100 kills monster3; level_lock becomes 2, the curtain shows 300 frames after
        // the kill and base2 loads at 600.
        EndsLevel(end.mubu, boss, 100, 1, 2, 300, 600);
    }

    [Fact]
    public void 大黄人ctrl_wakes_with_pillar_and_hp_bar_runs_at_the_player_throws_a_knife_and_dies()
    {
        var player = NewPlayer();
        var boss = BigMan();
        var bar = GameObject.Find("HP_bar");
        var pillar = GameObject.Find("pillar");
        StandIn.Frame(10); // its 40-tick attack cooldown from Start runs out while it wakes
        Assert.Equal("big man idle", State(boss.animator));
        Assert.False(bar.activeSelf || pillar.activeSelf);
        StandIn.Touch(boss.trigger_collider, player.gameObject);
        // The pillar, bar and BGM appear on the tenth frame after the trigger touch, with one
        // roar.
        StandIn.Frame(9);
        Assert.Equal("big man trigger", State(boss.animator));
        Assert.False(pillar.activeSelf);
        StandIn.Frame(1);
        Assert.True(pillar.activeSelf && bar.activeSelf && boss.BGM.isPlaying);
        Assert.Equal(new[] { boss.roar }, StandIn.Played(boss.audio_source));
        // 21 frames later the boss runs at 1.5 units per frame toward the player, leftward because
        // it starts on the right.
        StandIn.Frame(21);
        Assert.Equal("big man run", State(boss.animator));
        Assert.Equal(-1.5f, boss.GetComponent<Rigidbody2D>().velocity.x);
        StandIn.Touch(boss.atk_collider, player.gameObject);
        // On frame 52 of atk1 the weapon is on and one knife2 clone exists; two frames later the
        // weapon is off.
        StandIn.Frame(52);
        Assert.Equal("big man atk1", State(boss.animator));
        Assert.True(boss.weapon.activeSelf);
        Assert.Single(StandIn.Objects("knife2(Clone)"));
        StandIn.Frame(2);
        Assert.False(boss.weapon.activeSelf);
        // Two hits of 90 kill the boss; dead shows and BGM stops.
        player.atk_damage = 90;
        Hit(boss, 2);
        StandIn.Frame(1);
        Assert.Equal("big man die", State(boss.animator));
        Assert.True(boss.dead.activeSelf);
        Assert.False(boss.BGM.isPlaying);
        Assert.Equal(Gold, Xs("gold(Clone)"));
        // Enumerable.Range(2, 6) yields limb2 to limb7, and the six values mean one clone of each,
        // matched in that order.
        Assert.Equal(new[] { 10f, -5, -12, 10, -10, 10 }, Enumerable.Range(2, 6).SelectMany(i => Xs($"limb{i}(Clone)")));
    }

    [Fact]
    public void 大黄人ctrl_wakes_when_hit_fires_missiles_turns_to_the_player_and_staggers_after_five_hits()
    {
        var player = NewPlayer();
        var boss = BigMan();
        var p = player.gameObject;
        // Placing the boss left of the player flips its run to +1.5.
        boss.transform.position = new Vector3(-5, 0);
        StandIn.Frame(10); // its 40-tick attack cooldown from Start runs out while it wakes
        Hit(boss);
        StandIn.Frame(31);
        Assert.Equal("big man run", State(boss.animator));
        Assert.Equal(1.5f, boss.GetComponent<Rigidbody2D>().velocity.x);
        StandIn.Touch(boss.atk_collider2, p);
        StandIn.Frame(79);
        Assert.Equal("big man atk2", State(boss.animator));
        // atk2 launches three missiles whose x speeds fall from 24 to 7.
        Assert.Equal(new[] { 24f, 15, 7 }, Xs("super_missle(Clone)"));
        StandIn.Part(boss.atk_collider2, p);
        StandIn.Touch(boss.atk_collider, p);
        StandIn.Frame(61 + 5 + 51); // atk2 ends at 140, 5 ticks of cooldown, knife at 52
        Assert.Single(StandIn.Objects("knife1(Clone)"));
        Assert.True(boss.weapon.activeSelf);
        // The waking hit plus these four make five, enough for the fall, which also hides the
        // weapon.
        Hit(boss, 4);
        StandIn.Frame(1);
        Assert.Equal("big man fall", State(boss.animator));
        Assert.False(boss.weapon.activeSelf);
        PlayerDies(player);
        Assert.Equal("monster1_finish", State(boss.animator));
    }

    [Fact]
    public void 新恐夜症boss2血条_fills_with_the_boss_hp_over_its_hp_at_start()
    {
        var player = NewPlayer();
        var boss = BigMan();
        boss.hp = 40;
        Assert.Equal(0.75f, FillAfterHit<新恐夜症boss2血条>(player, boss));
    }

    [Fact]
    public void boss2结束detect_ends_the_level_once_the_big_man_is_beaten()
    {
        NewPlayer();
        var boss = BigMan();
        var end = Make<boss2结束detect>("end", e => e.boss = boss.gameObject);
        // Each hit deals 180; level_lock becomes 4, the curtain shows at 400 frames and base2
        // loads at 800.
        EndsLevel(end.mubu, boss, 180, 1, 4, 400, 800);
    }

    [Fact]
    public void 植物boss_ctrl_wakes_hovers_below_the_player_fires_its_laser_and_dies()
    {
        var player = NewPlayer();
        // Starting at (2.5, -6.5), the woken boss moves at (-2, -2) while idle, the velocity
        // checked 101 frames after the trigger touch.
        var boss = Boss<植物boss_ctrl>("plant boss", b => b.transform.position = new Vector3(2.5f, -6.5f));
        var rb = boss.GetComponent<Rigidbody2D>();
        StandIn.Frame(100);
        Assert.Equal("boss3 idle", State(boss.animator));
        Assert.Equal(Vector2.zero, rb.velocity);
        StandIn.Touch(boss.trigger_collider, player.gameObject);
        StandIn.Frame(30);
        Assert.Equal("fish trigger", State(boss.animator));
        Assert.Equal(new[] { boss.roar }, StandIn.Played(boss.audio_source));
        StandIn.Frame(71);
        Assert.Equal("boss3 idle", State(boss.animator));
        Assert.Equal(new Vector2(-2, -2), rb.velocity);
        StandIn.Touch(boss.atk_collider, player.gameObject);
        StandIn.Frame(1);
        Assert.Equal("boss3_laser", State(boss.animator));
        // 1 + 49 frames into the laser, audio_source3 plays; death stops it and hides the
        // tentacle.
        StandIn.Frame(49);
        Assert.True(boss.audio_source3.isPlaying);
        player.atk_damage = 60;
        Hit(boss, 2);
        StandIn.Frame(1);
        Assert.Equal("boss3_die", State(boss.animator));
        Assert.False(boss.tentacle.activeSelf);
        Assert.False(boss.audio_source3.isPlaying);
        Assert.Equal(LayerMask.NameToLayer("dead enemy"), boss.gameObject.layer);
        Assert.Equal(Gold, Xs("gold(Clone)"));
    }

    [Fact]
    public void 植物boss_ctrl_wakes_when_hit_keeps_its_distance_and_staggers_after_four_hits()
    {
        var player = NewPlayer();
        var boss = Boss<植物boss_ctrl>("plant boss");
        var rb = boss.GetComponent<Rigidbody2D>();
        StandIn.Frame(1);
        Hit(boss);
        // From (-2.5, -8.5) the boss moves at (2, 2); at (-1.5, -7.9) it stops, so its velocity
        // depends on where it stands.
        boss.transform.position = new Vector3(-2.5f, -8.5f);
        StandIn.Frame(101);
        Assert.Equal(new Vector2(2, 2), rb.velocity);
        boss.transform.position = new Vector3(-1.5f, -7.9f);
        StandIn.Frame(1);
        Assert.Equal(Vector2.zero, rb.velocity);
        // With the waking hit these make four; boss3_hit lasts 39 frames and then the boss is idle
        // again.
        Hit(boss, 3);
        StandIn.Frame(1);
        Assert.Equal("boss3_hit", State(boss.animator));
        StandIn.Frame(39);
        Assert.Equal("boss3 idle", State(boss.animator));
        PlayerDies(player);
        Assert.Equal("monster1_finish", State(boss.animator));
    }

    [Fact]
    public void 新恐夜症boss3血条_fills_with_the_boss_hp_over_its_hp_at_start()
    {
        var player = NewPlayer();
        var boss = Boss<植物boss_ctrl>("plant boss");
        boss.hp = 40;
        Assert.Equal(0.75f, FillAfterHit<新恐夜症boss3血条>(player, boss));
    }

    [Fact]
    public void boss3结束detect_ends_the_level_once_the_plant_boss_is_beaten()
    {
        NewPlayer();
        var boss = Boss<植物boss_ctrl>("plant boss");
        var end = Make<boss3结束detect>("end", e => e.boss = boss.gameObject);
        // Each hit deals 120; level_lock becomes 3 with the same 400 and 800 frame counts as the
        // big man.
        EndsLevel(end.mubu, boss, 120, 1, 3, 400, 800);
    }

    [Fact]
    public void boob_ctrl_wakes_runs_at_the_player_slashes_and_dies_marking_orange_boss()
    {
        var player = NewPlayer();
        // death is hidden at setup, so the test can tell that it shows once boob disappears.
        var boss = Boss<boob_ctrl>("boob", b => b.death.SetActive(false));
        var rb = boss.GetComponent<Rigidbody2D>();
        StandIn.Frame(40); // its attack cooldown from Start runs out
        Assert.Equal("boob_idle", State(boss.animator));
        StandIn.Touch(boss.trigger_collider, player.gameObject);
        StandIn.Frame(5);
        Assert.Equal("enemy3 trigger", State(boss.animator));
        StandIn.Frame(1);
        Assert.Equal("boob_run", State(boss.animator));
        // After a five-frame trigger animation boob runs at -6, toward the player on its left.
        Assert.Equal(-6, rb.velocity.x);
        StandIn.Touch(boss.atk_collider, player.gameObject);
        StandIn.Frame(36);
        Assert.Equal("boob_atk1", State(boss.animator));
        Assert.True(boss.weapon.activeSelf);
        StandIn.Frame(4);
        Assert.False(boss.weapon.activeSelf);
        // After atk1, boob chains into atk2 on its own and lunges at -110.
        StandIn.Frame(31);
        Assert.Equal("boob_atk2", State(boss.animator));
        Assert.Equal(-110, rb.velocity.x);
        // The first 40 hits hide both tit objects without marking orange_boss; 40 more end in
        // boob_disappear six frames later.
        Hit(boss, 40);
        StandIn.Frame(1);
        Assert.False(boss.tit1.activeSelf || boss.tit2.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("orange_boss"));
        Hit(boss, 40);
        StandIn.Frame(6);
        Assert.Equal("boob_disappear", State(boss.animator));
        Assert.True(boss.death.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("orange_boss"));
        Assert.Equal(Gold, Xs("gold(Clone)"));
        // 82 particle_blood clones are counted after the 80 hits and the death.
        Assert.Equal(82, StandIn.Objects("particle_blood(Clone)").Count());
    }

    [Fact]
    public void boob_ctrl_dashes_leaps_by_collider_turns_with_its_run_and_stops_when_the_player_dies()
    {
        var player = NewPlayer();
        var boss = Boss<boob_ctrl>("boob");
        var rb = boss.GetComponent<Rigidbody2D>();
        var p = player.gameObject;
        boss.transform.position = new Vector3(-5, 0);
        StandIn.Frame(40); // its attack cooldown from Start runs out
        Hit(boss);
        // Running right at 6 flips localScale.x to -1, so boob's facing follows its run direction.
        StandIn.Frame(6);
        Assert.Equal(6, rb.velocity.x);
        Assert.Equal(-1, boss.transform.localScale.x);
        StandIn.Touch(boss.atk_collider2, p);
        StandIn.Frame(5);
        Assert.Equal("boob_atk2", State(boss.animator));
        Assert.Equal(new[] { boss.scream1, boss.woosh }, StandIn.Played(boss.audio_source));
        // The atk2 dash from the left goes at +180, with scream1 and woosh played in that order.
        Assert.Equal(180, rb.velocity.x);
        StandIn.Part(boss.atk_collider2, p);
        StandIn.Touch(boss.atk_collider4, p);
        StandIn.Frame(17 + 5 + 54); // atk2 ends at 22, 5 ticks of cooldown, hitbox at 55
        Assert.Equal("boob_atk4", State(boss.animator));
        Assert.True(boss.weapon3.activeSelf);
        StandIn.Frame(2);
        Assert.False(boss.weapon3.activeSelf);
        // When the player dies, boob returns to idle and its x velocity drops to 0.
        PlayerDies(player);
        Assert.Equal("boob_idle", State(boss.animator));
        Assert.Equal(0, rb.velocity.x);
    }

    [Fact]
    public void 结束detect6_ends_the_level_once_boob_is_beaten()
    {
        NewPlayer();
        var boss = Boss<boob_ctrl>("boob");
        var end = Make<结束detect6>("end", e => e.boss = boss.gameObject);
        // With 1 damage per hit, 80 hits are needed; level_lock becomes 5, the curtain shows at
        // 700 and base2 loads at 1000.
        EndsLevel(end.mubu, boss, 1, 80, 5, 700, 1000);
    }

    [Fact]
    public void 结束detect7_ends_the_level_once_the_butcher_is_beaten()
    {
        NewPlayer();
        var boss = Boss<butcher_ctrl>("butcher");
        var end = Make<结束detect7>("end", e => e.boss = boss.gameObject);
        // One hit of 260 kills the butcher; level_lock becomes 6, the curtain shows at 500 and
        // base2 loads at 800.
        EndsLevel(end.mubu, boss, 260, 1, 6, 500, 800);
    }

    [Fact]
    public void final_ctrl_wakes_fires_its_laser_flashes_red_when_hit_and_dies_marking_final_boss()
    {
        var player = NewPlayer();
        var boss = Final();
        StandIn.Frame(1);
        Assert.Equal("final_sleep", State(boss.animator));
        StandIn.Touch(boss.trigger_collider, player.gameObject);
        // The trigger animation runs for 155 frames before idle; the laser clip plays on
        // audio_source2 at frame 72 of atk1.
        StandIn.Frame(155);
        Assert.Equal("final_trigger", State(boss.animator));
        StandIn.Frame(1);
        Assert.Equal("final_idle", State(boss.animator));
        StandIn.Touch(boss.atk_collider, player.gameObject);
        StandIn.Frame(72);
        Assert.Equal("final_atk1", State(boss.animator));
        Assert.Equal(new[] { boss.laser }, StandIn.Played(boss.audio_source2));
        // The weapon is on at frame 100 of atk1 and off 135 frames later.
        StandIn.Frame(28);
        Assert.True(boss.weapon.activeSelf);
        StandIn.Frame(135);
        Assert.False(boss.weapon.activeSelf);
        // The first hit leaves hp 199 and turns the first renderer red; it is white again ten
        // frames later.
        Hit(boss);
        Assert.Equal(199, boss.hp);
        Assert.Equal(Color.red, boss.bossRenderer[0].color);
        StandIn.Frame(10);
        Assert.Equal(Color.white, boss.bossRenderer[0].color);
        // 199 more hits kill it, set final_boss to 1, hide the tentacle and move it to the "dead
        // enemy" layer.
        Hit(boss, 199);
        StandIn.Frame(1);
        Assert.Equal("final_die", State(boss.animator));
        Assert.Equal(1, PlayerPrefs.GetInt("final_boss"));
        Assert.False(boss.tentacle.activeSelf);
        Assert.Equal(LayerMask.NameToLayer("dead enemy"), boss.gameObject.layer);
    }

    [Fact]
    public void final_ctrl_wakes_when_hit_throws_knives_and_leaps_by_collider_and_gloats_when_the_player_dies()
    {
        var player = NewPlayer();
        var boss = Final();
        var p = player.gameObject;
        StandIn.Frame(1);
        Hit(boss);
        // A hit wakes it as the trigger does: 1 + 156 frames later it is idle.
        StandIn.Frame(156);
        Assert.Equal("final_idle", State(boss.animator));
        StandIn.Touch(boss.atk_collider2, p);
        StandIn.Frame(80);
        Assert.Equal("final_atk2", State(boss.animator));
        Assert.True(boss.weapon2.activeSelf);
        Assert.Single(StandIn.Objects("knife2(Clone)"));
        StandIn.Part(boss.atk_collider2, p);
        StandIn.Touch(boss.atk_collider3, p);
        StandIn.Frame(45 + 60 + 79); // atk2 ends at 125, 60 ticks of cooldown, knife at 80
        Assert.Equal("final_atk3", State(boss.animator));
        Assert.True(boss.weapon3.activeSelf);
        Assert.Single(StandIn.Objects("knife1(Clone)"));
        StandIn.Part(boss.atk_collider3, p);
        StandIn.Touch(boss.atk_collider4, p);
        StandIn.Frame(45 + 60 + 39); // atk3 ends at 125, cooldown, leap at 40
        Assert.Equal("boss5 atk3", State(boss.animator));
        Assert.Equal(new Vector3(10, 3.2f), boss.transform.position);
        // 23 frames into the leap a second knife2 clone exists, the first having come from atk2.
        StandIn.Frame(23);
        Assert.Equal(2, StandIn.Objects("knife2(Clone)").Count());
        PlayerDies(player);
        // When the player dies, this boss plays "boss5 finish" instead of monster1_finish.
        Assert.Equal("boss5 finish", State(boss.animator));
    }

    [Fact]
    public void 结束detect9_ends_the_game_once_the_final_boss_is_beaten_leaving_level_lock()
    {
        NewPlayer();
        var boss = Final();
        var end = Make<结束detect9>("end", e => e.boss = boss.gameObject);
        // level 1 means the final end leaves level_lock at 1 while still showing the curtain at
        // 500 and loading base2 at 800.
        EndsLevel(end.mubu, boss, 1, 200, 1, 500, 800);
    }

    [Fact]
    public void 结束detect8_ends_the_level_once_dickman_is_beaten()
    {
        var player = NewPlayer();
        // dickman is made directly with a tag, so it takes hits only from the sword object
        // touching it.
        var boss = Make<dickman_ctrl>("dickman", tag: "dickman");
        var end = Make<结束detect8>("end", e => e.boss = boss.gameObject);
        var sword = Obj("weapon", "player_weapon", trigger: true);
        // 900 frames with a living dickman show no curtain, no raise and no scene change.
        StandIn.Frame(900);
        Assert.False(end.mubu.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("level_lock"));
        Assert.Equal("level", SceneManager.GetActiveScene().name);
        player.atk_damage = 90;
        // Part ends the first contact before the second Touch; the first touch leaves hp 90 and
        // the second leaves 0.
        StandIn.Touch(boss.gameObject, sword);
        StandIn.Part(boss.gameObject, sword);
        Assert.Equal(90, boss.hp);
        StandIn.Touch(boss.gameObject, sword);
        StandIn.Frame(1);
        Assert.Equal(0, boss.hp);
        Assert.Equal(7, PlayerPrefs.GetInt("level_lock"));
        // Counting the frame after the killing touch, the curtain shows on frame 500 and base2 is
        // active 300 frames later.
        StandIn.Frame(498);
        Assert.False(end.mubu.activeSelf);
        StandIn.Frame(1);
        Assert.True(end.mubu.activeSelf);
        StandIn.Frame(300);
        Assert.Equal("base2", SceneManager.GetActiveScene().name);
    }
}
