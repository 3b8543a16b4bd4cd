/*
 * Drives dialogue, cutscene and timer components frame by frame and checks what they visibly do:
 * which objects are active, what the text box reads, Time.timeScale, the active scene and which
 * clips were played. Each test builds its component with Make or Talker, advances time with
 * StandIn.Frame, presses keys through Tap, and opens or ends trigger contact with Touch and Part.
 * Tests that read localized lines call Speak before creating the component. The frame counts are
 * the timings being checked; for example, a time of 2 shows the curtain on the 101st frame and not
 * the 100th.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class DTests : Scene
{
    // The language the title menu saved.
    static void Speak(string language)
    {
        // The object is deactivated before the 语言切换 component is added, so Unity does not run that
        // component's Awake; it only carries the language value that save_Language reads.
        var menu = new GameObject("language");
        menu.SetActive(false);
        var choice = menu.AddComponent<语言切换>();
        choice.language = language;
        save_system.save_Language(choice);
    }

    /// <summary>
    /// Each tap holds the key for one frame and releases it for one frame, so n taps take 2n frames
    /// and produce n separate key-down events.
    /// </summary>
    static void Tap(KeyCode key, int times = 1)
    {
        for (int i = 0; i < times; i++)
        {
            StandIn.Press(key);
            StandIn.Frame(1);
            StandIn.Release(key);
            StandIn.Frame(1);
        }
    }

    /// <summary>
    /// The collider is added as a trigger before setup runs, so Touch and Part can fire on the new
    /// object and a setup callback can still change fields afterwards.
    /// </summary>
    static T Talker<T>(string name, System.Action<T> setup = null) where T : Component =>
        Make<T>(name, t => { t.gameObject.AddComponent<BoxCollider2D>().isTrigger = true; setup?.Invoke(t); });

    [Fact]
    public void 对话_shows_the_sign_pauses_on_E_and_reads_the_lines_until_it_is_gone()
    {
        Speak("Chinese");
        var talk = Talker<对话>("npc");
        var player = Obj("新玩家", "Player");
        StandIn.Frame(1);
        Assert.False(talk.sign.activeSelf);
        Assert.False(talk.npc_art.activeSelf);
        Assert.False(talk.canvas.activeSelf);
        StandIn.Touch(talk.gameObject, player);
        Assert.True(talk.sign.activeSelf);
        Tap(KeyCode.E);
        // Pressing E while in contact pauses the game, and the art and canvas appear at the same
        // moment.
        Assert.Equal(0, Time.timeScale);
        Assert.True(talk.npc_art.activeSelf);
        Assert.True(talk.canvas.activeSelf);
        Tap(KeyCode.Mouse0, 2);
        Assert.Equal("你就是来清理的大剑吗。穿着制服，还是个小鬼吗。", talk.textbox.text);
        StandIn.Part(talk.gameObject, player);
        Assert.Equal(1, Time.timeScale);
        Assert.False(talk.canvas.activeSelf);
        Assert.False(talk.sign.activeSelf);
        // Parting also resets the line index to 0, so the next conversation starts again from the
        // first line.
        Assert.Equal(0, talk.index);
        StandIn.Touch(talk.gameObject, player);
        Tap(KeyCode.E);
        // Seven clicks reach index 7 and the game stays paused; the eighth click closes the
        // dialogue, restores the time scale and destroys the component, which Unity's overloaded
        // == null then reports.
        Tap(KeyCode.Mouse0, 7);
        Assert.Equal(7, talk.index);
        Assert.Equal(0, Time.timeScale);
        Tap(KeyCode.Mouse0);
        Assert.Equal(1, Time.timeScale);
        Assert.False(talk.npc_art.activeSelf);
        Assert.False(talk.canvas.activeSelf);
        Assert.True(talk == null);
    }

    [Fact]
    public void 自言自语_pauses_on_contact_and_reads_the_lines_until_it_is_gone()
    {
        Speak("Chinese");
        var talk = Talker<自言自语>("monologue");
        StandIn.Frame(1);
        Assert.False(talk.canvas.activeSelf);
        // No key is needed here, because contact alone opens the canvas and pauses the game one
        // frame later.
        StandIn.Touch(talk.gameObject, Obj("新玩家", "Player"));
        StandIn.Frame(1);
        Assert.Equal(0, Time.timeScale);
        Assert.True(talk.canvas.activeSelf);
        Tap(KeyCode.Mouse0);
        Assert.Equal("我透，居然是胶衣。", talk.textbox.text);
        // One click plus these six, eight clicks in all, keep the game paused until the last one
        // closes and destroys the component.
        Tap(KeyCode.Mouse0, 6);
        Assert.Equal(0, Time.timeScale);
        Tap(KeyCode.Mouse0);
        Assert.Equal(1, Time.timeScale);
        Assert.False(talk.canvas.activeSelf);
        Assert.True(talk == null);
    }

    [Fact]
    public void 看图说话_shows_its_picture_and_reads_the_English_lines_the_scene_gives()
    {
        Speak("English");
        var talk = Talker<看图说话>("picture", t =>
        {
            t.texts_Chinese = new[] { "一", "二", "三" };
            t.texts_English = new[] { "one", "two", "three" };
        });
        var player = Obj("新玩家", "Player");
        StandIn.Frame(1);
        Assert.False(talk.pic.activeSelf);
        // Before any contact the box already shows the first English line, so the saved language
        // is applied when the component starts.
        Assert.Equal("one", talk.textbox.text);
        StandIn.Touch(talk.gameObject, player);
        StandIn.Frame(1);
        Assert.Equal(0, Time.timeScale);
        Assert.True(talk.pic.activeSelf);
        Assert.True(talk.canvas.activeSelf);
        Tap(KeyCode.Mouse0);
        Assert.Equal("two", talk.textbox.text);
        Tap(KeyCode.Mouse0);
        Assert.Equal("three", talk.textbox.text);
        Assert.Equal(0, Time.timeScale);
        Assert.True(talk.canvas.activeSelf);
        Tap(KeyCode.Mouse0);
        Assert.Equal(1, Time.timeScale);
        Assert.False(talk.pic.activeSelf);
        Assert.False(talk.canvas.activeSelf);
        // Five more frames of ongoing contact do not reopen the picture, and the text resets to
        // the first line for the next visit.
        StandIn.Frame(5);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("one", talk.textbox.text);
        // The component is destroyed only after the player leaves, not when the lines end.
        StandIn.Part(talk.gameObject, player);
        StandIn.Frame(1);
        Assert.True(talk == null);
    }

    [Fact]
    public void 最终boss对话_reads_the_lines_and_shows_end_dark_at_the_end()
    {
        Speak("Japanese");
        // end_dark is hidden in setup so the test can watch the component switch it on.
        var talk = Talker<最终boss对话>("last boss", t => t.end_dark.SetActive(false));
        StandIn.Frame(1);
        Assert.False(talk.sign.activeSelf);
        Assert.False(talk.canvas.activeSelf);
        StandIn.Touch(talk.gameObject, Obj("新玩家", "Player"));
        Assert.True(talk.sign.activeSelf);
        Tap(KeyCode.E);
        Assert.Equal(0, Time.timeScale);
        Assert.True(talk.canvas.activeSelf);
        Tap(KeyCode.Mouse0);
        Assert.Equal("（日语）体验虫洞实验终结，实验验证异维空间穿越可能性,达成实验目的。", talk.textbox.text);
        Tap(KeyCode.Mouse0, 5);
        // Six clicks in total leave element 6 showing, while the canvas stays up and end_dark
        // stays hidden; the seventh click closes the canvas and reveals end_dark.
        Assert.Equal(talk.texts_Japanese[6], talk.textbox.text);
        Assert.True(talk.canvas.activeSelf);
        Assert.False(talk.end_dark.activeSelf);
        Tap(KeyCode.Mouse0);
        Assert.Equal(1, Time.timeScale);
        Assert.False(talk.canvas.activeSelf);
        Assert.True(talk.end_dark.activeSelf);
        Assert.True(talk == null);
    }

    /// <summary>
    /// Both characters get a SpriteRenderer so the tests can read the material colour used to
    /// highlight the speaker.
    /// </summary>
    static 文本控制 Box(string next) => Make<文本控制>("dialogue", t =>
    {
        t.jump_lv = next;
        t.chr1.AddComponent<SpriteRenderer>();
        t.chr2.AddComponent<SpriteRenderer>();
    });

    [Fact]
    public void 文本控制_steps_the_lines_with_K_and_J_highlights_the_speaker_and_loads_jump_lv()
    {
        var grey = new Color(0.5f, 0.5f, 0.5f);
        var box = Box("lv2");
        Renderer chr1 = box.chr1.GetComponent<Renderer>(), chr2 = box.chr2.GetComponent<Renderer>();
        StandIn.Frame(1);
        // Before any key the box holds a single space.
        Assert.Equal(" ", box.textbox.text);
        // K moves forward one line; the speaker is drawn white and the other character grey at
        // 0.5.
        Tap(KeyCode.K);
        Assert.Equal("姐姐!", box.textbox.text);
        Assert.Equal(Color.white, chr1.material.color);
        Assert.Equal(grey, chr2.material.color);
        Tap(KeyCode.K);
        Assert.Equal("凌！你没事吧？", box.textbox.text);
        Assert.Equal(grey, chr1.material.color);
        Assert.Equal(Color.white, chr2.material.color);
        // J moves back one line: after two K taps and one J tap the index is 1, and the first
        // speaker's line and highlight return.
        Tap(KeyCode.J);
        Assert.Equal(1, box.index);
        Assert.Equal("姐姐!", box.textbox.text);
        Assert.Equal(Color.white, chr1.material.color);
        // Five more K taps stay in the current scene; the next tap loads jump_lv.
        Tap(KeyCode.K, 5);
        Assert.Equal("scene", SceneManager.GetActiveScene().name);
        Tap(KeyCode.K);
        Assert.Equal("lv2", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void expression_ctrl_plays_the_portrait_animation_of_the_dialogue_line()
    {
        var box = Box("lv2");
        var face = Make<expression_ctrl>("face", e => e.script_ctrl = box.gameObject);
        StandIn.Frame(1);
        // The animator state is recorded before any key and after each of six K taps, so element i
        // of the list belongs to the i-th line.
        var states = new System.Collections.Generic.List<string> { State(face.animator) };
        for (int i = 0; i < 6; i++)
        {
            Tap(KeyCode.K);
            states.Add(State(face.animator));
        }
        Assert.Equal(new[] { "expression_ctrl", "shock", "expression_ctrl", "talk", "expression_ctrl", "expression_ctrl", "talk" }, states);
    }

    [Fact]
    public void 文本控制2_hides_the_second_speaker_until_line_2_and_loads_jump_lv()
    {
        var box = Make<文本控制2>("dialogue", t =>
        {
            t.jump_lv = "boss";
            t.chr1.AddComponent<SpriteRenderer>();
            t.chr2.AddComponent<SpriteRenderer>();
        });
        Renderer chr1 = box.chr1.GetComponent<Renderer>(), chr2 = box.chr2.GetComponent<Renderer>();
        StandIn.Frame(1);
        Assert.Equal("姐姐...", box.textbox.text);
        Assert.False(chr2.enabled);
        Tap(KeyCode.K, 2);
        Assert.Equal("你也是灵珠的守护者吗？", box.textbox.text);
        Assert.True(chr2.enabled);
        Assert.Equal(Color.white, chr2.material.color);
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f), chr1.material.color);
        Tap(KeyCode.K);
        Assert.True(chr2.enabled);
        Assert.Equal(Color.white, chr1.material.color);
        Tap(KeyCode.J, 2);
        Assert.False(chr2.enabled);
        Tap(KeyCode.K, 5);
        Assert.Equal("scene", SceneManager.GetActiveScene().name);
        Tap(KeyCode.K);
        Assert.Equal("boss", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void 侦测null释放boss_shows_the_boss_once_the_npc_is_destroyed()
    {
        var watch = Make<侦测null释放boss>("watch");
        StandIn.Frame(10);
        Assert.False(watch.boss.activeSelf);
        // Destroy takes effect at the end of the frame, so the watcher sees the npc as null and
        // shows the boss only on the frame after.
        Object.Destroy(watch.npc);
        StandIn.Frame(1);
        Assert.False(watch.boss.activeSelf);
        StandIn.Frame(1);
        Assert.True(watch.boss.activeSelf);
    }

    [Fact]
    public void 幕布投放_shows_the_curtain_after_its_time()
    {
        var curtain = Make<幕布投放>("curtain", c => c.time = 2);
        // With time 2, 100 frames are not enough and the 101st shows the curtain, which fits the
        // 50 frames per unit of time in the sound and CG tests.
        StandIn.Frame(100);
        Assert.False(curtain.darkness.activeSelf);
        StandIn.Frame(1);
        Assert.True(curtain.darkness.activeSelf);
    }

    [Fact]
    public void 声音播放_plays_its_clip_once_after_its_time()
    {
        var sound = Make<声音播放>("sound", s => { s.time = 1; s.gameObject.AddComponent<AudioSource>(); });
        var source = sound.GetComponent<AudioSource>();
        // With time 1 the clip plays on frame 51, and 200 further frames add no second play.
        StandIn.Frame(50);
        Assert.Empty(StandIn.Played(source));
        StandIn.Frame(1);
        Assert.Equal(new[] { sound.audios }, StandIn.Played(source));
        StandIn.Frame(200);
        Assert.Single(StandIn.Played(source));
    }

    [Fact]
    public void CG_transition_loads_its_level_after_its_time_or_at_once_on_J()
    {
        Make<CG_transition>("cg", c => { c.time = 3; c.level = "level2"; });
        // With time 3 the level loads on frame 151; the second instance shows that J skips the
        // wait after only five frames.
        StandIn.Frame(150);
        Assert.Equal("scene", SceneManager.GetActiveScene().name);
        StandIn.Frame(1);
        Assert.Equal("level2", SceneManager.GetActiveScene().name);
        Make<CG_transition>("cg", c => { c.time = 3; c.level = "level3"; });
        StandIn.Frame(5);
        Tap(KeyCode.J);
        Assert.Equal("level3", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void 死亡CG控制_shows_the_death_picture_for_310_ticks_then_clears_the_flag()
    {
        var player = NewPlayer();
        var cg = Make<死亡CG控制>("death cg");
        StandIn.Frame(1);
        Assert.False(cg.pic.activeSelf);
        // Setting the flag shows the picture on the next frame; it stays up for 309 frames and
        // hides on the 310th.
        player.death_CG_timer = true;
        StandIn.Frame(1);
        Assert.True(cg.pic.activeSelf);
        StandIn.Frame(308);
        Assert.True(cg.pic.activeSelf);
        StandIn.Frame(1);
        Assert.False(cg.pic.activeSelf);
        Assert.True(player.death_CG_timer);
        // The flag is cleared six frames after the picture hides, and the picture does not come
        // back afterwards.
        StandIn.Frame(6);
        Assert.False(player.death_CG_timer);
        StandIn.Frame(50);
        Assert.False(cg.pic.activeSelf);
    }
}
