// Opens the game as Unity would, through the Unity stand-in (stubs/): the splash scene (load_cover),
// then the title scene, built when "cover" loads, with its buttons wired as the scene file wires them.
// Reads one command a line: a button's name clicks it, "key <KeyCode>" presses a key for one frame,
// "wait <frames>" runs frames, "quit" ends. After each it prints the scene, the saved language,
// the screen size and the PlayerPrefs that a new game writes. Saves and PlayerPrefs last between runs
// in the folder "saves"; the PlayerPrefs are written when it quits ("quit" or the end of its input).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

StandIn.Reset("splash");
StandIn.Keep("saves");
SceneManager.sceneLoaded += (scene, mode) => { if (scene.name == "cover") Title(); };
new GameObject("splash").AddComponent<load_cover>();

for (string line; (line = Console.ReadLine()?.Trim()) != null && line != "quit";)
{
    string[] words = line.Split(' ', 2);
    if (words[0] == "wait") StandIn.Frame(int.Parse(words[1]));
    else if (words[0] == "key")
    {
        var key = Enum.Parse<KeyCode>(words[1]);
        StandIn.Press(key);
        StandIn.Frame(1);
        StandIn.Release(key);
    }
    else if (GameObject.Find(line)?.GetComponent<Button>() is Button b && b.interactable) b.onClick.Invoke();
    else Console.WriteLine("no button " + line);
    Console.WriteLine($"scene={SceneManager.GetActiveScene().name} language={save_system.load_Language()?.language} " +
        $"screen={Screen.width}x{Screen.height} money={PlayerPrefs.GetFloat("money")} " +
        $"level_lock={PlayerPrefs.GetInt("level_lock")} is_started={PlayerPrefs.GetFloat("is_started")}");
}
StandIn.Quit();

static GameObject Button(string name, UnityAction click)
{
    var go = new GameObject(name);
    var button = go.AddComponent<Button>();
    if (click != null) button.onClick.AddListener(click);
    return go;
}

static void Title()
{
    var menu = new GameObject("language menu");
    menu.SetActive(false);
    var language = menu.AddComponent<语言切换>();
    language.button = menu;
    language.button0 = Button("Language", language.show_button);
    language.button1 = Button("Chinese", language.change_CN);
    language.button2 = Button("English", language.change_Eng);
    language.button3 = Button("Japanese", language.change_JP);
    language.button4 = Button("Back", language.back);
    var start = Button("New game", null).AddComponent<初始化>();
    start.scene = "base2";
    start.GetComponent<Button>().onClick.AddListener(start.change_scene);
    language.button6 = start.gameObject;
    var go_on = Button("Continue", null).AddComponent<继续游戏>();
    go_on.scene = "base2";
    go_on.GetComponent<Button>().onClick.AddListener(go_on.change_scene);
    var resolution = new GameObject("resolution").AddComponent<change_resolution>();
    Button("1700x700", resolution.change1);
    Button("1214x500", resolution.change2);
    Button("1943x800", resolution.change3);
    Button("3400x1400", resolution.change4);
    menu.SetActive(true);
}
