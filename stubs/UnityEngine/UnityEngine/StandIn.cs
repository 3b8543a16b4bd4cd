// The host's side of the stand-in for Unity: what Unity's editor, scene files and devices would do.
// Not Unity's API; the example and the tests call it, no script in src/ does.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class StandIn
    {
        // Empty scenes (the active one named `scene`), no input, empty PlayerPrefs, timeScale 1,
        // the default screen size, a fresh data folder, Random seeded the same way each time.
        public static void Reset(string scene = "scene")
        {
            foreach (GameObject g in Engine.objects) g.destroyed = true;
            Engine.objects.Clear();
            Engine.coroutines.Clear();
            Engine.timers.Clear();
            Engine.destroys.Clear();
            Engine.contacts.Clear();
            Engine.errors.Clear();
            Engine.log.Clear();
            Engine.time = Engine.accumulator = 0;
            Engine.frame = 0;
            Engine.initialized = false;
            Engine.pendingLoad = null;
            Engine.pendingOperation = null;
            Engine.Active = new Engine.Place { name = scene };
            SceneManager.Clear();
            Input.Clear();
            PlayerPrefs.values.Clear();
            Time.timeScale = 1;
            Screen.SetResolution(1920, 1080, true);
            Random.random = new System.Random(1);
            string data = Path.Combine(Path.GetTempPath(), "standin-data-" + Environment.ProcessId);
            if (Directory.Exists(data)) Directory.Delete(data, true);
            Application.persistentDataPath = Directory.CreateDirectory(data).FullName;
        }

        // Keeps the saves and PlayerPrefs in `folder` between runs, as Unity does: reads the PlayerPrefs
        // written there by Quit. Call it after Reset.
        public static void Keep(string folder)
        {
            Application.persistentDataPath = Directory.CreateDirectory(folder).FullName;
            if (!File.Exists(Prefs)) return;
            foreach (string[] p in File.ReadLines(Prefs).Select(line => line.Split('\t', 3)))
                PlayerPrefs.values[p[1]] = p[0] == "int" ? int.Parse(p[2]) : p[0] == "float" ? (object)float.Parse(p[2], CultureInfo.InvariantCulture) : p[2];
        }

        // Writes the PlayerPrefs to the data folder as plain text, as Unity does when the game quits.
        public static void Quit() => File.WriteAllLines(Prefs, PlayerPrefs.values.Select(p =>
            (p.Value is int ? "int" : p.Value is float ? "float" : "string") + "\t" + p.Key + "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));

        static string Prefs => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        public static void Frame(int count = 1)
        {
            for (int i = 0; i < count; i++) Engine.Frame();
        }

        // A GameObject outside the scene, as a prefab asset: not updated, not found; Instantiate copies it.
        public static GameObject Prefab(string name) => new GameObject(name, null);

        public static void Press(KeyCode key)
        {
            Input.held.Add(key);
            Input.pressed.Add(key);
        }

        public static void Release(KeyCode key)
        {
            if (Input.held.Remove(key)) Input.released.Add(key);
        }

        public static void Axis(string name, float value) => Input.axes[name] = value;

        public static void Mouse(int button, bool down)
        {
            if (down) Press(KeyCode.Mouse0 + button);
            else Release(KeyCode.Mouse0 + button);
        }

        public static void Pointer(Vector3 position) => Input.mousePosition = position;

        // Begins and ends a contact between two objects: Enter, Stay each fixed step, Exit.
        public static void Touch(GameObject a, GameObject b) => Engine.Touch(a, b);
        public static void Part(GameObject a, GameObject b) => Engine.Part(a, b);

        public static string State(Animator animator) => animator.state;
        public static IReadOnlyList<AudioClip> Played(AudioSource source) => source.played;
        public static IReadOnlyList<string> Log => Engine.log;

        // What messages threw, as Unity's console would show it.
        public static IReadOnlyList<Exception> Errors => Engine.errors;

        public static IEnumerable<GameObject> Objects(string name) => Engine.objects.Where(g => g.live && g.name == name);
    }
}
