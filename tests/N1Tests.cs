/*
 * Exercises the two player controllers (新玩家ctrl and the older 新恐夜症player) together with their HP
 * bar, energy bar, cooldown icons, text labels, upgrade shop and the two summoned allies. It steps
 * frames and feeds axes, keys, touches and hits through StandIn and the Scene helpers. The
 * expected numbers encode tick timings: the 8 s death delay is 400 ticks, so one frame is a
 * fiftieth of a second. Carry keeps a player's parts with it across scene loads, and OldPlayer
 * prepares a new game before building the older controller. The checks read the player's public
 * fields and PlayerPrefs after each input.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class N1Tests : Scene
{
    static string Active => SceneManager.GetActiveScene().name;

    // Tagged triggers (enemy hitboxes, the bonfire) that touch the player and leave.
    // The player's parts (poses, hitboxes, sound sources) are its children, so they persist with it across loads.
    static void Carry(Component player)
    {
        // Walks every public instance field of the player. A GameObject[] contributes each of its
        // elements, and any other value is tried as a single object. GameObjects and Components
        // give their transform while other values give null and are skipped; the player's own
        // transform is left out so that it is never made its own parent.
        foreach (FieldInfo f in player.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            foreach (object v in f.GetValue(player) is GameObject[] a ? a : new[] { f.GetValue(player) })
            {
                Transform t = (v as GameObject)?.transform ?? (v as Component)?.transform;
                if (t != null && t != player.transform) t.parent = player.transform;
            }
    }

    static 新恐夜症player OldPlayer()
    {
        // A new game is set up first. The controller is then given 20 state objects, rigidbodies
        // on itself, the sword and sword_thing, and the Player tag.
        NewGame();
        return Make<新恐夜症player>("新玩家", p =>
        {
            p.state = Objs("state", 20);
            p.gameObject.AddComponent<Rigidbody2D>();
            p.sword.AddComponent<Rigidbody2D>();
            p.sword_thing.AddComponent<Rigidbody2D>();
        }, "Player");
    }

    [Fact]
    public void 新玩家ctrl_runs_jumps_dashes_slashes_and_charges_the_heavy_slash()
    {
        var p = NewPlayer();
        StandIn.Touch(p.gameObject, Obj("floor", "平台"));
        StandIn.Frame(60); // past the 20-tick hold of a newly entered level
        // One frame of full left input gives -6.48 in x, flips the scale to -1 and shows the run
        // pose state[1].
        StandIn.Axis("Horizontal", -1);
        StandIn.Frame(1);
        Assert.Equal(-6.48f, p.rb.velocity.x, 3);
        Assert.Equal(-1, p.transform.localScale.x);
        Assert.True(p.state[1].activeSelf);
        StandIn.Axis("Horizontal", 0);
        // Three frames after K, the vertical speed is 13 and the jump pose state[2] is shown.
        StandIn.Press(KeyCode.K);
        StandIn.Frame(3);
        Assert.Equal(13, p.rb.velocity.y);
        Assert.True(p.state[2].activeSelf);
        StandIn.Frame(20);
        // The L dash costs 30 energy (100 to 70) and reaches -50 on the next frame; the sign comes
        // from the left facing kept from the run.
        StandIn.Press(KeyCode.L);
        StandIn.Frame(1);
        Assert.Equal(70, p.energy);
        Assert.True(p.state[3].activeSelf);
        StandIn.Frame(1);
        Assert.Equal(-50, p.rb.velocity.x);
        StandIn.Frame(10);
        // While J is held, the charge pose state[20] shows; on release the light slash state[6]
        // follows. Its weapon turns on 23 frames later together with one knife_light2 clone, and
        // turns off 2 frames after that.
        StandIn.Press(KeyCode.J);
        StandIn.Frame(1);
        Assert.True(p.state[20].activeSelf);
        StandIn.Release(KeyCode.J);
        StandIn.Frame(1);
        Assert.True(p.state[6].activeSelf);
        StandIn.Frame(22);
        Assert.False(p.weapon.activeSelf);
        StandIn.Frame(1);
        Assert.True(p.weapon.activeSelf);
        Assert.Single(StandIn.Objects("knife_light2(Clone)"));
        StandIn.Frame(2);
        Assert.False(p.weapon.activeSelf);
        StandIn.Frame(19);
        // Holding J for 51 frames before release gives the heavy slash state[21] instead. weapon2
        // is on 10 frames later while the light weapon stays off, and it goes off again 5 frames
        // after that.
        StandIn.Press(KeyCode.J);
        StandIn.Frame(51);
        StandIn.Release(KeyCode.J);
        StandIn.Frame(1);
        Assert.True(p.state[21].activeSelf);
        StandIn.Frame(10);
        Assert.True(p.weapon2.activeSelf);
        Assert.False(p.weapon.activeSelf);
        StandIn.Frame(5);
        Assert.False(p.weapon2.activeSelf);
    }

    [Fact]
    public void 新玩家ctrl_takes_enemy_damage_blocks_dies_in_its_pose_and_loads_that_enemy_CG()
    {
        var p = NewPlayer();
        Carry(p);
        StandIn.Frame(1);
        // An enemy1 hit lowers HP from 6 to 5, records enemy 1 and plays the scream on
        // audio_source4; the hurt pose state[8] appears a frame later.
        Hit(p, tag: "enemy1");
        Assert.Equal(5, p.HP);
        Assert.Equal(1, p.enemy_number);
        StandIn.Frame(1);
        Assert.True(p.state[8].activeSelf);
        Assert.Equal(new[] { p.scream }, StandIn.Played(p.audio_source4));
        StandIn.Frame(65);
        // With U held, the 普通 hit leaves HP at 5 and plays Ding on audio_source1.
        StandIn.Press(KeyCode.U);
        StandIn.Frame(1);
        Hit(p, tag: "普通");
        Assert.Equal(5, p.HP);
        Assert.Contains(p.Ding, StandIn.Played(p.audio_source1));
        StandIn.Frame(30);
        // Thirty frames later this hit takes HP to -0.4 and sets enemy_number to 7. Two frames on,
        // the player is dead in pose state[18] and one sword clone has been dropped.
        Hit(p, 3, "普通");
        Assert.Equal(-0.4f, p.HP, 4);
        Assert.Equal(7, p.enemy_number);
        StandIn.Frame(2);
        Assert.True(p.is_dead);
        Assert.True(p.state[18].activeSelf);
        Assert.Single(StandIn.Objects("sword(Clone)"));
        StandIn.Frame(399); // the 8 s delay starts at the tick after death
        // 399 frames after those two, the level is still active; the 400th frame loads CG1.
        Assert.Equal("level", Active);
        StandIn.Frame(1);
        Assert.Equal("CG1", Active);
    }

    [Fact]
    public void 新玩家ctrl_saves_at_the_bonfire_and_R_respawns_there_after_death()
    {
        var p = NewPlayer();
        Carry(p);
        new GameObject("FIRE").transform.position = new Vector3(4, 2, 0);
        StandIn.Frame(1);
        // The coin and then the bonfire save 75 gold, which is the 50 shown in the 新恐夜showtext
        // test plus 25 from the coin; the other stats keep their new-game values.
        StandIn.Touch(p.gameObject, Obj("coin", "Money"));
        Hit(p, tag: "篝火");
        Assert.Equal(75, PlayerPrefs.GetFloat("money"));
        Assert.Equal(1, PlayerPrefs.GetFloat("med"));
        Assert.Equal(10, PlayerPrefs.GetFloat("stick"));
        Assert.Equal(1, PlayerPrefs.GetFloat("atk"));
        Assert.Equal(1, PlayerPrefs.GetFloat("def"));
        Assert.Equal(100, PlayerPrefs.GetFloat("max_energy"));
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("energy_regen"));
        Assert.Equal(1, PlayerPrefs.GetInt("level"));
        Hit(p, tag: "enemy1");
        // Alpha2 uses the only medicine, healing the enemy1 damage back to 6.
        StandIn.Press(KeyCode.Alpha2);
        StandIn.Frame(1);
        Assert.Equal(6, p.HP);
        Assert.Equal(0, p.med_number);
        // A tall kill leads to CG_Hang. R there reloads the level at the bonfire's position with
        // full HP and the saved single medicine, so the medicine spent after the save comes back.
        Hit(p, 3, "tall");
        StandIn.Frame(402); // death, then 8 s from the next tick
        Assert.Equal("CG_Hang", Active);
        StandIn.Press(KeyCode.R);
        StandIn.Frame(1);
        Assert.Equal("level", Active);
        Assert.False(p.is_dead);
        Assert.Equal(6, p.HP);
        Assert.Equal(1, p.med_number);
        Assert.Equal(new Vector3(4, 2, 0), p.transform.position);
    }

    [Fact]
    public void 新玩家ctrl_R_after_a_death_before_any_bonfire_restarts_where_it_began()
    {
        var p = NewPlayer();
        Carry(p);
        // With no bonfire save, R puts the player back where it stood when the level began, with
        // the starting 1 medicine and 10 sticks.
        p.transform.position = new Vector3(3, 1, 0);
        StandIn.Frame(1);
        Hit(p, 3, "tall");
        StandIn.Frame(402);
        Assert.Equal("CG_Hang", Active);
        StandIn.Press(KeyCode.R);
        StandIn.Frame(1);
        Assert.Equal("level", Active);
        Assert.Equal(new Vector3(3, 1, 0), p.transform.position);
        Assert.Equal(1, p.med_number);
        Assert.Equal(10, p.stick_number);
    }

    [Fact]
    public void 新玩家ctrl_summons_the_yellow_and_purple_allies_once_their_cooldowns_allow()
    {
        var p = NewPlayer();
        // Holding left sets the facing. Yellow is refused after 301 frames and accepted after 402,
        // matching the 400-tick cooldown in the yellow_cd test; its clone takes the player's -1
        // facing. Purple is refused at 402 frames and accepted at 603. Each cooldown counter goes
        // back to 0 when used.
        StandIn.Axis("Horizontal", -1);
        StandIn.Frame(300);
        StandIn.Press(KeyCode.Alpha3);
        StandIn.Frame(1);
        Assert.Empty(StandIn.Objects("yellow_npc(Clone)"));
        StandIn.Frame(100);
        StandIn.Press(KeyCode.Alpha3);
        StandIn.Press(KeyCode.Alpha4);
        StandIn.Frame(1);
        Assert.Equal(-1, StandIn.Objects("yellow_npc(Clone)").Single().transform.localScale.x);
        Assert.Equal(0, p.yellow_cd);
        Assert.Empty(StandIn.Objects("purple_npc(Clone)"));
        StandIn.Frame(200);
        StandIn.Press(KeyCode.Alpha4);
        StandIn.Frame(1);
        Assert.Single(StandIn.Objects("purple_npc(Clone)"));
        Assert.Equal(0, p.purple_cd);
    }

    [Fact]
    public void 新玩家ctrl_holds_its_vertical_speed_after_a_scene_load()
    {
        var p = NewPlayer();
        Carry(p);
        // 100 frames of falling build a downward speed beyond 10 before level2 loads.
        StandIn.Frame(100);
        Assert.True(p.rb.velocity.y < -10);
        SceneManager.LoadScene("level2");
        StandIn.Frame(2);
        // For 36 frames after the load, the fall speed stays at one tick of gravity, -0.5. The
        // next frame shows -1, two ticks' worth, once the hold has ended.
        for (int i = 0; i < 36; i++)
        {
            StandIn.Frame(1);
            Assert.Equal(-0.5f, p.rb.velocity.y); // zeroed each tick, then one tick of gravity
        }
        StandIn.Frame(1);
        Assert.Equal(-1, p.rb.velocity.y);
    }

    [Fact]
    public void 新恐夜症player_runs_strikes_its_combo_dashes_and_throws_its_sword_wave()
    {
        var p = OldPlayer();
        var rb = p.GetComponent<Rigidbody2D>();
        p.sword_gas.AddComponent<Rigidbody2D>();
        StandIn.Axis("Horizontal", -1);
        // One frame of left input gives -4.896 for the older controller, against -6.48 for
        // 新玩家ctrl.
        StandIn.Frame(1);
        Assert.Equal(-4.896f, rb.velocity.x, 3);
        Assert.Equal(-1, p.transform.localScale.x);
        StandIn.Axis("Horizontal", 0);
        // J starts a light attack that costs 25 energy, in pose state[6]; its weapon is on after
        // 24 frames and off 2 frames later. Further J presses continue the combo into state[11]
        // and then state[12].
        StandIn.Press(KeyCode.J);
        StandIn.Frame(1);
        Assert.Equal(75, p.energy);
        Assert.True(p.state[6].activeSelf);
        StandIn.Frame(23);
        Assert.True(p.weapon.activeSelf);
        StandIn.Frame(2);
        Assert.False(p.weapon.activeSelf);
        StandIn.Frame(19);
        StandIn.Press(KeyCode.J);
        StandIn.Frame(1);
        Assert.True(p.state[11].activeSelf);
        StandIn.Frame(14);
        Assert.True(p.weapon.activeSelf);
        StandIn.Frame(18);
        StandIn.Press(KeyCode.J);
        StandIn.Frame(1);
        Assert.True(p.state[12].activeSelf);
        StandIn.Frame(50);
        StandIn.Press(KeyCode.L);
        StandIn.Frame(2);
        Assert.Equal(-40, rb.velocity.x);
        StandIn.Frame(300);
        StandIn.Press(KeyCode.I);
        StandIn.Frame(1);
        Assert.True(p.state[14].activeSelf);
        StandIn.Frame(30);
        Assert.Equal(-30, StandIn.Objects("sword_gas(Clone)").Single().GetComponent<Rigidbody2D>().velocity.x);
    }

    [Fact]
    public void 新恐夜症player_is_hurt_dies_loads_its_CG_and_respawns_at_the_bonfire()
    {
        var p = OldPlayer();
        Carry(p);
        new GameObject("FIRE").transform.position = new Vector3(4, 2, 0);
        StandIn.Frame(1);
        // With the older controller the coin and bonfire save 100 gold, and FIRE becomes the
        // respawn point. The 普通 hit after enemy1 kills it within a frame, CG1 loads on frame 401,
        // and R brings back HP 6 at (4, 2).
        StandIn.Touch(p.gameObject, Obj("coin", "Money"));
        Hit(p, tag: "篝火");
        Assert.Equal(100, PlayerPrefs.GetFloat("money"));
        Assert.Equal(1, PlayerPrefs.GetFloat("med"));
        Hit(p, tag: "enemy1");
        Assert.Equal(5, p.HP);
        StandIn.Frame(1);
        Assert.True(p.state[8].activeSelf);
        Hit(p, 3, "普通");
        StandIn.Frame(1);
        Assert.True(p.is_dead);
        Assert.True(p.state[18].activeSelf);
        StandIn.Frame(400); // the 8 s delay starts at the tick after death
        Assert.Equal("level", Active);
        StandIn.Frame(1);
        Assert.Equal("CG1", Active);
        StandIn.Press(KeyCode.R);
        StandIn.Frame(1);
        Assert.Equal("level", Active);
        Assert.False(p.is_dead);
        Assert.Equal(6, p.HP);
        Assert.Equal(new Vector3(4, 2, 0), p.transform.position);
    }

    [Fact]
    public void 新恐夜症player_R_after_a_death_before_any_bonfire_restarts_where_it_began()
    {
        var p = OldPlayer();
        Carry(p);
        p.transform.position = new Vector3(3, 1, 0);
        StandIn.Frame(1);
        // Without a bonfire, the older controller also restarts at its starting position with 1
        // medicine and 10 sticks.
        Hit(p, 4, "普通");
        StandIn.Frame(402);
        Assert.Equal("CG1", Active);
        StandIn.Press(KeyCode.R);
        StandIn.Frame(1);
        Assert.Equal("level", Active);
        Assert.Equal(new Vector3(3, 1, 0), p.transform.position);
        Assert.Equal(1, p.med_number);
        Assert.Equal(10, p.stick_number);
    }

    [Fact]
    public void 新恐夜症HP_fills_the_bar_drains_it_on_a_hit_and_the_white_bar_trails()
    {
        var p = NewPlayer();
        var bar = Make<新恐夜症HP>("hp bar");
        // Two frames fill both bars to 1. After the enemy1 hit (HP 6 to 5), the red bar eases down
        // to 5/6 over about 25 frames. The white bar holds at 1 at first and reaches 5/6 about 20
        // frames after the red one.
        StandIn.Frame(2);
        Assert.Equal(1, bar.HP.fillAmount);
        Assert.Equal(1, bar.whiteBar.fillAmount);
        Hit(p, tag: "enemy1");
        StandIn.Frame(5);
        Assert.InRange(bar.HP.fillAmount, 0.9f, 0.99f);
        Assert.Equal(1, bar.whiteBar.fillAmount);
        StandIn.Frame(20);
        Assert.Equal(5 / 6f, bar.HP.fillAmount);
        Assert.InRange(bar.whiteBar.fillAmount, 0.84f, 0.99f);
        StandIn.Frame(20);
        Assert.Equal(5 / 6f, bar.whiteBar.fillAmount);
    }

    [Fact]
    public void 新恐夜症CD_covers_the_sword_wave_icon_and_uncovers_it_over_340_ticks()
    {
        NewPlayer();
        var cd = Make<新恐夜症CD>("wave cd", c => c.gameObject.AddComponent<Image>());
        var icon = cd.GetComponent<Image>();
        StandIn.Frame(170);
        Assert.Equal(0.5f, icon.fillAmount);
        StandIn.Frame(170);
        Assert.Equal(0, icon.fillAmount);
        StandIn.Press(KeyCode.I);
        StandIn.Frame(1);
        Assert.Equal(0, icon.fillAmount);
        StandIn.Frame(1);
        Assert.Equal(339 / 340f, icon.fillAmount);
    }

    [Fact]
    public void 新恐夜症energy_shows_the_players_energy_out_of_100()
    {
        NewPlayer();
        // The fill is energy over 100. The 30-energy dash leaves 0.7, and one frame of the new
        // game's 0.5 regen gives 70.5, which is 0.705.
        var bar = Make<新恐夜症energy>("energy", c => c.gameObject.AddComponent<Image>()).GetComponent<Image>();
        StandIn.Frame(1);
        Assert.Equal(1, bar.fillAmount);
        StandIn.Press(KeyCode.L);
        StandIn.Frame(1);
        Assert.Equal(0.7f, bar.fillAmount, 5);
        StandIn.Frame(1);
        Assert.Equal(0.705f, bar.fillAmount, 5);
    }

    [Fact]
    public void yellow_cd_covers_the_yellow_icon_until_the_summon_is_ready_again()
    {
        NewPlayer();
        var icon = Make<yellow_cd>("yellow cd", c => c.gameObject.AddComponent<Image>()).GetComponent<Image>();
        // The same countdown over 400 ticks: 0.5 at 200, then 399/400 on the frame after Alpha3
        // summons yellow.
        StandIn.Frame(200);
        Assert.Equal(0.5f, icon.fillAmount);
        StandIn.Frame(200);
        Assert.Equal(0, icon.fillAmount);
        StandIn.Press(KeyCode.Alpha3);
        StandIn.Frame(1);
        Assert.Equal(0, icon.fillAmount);
        StandIn.Frame(1);
        Assert.Equal(399 / 400f, icon.fillAmount);
    }

    [Fact]
    public void purple_cd_covers_the_purple_icon_until_the_summon_is_ready_again()
    {
        NewPlayer();
        var icon = Make<purple_cd>("purple cd", c => c.gameObject.AddComponent<Image>()).GetComponent<Image>();
        // Purple's icon uses 600 ticks: 0.5 at 300, then 599/600 on the frame after Alpha4.
        StandIn.Frame(300);
        Assert.Equal(0.5f, icon.fillAmount);
        StandIn.Frame(300);
        Assert.Equal(0, icon.fillAmount);
        StandIn.Press(KeyCode.Alpha4);
        StandIn.Frame(1);
        Assert.Equal(0, icon.fillAmount);
        StandIn.Frame(1);
        Assert.Equal(599 / 600f, icon.fillAmount);
    }

    [Fact]
    public void 新恐夜showtext_writes_sticks_meds_gold_and_level()
    {
        var p = NewPlayer();
        // objectType 1 to 4 select sticks, medicine, gold and level. The stick needs a Rigidbody2D
        // before Alpha1 throws it, which drops the count to x 9.
        var texts = Enumerable.Range(1, 4).Select(t => Make<新恐夜showtext>("count" + t, s => s.objectType = t).text).ToArray();
        StandIn.Frame(1);
        Assert.Equal(new[] { "x 10", "x 1", " $ = 50", " level: 1" }, texts.Select(t => t.text));
        p.stick.AddComponent<Rigidbody2D>();
        StandIn.Press(KeyCode.Alpha1);
        StandIn.Frame(1);
        Assert.Equal("x 9", texts[0].text);
    }

    [Fact]
    public void 升级show_labels_each_stat_in_the_chosen_language()
    {
        NewPlayer();
        // text_array holds the Chinese, English and Japanese prefixes. Types 1 to 4 append current
        // value/cap and ")" for attack, defence, max energy and regen, with the caps 4, 0.5, 200
        // and 1 from the cap test below; type 5 shows only the prefix.
        var labels = Enumerable.Range(1, 5).Select(t => Make<升级show>("label" + t, l =>
        {
            l.type = t;
            l.text_array = new[] { "攻", "up(", "上" };
        }).text).ToArray();
        StandIn.Frame(1);
        Assert.Equal(new[] { "up(1/4)", "up(1/0.5)", "up(100/200)", "up(0.5/1)", "up(" }, labels.Select(t => t.text));
        // Only the Language pref changes between frames, so the prefix is chosen again on every
        // update.
        PlayerPrefs.SetString("Language", "Chinese");
        StandIn.Frame(1);
        Assert.Equal("攻1/4)", labels[0].text);
        PlayerPrefs.SetString("Language", "Japanese");
        StandIn.Frame(1);
        Assert.Equal("上1/4)", labels[0].text);
        PlayerPrefs.SetString("Language", "English");
        StandIn.Frame(1);
        Assert.Equal("up(1/4)", labels[0].text);
    }

    [Fact]
    public void 新立绘控制_shows_the_portrait_for_the_players_HP_and_death()
    {
        var p = NewPlayer();
        // There are 17 portraits, and Shown lists the active indices: 0 at full HP, 3 after the
        // first crow hits, and 2 together with 15 after the second hits.
        var lihui = Make<新立绘控制>("portrait", l => l.lihui = Objs("lihui", 17)).lihui;
        int[] Shown() => Enumerable.Range(0, 17).Where(i => lihui[i].activeSelf).ToArray();
        StandIn.Frame(1);
        Assert.Equal(new[] { 0 }, Shown());
        Hit(p, 3, "crow");
        StandIn.Frame(1);
        Assert.Equal(new[] { 3 }, Shown());
        Hit(p, 3, "crow");
        StandIn.Frame(1);
        Assert.Equal(new[] { 2, 15 }, Shown());
    }

    [Fact]
    public void 玩家升级_spends_gold_on_meds_and_stats()
    {
        var p = NewPlayer();
        var shop = Make<玩家升级>("shop");
        StandIn.Frame(1);
        // Medicine trades at 50 gold in either direction, and selling with none held changes
        // nothing. With 0 gold, Add_atk leaves attack at 1.
        shop.Buy_med();
        Assert.Equal(1, p.med_number);
        Assert.Equal(50, p.gold);
        shop.Sell_med();
        Assert.Equal(0, p.med_number);
        Assert.Equal(100, p.gold);
        shop.Sell_med();
        Assert.Equal(100, p.gold);
        shop.Buy_med();
        Assert.Equal(1, p.med_number);
        Assert.Equal(0, p.gold);
        shop.Add_atk();
        Assert.Equal(1, p.atk_damage);
        // With 1200 gold, the four upgrades add 0.1 attack, cut damage taken by 0.05, and add 10
        // max energy and 0.05 regen. Together they use all 1200 and take the level from 1 to 5,
        // one level per upgrade.
        p.gold = 1200;
        shop.Add_atk();
        shop.add_defence();
        shop.add_max_energy();
        shop.add_energy_regen();
        Assert.Equal(1.1f, p.atk_damage, 4);
        Assert.Equal(0.95f, p.receive_damage, 4);
        Assert.Equal(110, p.max_energy);
        Assert.Equal(0.55f, p.energy_regen, 4);
        Assert.Equal(0, p.gold);
        Assert.Equal(5, p.level);
    }

    [Fact]
    public void 玩家升级_raises_no_stat_past_its_cap()
    {
        var p = NewPlayer();
        var shop = Make<玩家升级>("shop");
        StandIn.Frame(1);
        // Every stat already sits at its cap, so each upgrade is refused, gold stays at 3000 and
        // the level stays at 1.
        p.gold = 3000;
        p.atk_damage = 4;
        p.receive_damage = 0.5f;
        p.max_energy = 200;
        p.energy_regen = 1;
        shop.Add_atk();
        shop.add_defence();
        shop.add_max_energy();
        shop.add_energy_regen();
        Assert.Equal(3000, p.gold);
        Assert.Equal(1, p.level);
        Assert.Equal(new[] { 4, 0.5f, 200, 1 }, new[] { p.atk_damage, p.receive_damage, p.max_energy, p.energy_regen });
    }

    [Fact]
    public void yellow_ctrl_fires_eight_bullets_the_way_it_faces_and_is_gone_at_tick_210()
    {
        // Builds an ally facing right or left, with its own bullet prefab and pose1, its shooting
        // point, at (2, 1).
        yellow_ctrl Ally(string shot, float facing) => Make<yellow_ctrl>("yellow", y =>
        {
            y.gameObject.AddComponent<Rigidbody2D>();
            y.transform.localScale = new Vector3(facing, 1, 1);
            y.bullet = StandIn.Prefab(shot);
            y.bullet.AddComponent<Rigidbody2D>();
            y.pose1.transform.position = new Vector3(2, 1, 0);
        });
        var right = Ally("right shot", 1);
        var left = Ally("left shot", -1);
        // For 34 frames the ally falls without shooting, reaching -68, which is -2 per frame. The
        // first bullet appears on frame 35 at pose1 and moves at 25 along the facing. By frame 209
        // there are 8 shots and 8 sounds, and on frame 210 both allies are gone.
        StandIn.Frame(34);
        Assert.Empty(StandIn.Objects("right shot(Clone)"));
        Assert.Equal(-68, right.GetComponent<Rigidbody2D>().velocity.y, 3);
        StandIn.Frame(1);
        var shot = StandIn.Objects("right shot(Clone)").Single();
        Assert.Equal(new Vector3(2, 1, 0), shot.transform.position);
        Assert.Equal(25, shot.GetComponent<Rigidbody2D>().velocity.x, 3);
        Assert.Equal(-25, StandIn.Objects("left shot(Clone)").Single().GetComponent<Rigidbody2D>().velocity.x, 3);
        StandIn.Frame(174);
        Assert.Equal(8, StandIn.Objects("right shot(Clone)").Count());
        Assert.Equal(8, StandIn.Played(right.ad).Count);
        Assert.True(right != null);
        StandIn.Frame(1);
        Assert.True(right == null);
        Assert.True(left == null);
    }

    [Fact]
    public void purple_ctrl_blinks_to_its_four_poses_striking_at_each_and_leaves_at_tick_340()
    {
        // The poses sit at x = 1 to 4. The ally stays at the origin until frame 20, then blinks to
        // a new pose every 40 frames (20, 60, 100, 140). At each pose the weapon turns on 5 frames
        // after arrival for 2 frames and one sound plays; the ally keeps falling and is destroyed
        // on frame 340.
        var ally = Make<purple_ctrl>("purple", a =>
        {
            a.gameObject.AddComponent<Rigidbody2D>();
            a.pose1.transform.position = new Vector3(1, 0, 0);
            a.pose2.transform.position = new Vector3(2, 0, 0);
            a.pose3.transform.position = new Vector3(3, 0, 0);
            a.pose4.transform.position = new Vector3(4, 0, 0);
        });
        StandIn.Frame(19);
        Assert.Equal(Vector3.zero, ally.transform.position);
        Assert.False(ally.weapon.activeSelf);
        StandIn.Frame(1);
        Assert.Equal(new Vector3(1, 0, 0), ally.transform.position);
        StandIn.Frame(5);
        Assert.True(ally.weapon.activeSelf);
        StandIn.Frame(2);
        Assert.False(ally.weapon.activeSelf);
        StandIn.Frame(33);
        Assert.Equal(new Vector3(2, 0, 0), ally.transform.position);
        StandIn.Frame(40);
        Assert.Equal(new Vector3(3, 0, 0), ally.transform.position);
        StandIn.Frame(40);
        Assert.Equal(new Vector3(4, 0, 0), ally.transform.position);
        Assert.Equal(4, StandIn.Played(ally.ad).Count);
        Assert.True(ally.GetComponent<Rigidbody2D>().velocity.y < 0);
        StandIn.Frame(199);
        Assert.True(ally != null);
        StandIn.Frame(1);
        Assert.True(ally == null);
    }

    [Fact]
    public void 玩家强制位移_moves_the_persistent_player_to_the_base2_spawn()
    {
        var p = NewPlayer();
        Carry(p);
        p.transform.position = new Vector3(50, 5, 0);
        StandIn.Frame(1);
        // The carried player keeps (50, 5) through the base2 load. The spawn component then moves
        // it to (-123.7, 32.2) on its first frame.
        SceneManager.LoadScene("base2");
        StandIn.Frame(1);
        Assert.Equal(new Vector3(50, 5, 0), p.transform.position);
        Make<玩家强制位移>("spawn");
        StandIn.Frame(1);
        Assert.Equal(new Vector3(-123.7f, 32.2f, 0), p.transform.position);
    }

    [Fact]
    public void show_orange_hides_its_object_until_the_orange_boss_is_beaten()
    {
        // An object made before orange_boss is set is hidden on its first frame; one made
        // afterwards stays shown.
        var before = Make<show_orange>("orange door");
        StandIn.Frame(1);
        Assert.False(before.gameObject.activeSelf);
        PlayerPrefs.SetInt("orange_boss", 1);
        var after = Make<show_orange>("orange door");
        StandIn.Frame(1);
        Assert.True(after.gameObject.activeSelf);
    }

    [Fact]
    public void show_final_hides_its_object_until_the_final_boss_is_beaten()
    {
        // The same check, against the final_boss pref.
        var before = Make<show_final>("final door");
        StandIn.Frame(1);
        Assert.False(before.gameObject.activeSelf);
        PlayerPrefs.SetInt("final_boss", 1);
        var after = Make<show_final>("final door");
        StandIn.Frame(1);
        Assert.True(after.gameObject.activeSelf);
    }

    [Fact]
    public void rotation_follow_turns_toward_the_player_and_faces_it()
    {
        // A plain object named 新玩家 is all rotation_follow needs to track. With the target at (10,
        // 10), the eye turns to 3.5 degrees after one frame and to 35 after 200 more, with its x
        // scale at -1. Once the target moves to (-10, 0), it reaches 170 and its scale goes back
        // to 1.
        var player = new GameObject("新玩家");
        player.transform.position = new Vector3(10, 10, 0);
        var eye = Make<rotation_follow>("eye");
        StandIn.Frame(1);
        Assert.Equal(3.5f, eye.transform.eulerAngles.z, 2);
        Assert.Equal(-1, eye.transform.localScale.x);
        StandIn.Frame(200);
        Assert.Equal(35, eye.transform.eulerAngles.z, 2);
        player.transform.position = new Vector3(-10, 0, 0);
        StandIn.Frame(300);
        Assert.Equal(170, eye.transform.eulerAngles.z, 2);
        Assert.Equal(1, eye.transform.localScale.x);
    }
}
