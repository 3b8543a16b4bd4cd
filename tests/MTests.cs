/*
 * Drives the menu, save, scene-switching, key-triggered and UI scripts through the Scene base
 * class's Make and Obj helpers and the StandIn frame, key, touch and pointer controls. Each test
 * then checks the effects on the active scene name, PlayerPrefs, the save_system saves and which
 * GameObjects are active. Several tests first assert that the active scene is still "scene", so
 * that a later scene name shows the input under test caused the load. The small helpers at the top
 * are shared by every test: Key holds a key for one frame and SavePlayer writes a player save.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class MTests : Scene
{
    /// <summary>
    /// Name of the scene currently loaded; "scene" is the value seen before any script has loaded
    /// anything.
    /// </summary>
    static string Active => SceneManager.GetActiveScene().name;
    /// <summary>
    /// Uses activeSelf, which ignores whether the parents are active; with no arguments All returns
    /// true, so Shown() and Hidden() both pass.
    /// </summary>
    static bool Shown(params GameObject[] objects) => objects.All(o => o.activeSelf);
    static bool Hidden(params GameObject[] objects) => objects.All(o => !o.activeSelf);

    /// <summary>
    /// Adds a 2D box collider marked as a trigger to the component's object; the solid door in the
    /// 按E传送 test is built without one.
    /// </summary>
    static void Trigger(Component c) => c.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;

    /// <summary>
    /// Presses, steps exactly one frame and releases, so the key is down during a single frame.
    /// </summary>
    static void Key(KeyCode key)
    {
        StandIn.Press(key);
        StandIn.Frame(1);
        StandIn.Release(key);
    }

    // The lab player's save, as boss_final or a door writes it in the active scene.
    static void SavePlayer(bool unlock)
    {
        // Deactivating the object before AddComponent keeps Unity from calling the new component's
        // Awake, OnEnable and Start, so only the unlock value set here reaches save_player.
        var body = new GameObject("玩家");
        body.SetActive(false);
        var player = body.AddComponent<玩家控制>();
        player.unlock = unlock;
        save_system.save_player(player);
    }

    [Fact]
    public void 语言切换_saves_the_chosen_language_and_reads_it_back()
    {
        // The button field is pointed at the menu's own object; the first frame stores English as
        // the saved language and leaves the four choice buttons hidden.
        var menu = Make<语言切换>("language", m => m.button = m.gameObject);
        GameObject[] choices = { menu.button1, menu.button2, menu.button3, menu.button4 };
        StandIn.Frame(1);
        Assert.Equal("English", save_system.load_Language().language);
        Assert.True(Hidden(choices));
        // Each pass opens the choices, picks one language, then checks both the saved value and
        // the swap back to button0 and button6. Japanese is picked last, and the reload at the end
        // relies on that.
        foreach (var (pick, language) in new (Action, string)[] { (menu.change_CN, "Chinese"), (menu.change_Eng, "English"), (menu.change_JP, "Japanese") })
        {
            menu.show_button();
            Assert.True(Shown(choices) && Hidden(menu.button0, menu.button6));
            pick();
            Assert.Equal(language, save_system.load_Language().language);
            Assert.True(Hidden(choices) && Shown(menu.button0, menu.button6));
        }
        // back closes the choices the same way a pick does, but it leaves the saved Japanese
        // unchanged.
        menu.show_button();
        menu.back();
        Assert.True(Hidden(choices) && Shown(menu.button0, menu.button6));
        // Destroying the menu and building a new one shows that the language is read back from the
        // save, not taken from the old instance.
        Object.Destroy(menu.gameObject);
        StandIn.Frame(1);
        var again = Make<语言切换>("language", m => m.button = m.gameObject);
        StandIn.Frame(1);
        Assert.Equal("Japanese", again.language);
        Assert.Equal("Japanese", save_system.load_Language().language);
    }

    [Fact]
    public void start_game_on_a_first_launch_saves_English_and_level_1_and_opens_the_room()
    {
        Make<语言切换>("language", m => m.button = m.gameObject);
        var start = Make<start_game>("start", s => s.gameObject.AddComponent<解锁关卡>().unlocked_level = 1);
        StandIn.Frame(1);
        // No level save exists before go_to_room, so the English and level 1 found afterwards are
        // what a first launch writes.
        Assert.Null(save_system.load_level());
        start.go_to_room();
        StandIn.Frame(1);
        Assert.Equal("English", save_system.load_Language().language);
        Assert.Equal(1, save_system.load_level().level);
        Assert.Equal("room", Active);
    }

    [Fact]
    public void 解锁关卡_saves_its_level_when_the_player_enters_unless_a_higher_one_is_saved()
    {
        // A touch from the untagged box saves nothing; only the Player-tagged walker makes the
        // gate save its level 3.
        var gate = Make<解锁关卡>("gate", g => { g.unlocked_level = 3; Trigger(g); });
        var walker = Obj("walker", "Player");
        StandIn.Frame(1);
        StandIn.Touch(gate.gameObject, Obj("box"));
        Assert.Null(save_system.load_level());
        StandIn.Touch(gate.gameObject, walker);
        Assert.Equal(3, save_system.load_level().level);
        // A second gate offering level 2 is touched after 3 is saved, and the save keeps 3, so a
        // gate only raises the stored level.
        var lower = Make<解锁关卡>("gate 2", g => { g.unlocked_level = 2; Trigger(g); });
        StandIn.Frame(1);
        StandIn.Touch(lower.gameObject, walker);
        Assert.Equal(3, save_system.load_level().level);
    }

    [Fact]
    public void save_system_round_trips_player_data_and_ammo_data_through_their_files()
    {
        // The player and gun objects are built inactive so that their own components do not run;
        // the door is expected to read the fields set here when it saves.
        var body = new GameObject("玩家");
        body.SetActive(false);
        var player = body.AddComponent<玩家控制>();
        (player.hp, player.unlock, body.transform.position) = (3, true, new Vector3(7, 2, 0));
        var arm = new GameObject("gun");
        arm.SetActive(false);
        var gun = arm.AddComponent<shooting>();
        (gun.ammo, gun.ammo2, gun.total_ammo, gun.total_ammo2, gun.gun_number) = (5, 2, 40, 9, 2);
        // The door holds the player and the gun. A Player-tagged touch followed by E is expected
        // to write both saves and load lab3.
        var door = Make<door_dash_script>("door", d => { d.player = body; d.gun = arm; d.scene_name = "lab3"; Trigger(d); });
        StandIn.Touch(door.gameObject, Obj("walker", "Player"));
        Key(KeyCode.E);
        Assert.Equal("lab3", Active);
        // New objects in lab3 with the same names and components pick up the saved hp, unlock,
        // position and ammo within one frame.
        var loaded = Make<玩家控制>("玩家");
        var gun2 = Make<shooting>("gun");
        StandIn.Frame(1);
        Assert.Equal((3f, true), (loaded.hp, loaded.unlock));
        Assert.Equal(new Vector3(7, 2, 0), loaded.transform.position);
        Assert.Equal((5f, 2f, 40f, 9f, 2f), (gun2.ammo, gun2.ammo2, gun2.total_ammo, gun2.total_ammo2, gun2.gun_number));
        // cur_level records the scene that was active when the door saved, which was "scene", not
        // the lab3 it went on to load.
        Assert.Equal("scene", save_system.load_player().cur_level);
    }

    [Fact]
    public void change_scene_load_lv_opens_the_saved_scene_and_does_nothing_without_a_save()
    {
        // With no player save yet, load_lv leaves the active scene as it was.
        Make<change_scene>("continue").load_lv();
        StandIn.Frame(1);
        Assert.Equal("scene", Active);
        // The save written here records "scene" as cur_level. Loading cover first makes the later
        // move back to "scene" visible.
        SavePlayer(false);
        SceneManager.LoadScene("cover");
        StandIn.Frame(1);
        Make<change_scene>("continue").load_lv();
        StandIn.Frame(1);
        Assert.Equal("scene", Active);
    }

    [Fact]
    public void gallery_ctrl_shows_grey_without_a_save_or_while_locked_and_color_once_unlocked()
    {
        // null means no save at all; false and true write a save with that unlock flag before the
        // gallery is built.
        foreach (bool? unlock in new bool?[] { null, false, true })
        {
            if (unlock != null) SavePlayer(unlock.Value);
            // Each half starts in the opposite of its expected state, so the assertions pass only
            // if gallery_ctrl sets both itself: grey when there is no save or the gallery is
            // locked, color only when unlock is true.
            var gallery = Make<gallery_ctrl>("gallery", g => { g.grey.SetActive(unlock == true); g.color.SetActive(unlock != true); });
            StandIn.Frame(1);
            Assert.Equal(unlock != true, gallery.grey.activeSelf);
            Assert.Equal(unlock == true, gallery.color.activeSelf);
        }
    }

    [Fact]
    public void 初始化_change_scene_writes_the_new_game_prefs_and_loads_its_scene()
    {
        // Both bosses are marked beaten first, so that the reset to 0 by a new game shows up in
        // the result.
        PlayerPrefs.SetInt("orange_boss", 1);
        PlayerPrefs.SetInt("final_boss", 1);
        Make<初始化>("new game", i => i.scene = "base2").change_scene();
        StandIn.Frame(1);
        Assert.Equal("base2", Active);
        // The int literals become floats in this array. The eight keys are read with GetFloat and
        // the four below with GetInt, so each key must have been written with that type.
        Assert.Equal(new[] { 50, 1, 10, 1, 1, 1, 100, 0.5f },
            new[] { "money", "med", "stick", "atk", "def", "is_started", "max_energy", "energy_regen" }.Select(PlayerPrefs.GetFloat));
        Assert.Equal(new[] { 1, 0, 0, 1 }, new[] { "level", "orange_boss", "final_boss", "level_lock" }.Select(PlayerPrefs.GetInt));
    }

    [Fact]
    public void 继续游戏_change_scene_loads_its_scene_only_once_a_game_is_started()
    {
        // Without is_started, change_scene stays in "scene"; after is_started is set to 1, the
        // same call loads base2.
        var go_on = Make<继续游戏>("continue", c => c.scene = "base2");
        go_on.change_scene();
        StandIn.Frame(1);
        Assert.Equal("scene", Active);
        PlayerPrefs.SetFloat("is_started", 1);
        go_on.change_scene();
        StandIn.Frame(1);
        Assert.Equal("base2", Active);
    }

    [Fact]
    public void 超级level限制_locks_the_level_buttons_from_level_lock_on()
    {
        // level_lock is 2 and all four buttons start locked. Only the first two are expected to
        // become interactable.
        PlayerPrefs.SetInt("level_lock", 2);
        Button[] levels = Objs("level", 4).Select(g => g.AddComponent<Button>()).ToArray();
        foreach (Button b in levels) b.interactable = false;
        Make<超级level限制>("levels", l => l.levels = levels);
        StandIn.Frame(1);
        Assert.Equal(new[] { true, true, false, false }, levels.Select(b => b.interactable));
    }

    [Fact]
    public void language_change_defaults_to_English_and_its_buttons_set_the_language()
    {
        // The first frame stores English. A second language_change made after Japanese is chosen
        // keeps Japanese, so the default does not overwrite a chosen language.
        var settings = Make<language_change>("settings");
        StandIn.Frame(1);
        Assert.Equal("English", PlayerPrefs.GetString("Language"));
        settings.change_to_chinese();
        Assert.Equal("Chinese", PlayerPrefs.GetString("Language"));
        settings.change_to_japanese();
        Assert.Equal("Japanese", PlayerPrefs.GetString("Language"));
        Make<language_change>("settings 2");
        StandIn.Frame(1);
        Assert.Equal("Japanese", PlayerPrefs.GetString("Language"));
        settings.change_to_english();
        Assert.Equal("English", PlayerPrefs.GetString("Language"));
    }

    [Fact]
    public void 超级切语言_shows_the_text_of_the_saved_language_every_tick()
    {
        // texts are ordered Chinese, English, Japanese. Only the pref changes between checks, so
        // the label is expected to re-read the language every frame; the first case, with no
        // language named, shows the English entry.
        var label = Make<超级切语言>("label", l => l.texts = new[] { "中文", "English", "日本語" });
        foreach (var (language, text) in new[] { ("", "English"), ("Chinese", "中文"), ("Japanese", "日本語"), ("English", "English") })
        {
            PlayerPrefs.SetString("Language", language);
            StandIn.Frame(1);
            Assert.Equal(text, label.content.text);
        }
    }

    [Fact]
    public void TMP_DigitValidator_lets_only_digits_through()
    {
        var digits = new TMP_DigitValidator();
        string text = "";
        int pos = 0;
        // Validate returns the accepted character, or '\0' for a rejected one, and only accepted
        // digits are appended with pos advanced. "1a2-3" therefore yields 1, 2 and 3 and leaves
        // "123" with pos at 3.
        Assert.Equal(new[] { '1', '\0', '2', '\0', '3' }, "1a2-3".Select(ch => digits.Validate(ref text, ref pos, ch)).ToArray());
        Assert.Equal(("123", 3), (text, pos));
    }

    [Fact]
    public void TMP_PhoneNumberValidator_formats_ten_digits_as_a_phone_number()
    {
        var phone = new TMP_PhoneNumberValidator();
        string text = "";
        int pos = 0;
        // Non-digits are dropped, and the parenthesis, space and dash are inserted as digits
        // arrive. After 123 and 456 the text is "(123) 456-" with pos at 10, and four more digits
        // bring it to 14 characters.
        foreach (char ch in "123x456") phone.Validate(ref text, ref pos, ch);
        Assert.Equal(("(123) 456-", 10), (text, pos));
        foreach (char ch in "7890") phone.Validate(ref text, ref pos, ch);
        Assert.Equal(("(123) 456-7890", 14), (text, pos));
    }

    [Fact]
    public void 锁帧_sets_the_frame_rate_and_survives_scene_loads()
    {
        var frameLock = Make<锁帧>("frame lock");
        // No frame has been stepped yet, so vSync off and the 60 fps target are already set when
        // the component is created.
        Assert.Equal((0, 60), (QualitySettings.vSyncCount, Application.targetFrameRate));
        SceneManager.LoadScene("base2");
        StandIn.Frame(1);
        // Unity's overloaded comparison treats a destroyed object as null, so this shows the frame
        // lock is still alive after base2 loads.
        Assert.True(frameLock != null);
    }

    [Fact]
    public void TransparencySortGraphicsHelper_sorts_sprites_along_z_at_startup()
    {
        // The sort settings are first set to other values, and no object is created. After one
        // frame the mode is expected to be a custom axis along +z.
        GraphicsSettings.transparencySortMode = TransparencySortMode.Default;
        GraphicsSettings.transparencySortAxis = Vector3.up;
        StandIn.Frame(1);
        Assert.Equal(TransparencySortMode.CustomAxis, GraphicsSettings.transparencySortMode);
        Assert.Equal(Vector3.forward, GraphicsSettings.transparencySortAxis);
    }

    [Fact]
    public void look_for_render_camera_gives_its_canvas_the_main_camera()
    {
        var cam = new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        var ui = Make<look_for_render_camera>("canvas", l => l.gameObject.AddComponent<Canvas>());
        // No frame is stepped here, so the camera tagged MainCamera is already on the canvas once
        // the component is added.
        Assert.Same(cam, ui.GetComponent<Canvas>().worldCamera);
    }

    [Fact]
    public void change_resolution_sets_its_four_window_sizes()
    {
        var res = Make<change_resolution>("resolution");
        // The four sizes are 1700×700, 1214×500, 1943×800 and 3400×1400, all windowed.
        foreach (var (click, w, h) in new (Action, int, int)[] { (res.change1, 1700, 700), (res.change2, 1214, 500), (res.change3, 1943, 800), (res.change4, 3400, 1400) })
        {
            click();
            Assert.Equal((w, h, false), (Screen.width, Screen.height, Screen.fullScreen));
        }
    }

    [Fact]
    public void cover_anim_moves_its_layers_against_the_mouse()
    {
        var cover = Make<cover_anim>("cover", c => c.character.transform.position = new Vector3(1, 2, 0));
        // With the pointer at (1000, 500), each layer moves against it by a different factor. The
        // character goes from (1, 2) by (-0.2, -0.1), ribbon1 to (-0.1, -0.05), ribbon2 to (-0.3,
        // -0.15) and bg to (-0.5, -0.25).
        StandIn.Pointer(new Vector3(1000, 500, 0));
        StandIn.Frame(1);
        Assert.Equal(new Vector3(0.8f, 1.9f, 0), cover.character.transform.position);
        Assert.Equal(new Vector3(-0.1f, -0.05f, 0), cover.ribbon1.transform.position);
        Assert.Equal(new Vector3(-0.3f, -0.15f, 0), cover.ribbon2.transform.position);
        Assert.Equal(new Vector3(-0.5f, -0.25f, 0), cover.bg.transform.position);
        // Putting the pointer back at the origin returns the character to (1, 2), so the offset is
        // measured from the start position and does not build up.
        StandIn.Pointer(Vector3.zero);
        StandIn.Frame(1);
        Assert.Equal(new Vector3(1, 2, 0), cover.character.transform.position);
    }

    [Fact]
    public void credit_move_scrolls_shows_its_button_at_tick_100_and_loads_cover_at_time()
    {
        // speed 2 gives an upward velocity of (0, 2). The button appears on frame 100 (99 + 1),
        // and with time 150, cover loads on frame 150 (49 more still in scene, then 1).
        var credits = Make<credit_move>("credits", c => { c.speed = 2; c.time = 150; c.button.SetActive(false); });
        StandIn.Frame(99);
        Assert.Equal(new Vector2(0, 2), credits.rb.velocity);
        Assert.False(credits.button.activeSelf);
        StandIn.Frame(1);
        Assert.True(credits.button.activeSelf);
        StandIn.Frame(49);
        Assert.Equal("scene", Active);
        StandIn.Frame(1);
        Assert.Equal("cover", Active);
    }

    [Fact]
    public void credit_move_to_menu_loads_cover_at_once()
    {
        Make<credit_move>("credits", c => c.time = 150).to_menu();
        StandIn.Frame(1);
        Assert.Equal("cover", Active);
    }

    [Fact]
    public void load_cover_loads_the_title_after_ten_seconds()
    {
        Make<load_cover>("splash");
        // 499 frames still show "scene" and 501 show cover; ten seconds at 50 frames a second is
        // 500 frames, which falls between the two checks.
        StandIn.Frame(499);
        Assert.Equal("scene", Active);
        StandIn.Frame(2);
        Assert.Equal("cover", Active);
    }

    [Fact]
    public void loading_screen_loads_the_scene_passed_in_DataToPass()
    {
        // The target scene reaches loading_screen through the DataToPass string pref.
        PlayerPrefs.SetString("DataToPass", "level2");
        Make<loading_screen>("loading");
        StandIn.Frame(1);
        Assert.Equal("level2", Active);
    }

    [Fact]
    public void 关卡传送_passes_its_level_and_opens_the_loading_screen_when_the_player_collides()
    {
        var player = NewPlayer();
        var exit = Make<关卡传送>("exit", e => e.level = "level2");
        StandIn.Frame(1);
        // A collision with an untagged box changes nothing. The player's collision adds 6 to its
        // vertical speed, writes level2 to DataToPass and opens loading_screen on the next frame.
        StandIn.Touch(exit.gameObject, Obj("box"));
        StandIn.Frame(1);
        Assert.Equal(("level", ""), (Active, PlayerPrefs.GetString("DataToPass")));
        float vy = player.rb.velocity.y;
        StandIn.Touch(exit.gameObject, player.gameObject);
        Assert.Equal(vy + 6, player.rb.velocity.y, 3);
        Assert.Equal("level2", PlayerPrefs.GetString("DataToPass"));
        StandIn.Frame(1);
        Assert.Equal("loading_screen", Active);
    }

    [Fact]
    public void 按E传送_shows_its_sign_to_the_player_and_E_inside_loads_its_scene()
    {
        // door has a trigger collider and solid door has none; both are expected to show their
        // sign to the Player-tagged walker.
        var door = Make<按E传送>("door", d => { d.scene_name = "base2"; Trigger(d); });
        var solid = Make<按E传送>("solid door");
        var walker = Obj("walker", "Player");
        StandIn.Frame(1);
        Assert.True(Hidden(door.sign, solid.sign));
        // Pressing E before any touch, a touch from an untagged box, and E after the walker has
        // left all leave the scene unchanged. Only E while the walker is inside loads base2.
        Key(KeyCode.E);
        StandIn.Touch(door.gameObject, Obj("box"));
        Assert.False(door.sign.activeSelf);
        StandIn.Touch(solid.gameObject, walker);
        Assert.True(solid.sign.activeSelf);
        StandIn.Part(solid.gameObject, walker);
        Assert.False(solid.sign.activeSelf);
        StandIn.Touch(door.gameObject, walker);
        Assert.True(door.sign.activeSelf);
        StandIn.Frame(1);
        StandIn.Part(door.gameObject, walker);
        Assert.False(door.sign.activeSelf);
        Key(KeyCode.E);
        Assert.Equal("scene", Active);
        StandIn.Touch(door.gameObject, walker);
        Key(KeyCode.E);
        Assert.Equal("base2", Active);
    }

    [Fact]
    public void level_change_ctrl_loads_the_next_level_on_W_while_the_player_is_inside()
    {
        var exit = Make<level_change_ctrl>("exit", e => { e.next_level = "level4"; Trigger(e); });
        // Pressing W before anyone enters, a touch from an untagged box, and entering on its own
        // all do nothing. W while the Player-tagged walker is inside loads level4.
        Key(KeyCode.W);
        StandIn.Touch(exit.gameObject, Obj("box"));
        Key(KeyCode.W);
        StandIn.Touch(exit.gameObject, Obj("walker", "Player"));
        StandIn.Frame(1);
        Assert.Equal("scene", Active);
        Key(KeyCode.W);
        Assert.Equal("level4", Active);
    }

    [Fact]
    public void level_change_ctrl_takes_a_W_press_on_a_frame_without_a_physics_step()
    {
        var exit = Make<level_change_ctrl>("exit", e => { e.next_level = "level4"; Trigger(e); });
        StandIn.Touch(exit.gameObject, Obj("walker", "Player"));
        // At half time scale some frames run no physics step, so this checks that a W held over
        // two frames is still acted on.
        Time.timeScale = 0.5f;
        StandIn.Press(KeyCode.W);
        StandIn.Frame(2);
        Assert.Equal("level4", Active);
    }

    [Fact]
    public void 菜单控制_Escape_pauses_and_resumes_and_load_menu_returns_to_the_title()
    {
        var menu = Make<菜单控制>("menu");
        StandIn.Frame(1);
        Assert.True(Hidden(menu.darkness, menu.button));
        // The first Escape pauses with time scale 0 and shows the darkness and the button; the
        // second resumes at 1. A third Escape pauses again, so load_menu is checked for restoring
        // time scale 1 while it loads cover.
        Key(KeyCode.Escape);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown(menu.darkness, menu.button));
        Key(KeyCode.Escape);
        Assert.Equal(1, Time.timeScale);
        Assert.True(Hidden(menu.darkness, menu.button));
        Key(KeyCode.Escape);
        menu.load_menu();
        StandIn.Frame(1);
        Assert.Equal((1f, "cover"), (Time.timeScale, Active));
    }

    [Fact]
    public void 退出ctrl_Escape_opens_the_quit_dialog_without_pausing()
    {
        var quit = Make<退出ctrl>("quit");
        GameObject[] dialog = { quit.vail, quit.button1, quit.button2, quit.text };
        StandIn.Frame(1);
        Assert.True(Hidden(dialog));
        // Escape shows the veil, both buttons and the text while time scale stays 1. cancell hides
        // them all again, and back_to_base loads base2.
        Key(KeyCode.Escape);
        Assert.True(Shown(dialog));
        Assert.Equal(1, Time.timeScale);
        quit.cancell();
        Assert.True(Hidden(dialog));
        quit.back_to_base();
        StandIn.Frame(1);
        Assert.Equal("base2", Active);
    }

    [Fact]
    public void ESC_Escape_loads_the_title_and_the_object_stays()
    {
        var esc = Make<ESC>("esc");
        StandIn.Frame(1);
        Assert.Equal("scene", Active);
        Key(KeyCode.Escape);
        Assert.Equal("cover", Active);
        // Unity's null check passes after cover has loaded, so the ESC component outlives the
        // load.
        Assert.True(esc != null);
    }

    [Fact]
    public void 关卡选择_shows_the_level_panel_goes_back_and_confirms_its_level()
    {
        // Three generated buttons and the target scene "level 3"; the map, confirm, cancel and
        // description start hidden.
        var select = Make<关卡选择>("select", s => { s.buttons = Objs("button", 3); s.level = "level 3"; });
        GameObject[] panel = { select.map, select.confirm, select.cancell, select.description };
        StandIn.Frame(1);
        Assert.True(Hidden(panel) && Shown(select.buttons));
        // selectLevel swaps the buttons for the panel, Back swaps them back, and Confirm loads the
        // stored level.
        select.selectLevel();
        Assert.True(Shown(panel) && Hidden(select.buttons));
        select.Back();
        Assert.True(Hidden(panel) && Shown(select.buttons));
        select.Confirm();
        StandIn.Frame(1);
        Assert.Equal("level 3", Active);
    }

    [Fact]
    public void 确定开始_toggles_the_main_buttons_and_the_confirm_panel()
    {
        var start = Make<确定开始>("start");
        StandIn.Frame(1);
        Assert.True(Shown(start.button1, start.button2) && Hidden(start.button3, start.button4, start.pannel));
        // Each call hides one group and shows the other: button1 and button2 on one side, button3,
        // button4 and the panel on the other.
        start.showButton();
        Assert.True(Hidden(start.button1, start.button2) && Shown(start.button3, start.button4, start.pannel));
        start.hideButton();
        Assert.True(Shown(start.button1, start.button2) && Hidden(start.button3, start.button4, start.pannel));
    }

    [Fact]
    public void show_button_toggles_button1_against_buttons_2_and_3()
    {
        var menu = Make<show_button>("menu");
        StandIn.Frame(1);
        Assert.False(menu.button1.activeSelf);
        // button1 starts hidden, and each HideButtons call flips the two groups, so two calls
        // bring the menu back to where it began.
        menu.HideButtons();
        Assert.True(Shown(menu.button1) && Hidden(menu.button2, menu.button3));
        menu.HideButtons();
        Assert.True(Hidden(menu.button1) && Shown(menu.button2, menu.button3));
    }

    [Fact]
    public void show_CG_shows_the_CG_until_a_mouse_press()
    {
        var gallery = Make<show_CG>("gallery");
        StandIn.Frame(1);
        Assert.False(gallery.CG.activeSelf);
        // showCG shows the CG and hides the folder; a left mouse press (button 0) reverses both on
        // the next frame.
        gallery.showCG();
        StandIn.Frame(1);
        Assert.True(Shown(gallery.CG) && Hidden(gallery.folder));
        StandIn.Mouse(0, true);
        StandIn.Frame(1);
        Assert.True(Hidden(gallery.CG) && Shown(gallery.folder));
    }

    [Fact]
    public void Learning2_logs_its_choice_at_start()
    {
        Make<Learning2>("learning");
        StandIn.Frame(1);
        // Exactly one message is logged during the first frame.
        Assert.Equal(new[] { "Good choice" }, StandIn.Log);
    }

    [Fact]
    public void continue_game_go_to_room_loads_the_room()
    {
        Make<continue_game>("continue").go_to_room();
        StandIn.Frame(1);
        Assert.Equal("room", Active);
    }

    [Fact]
    public void 按钮转移_level_jump_loads_its_level()
    {
        Make<按钮转移>("button", b => b.level = "level 5").level_jump();
        StandIn.Frame(1);
        Assert.Equal("level 5", Active);
    }

    [Fact]
    public void back_to_gallery_change_scene_loads_its_scene()
    {
        Make<back_to_gallery>("back", b => b.scene = "gallery").change_scene();
        StandIn.Frame(1);
        Assert.Equal("gallery", Active);
    }

    [Fact]
    public void back_to_title_to_title_loads_the_cover()
    {
        Make<back_to_title>("back").to_title();
        StandIn.Frame(1);
        Assert.Equal("cover", Active);
    }

    [Fact]
    public void Press_enter_Return_loads_level1()
    {
        Make<Press_enter>("enter", p => p.level1 = "level 1");
        StandIn.Frame(1);
        Assert.Equal("scene", Active);
        // Return on a frame after start loads the scene named by level1; the other key tests below
        // follow the same pattern with R and J.
        Key(KeyCode.Return);
        Assert.Equal("level 1", Active);
    }

    [Fact]
    public void 按R重置_R_reloads_its_level()
    {
        Make<按R重置>("reset", r => r.level = "level 2");
        StandIn.Frame(1);
        Assert.Equal("scene", Active);
        Key(KeyCode.R);
        Assert.Equal("level 2", Active);
    }

    [Fact]
    public void retry_button_R_loads_its_level()
    {
        Make<retry_button>("retry", r => r.level = "lab1");
        StandIn.Frame(1);
        Assert.Equal("scene", Active);
        Key(KeyCode.R);
        Assert.Equal("lab1", Active);
    }

    [Fact]
    public void game_start_J_loads_the_starting_scene()
    {
        Make<game_start>("title");
        StandIn.Frame(1);
        Assert.Equal("scene", Active);
        Key(KeyCode.J);
        Assert.Equal("starting scene", Active);
    }
}
