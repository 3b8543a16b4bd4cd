/*
 * Drives a set of small game behaviours through StandIn and checks what each one does. Each test
 * builds objects with Zone, Make or Obj, drives contacts with Touch and Part and keys with Press
 * and Release, and advances time with Frame. It then asserts on active flags, velocities, animator
 * states, played clips, or whether an object still exists. Three helpers run one script against
 * several behaviours: Senses for flags that follow contact with one tag, DestroyedBy for objects
 * removed by one tag, and Board for sign-and-panel boards toggled with E. The tick counts imply 50
 * ticks a second.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class E1Tests : Scene
{
    /// <summary>
    /// Adds a trigger BoxCollider2D before the optional setup runs, so setup can already see it.
    /// Objects called solid come from plain Make and get no collider here, which is how a test
    /// compares the trigger path with the collision path.
    /// </summary>
    static T Zone<T>(Action<T> setup = null) where T : Component =>
        Make<T>(typeof(T).Name, t => { t.gameObject.AddComponent<BoxCollider2D>().isTrigger = true; setup?.Invoke(t); });

    /// <summary>
    /// Both the trigger zone and the solid object must agree at every step. The flag must ignore
    /// the other tag on enter and exit, turn on when touched by tag, and turn off only when that
    /// same object leaves.
    /// </summary>
    static void Senses<T>(string tag, Func<T, bool> on) where T : Component
    {
        var zone = Zone<T>();
        var solid = Make<T>("solid");
        var it = Obj("it", tag);
        // other is tagged Player unless tag is Player, in which case it is tagged monster, so the
        // ignored object never shares the sensed tag.
        var other = Obj("other", tag == "Player" ? "monster" : "Player");
        foreach (var s in new[] { zone, solid }) StandIn.Touch(s.gameObject, other);
        Assert.False(on(zone) || on(solid));
        foreach (var s in new[] { zone, solid }) StandIn.Touch(s.gameObject, it);
        // Three ticks pass to show that updates alone do not clear the flag; only a Part does.
        StandIn.Frame(3);
        Assert.True(on(zone) && on(solid));
        foreach (var s in new[] { zone, solid }) StandIn.Part(s.gameObject, other);
        Assert.True(on(zone) && on(solid));
        foreach (var s in new[] { zone, solid }) StandIn.Part(s.gameObject, it);
        Assert.False(on(zone) || on(solid));
    }

    /// <summary>
    /// Each Touch is followed by a tick before the null check, because Unity's overloaded == null
    /// only turns true once Destroy has taken effect. Obj(spared, spared) uses the tag as the name
    /// too.
    /// </summary>
    static void DestroyedBy<T>(string tag, string spared) where T : Component
    {
        var solid = Make<T>("solid");
        var zone = Zone<T>();
        foreach (var s in new[] { solid, zone }) StandIn.Touch(s.gameObject, Obj(spared, spared));
        StandIn.Frame(1);
        Assert.False(solid == null || zone == null);
        foreach (var s in new[] { solid, zone }) StandIn.Touch(s.gameObject, Obj(tag, tag));
        StandIn.Frame(1);
        Assert.True(solid == null && zone == null);
    }

    /// <summary>
    /// Shared script for the panel boards. The sign follows the Player at once on Touch and Part.
    /// The panel changes only on a tick after E and flips on each press.
    /// </summary>
    static void Board(GameObject zone, GameObject sign, GameObject pannel)
    {
        var player = Obj("player", "Player");
        StandIn.Frame(1);
        Assert.False(sign.activeSelf || pannel.activeSelf);
        // A monster inside with E pressed must show neither the sign nor the panel.
        StandIn.Touch(zone, Obj("monster", "monster"));
        StandIn.Press(KeyCode.E);
        StandIn.Frame(1);
        Assert.False(sign.activeSelf || pannel.activeSelf);
        StandIn.Touch(zone, player);
        Assert.True(sign.activeSelf);
        StandIn.Press(KeyCode.E);
        StandIn.Frame(1);
        Assert.True(pannel.activeSelf);
        StandIn.Press(KeyCode.E);
        StandIn.Frame(1);
        Assert.False(pannel.activeSelf);
        StandIn.Press(KeyCode.E);
        StandIn.Frame(1);
        Assert.True(pannel.activeSelf);
        // Part hides the sign immediately, but an open panel closes only on the following tick.
        StandIn.Part(zone, player);
        Assert.False(sign.activeSelf);
        StandIn.Frame(1);
        Assert.False(pannel.activeSelf);
    }

    [Fact]
    public void show_pic_shows_its_picture_on_W_while_the_Player_is_inside()
    {
        var board = Zone<show_pic>();
        var player = Obj("player", "Player");
        var monster = Obj("monster", "monster");
        StandIn.Frame(1);
        Assert.False(board.pic.activeSelf);
        // W is pressed and released while only a monster is inside, so the later Press starts from
        // a released key.
        StandIn.Touch(board.gameObject, monster);
        StandIn.Press(KeyCode.W);
        StandIn.Frame(1);
        StandIn.Release(KeyCode.W);
        Assert.False(board.pic.activeSelf);
        // Entering without W must leave the picture hidden.
        StandIn.Touch(board.gameObject, player);
        StandIn.Frame(1);
        Assert.False(board.pic.activeSelf);
        StandIn.Press(KeyCode.W);
        StandIn.Frame(1);
        Assert.True(board.pic.activeSelf);
        // A monster leaving keeps the picture shown; only the Player leaving hides it, without
        // waiting for a tick.
        StandIn.Part(board.gameObject, monster);
        Assert.True(board.pic.activeSelf);
        StandIn.Part(board.gameObject, player);
        Assert.False(board.pic.activeSelf);
    }

    [Fact]
    public void show_text_shows_its_sign_to_the_Player_and_its_text_on_E()
    {
        var board = Zone<show_text>();
        var player = Obj("player", "Player");
        StandIn.Frame(1);
        Assert.False(board.sign.activeSelf || board.text.activeSelf);
        StandIn.Touch(board.gameObject, Obj("monster", "monster"));
        StandIn.Press(KeyCode.E);
        StandIn.Frame(1);
        StandIn.Release(KeyCode.E);
        Assert.False(board.sign.activeSelf || board.text.activeSelf);
        // The sign appears on Touch itself, before any tick, while the text waits for E.
        StandIn.Touch(board.gameObject, player);
        Assert.True(board.sign.activeSelf);
        StandIn.Frame(1);
        Assert.False(board.text.activeSelf);
        StandIn.Press(KeyCode.E);
        StandIn.Frame(1);
        Assert.True(board.text.activeSelf);
        // Leaving hides both the sign and the text at once.
        StandIn.Part(board.gameObject, player);
        Assert.False(board.sign.activeSelf || board.text.activeSelf);
        // E is released and the Player re-enters, so the last press starts from a released key
        // under a halved Time.timeScale. The text must still appear within two ticks.
        StandIn.Release(KeyCode.E);
        StandIn.Touch(board.gameObject, player);
        Time.timeScale = 0.5f;
        StandIn.Press(KeyCode.E);
        StandIn.Frame(2);
        Assert.True(board.text.activeSelf);
    }

    [Fact]
    public void 画面放大_zooms_the_camera_by_rate_for_70_ticks_after_the_Player_touches_it()
    {
        // The same rate is set on the trigger zone and on the solid copy.
        var zone = Zone<画面放大>(z => z.rate = 0.5f);
        var solid = Make<画面放大>("solid", z => z.rate = 0.5f);
        var player = Obj("player", "Player");
        StandIn.Touch(zone.gameObject, Obj("monster", "monster"));
        // Twenty ticks with only a monster inside leave the lens at its starting size of 5.
        StandIn.Frame(20);
        Assert.Equal(5, zone.ortho.m_Lens.OrthographicSize);
        StandIn.Touch(zone.gameObject, player);
        StandIn.Touch(solid.gameObject, player);
        StandIn.Frame(9);
        Assert.Equal(5, zone.ortho.m_Lens.OrthographicSize);
        // Zooming starts on the tenth tick after the touch and adds rate each tick for 70 ticks: 5
        // + 70 × 0.5 = 40, for both copies.
        StandIn.Frame(70);
        Assert.Equal(40, zone.ortho.m_Lens.OrthographicSize);
        Assert.Equal(40, solid.ortho.m_Lens.OrthographicSize);
        Assert.False(zone == null);
        // The tick after the zoom ends destroys both behaviours.
        StandIn.Frame(1);
        Assert.True(zone == null && solid == null);
        // The camera keeps size 40 afterwards; ortho is still readable from the destroyed
        // component's C# object.
        Assert.Equal(40, zone.ortho.m_Lens.OrthographicSize);
    }

    [Fact]
    public void 打开任务_toggles_the_quest_panel_on_E_while_the_Player_is_inside()
    {
        var quest = Zone<打开任务>();
        Board(quest.gameObject, quest.sign, quest.pannel);
    }

    [Fact]
    public void 打开商店_toggles_the_shop_panel_on_E_while_the_Player_is_inside()
    {
        var shop = Zone<打开商店>();
        Board(shop.gameObject, shop.sign, shop.pannel);
    }

    [Fact]
    public void 攻击破坏_breaks_when_a_player_weapon_hits_it()
    {
        var crate = Make<攻击破坏>("crate");
        // A Player contact made with the same extra true argument as the sword leaves the crate
        // standing; only player_weapon breaks it.
        StandIn.Touch(crate.gameObject, Obj("player", "Player", true));
        StandIn.Frame(1);
        Assert.False(crate == null);
        StandIn.Touch(crate.gameObject, Obj("sword", "player_weapon", true));
        StandIn.Frame(1);
        Assert.True(crate == null);
    }

    [Fact]
    public void 存档动画_opens_on_the_Player_and_plays_the_door_sound_once()
    {
        var save = Zone<存档动画>();
        var player = Obj("player", "Player");
        StandIn.Touch(save.gameObject, Obj("monster", "monster"));
        // After a monster's touch the animator state read by State is still empty.
        Assert.Equal("", State(save.animator));
        StandIn.Touch(save.gameObject, player);
        Assert.Equal("save_anim_open", State(save.animator));
        // Leaving and re-entering must not play door again, so exactly one clip is recorded.
        StandIn.Part(save.gameObject, player);
        StandIn.Touch(save.gameObject, player);
        Assert.Equal(new[] { save.door }, StandIn.Played(save.audio_shit));
    }

    [Fact]
    public void 屏风ctrl_slides_ever_faster_after_20_ticks()
    {
        var screen = Make<屏风ctrl>("screen", s => { s.speed = 0.5f; s.gameObject.AddComponent<Rigidbody2D>().velocity = new Vector2(0, -1); });
        var rb = screen.GetComponent<Rigidbody2D>();
        // x keeps its start value for 20 ticks. From tick 21 it equals 10 + speed × (tick − 20),
        // which gives 10.5 at tick 21 and 10 + 80 × 0.5 = 50 at tick 100; y is never changed.
        StandIn.Frame(20);
        Assert.Equal(new Vector2(0, -1), rb.velocity);
        StandIn.Frame(1);
        Assert.Equal(new Vector2(10.5f, -1), rb.velocity);
        StandIn.Frame(79);
        Assert.Equal(new Vector2(50, -1), rb.velocity);
    }

    [Fact]
    public void bullet_ctrl_is_destroyed_by_a_collision_with_its_tag_only()
    {
        var bullet = Make<bullet_ctrl>("bullet", b => b.destory_on = "ground");
        // Neither a monster nor a ground object built with the extra true argument removes the
        // bullet. Only the plain ground object does, matching destory_on.
        StandIn.Touch(bullet.gameObject, Obj("monster", "monster"));
        StandIn.Touch(bullet.gameObject, Obj("ground", "ground", true));
        StandIn.Frame(1);
        Assert.False(bullet == null);
        StandIn.Touch(bullet.gameObject, Obj("ground", "ground"));
        StandIn.Frame(1);
        Assert.True(bullet == null);
    }

    [Fact]
    public void play_music_plays_once_10_ticks_after_the_Player_enters_or_collides()
    {
        var zone = Zone<play_music>();
        var solid = Make<play_music>("solid");
        var player = Obj("player", "Player");
        StandIn.Touch(zone.gameObject, Obj("monster", "monster"));
        StandIn.Frame(20);
        Assert.Empty(StandIn.Played(zone.source));
        StandIn.Touch(zone.gameObject, player);
        StandIn.Touch(solid.gameObject, player);
        // The clip starts on the tenth tick after the touch, for the zone and the solid copy
        // alike, and 100 more ticks never replay it.
        StandIn.Frame(9);
        Assert.Empty(StandIn.Played(zone.source));
        StandIn.Frame(1);
        Assert.Equal(new[] { zone.music }, StandIn.Played(zone.source));
        Assert.Equal(new[] { solid.music }, StandIn.Played(solid.source));
        StandIn.Frame(100);
        Assert.Single(StandIn.Played(zone.source));
    }

    [Fact]
    public void pull_up_raises_the_door_for_39_ticks_on_E_while_the_Player_is_inside()
    {
        // The setup gives the door a Rigidbody2D so its velocity can be read.
        var lever = Zone<pull_up>(l => l.door.AddComponent<Rigidbody2D>());
        var door = lever.door.GetComponent<Rigidbody2D>();
        var player = Obj("player", "Player");
        StandIn.Frame(1);
        Assert.False(lever.E.activeSelf);
        // E pressed with nobody inside must neither set is_pull nor move the door.
        StandIn.Press(KeyCode.E);
        StandIn.Frame(2);
        Assert.False(lever.is_pull);
        Assert.Equal(Vector2.zero, door.velocity);
        StandIn.Touch(lever.gameObject, player);
        Assert.True(lever.E.activeSelf);
        // is_pull is set on the tick of the press, and the door moves from the next tick. Ticks 2
        // to 40 after the press give (0, 3), 39 ticks in all, and tick 41 stops it.
        StandIn.Press(KeyCode.E);
        StandIn.Frame(1);
        Assert.True(lever.is_pull);
        StandIn.Frame(1);
        Assert.Equal(new Vector2(0, 3), door.velocity);
        StandIn.Frame(38);
        Assert.Equal(new Vector2(0, 3), door.velocity);
        StandIn.Frame(1);
        Assert.Equal(Vector2.zero, door.velocity);
        StandIn.Part(lever.gameObject, player);
        Assert.False(lever.E.activeSelf);
    }

    [Fact]
    public void pusher_ctrl_keeps_its_x_velocity_at_speed()
    {
        var pusher = Make<pusher_ctrl>("pusher", p => { p.speed = -6; p.gameObject.AddComponent<Rigidbody2D>().velocity = new Vector2(1, 2); });
        var rb = pusher.GetComponent<Rigidbody2D>();
        StandIn.Frame(1);
        Assert.Equal(new Vector2(-6, 2), rb.velocity);
        // Changing the velocity from outside shows that only x is overwritten each tick; y keeps
        // whatever value it had.
        rb.velocity = new Vector2(3, 4);
        StandIn.Frame(1);
        Assert.Equal(new Vector2(-6, 4), rb.velocity);
    }

    [Fact]
    public void trigger_collider_red_is_on_while_the_Player_touches_it()
    {
        Senses<trigger_collider_red>("Player", s => s.triggered);
        // is_collide must follow the Player's Touch and Part immediately, with no tick in between.
        var sensor = Sensor(new GameObject("trigger_collider"));
        var player = Obj("player", "Player");
        StandIn.Touch(sensor.gameObject, player);
        Assert.True(sensor.is_collide);
        StandIn.Part(sensor.gameObject, player);
        Assert.False(sensor.is_collide);
    }

    [Fact]
    public void 击飞_spawns_its_pushers_when_the_Player_touches_it()
    {
        // One setup serves the trigger zone and the solid copy. It gives two prefabs, a 0.5 s 击飞时长
        // and a position that the spawned pushers must copy.
        Action<击飞> pushers = k => { k.pusher1 = StandIn.Prefab("left"); k.pusher2 = StandIn.Prefab("right"); k.击飞时长 = 0.5f; k.transform.position = new Vector3(3, 1, 0); };
        var zone = Zone(pushers);
        // A monster inside spawns nothing.
        StandIn.Touch(zone.gameObject, Obj("monster", "monster"));
        Assert.Empty(StandIn.Objects("left(Clone)"));
        StandIn.Touch(zone.gameObject, Obj("player", "Player"));
        var left = Assert.Single(StandIn.Objects("left(Clone)"));
        Assert.Single(StandIn.Objects("right(Clone)"));
        Assert.Equal(new Vector3(3, 1, 0), left.transform.position);
        // 击飞时长 0.5 s is 25 frames
        StandIn.Frame(24);
        Assert.Single(StandIn.Objects("right(Clone)"));
        StandIn.Frame(1);
        Assert.Empty(StandIn.Objects("left(Clone)").Concat(StandIn.Objects("right(Clone)")));

        // On the solid copy, the Player's contact leaves two clones of each pusher alive after 100
        // ticks, whereas the zone's pushers were gone after 25.
        var solid = Make("solid", pushers);
        StandIn.Touch(solid.gameObject, Obj("player", "Player"));
        StandIn.Frame(100);
        Assert.Equal(2, StandIn.Objects("left(Clone)").Count());
        Assert.Equal(2, StandIn.Objects("right(Clone)").Count());
    }

    [Fact]
    public void 升降机_goes_up_stops_goes_down_stops_and_repeats()
    {
        var lift = Make<升降机>("lift", l => { l.speed = 2; l.gameObject.AddComponent<Rigidbody2D>(); });
        var rb = lift.GetComponent<Rigidbody2D>();
        // Velocity is sampled after ticks 1, 2, 201, 251, 451, 502 and 503, reading still, up at
        // speed, still, down at speed, still, still and up.
        StandIn.Frame(1);
        Assert.Equal(Vector2.zero, rb.velocity);
        StandIn.Frame(1);
        Assert.Equal(new Vector2(0, 2), rb.velocity);
        StandIn.Frame(199);
        Assert.Equal(Vector2.zero, rb.velocity);
        StandIn.Frame(50);
        Assert.Equal(new Vector2(0, -2), rb.velocity);
        StandIn.Frame(200);
        Assert.Equal(Vector2.zero, rb.velocity);
        // tick 501 starts the next cycle, which goes up from its second tick
        StandIn.Frame(51);
        Assert.Equal(Vector2.zero, rb.velocity);
        StandIn.Frame(1);
        Assert.Equal(new Vector2(0, 2), rb.velocity);
    }

    [Fact]
    public void 敌人锁_opens_the_glass_and_wakes_its_triggers_on_E_while_the_Player_is_inside()
    {
        // triggers holds two objects from Objs, and none may turn active until the lock opens.
        var glassLock = Zone<敌人锁>(l => l.triggers = Objs("trigger", 2));
        var player = Obj("player", "Player");
        StandIn.Frame(1);
        Assert.False(glassLock.E.activeSelf || glassLock.triggers.Any(t => t.activeSelf));
        StandIn.Press(KeyCode.E);
        StandIn.Frame(1);
        Assert.DoesNotContain(glassLock.triggers, t => t.activeSelf);
        StandIn.Touch(glassLock.gameObject, player);
        Assert.True(glassLock.E.activeSelf);
        StandIn.Frame(1);
        StandIn.Part(glassLock.gameObject, player);
        Assert.False(glassLock.E.activeSelf);
        // Pressing E after the Player has left does nothing: the triggers stay off and glass stays
        // on.
        StandIn.Press(KeyCode.E);
        StandIn.Frame(1);
        Assert.DoesNotContain(glassLock.triggers, t => t.activeSelf);
        Assert.True(glassLock.glass.activeSelf);
        StandIn.Touch(glassLock.gameObject, player);
        // Only E with the Player inside wakes every trigger, hides glass and the prompt, and
        // removes the lock within that same tick.
        StandIn.Press(KeyCode.E);
        StandIn.Frame(1);
        Assert.True(glassLock.triggers.All(t => t.activeSelf));
        Assert.False(glassLock.glass.activeSelf || glassLock.E.activeSelf);
        Assert.True(glassLock == null);
    }

    [Fact]
    public void 击飞力_moves_10_units_a_tick_in_its_direction()
    {
        var shove = Make<击飞力>("pusher", p => { p.direction = -1; p.transform.position = new Vector3(2, 3, 0); });
        // direction −1 at 10 units a tick over 3 ticks moves x from 2 by −30 to −28, while y and z
        // stay.
        StandIn.Frame(3);
        Assert.Equal(new Vector3(-28, 3, 0), shove.transform.position);
    }

    [Fact]
    public void 地刺ctrl_warns_then_thrusts_up_and_back_every_cycle()
    {
        var spike = Make<地刺ctrl>("spike", s => { s.timer = 10; s.gameObject.AddComponent<Rigidbody2D>(); });
        var rb = spike.GetComponent<Rigidbody2D>();
        // the cycle starts at tick 10: light at 10..53, up from 60, still from 110, down from 130, reset at 180
        StandIn.Frame(9);
        Assert.False(spike.light.activeSelf);
        StandIn.Frame(1);
        Assert.True(spike.light.activeSelf);
        StandIn.Frame(43);
        Assert.True(spike.light.activeSelf);
        StandIn.Frame(1);
        Assert.False(spike.light.activeSelf);
        StandIn.Frame(6);
        Assert.Equal(new Vector2(0, 15), rb.velocity);
        StandIn.Frame(50);
        Assert.Equal(Vector2.zero, rb.velocity);
        StandIn.Frame(20);
        Assert.Equal(new Vector2(0, -15), rb.velocity);
        StandIn.Frame(50);
        Assert.Equal(Vector2.zero, rb.velocity);
        // The reset at tick 180 restarts the cycle, so the light returns at 190, again timer ticks
        // after the start.
        StandIn.Frame(9);
        Assert.False(spike.light.activeSelf);
        StandIn.Frame(1);
        Assert.True(spike.light.activeSelf);
    }

    [Fact]
    public void 炮台爆炸_explodes_after_10_bullet_hits()
    {
        var turret = Make<炮台爆炸>("turret", t => { t.explosion = StandIn.Prefab("explosion"); t.transform.position = new Vector3(4, 2, 0); });
        // A player_weapon hit is not counted. Nine bullets and ten ticks leave the turret
        // standing, and the tenth bullet destroys it and spawns explosion at the turret's
        // position.
        StandIn.Touch(turret.gameObject, Obj("sword", "player_weapon"));
        for (int i = 0; i < 9; i++) StandIn.Touch(turret.gameObject, Obj("bullet", "bullet"));
        StandIn.Frame(10);
        Assert.False(turret == null);
        Assert.Empty(StandIn.Objects("explosion(Clone)"));
        StandIn.Touch(turret.gameObject, Obj("bullet", "bullet"));
        StandIn.Frame(1);
        Assert.True(turret == null);
        var boom = Assert.Single(StandIn.Objects("explosion(Clone)"));
        Assert.Equal(new Vector3(4, 2, 0), boom.transform.position);
    }

    [Fact]
    public void 炮台控制_aims_and_fires_every_50_ticks_while_the_Player_is_in_its_turret_trigger()
    {
        var player = Obj("player", "Player");
        player.transform.position = new Vector3(3, 0, 0);
        // The setup links the player and passes turret to Sensor. It also adds a bullet prefab
        // with a Rigidbody2D, a firepoint at local (0, 1, 0) under the gun, and an AudioSource to
        // record shots.
        var gun = Make<炮台控制>("gun", g =>
        {
            g.player = player;
            Sensor(g.turret);
            g.bullet_pre = StandIn.Prefab("bullet");
            g.bullet_pre.AddComponent<Rigidbody2D>();
            g.firepoint.parent = g.transform;
            g.firepoint.localPosition = new Vector3(0, 1, 0);
            g.gameObject.AddComponent<AudioSource>();
        });
        var audio = gun.GetComponent<AudioSource>();
        // Fifty ticks with the Player outside the turret trigger fire nothing.
        StandIn.Frame(50);
        Assert.Empty(StandIn.Objects("bullet(Clone)"));
        StandIn.Touch(gun.turret, player);
        StandIn.Frame(49);
        Assert.Empty(StandIn.Objects("bullet(Clone)"));
        // With the Player inside, the gun turns its up axis towards the Player at (3, 0, 0) before
        // the first shot.
        Assert.Equal(new Vector3(1, 0, 0), gun.transform.up);
        StandIn.Frame(1);
        var bullet = Assert.Single(StandIn.Objects("bullet(Clone)"));
        // With up along +x, the firepoint's local (0, 1, 0) lies at (1, 0, 0), where the bullet
        // appears; its velocity is 8 along up.
        Assert.Equal(new Vector3(1, 0, 0), bullet.transform.position);
        Assert.Equal(new Vector3(8, 0, 0), (Vector3)bullet.GetComponent<Rigidbody2D>().velocity);
        Assert.Equal(new[] { gun.gun }, StandIn.Played(audio));
        StandIn.Frame(50);
        Assert.Equal(2, StandIn.Objects("bullet(Clone)").Count());
        // After Part no more shots are fired. Each bullet dies 100 ticks after it was fired, first
        // leaving one and then none, and only two gun clips were played.
        StandIn.Part(gun.turret, player);
        // each bullet lives 2 s (100 ticks)
        StandIn.Frame(50);
        Assert.Single(StandIn.Objects("bullet(Clone)"));
        StandIn.Frame(50);
        Assert.Empty(StandIn.Objects("bullet(Clone)"));
        Assert.Equal(2, StandIn.Played(audio).Count);
    }

    [Fact]
    public void 冰箱开门_opens_when_the_Player_enters_and_closes_when_it_leaves()
    {
        var fridge = Zone<冰箱开门>();
        var player = Obj("player", "Player");
        StandIn.Touch(fridge.gameObject, Obj("monster", "monster"));
        // A monster's touch leaves the animator state empty; the Player's Touch and Part switch it
        // at once.
        Assert.Equal("", State(fridge.animator));
        StandIn.Touch(fridge.gameObject, player);
        Assert.Equal("冰箱开门", State(fridge.animator));
        StandIn.Part(fridge.gameObject, player);
        Assert.Equal("冰箱关门", State(fridge.animator));
    }

    [Fact]
    public void 人物换位_swaps_red_for_red2_when_the_Player_enters()
    {
        var swap = Zone<人物换位>();
        StandIn.Frame(1);
        Assert.False(swap.red2.activeSelf);
        // A monster leaves red shown and red2 hidden; the Player's Touch swaps them without a
        // tick.
        StandIn.Touch(swap.gameObject, Obj("monster", "monster"));
        Assert.True(swap.red.activeSelf);
        Assert.False(swap.red2.activeSelf);
        StandIn.Touch(swap.gameObject, Obj("player", "Player"));
        Assert.False(swap.red.activeSelf);
        Assert.True(swap.red2.activeSelf);
    }

    [Fact]
    public void destroy_on_atk_breaks_into_4_flying_pieces_when_a_player_weapon_hits_it()
    {
        var jar = Make<destroy_on_atk>("jar", j =>
        {
            j.content = StandIn.Prefab("piece");
            j.content.AddComponent<Rigidbody2D>();
            j.transform.position = new Vector3(1, 2, 0);
        });
        StandIn.Touch(jar.gameObject, Obj("player", "Player", true));
        StandIn.Frame(1);
        Assert.False(jar == null);
        Assert.Empty(StandIn.Objects("piece(Clone)"));
        StandIn.Touch(jar.gameObject, Obj("sword", "player_weapon", true));
        StandIn.Frame(1);
        Assert.True(jar == null);
        var pieces = StandIn.Objects("piece(Clone)").ToList();
        // Assert.Equal compares the sequences element by element, so the four clones must come
        // back in this order, two moving right and two moving left, all with upward speed 8.
        Assert.Equal(new[] { new Vector2(4, 8), new Vector2(8, 8), new Vector2(-4, 8), new Vector2(-8, 8) },
            pieces.Select(p => p.GetComponent<Rigidbody2D>().velocity));
        Assert.All(pieces, p => Assert.Equal(new Vector3(1, 2, 0), p.transform.position));
    }

    [Fact]
    public void destroy_on_enemy_is_destroyed_by_a_monster()
    {
        // A Player contact spares it; a monster contact removes it.
        DestroyedBy<destroy_on_enemy>("monster", "Player");
    }

    [Fact]
    public void destroy_on_player_is_destroyed_by_the_Player()
    {
        // A monster contact spares it; a Player contact removes it.
        DestroyedBy<destroy_on_player>("Player", "monster");
    }

    [Fact]
    public void hang_detection_is_on_while_it_touches_an_untagged_object()
    {
        // With Untagged as the sensed tag, Senses uses a Player-tagged object as the one to
        // ignore.
        Senses<hang_detection>("Untagged", s => s.triggered);
    }

    [Fact]
    public void xiaoren_ctrl_changes_its_idle_once_the_lever_is_pulled()
    {
        var lever = Zone<pull_up>(l => l.door.AddComponent<Rigidbody2D>());
        // Switch is set to the lever's own object.
        var man = Make<xiaoren_ctrl>("xiaoren", x => x.Switch = lever.gameObject);
        StandIn.Frame(1);
        Assert.Equal("xiaoren_real_idle", State(man.animator));
        StandIn.Touch(lever.gameObject, Obj("player", "Player"));
        // Entering the lever zone alone keeps xiaoren_real_idle; pressing E there switches the
        // state to xiaoren_idle within two ticks.
        StandIn.Frame(5);
        Assert.Equal("xiaoren_real_idle", State(man.animator));
        StandIn.Press(KeyCode.E);
        StandIn.Frame(2);
        Assert.Equal("xiaoren_idle", State(man.animator));
    }
}
