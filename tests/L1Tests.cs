/*
 * Checks the lab level's player, gun, enemy, pickup, HUD, door and scene-change behaviours. Each
 * test builds its objects with Make and the Gun, Lab and Red helpers, steps frames and input
 * through StandIn, and asserts on health, ammo, velocities, animator states, clones, played clips
 * and the active scene name. Tests that need a known start scene call StandIn.Reset first. Frame
 * counts add up within a test, so each 80-tick safety gap, 45-tick shotgun gap and scene timer
 * depends on every Frame call before it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class L1Tests : Scene
{
    // The ground's contact: it stops a body falling through it, as Unity's solver would.
    static GameObject Body(string name, System.Type part)
    {
        // Makes a prefab under the given name with one added component type, so clones made from
        // it carry that component too. The tests read bullet and shell velocities and 死亡ctrl.death
        // from such clones.
        var g = StandIn.Prefab(name);
        g.AddComponent(part);
        return g;
    }

    /// <summary>
    /// Returns the name of the active scene, which the scene-change tests compare before and after
    /// the tick that loads.
    /// </summary>
    static string Scene() => SceneManager.GetActiveScene().name;

    /// <summary>
    /// Builds a gun whose bullet and shell prefabs carry Rigidbody2D, so the launch velocities of
    /// their clones can be read. It also gets an AudioSource for the gun and reload clips.
    /// </summary>
    static shooting Gun() => Make<shooting>("gun", s =>
    {
        s.bullet_pre = Body("bullet", typeof(Rigidbody2D));
        s.Shell = Body("shell", typeof(Rigidbody2D));
        s.gameObject.AddComponent<AudioSource>();
    });

    /// <summary>
    /// Builds the player: both death prefabs carry 死亡ctrl and charge_from is parented to the
    /// player. When a gun is passed, it becomes the gun arm whose ammo the pickup, door and save
    /// tests read.
    /// </summary>
    static 玩家控制 Lab(shooting gun = null, string name = "小人idle lower") => Make<玩家控制>(name, p =>
    {
        p.rb = p.gameObject.AddComponent<Rigidbody2D>();
        p.gameObject.AddComponent<AudioSource>();
        p.death = Body("death", typeof(死亡ctrl));
        p.death2 = Body("death2", typeof(死亡ctrl));
        p.charge_from.transform.parent = p.transform;
        if (gun != null) p.gun_arm = gun.gameObject;
    }, "Player");

    /// <summary>
    /// Red gets two bullet prefabs, one per facing, and a shell with a body so its ejection
    /// velocity can be read.
    /// </summary>
    static red_ctrl Red() => Make<red_ctrl>("red", r =>
    {
        r.gameObject.AddComponent<Rigidbody2D>();
        r.gameObject.AddComponent<AudioSource>();
        r.bullet = StandIn.Prefab("bullet");
        r.bullet2 = StandIn.Prefab("bullet2");
        r.shell = Body("shell", typeof(Rigidbody2D));
    });

    /// <summary>
    /// Returns a trigger object with the given tag, used for the hazards and weapons that hurt on
    /// contact.
    /// </summary>
    static GameObject Hitbox(string tag) => Obj("hitbox", tag, trigger: true);

    [Fact]
    public void 玩家控制_walks_jumps_faces_the_mouse_and_dashes_in_the_knife_stance()
    {
        StandIn.Reset("room");
        var p = Lab();
        p.hp = 2;
        p.unlock = true;
        p.cam.transform.position = new Vector3(-45, 0.8f);
        // The Floor part on the ground stops the jump's fall, so the player has landed before the
        // idle check.
        StandIn.Touch(p.gameObject, Obj("ground", parts: typeof(Floor)));
        // After two ticks the values set above are replaced: hp is back to 5, unlock is false, the
        // player sits at (-45, 0.8) and faces left with scale x -1.
        StandIn.Frame(2);
        Assert.Equal(5, p.hp);
        Assert.False(p.unlock);
        Assert.Equal(new Vector3(-45, 0.8f), p.transform.position);
        Assert.False(p.upperbody2.activeSelf);
        Assert.False(p.knife_light.activeSelf);
        Assert.Equal(-1, p.transform.localScale.x);
        Assert.Equal("idle_anim", State(p.animator));

        // With the pointer at the right edge while moving right, speed is 4.8, facing is right and
        // walk plays. With the pointer at the left edge the same walk plays backward, so facing
        // follows the pointer.
        StandIn.Pointer(new Vector3(1920, 540));
        StandIn.Axis("Horizontal", 1);
        StandIn.Frame(2);
        Assert.Equal(4.8, p.rb.velocity.x, 3);
        Assert.Equal(1, p.transform.localScale.x);
        Assert.Equal("walk_anim", State(p.animator));
        StandIn.Pointer(new Vector3(0, 540));
        StandIn.Frame(2);
        Assert.Equal("walk_back_anim", State(p.animator));

        StandIn.Pointer(new Vector3(1920, 540));
        StandIn.Axis("Horizontal", 0);
        // Space sets the vertical speed to 16. W on the next tick does not jump again and leaves
        // the decayed 15.4, and after 30 ticks the player has landed and idles.
        StandIn.Press(KeyCode.Space);
        StandIn.Frame(1);
        Assert.Equal(16, p.rb.velocity.y, 3);
        Assert.Equal("jump_anim", State(p.animator));
        StandIn.Press(KeyCode.W);
        StandIn.Frame(1);
        Assert.Equal(15.4, p.rb.velocity.y, 3);
        StandIn.Frame(30);
        Assert.Equal(0, p.rb.velocity.y);
        Assert.Equal("idle_anim", State(p.animator));

        // Holding the right button draws the knife: the stance state and upper body 2 replace
        // upper body 1.
        StandIn.Mouse(1, true);
        StandIn.Frame(1);
        Assert.Equal("拔刀_anim", State(p.animator));
        Assert.True(p.upperbody2.activeSelf);
        Assert.False(p.upperbody1.activeSelf);
        // A left click in the stance dashes at 100. knife_light comes on the next tick and goes
        // out, with the speed back to 0, five ticks later.
        StandIn.Mouse(0, true);
        StandIn.Frame(1);
        Assert.Equal(100, p.rb.velocity.x, 3);
        StandIn.Frame(1);
        Assert.True(p.knife_light.activeSelf);
        StandIn.Frame(5);
        Assert.False(p.knife_light.activeSelf);
        Assert.Equal(0, p.rb.velocity.x);
        // A fresh click right after does nothing and plays no second cut clip. 123 ticks later a
        // click dashes again, so the cooldown ends within that span.
        StandIn.Mouse(0, false);
        StandIn.Mouse(0, true);
        StandIn.Frame(1);
        Assert.Equal(0, p.rb.velocity.x);
        Assert.Equal(new[] { p.cut }, StandIn.Played(p.GetComponent<AudioSource>()));
        StandIn.Frame(123);
        StandIn.Mouse(0, false);
        StandIn.Mouse(0, true);
        StandIn.Frame(1);
        Assert.Equal(2, StandIn.Played(p.GetComponent<AudioSource>()).Count);
        // Releasing the right button brings upper body 1 back.
        StandIn.Mouse(1, false);
        StandIn.Frame(1);
        Assert.True(p.upperbody1.activeSelf);
        Assert.False(p.upperbody2.activeSelf);
    }

    [Fact]
    public void 玩家控制_picks_up_ammo_and_health_and_is_hurt_with_80_ticks_of_safety()
    {
        StandIn.Reset("room");
        var gun = Gun();
        var p = Lab(gun);
        var pack = Obj("pack", "血包");
        var spider = Hitbox("蜘蛛怪物");
        StandIn.Frame(1);
        // One clip adds 14 to the pistol reserve (100 to 114) and 2 to the shotgun reserve (32 to
        // 34).
        StandIn.Touch(p.gameObject, Obj("clip", "弹夹"));
        Assert.Equal(114, gun.total_ammo);
        Assert.Equal(34, gun.total_ammo2);
        // A health pack at full hp leaves it at 5.
        StandIn.Touch(p.gameObject, pack);
        Assert.Equal(5, p.hp);
        // The monster1weapon hit takes 1 hp and sets the death cause. The spider touching in the
        // same tick is ignored, so hp is 4 and the cause stays 枪.
        StandIn.Touch(p.gameObject, Hitbox("monster1weapon"));
        StandIn.Touch(p.gameObject, spider);
        Assert.Equal(4, p.hp);
        Assert.Equal("枪", p.死法);
        Assert.Single(StandIn.Objects("blood(Clone)"));
        Assert.Equal(new[] { p.pick_up, p.pick_up, p.moan }, StandIn.Played(p.GetComponent<AudioSource>()));
        // Leaving the pack and touching it again heals back to 5.
        StandIn.Part(p.gameObject, pack);
        StandIn.Touch(p.gameObject, pack);
        Assert.Equal(5, p.hp);

        // Part, then Touch, so that each bite is a fresh contact.
        void Bite()
        {
            StandIn.Part(p.gameObject, spider);
            StandIn.Touch(p.gameObject, spider);
        }
        // The hurt tick opens an 80-tick safety window: a bite 79 ticks later does nothing, and
        // one at 80 lands. Spider bites take 1.5 each, giving 5, 3.5, 2, 0.5, -1.
        StandIn.Frame(79);
        Bite();
        Assert.Equal(5, p.hp);
        StandIn.Frame(1);
        Bite();
        Assert.Equal(3.5, p.hp);
        StandIn.Frame(80);
        Bite();
        StandIn.Frame(80);
        Bite();
        StandIn.Frame(80);
        Bite();
        Assert.Equal(-1, p.hp);
        Assert.Equal("蜘蛛怪物", p.死法);
        // On the tick after death the player is deactivated. For the spider cause, death2 is
        // spawned rather than death, and it carries the cause in 死亡ctrl.death.
        StandIn.Frame(1);
        Assert.False(p.gameObject.activeSelf);
        Assert.Empty(StandIn.Objects("death(Clone)"));
        Assert.Equal("蜘蛛怪物", StandIn.Objects("death2(Clone)").Single().GetComponent<死亡ctrl>().death);
    }

    [Fact]
    public void 死亡ctrl_loads_the_CG_of_how_the_player_died()
    {
        StandIn.Reset("lab2");
        var p = Lab();
        var weapon = Hitbox("monster1weapon");
        StandIn.Frame(1);
        // In lab2 the player starts at (-5, 0.5).
        Assert.Equal(new Vector3(-5, 0.5f), p.transform.position);
        // Five monster1weapon hits, each after an 80-tick safety window, take hp from 5 down to 0.
        for (int i = 0; i < 5; i++)
        {
            Assert.Equal(5 - i, p.hp);
            StandIn.Part(p.gameObject, weapon);
            StandIn.Touch(p.gameObject, weapon);
            StandIn.Frame(80);
        }
        // A 枪 death spawns the death prefab. Two 80-tick waits after the fatal hit leave lab2 in
        // place, and the next tick loads 枪CG, the cause followed by CG.
        Assert.False(p.gameObject.activeSelf);
        Assert.Equal("枪", StandIn.Objects("death(Clone)").Single().GetComponent<死亡ctrl>().death);
        StandIn.Frame(80);
        Assert.Equal("lab2", Scene());
        StandIn.Frame(1);
        Assert.Equal("枪CG", Scene());
    }

    [Fact]
    public void shooting_fires_the_pistol_every_4_ticks_the_shotgun_every_45_and_reloads_from_the_reserve()
    {
        StandIn.Reset("room");
        var gun = Gun();
        // These values are replaced before the first shot: the magazine counts down from 28 (28 -
        // 2 shots = 26) and the reserve reads 100.
        gun.ammo = 3;
        gun.total_ammo = 50;
        StandIn.Mouse(0, true);
        StandIn.Frame(5); // shots on ticks 1 and 5
        Assert.Equal(26, gun.ammo);
        Assert.Equal(100, gun.total_ammo);
        Assert.True(gun.gun1.activeSelf);
        Assert.False(gun.gun2.activeSelf);
        Assert.Equal(2, StandIn.Objects("bullet(Clone)").Count());
        // The first bullet leaves at (0, 30) and its shell at (-2.5, 3).
        Assert.Equal(new Vector2(0, 30), StandIn.Objects("bullet(Clone)").First().GetComponent<Rigidbody2D>().velocity);
        Assert.Equal(new Vector2(-2.5f, 3), StandIn.Objects("shell(Clone)").First().GetComponent<Rigidbody2D>().velocity);

        // R reloads over 61 ticks. Nothing changes through tick 60, then 2 rounds move from
        // reserve to magazine (26 + 2 = 28, 100 - 2 = 98), and the reload clip follows the two
        // shot clips.
        StandIn.Press(KeyCode.R);
        StandIn.Frame(60);
        Assert.Equal(26, gun.ammo);
        StandIn.Frame(1);
        Assert.Equal(28, gun.ammo);
        Assert.Equal(98, gun.total_ammo);
        Assert.Equal(new[] { gun.gun, gun.gun, gun.reload }, StandIn.Played(gun.GetComponent<AudioSource>()));

        StandIn.Mouse(0, false);
        // Alpha2 has switched to gun2 two ticks later.
        StandIn.Press(KeyCode.Alpha2);
        StandIn.Frame(2);
        Assert.False(gun.gun1.activeSelf);
        Assert.True(gun.gun2.activeSelf);
        // With fire held, the first shotgun shot comes on the 44th held tick (8 to 7) and the next
        // one 45 ticks later (7 to 6).
        StandIn.Mouse(0, true);
        StandIn.Frame(43);
        Assert.Equal(8, gun.ammo2);
        StandIn.Frame(1);
        Assert.Equal(7, gun.ammo2);
        Assert.Equal(18, StandIn.Objects("bullet(Clone)").Count());
        StandIn.Frame(44);
        Assert.Equal(7, gun.ammo2);
        StandIn.Frame(1);
        Assert.Equal(6, gun.ammo2);

        StandIn.Mouse(0, false);
        // With one round in reserve, a reload adds only that round: 6 + 1 = 7, and the reserve
        // drops to 0.
        gun.total_ammo2 = 1;
        StandIn.Press(KeyCode.R);
        StandIn.Frame(61);
        Assert.Equal(7, gun.ammo2);
        Assert.Equal(0, gun.total_ammo2);
        StandIn.Press(KeyCode.Alpha1);
        StandIn.Frame(2);
        Assert.True(gun.gun1.activeSelf);
        Assert.False(gun.gun2.activeSelf);
    }

    [Fact]
    public void door_dash_script_carries_the_player_and_gun_into_the_next_scene()
    {
        StandIn.Reset("room");
        var gun = Gun();
        var p = Lab(gun);
        var door = Make<door_dash_script>("door", d =>
        {
            d.scene_name = "elevator inside";
            d.player = p.gameObject;
            d.gun = gun.gameObject;
            // The door has a trigger collider, so the player's contact counts as entering a
            // trigger.
            d.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
        });
        StandIn.Frame(1);
        Assert.False(door.sign.activeSelf);
        // State to carry over: position (-30, 0.8), unlock, one hit (hp 4) and two pistol shots
        // (ammo 26).
        p.transform.position = new Vector3(-30, 0.8f);
        p.unlock = true;
        StandIn.Touch(p.gameObject, Hitbox("monster1weapon"));
        StandIn.Mouse(0, true);
        StandIn.Frame(5);
        StandIn.Mouse(0, false);
        // E before reaching the door does nothing.
        StandIn.Press(KeyCode.E);
        StandIn.Frame(1);
        // The sign shows only while the player is inside, and E after leaving does not load.
        StandIn.Touch(door.gameObject, p.gameObject);
        Assert.True(door.sign.activeSelf);
        StandIn.Frame(1);
        StandIn.Part(door.gameObject, p.gameObject);
        Assert.False(door.sign.activeSelf);
        StandIn.Press(KeyCode.E);
        StandIn.Frame(1);
        Assert.Equal("room", Scene());

        // E while inside the door loads elevator inside.
        StandIn.Touch(door.gameObject, p.gameObject);
        StandIn.Frame(1);
        StandIn.Press(KeyCode.E);
        StandIn.Frame(1);
        Assert.Equal("elevator inside", Scene());
        // A fresh player and gun built in the new scene take on the carried hp, position, unlock
        // and ammo. Holding fire for 20 ticks there fires nothing and leaves ammo at 26.
        var gun2 = Gun();
        var p2 = Lab(gun2);
        StandIn.Mouse(0, true);
        StandIn.Frame(20);
        Assert.Equal(4, p2.hp);
        Assert.Equal(new Vector3(-30, 0.8f), p2.transform.position);
        Assert.True(p2.unlock);
        Assert.Equal(26, gun2.ammo);
        Assert.Equal(100, gun2.total_ammo);
        Assert.Empty(StandIn.Objects("bullet(Clone)"));
    }

    [Fact]
    public void 触发动画_plays_its_animation_and_saves_the_player_until_the_next_level_loads()
    {
        StandIn.Reset("room");
        var gun = Gun();
        var p = Lab(gun);
        var lift = Make<触发动画>("lift", t =>
        {
            t.next_state = "lift open";
            t.next_level = "lab1";
            t.player = p.gameObject;
            t.gun = gun.gameObject;
            t.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
        });
        // Alpha2 selects the shotgun, so the saved gun number is 2.
        StandIn.Frame(1);
        StandIn.Press(KeyCode.Alpha2);
        // Touching the lift plays its next_state at once. The save on the 100th tick, with the
        // load of next_level, already includes the hit taken at tick 50.
        StandIn.Touch(lift.gameObject, p.gameObject);
        Assert.Equal("lift open", State(lift.animator));
        StandIn.Frame(50);
        StandIn.Touch(p.gameObject, Hitbox("monster1weapon"));
        StandIn.Frame(49);
        Assert.Equal("room", Scene());
        StandIn.Frame(1);
        Assert.Equal("lab1", Scene());
        // The save holds hp 4 after the hit, position (-45, 0.8), the level the player came from
        // and gun 2.
        var saved = save_system.load_player();
        Assert.Equal(4, saved.HP);
        Assert.Equal(new[] { -45, 0.8f }, saved.position);
        Assert.Equal("room", saved.cur_level);
        Assert.Equal(2, save_system.load_ammo().gun_number);
    }

    [Fact]
    public void ammo_show_shows_the_magazine_and_reserve_of_the_gun_in_hand()
    {
        StandIn.Reset("room");
        var gun = Gun();
        var text = Make<ammo_show>("ammo", a => a.player = gun.gameObject).textbox;
        StandIn.Frame(1);
        // The pistol shows magazine/reserve 28/100 in one color, and Alpha2 switches to the
        // shotgun's 8/32 in another.
        Assert.Equal("ammo: 28/100", text.text);
        Assert.Equal(new Color(0.588f, 0.925f, 1f), text.color);
        StandIn.Press(KeyCode.Alpha2);
        StandIn.Frame(1);
        Assert.Equal("ammo: 8/32", text.text);
        Assert.Equal(new Color(1f, 0.588f, 0.672f), text.color);
    }

    [Fact]
    public void ability_cd_fills_with_the_charge_cooldown()
    {
        StandIn.Reset("room");
        var p = Lab();
        var cd = Make<ability_cd>("cd", c => { c.player = p.gameObject; c.gameObject.AddComponent<Image>(); }).GetComponent<Image>();
        StandIn.Frame(1);
        // Idle reads 0. After a knife-stance dash the fill reads 0.9 at 14 ticks and is back to 0
        // 117 ticks later.
        Assert.Equal(0, cd.fillAmount);
        StandIn.Mouse(1, true);
        StandIn.Frame(1);
        StandIn.Mouse(0, true);
        StandIn.Frame(14);
        Assert.Equal(0.9, cd.fillAmount, 3);
        StandIn.Frame(117);
        Assert.Equal(0, cd.fillAmount);
    }

    [Fact]
    public void HP_show_fills_with_the_players_hp_of_6()
    {
        StandIn.Reset("room");
        var p = Lab(name: "玩家玩家玩家玩家玩家玩家玩家");
        var bar = Make<HP_show>("HP", h => h.gameObject.AddComponent<Image>()).GetComponent<Image>();
        StandIn.Frame(1);
        // The fill is hp/6: 5/6 at start and 4/6 after one hit.
        Assert.Equal(5 / 6.0, bar.fillAmount, 3);
        StandIn.Touch(p.gameObject, Hitbox("monster1weapon"));
        StandIn.Frame(1);
        Assert.Equal(4 / 6.0, bar.fillAmount, 3);
    }

    [Fact]
    public void 立绘控制_shows_the_portrait_of_the_players_hp()
    {
        StandIn.Reset("room");
        var p = Lab();
        var lihui = Objs("lihui", 4);
        Make<立绘控制>("立绘", l => l.lihui = lihui);
        var hook = Hitbox("monster2");
        StandIn.Frame(1);
        // Only the first of the four portraits shows at full hp. Each monster2 hit, 80 ticks
        // apart, moves the single shown portrait one place on, reaching index 3 after three hits.
        Assert.Equal(new[] { true, false, false, false }, lihui.Select(l => l.activeSelf));
        for (int shown = 1; shown < 4; shown++)
        {
            StandIn.Part(p.gameObject, hook);
            StandIn.Touch(p.gameObject, hook);
            StandIn.Frame(80);
            Assert.Equal(Enumerable.Range(0, 4).Select(i => i == shown), lihui.Select(l => l.activeSelf));
        }
    }

    [Fact]
    public void 玩家转动_aims_at_the_mouse_mirrors_with_the_legs_and_tilts_while_reloading()
    {
        var arm = Make<玩家转动>("gun arm", a => a.offset = 10);
        StandIn.Pointer(new Vector3(960, 1080));
        StandIn.Frame(2);
        // With offset 10, the pointer at (960, 1080) gives 100 degrees. Mirroring the legs with
        // scale x -1 gives 360 - 100 = 260.
        Assert.Equal(100, arm.angle, 3);
        Assert.Equal(100, arm.transform.eulerAngles.z, 3);
        arm.lower_half.transform.localScale = new Vector3(-1, 1, 1);
        StandIn.Frame(1);
        Assert.Equal(260, arm.angle, 3);
        // Reloading adds 45 (260 to 305) for 55 ticks, and the tilt is gone on the 56th.
        StandIn.Press(KeyCode.R);
        StandIn.Frame(2);
        Assert.Equal(305, arm.angle, 3);
        StandIn.Frame(53);
        Assert.Equal(305, arm.angle, 3);
        StandIn.Frame(1);
        Assert.Equal(260, arm.angle, 3);
    }

    [Fact]
    public void 电梯按钮解锁_shows_as_many_floor_buttons_as_the_saved_level()
    {
        var unlock = Make<解锁关卡>("unlock", u => u.unlocked_level = 3);
        StandIn.Frame(1);
        // load_unlocked_scene runs after one tick. The elevator then shows the first
        // unlocked_level buttons, 3 of the 6.
        unlock.load_unlocked_scene();
        var buttons = Objs("floor", 6);
        Make<电梯按钮解锁>("elevator", e => e.button = buttons);
        StandIn.Frame(1);
        Assert.Equal(new[] { true, true, true, false, false, false }, buttons.Select(b => b.activeSelf));
    }

    [Fact]
    public void red_ctrl_runs_jumps_off_the_ground_shoots_the_way_it_faces_and_dies_to_a_weapon()
    {
        var red = Red();
        var rb = red.GetComponent<Rigidbody2D>();
        StandIn.Axis("Horizontal", 1);
        StandIn.Frame(1);
        // Run speed is 3.52. K sets 10.5 upward, a second K in the air only leaves the decayed
        // 10.1, and after ground contact K gives 10.5 again.
        Assert.Equal(3.52, rb.velocity.x, 3);
        Assert.Equal("red_run", State(red.animator));
        StandIn.Press(KeyCode.K);
        StandIn.Frame(1);
        Assert.Equal(10.5, rb.velocity.y, 3);
        Assert.Equal("red_jump", State(red.animator));
        StandIn.Press(KeyCode.K);
        StandIn.Frame(1);
        Assert.Equal(10.1, rb.velocity.y, 3);
        StandIn.Touch(red.gameObject, Obj("ground", "ground"));
        StandIn.Press(KeyCode.K);
        StandIn.Frame(1);
        Assert.Equal(10.5, rb.velocity.y, 3);

        // J stops the run. 9 ticks later one bullet has been fired, with the shot clip and a shell
        // thrown back at (-2.5, 3.5).
        StandIn.Press(KeyCode.J);
        StandIn.Frame(9);
        Assert.Equal("red_shoot", State(red.animator));
        Assert.Equal(0, rb.velocity.x);
        Assert.Single(StandIn.Objects("bullet(Clone)"));
        Assert.Equal(new Vector2(-2.5f, 3.5f), StandIn.Objects("shell(Clone)").Single().GetComponent<Rigidbody2D>().velocity);
        Assert.Equal(new[] { red.shot }, StandIn.Played(red.GetComponent<AudioSource>()));
        // Turning is locked while shooting: holding left, the facing stays right for 16 ticks and
        // flips on the 17th.
        StandIn.Axis("Horizontal", -1);
        StandIn.Frame(16);
        Assert.Equal(1, red.transform.localScale.x);
        StandIn.Frame(1);
        Assert.Equal(-1, red.transform.localScale.x);
        // Facing left, the shot uses bullet2, and the shell's x is mirrored to 2.5.
        StandIn.Press(KeyCode.J);
        StandIn.Frame(9);
        Assert.Single(StandIn.Objects("bullet2(Clone)"));
        Assert.Equal(new Vector2(2.5f, 3.5f), StandIn.Objects("shell(Clone)").Last().GetComponent<Rigidbody2D>().velocity);

        // A monster weapon destroys red and leaves a red_death1 clone facing the same way, with
        // scale x -1.
        StandIn.Touch(red.gameObject, Hitbox("monster1weapon"));
        StandIn.Frame(1);
        Assert.True(red == null);
        Assert.Equal(-1, StandIn.Objects("red_death1(Clone)").Single().transform.localScale.x);
    }

    [Fact]
    public void camera_shake_ctrl_shakes_on_the_shot_of_red_ctrl()
    {
        var red = Red();
        var cam = Make<camera_shake_ctrl>("camera", c => c.player = red.gameObject);
        StandIn.Frame(1);
        Assert.Equal("camera_idle", State(cam.animator));
        StandIn.Press(KeyCode.J);
        StandIn.Frame(8); // atk_timer 7: the shot is on the next tick
        Assert.Equal("camera_idle", State(cam.animator));
        StandIn.Frame(1);
        Assert.Equal("camera_shake", State(cam.animator));
        // The shake starts with red's shot on tick 9 and lasts 17 ticks before idle returns.
        StandIn.Frame(16);
        Assert.Equal("camera_shake", State(cam.animator));
        StandIn.Frame(1);
        Assert.Equal("camera_idle", State(cam.animator));
    }

    [Fact]
    public void ammo_box_goes_when_the_player_takes_it()
    {
        var box = Make<ammo_box>("ammo box", tag: "弹夹");
        // Ground contact leaves the box in place; the Player contact removes it.
        StandIn.Touch(box.gameObject, Obj("ground", "ground"));
        StandIn.Frame(1);
        Assert.True(box != null);
        StandIn.Touch(box.gameObject, Obj("player", "Player"));
        StandIn.Frame(1);
        Assert.True(box == null);
    }

    [Fact]
    public void block_break_breaks_into_two_pieces_after_10_bullets_or_one_blow()
    {
        var block = Make<block_break>("block", b => b.block1 = Body("block1", typeof(Rigidbody2D)));
        var bullet = Obj("bullet", "bullet");
        // Nine bullets, each a fresh contact, leave the block whole. The tenth breaks it into
        // block1, launched at (200, 400), and block2.
        for (int i = 0; i < 9; i++)
        {
            StandIn.Touch(block.gameObject, bullet);
            StandIn.Part(block.gameObject, bullet);
        }
        StandIn.Frame(1);
        Assert.True(block != null);
        StandIn.Touch(block.gameObject, bullet);
        StandIn.Frame(1);
        Assert.True(block == null);
        Assert.Equal(new Vector2(200, 400), StandIn.Objects("block1(Clone)").Single().GetComponent<Rigidbody2D>().velocity);
        Assert.Single(StandIn.Objects("block2(Clone)"));

        var crate = Make<block_break>("crate", b => b.block1 = Body("block1", typeof(Rigidbody2D)));
        // A single player_weapon contact breaks a new block at once, here from a non-trigger
        // collider.
        StandIn.Touch(crate.gameObject, Obj("sword", "player_weapon"));
        StandIn.Frame(1);
        Assert.True(crate == null);
    }

    [Fact]
    public void darkness_tp_loads_final_after_450_ticks()
    {
        Make<darkness_tp>("darkness");
        // The scene stays through 449 ticks, and the 450th loads final.
        StandIn.Frame(449);
        Assert.Equal("scene", Scene());
        StandIn.Frame(1);
        Assert.Equal("final", Scene());
    }

    [Fact]
    public void 侦测null进入new_loads_lab9_200_ticks_after_the_boss_is_gone()
    {
        var boss = new GameObject("boss");
        Make<侦测null进入new>("detector", d => d.boss = boss);
        // No load happens within 250 ticks while one boss exists and the other detector has none.
        // 200 ticks after the boss is destroyed are not enough, and the next tick loads lab9.
        Make<侦测null进入new>("no boss", d => d.boss = null);
        StandIn.Frame(250);
        Assert.Equal("scene", Scene());
        Object.Destroy(boss);
        StandIn.Frame(200);
        Assert.Equal("scene", Scene());
        StandIn.Frame(1);
        Assert.Equal("lab9", Scene());
    }
}
