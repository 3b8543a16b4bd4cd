/*
 * Drives further behaviours tick by tick through StandIn and checks their timing, spawning,
 * movement and rotation against exact numbers. Small helpers shape the results: On turns lights
 * into a string of 1s and 0s, Clones finds instantiated copies of a prefab, and Z reads a rotation
 * about z. As in the other test class, 50 ticks make a second, so a delay of t seconds appears as
 * 50 × t ticks.
 */
using System.Linq;
using Cinemachine;
using UnityEngine;
using Xunit;

public class E2Tests : Scene
{
    /// <summary>
    /// Gives one character per object in argument order, '1' when the object itself is active, so
    /// "110" means the first two are on.
    /// </summary>
    static string On(params GameObject[] lights) => string.Concat(lights.Select(l => l.activeSelf ? '1' : '0'));

    /// <summary>
    /// Unity names instantiated copies with a "(Clone)" suffix, so this finds the copies of the
    /// prefab called name. ToArray fixes the set at the moment of the call.
    /// </summary>
    static GameObject[] Clones(string name) => StandIn.Objects(name + "(Clone)").ToArray();

    /// <summary>
    /// Euler z is in degrees and Unity reports it between 0 and 360, so a small negative turn reads
    /// as just under 360.
    /// </summary>
    static float Z(Component c) => c.transform.eulerAngles.z;

    [Fact]
    public void 灯光控制_switches_the_lights_on_in_sequence_once_the_player_trips_the_trigger()
    {
        var ctrl = Make<灯光控制>("lights", l => { l.lights = Objs("light", 6); Sensor(l.trigger); });
        var l = ctrl.lights;
        // Nothing lights before the Player named 新玩家 touches the trigger.
        StandIn.Frame(50);
        Assert.Equal("000000", On(l));
        StandIn.Touch(ctrl.trigger, Obj("新玩家", "Player"));
        StandIn.Frame(10);
        Assert.Equal("000000", On(l));
        // Sampled after ticks 11, 21, 29, 34, 43 and 44 from the touch, the lights read one,
        // three, one, three, five and six on. The sequence falls back once before all six are lit.
        StandIn.Frame(1);
        Assert.Equal("100000", On(l));
        StandIn.Frame(10);
        Assert.Equal("111000", On(l));
        StandIn.Frame(8);
        Assert.Equal("100000", On(l));
        StandIn.Frame(5);
        Assert.Equal("111000", On(l));
        StandIn.Frame(9);
        Assert.Equal("111110", On(l));
        StandIn.Frame(1);
        Assert.Equal("111111", On(l));
    }

    [Fact]
    public void spawner_spawns_its_monster_sooner_each_time()
    {
        var s = Make<spawner>("spawner", x => { x.time = 100; x.monster = StandIn.Prefab("bat"); });
        s.transform.position = new Vector3(3, 4, 0);
        // Each gap is the tick count between spawns: time (100) twice, then 20 less each time
        // until it bottoms out at 21.
        int[] gaps = { 100, 100, 80, 60, 40, 21, 21 };
        foreach (int gap in gaps)
        {
            int before = Clones("bat").Length;
            // gap − 1 ticks bring no new monster, and the gap-th tick brings exactly one.
            StandIn.Frame(gap - 1);
            Assert.Equal(before, Clones("bat").Length);
            StandIn.Frame(1);
            Assert.Equal(before + 1, Clones("bat").Length);
        }
        Assert.All(Clones("bat"), b => Assert.Equal(new Vector3(3, 4, 0), b.transform.position));
    }

    [Fact]
    public void AttachGameObjectsToParticles_keeps_one_instance_on_each_live_particle_and_hides_the_rest()
    {
        var attach = Make<AttachGameObjectsToParticles>("sparks", a => a.m_Prefab = StandIn.Prefab("spark"));
        var ps = attach.GetComponent<ParticleSystem>();
        var main = ps.main;
        // World simulation space keeps particles where they were emitted, so moving the system
        // later must not move their instances.
        main.simulationSpace = ParticleSystemSimulationSpace.World;
        attach.transform.position = new Vector3(2, 1, 0);
        StandIn.Frame(1);
        ps.Emit(3);
        StandIn.Frame(1);
        Assert.Equal(3, Clones("spark").Count(s => s.activeSelf));
        // Moving before the second Emit puts those two particles at (6, 1, 0), while the first
        // three stay at (2, 1, 0).
        attach.transform.position = new Vector3(6, 1, 0);
        ps.Emit(2);
        StandIn.Frame(1);
        var sparks = Clones("spark");
        Assert.Equal(5, sparks.Length);
        // Every instance is parented to the system's transform, yet each instance's position
        // follows its own particle.
        Assert.All(sparks, s => Assert.Equal(attach.transform, s.transform.parent));
        Assert.Equal(3, sparks.Count(s => s.transform.position == new Vector3(2, 1, 0)));
        Assert.Equal(2, sparks.Count(s => s.transform.position == new Vector3(6, 1, 0)));
        StandIn.Frame(247); // the first three die 5 s (250 frames) after they were emitted
        Assert.Equal(5, sparks.Count(s => s.activeSelf));
        StandIn.Frame(1);
        // Instances of dead particles are hidden, not destroyed: all five objects remain, and the
        // two still active sit at the newer spot.
        Assert.DoesNotContain(sparks, s => s == null);
        Assert.Equal(2, sparks.Count(s => s.activeSelf));
        Assert.All(sparks.Where(s => s.activeSelf), s => Assert.Equal(new Vector3(6, 1, 0), s.transform.position));
        // A second system left in local space puts its instance at the system's own position.
        var local = Make<AttachGameObjectsToParticles>("embers", a => a.m_Prefab = StandIn.Prefab("ember"));
        local.transform.position = new Vector3(0, 5, 0);
        StandIn.Frame(1);
        local.GetComponent<ParticleSystem>().Emit(1);
        StandIn.Frame(1);
        Assert.Equal(new Vector3(0, 5, 0), Clones("ember").Single().transform.position);
    }

    [Fact]
    public void self_destroy_removes_its_object_after_0_3_seconds()
    {
        var flash = Make<self_destroy>("flash");
        // 0.3 s is 15 ticks; the object still exists after them and is gone after the 16th.
        StandIn.Frame(15);
        Assert.True(flash != null);
        StandIn.Frame(1);
        Assert.True(flash == null);
    }

    [Fact]
    public void 怪物生成_spawns_one_of_its_three_monsters_at_its_place()
    {
        var spots = Enumerable.Range(0, 3).Select(i => Make<怪物生成>("spot", m =>
        {
            m.transform.position = new Vector3(5 * i, 0, 0);
            m.monster1 = StandIn.Prefab("m1");
            m.monster2 = StandIn.Prefab("m2");
            m.monster3 = StandIn.Prefab("m3");
        })).ToArray();
        // After one tick each spot has made one monster at its own x (0, 5 and 10), and m1, m2 and
        // m3 each appear once. name[..2] drops the "(Clone)" suffix.
        StandIn.Frame(1);
        var spawned = new[] { "m1", "m2", "m3" }.SelectMany(Clones).ToArray();
        Assert.Equal(3, spawned.Length);
        Assert.Equal(new[] { 0f, 5f, 10f }, spawned.Select(m => m.transform.position.x).OrderBy(x => x));
        Assert.Equal(new[] { "m1", "m2", "m3" }, spawned.Select(m => m.name[..2]).OrderBy(n => n));
        // No spot spawns again in the next 100 ticks.
        StandIn.Frame(100);
        Assert.Equal(3, new[] { "m1", "m2", "m3" }.SelectMany(Clones).Count());
    }

    [Fact]
    public void 转_turns_500_degrees_a_second_about_z()
    {
        var wheel = Make<转>("wheel");
        // Nine ticks are 0.18 s, and 500 × 0.18 = 90 degrees; the check compares to 3 decimal
        // places.
        StandIn.Frame(9);
        Assert.Equal(90, Z(wheel), 3);
    }

    [Fact]
    public void 黑洞_spins_fades_in_strikes_from_tick_60_to_150_fades_out_and_is_gone_at_200()
    {
        var hole = Make<黑洞>("black hole", h => h.gameObject.AddComponent<SpriteRenderer>());
        var sprite = hole.GetComponent<SpriteRenderer>();
        // After 15 ticks the hole has turned 90 degrees (6 a tick) and its alpha is 0.15 (0.01 a
        // tick). Alpha reaches 0.6 at tick 60, the tick weapon turns on.
        StandIn.Frame(15);
        Assert.Equal(90, Z(hole), 3);
        Assert.Equal(0.15f, sprite.color.a, 4);
        StandIn.Frame(44);
        Assert.False(hole.weapon.activeSelf);
        StandIn.Frame(1);
        Assert.True(hole.weapon.activeSelf);
        Assert.Equal(0.6f, sprite.color.a, 4);
        // weapon stays on through tick 149 and is off at 150, where alpha has come down to 0.5.
        // The object survives tick 199 and is gone at 200.
        StandIn.Frame(89);
        Assert.True(hole.weapon.activeSelf);
        StandIn.Frame(1);
        Assert.False(hole.weapon.activeSelf);
        Assert.Equal(0.5f, sprite.color.a, 4);
        StandIn.Frame(49);
        Assert.True(hole != null);
        StandIn.Frame(1);
        Assert.True(hole == null);
    }

    [Fact]
    public void 喷射_spawns_blood_at_blood_pos_every_tick()
    {
        var jet = Make<喷射>("jet", j => j.blood = StandIn.Prefab("blood"));
        jet.blood_pos.transform.position = new Vector3(2, 3, 0);
        // One blood is spawned each tick: 5 after 5 ticks and 50 after 50, all at blood_pos.
        StandIn.Frame(5);
        Assert.Equal(5, Clones("blood").Length);
        Assert.All(Clones("blood"), b => Assert.Equal(new Vector3(2, 3, 0), b.transform.position));
        StandIn.Frame(45);
        Assert.Equal(50, Clones("blood").Length);
    }

    [Fact]
    public void 爆炸_booms_at_tick_35_strikes_at_40_to_43_and_is_gone_at_500()
    {
        int shocks = 0;
        var bomb = Make<爆炸>("bomb", b =>
        {
            b.boom_mark = StandIn.Prefab("scorch");
            // boom and pic start hidden and shock counts its calls, so the tick that lights them
            // can be seen.
            b.boom.SetActive(false);
            b.pic.SetActive(false);
            b.shock.AddListener(() => shocks++);
        });
        bomb.transform.position = new Vector3(4, -1, 0);
        StandIn.Frame(34);
        Assert.Empty(StandIn.Played(bomb.audio_source));
        Assert.False(bomb.light.activeSelf);
        StandIn.Frame(1);
        Assert.Equal(new[] { bomb.boooooom }, StandIn.Played(bomb.audio_source));
        // Ticks 36 to 39 show nothing lit and no scorch. Tick 40 lights all three, leaves one
        // scorch at the bomb's position and invokes shock once.
        StandIn.Frame(4);
        Assert.Equal("000", On(bomb.light, bomb.boom, bomb.pic));
        Assert.Empty(Clones("scorch"));
        StandIn.Frame(1);
        Assert.Equal("111", On(bomb.light, bomb.boom, bomb.pic));
        Assert.Equal(new Vector3(4, -1, 0), Clones("scorch").Single().transform.position);
        Assert.Equal(1, shocks);
        // They stay lit through tick 42 and go dark at 43. The bomb survives tick 499 and is gone
        // at 500, with shock and the sound each fired once.
        StandIn.Frame(2);
        Assert.Equal("111", On(bomb.light, bomb.boom, bomb.pic));
        StandIn.Frame(1);
        Assert.Equal("000", On(bomb.light, bomb.boom, bomb.pic));
        StandIn.Frame(456);
        Assert.True(bomb != null);
        StandIn.Frame(1);
        Assert.True(bomb == null);
        Assert.Equal(1, shocks);
        Assert.Single(StandIn.Played(bomb.audio_source));
    }

    [Fact]
    public void camera_follow_moves_at_fixed_speed_only_while_the_player_is_outside_its_box()
    {
        var cam = Make<camera_follow>("camera");
        var player = cam.player.transform;
        cam.transform.position = new Vector3(0, 0, -10);
        StandIn.Frame(5);
        Assert.Equal(new Vector3(0, 0, -10), cam.transform.position);
        player.position = new Vector3(20, -20, 0);
        StandIn.Frame(11); // FixedUpdate runs before Update reads the player: one frame late
        // Ten moving ticks give 0.86 in x and 1 in y, so the camera steps 0.086 and 0.1 a tick
        // whatever the distance.
        Assert.Equal(new Vector3(0.86f, -1, -10), cam.transform.position);
        player.position = new Vector3(-20, 20, 0);
        // The first of these 12 ticks still moves toward the old spot, to (0.946, −1.1). The next
        // 11 steps bring the camera back exactly to the origin.
        StandIn.Frame(12);
        Assert.Equal(new Vector3(0, 0, -10), cam.transform.position);
        // (5, 3) is inside the box: after the one lagging tick the camera stays put for 20 ticks.
        player.position = new Vector3(5, 3, 0);
        StandIn.Frame(1);
        Vector3 still = cam.transform.position;
        StandIn.Frame(20);
        Assert.Equal(still, cam.transform.position);
    }

    [Fact]
    public void cinemachine_shit_follows_the_player_and_the_new_one_when_it_is_replaced()
    {
        var old = new GameObject("新玩家");
        var vcam = Make<cinemachine_shit>("vcam", c => c.gameObject.AddComponent<CinemachineVirtualCamera>())
            .GetComponent<CinemachineVirtualCamera>();
        StandIn.Frame(1);
        // Follow is set to the object named 新玩家 within one tick.
        Assert.Equal(old.transform, vcam.Follow);
        // After that object is destroyed and a new one with the same name appears, Follow moves to
        // the new one within two ticks.
        Object.Destroy(old);
        var next = new GameObject("新玩家");
        StandIn.Frame(2);
        Assert.Equal(next.transform, vcam.Follow);
    }

    [Fact]
    public void eyeball_shit_turns_slowly_to_face_away_from_the_player()
    {
        var player = new GameObject("新玩家");
        player.transform.position = new Vector3(0, 10, 0);
        var eye = Make<eyeball_shit>("eye");
        StandIn.Frame(1);
        // The eye turns 1.8 degrees a tick, from 0 to 358.2 after one tick, and reads 270 at tick
        // 500.
        Assert.Equal(358.2f, Z(eye), 2);
        StandIn.Frame(499);
        Assert.Equal(270, Z(eye), 1);
        // Moving the Player to (10, 0) turns the eye another 1.8 degrees on the next tick.
        player.transform.position = new Vector3(10, 0, 0);
        StandIn.Frame(1);
        Assert.Equal(268.2f, Z(eye), 2);
        // Once the Player is destroyed, the rotation no longer changes.
        Object.Destroy(player);
        StandIn.Frame(1);
        float last = Z(eye);
        StandIn.Frame(20);
        Assert.Equal(last, Z(eye));
    }

    [Fact]
    public void light_flash_lights_up_one_by_one_goes_dark_in_reverse_after_a_random_time_and_loops()
    {
        var flash = Make<light_flash>("flash", f =>
        {
            // All four lights start off, so the first lighting can be seen.
            foreach (var l in new[] { f.light1, f.light2, f.light3, f.light4 }) l.SetActive(false);
        });
        var l = new[] { flash.light1, flash.light2, flash.light3, flash.light4 };
        // The lights come on one by one: the first at tick 3, three by tick 9 and all four by tick
        // 12.
        StandIn.Frame(2);
        Assert.Equal("0000", On(l));
        StandIn.Frame(1);
        Assert.Equal("1000", On(l));
        StandIn.Frame(6);
        Assert.Equal("1110", On(l));
        StandIn.Frame(3);
        Assert.Equal("1111", On(l));
        // tick counts the ticks so far, and the loop is capped at 200. The random hold before the
        // fourth light goes out must end between ticks 20 and 160.
        int tick = 12;
        while (l[3].activeSelf && tick < 200) { StandIn.Frame(1); tick++; }
        Assert.InRange(tick, 20, 160);
        // The lights then go off in reverse, one every 2 ticks, stay dark 4 more ticks, and the
        // first returns on the 5th to begin the next loop.
        Assert.Equal("1110", On(l));
        StandIn.Frame(2);
        Assert.Equal("1100", On(l));
        StandIn.Frame(2);
        Assert.Equal("1000", On(l));
        StandIn.Frame(2);
        Assert.Equal("0000", On(l));
        StandIn.Frame(4);
        Assert.Equal("0000", On(l));
        StandIn.Frame(1);
        Assert.Equal("1000", On(l));
    }

    [Fact]
    public void light_spawn_spawns_its_prefab_at_once_and_every_6_seconds()
    {
        var spawn = Make<light_spawn>("lamp", s => s.prefabToSpawn = StandIn.Prefab("glow"));
        spawn.transform.position = new Vector3(-3, 2, 0);
        // One copy appears on the first tick at the spawner's position, then one more every 300
        // ticks (6 s).
        StandIn.Frame(1);
        Assert.Equal(new Vector3(-3, 2, 0), Clones("glow").Single().transform.position);
        StandIn.Frame(299);
        Assert.Single(Clones("glow"));
        StandIn.Frame(1);
        Assert.Equal(2, Clones("glow").Length);
        StandIn.Frame(300);
        Assert.Equal(3, Clones("glow").Length);
    }

    [Fact]
    public void bg_control_follows_the_camera_by_its_two_effects()
    {
        var bg = Make<bg_control>("bg", b => { b.effect = 0.5f; b.effect2 = 0.25f; b.transform.position = new Vector3(1, 2, 5); });
        StandIn.Frame(1);
        bg.cam.transform.position = new Vector3(10, 8, -10);
        StandIn.Frame(1);
        // (6, 4, 5) is the start (1, 2, 5) plus 0.5 × 10 in x and 0.25 × 8 in y. That matches a
        // camera move of 10 and 8 scaled by effect and effect2, with z kept.
        Assert.Equal(new Vector3(6, 4, 5), bg.transform.position);
    }

    [Fact]
    public void knife_light_destroy_removes_its_object_after_8_ticks()
    {
        var slash = Make<knife_light_destroy>("slash");
        // The slash survives 7 ticks and is gone after the 8th.
        StandIn.Frame(7);
        Assert.True(slash != null);
        StandIn.Frame(1);
        Assert.True(slash == null);
    }

    [Fact]
    public void 背景控制_follows_the_camera_in_x_by_its_effect()
    {
        var bg = Make<背景控制>("bg", b => { b.effect = 0.5f; b.transform.position = new Vector3(1, 2, 5); });
        StandIn.Frame(1);
        bg.cam.transform.position = new Vector3(10, 8, -10);
        StandIn.Frame(1);
        // Only x follows the camera: 1 + 0.5 × 10 = 6, while y stays 2 whatever the camera's y.
        Assert.Equal(new Vector3(6, 2, 5), bg.transform.position);
    }

    [Fact]
    public void destroy_after_x_bursts_into_three_bubbles_at_1_second_and_is_gone_after()
    {
        var bubble = StandIn.Prefab("bubble");
        bubble.AddComponent<Rigidbody2D>();
        var shot = Make<destroy_after_x>("shot", d => d.bubble = bubble);
        shot.transform.position = new Vector3(1, 1, 0);
        // Nothing appears for 50 ticks; tick 51 makes three bubbles at the shot's position.
        StandIn.Frame(50);
        Assert.Empty(Clones("bubble"));
        StandIn.Frame(1);
        var bubbles = Clones("bubble");
        Assert.Equal(3, bubbles.Length);
        Assert.All(bubbles, b => Assert.Equal(new Vector3(1, 1, 0), b.transform.position));
        // s = 15 × √0.5 ≈ 10.61, so all three velocities have speed 15, aimed up-left, up-right
        // and straight up, in this order.
        float s = 15 * (float)System.Math.Sqrt(0.5);
        Assert.Equal(new Vector3[] { new Vector2(-s, s), new Vector2(s, s), new Vector2(0, 15) },
            bubbles.Select(b => (Vector3)b.GetComponent<Rigidbody2D>().velocity));
        Assert.True(shot != null);
        // The shot goes one tick after bursting, and the bubbles outlive it.
        StandIn.Frame(1);
        Assert.True(shot == null);
        Assert.Equal(3, Clones("bubble").Length);
    }

    [Fact]
    public void hair_fall_points_the_hair_down_and_flips_with_lower_half()
    {
        var hair = Make<hair_fall>("hair", h => { h.transform.position = new Vector3(3, 2, 0); h.transform.rotation = Quaternion.Euler(0, 0, 45); });
        // Starting from 45 degrees, z reads 270 after two ticks. A negative x scale on lower_half
        // flips it to 90 on the next tick.
        StandIn.Frame(2);
        Assert.Equal(270, Z(hair), 3);
        hair.lower_half.transform.localScale = new Vector3(-1, 1, 1);
        StandIn.Frame(1);
        Assert.Equal(90, Z(hair), 3);
    }

    [Fact]
    public void gravity_pushes_its_own_body_along_minus_up_each_tick()
    {
        var g = Make<gravity>("body", x => x.gameObject.AddComponent<Rigidbody2D>());
        var rb = g.GetComponent<Rigidbody2D>();
        // rb holds the body's own Rigidbody2D, and velocity gains 1 a tick along −up, so 10 ticks
        // give (0, −10).
        StandIn.Frame(10);
        Assert.Equal(rb, g.rb);
        Assert.Equal(new Vector3(0, -10, 0), (Vector3)rb.velocity);
        // Turned 90 degrees about z, −up is (1, 0), so 5 more ticks add 5 in x and keep y at −10.
        g.transform.rotation = Quaternion.Euler(0, 0, 90);
        StandIn.Frame(5);
        Assert.Equal(new Vector3(5, -10, 0), (Vector3)rb.velocity);
    }
}
