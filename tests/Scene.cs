using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from empty scenes, builds the scene its script reads, and fails on a message that threw.
public abstract class Scene : IDisposable
{
    protected Scene() => StandIn.Reset();

    /// <summary>
    /// This runs after every test and fails it when any error was recorded, even if all its asserts
    /// passed.
    /// </summary>
    public void Dispose() => Assert.Empty(StandIn.Errors);

    // An object in the scene with T on it; setup fills fields before Awake, as a scene file would.
    protected static T Make<T>(string name, Action<T> setup = null, string tag = "Untagged") where T : Component
    {
        var go = new GameObject(name) { tag = tag };
        // The object stays inactive so Awake waits until Fill and setup have set the fields.
        // SetActive(true) below is what runs it.
        go.SetActive(false);
        T c = Fill(go.AddComponent<T>());
        setup?.Invoke(c);
        go.SetActive(true);
        return c;
    }

    // An object with a collider (trigger or not) and the given parts.
    protected static GameObject Obj(string name, string tag = "Untagged", bool trigger = false, params Type[] parts)
    {
        var go = new GameObject(name) { tag = tag };
        go.AddComponent<BoxCollider2D>().isTrigger = trigger;
        foreach (Type t in parts) go.AddComponent(t);
        return go;
    }

    // Fills the unset object fields of a component with plain objects named after the field, as a scene would.
    protected static T Fill<T>(T c) where T : Component
    {
        // The loop walks up to MonoBehaviour because DeclaredOnly hides a base script's private
        // fields from the derived type.
        for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // Only serialized fields that are still empty get filled. Non-Unity types such as
                // arrays cast to null here and pass, but they match no branch below and stay as
                // they are.
                if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.GetValue(c) as UnityEngine.Object != null) continue;
                // AddComponent needs a concrete type, so the abstract Collider2D and Renderer
                // become BoxCollider2D and SpriteRenderer.
                Type ft = f.FieldType == typeof(Collider2D) ? typeof(BoxCollider2D) : f.FieldType == typeof(Renderer) ? typeof(SpriteRenderer) : f.FieldType;
                if (ft == typeof(GameObject)) f.SetValue(c, new GameObject(f.Name));
                else if (ft == typeof(Transform)) f.SetValue(c, new GameObject(f.Name).transform);
                else if (ft == typeof(AudioClip)) f.SetValue(c, new AudioClip { name = f.Name });
                else if (typeof(Component).IsAssignableFrom(ft) && ft.Assembly == typeof(GameObject).Assembly && !ft.IsAbstract)
                    f.SetValue(c, new GameObject(f.Name).AddComponent(ft));
            }
        return c;
    }

    // The sensor on an enemy's trigger_collider / atk_collider object.
    protected static trigger_collider_ctrl Sensor(GameObject go)
    {
        (go.GetComponent<BoxCollider2D>() ?? go.AddComponent<BoxCollider2D>()).isTrigger = true;
        return go.AddComponent<trigger_collider_ctrl>();
    }

    protected static GameObject[] Objs(string name, int count) =>
        Enumerable.Range(0, count).Select(i => new GameObject(name + i)).ToArray();

    // 初始化's new game (the active scene is then "level"), with "no blood".
    protected static void NewGame()
    {
        var init = new GameObject().AddComponent<初始化>();
        init.scene = "level";
        init.change_scene();
        StandIn.Frame(1);
        Make<没血>("no blood");
    }

    // The 新恐夜症 player "新玩家" in a new game, with the objects its Start reads; the sword it drops on death has a body.
    protected static 新玩家ctrl NewPlayer()
    {
        NewGame();
        return Make<新玩家ctrl>("新玩家", p =>
        {
            p.state = Objs("state", 30);
            p.cloth = Objs("cloth", 2);
            p.gameObject.AddComponent<Rigidbody2D>();
            p.sword.AddComponent<Rigidbody2D>();
            p.sword_thing.AddComponent<Rigidbody2D>();
        }, "Player");
    }

    // Strikes target `times` times with a trigger tagged `tag` (the player's weapon, or an enemy's hitbox).
    protected static void Hit(Component target, int times = 1, string tag = "player_weapon")
    {
        GameObject by = Obj(tag, tag, trigger: true);
        for (int i = 0; i < times; i++)
        {
            // Touching and then parting means each strike is a new enter rather than one long
            // stay.
            StandIn.Touch(target.gameObject, by);
            StandIn.Part(target.gameObject, by);
        }
    }

    // The ground, which the stand-in does not simulate: a body touching it stops falling.
    protected sealed class Floor : MonoBehaviour
    {
        void OnCollisionStay2D(Collision2D c)
        {
            var rb = c.gameObject.GetComponent<Rigidbody2D>();
            // Only downward speed is cut, so a body can still rise off the floor.
            if (rb.velocity.y < 0) rb.velocity = new Vector2(rb.velocity.x, 0);
        }
    }

    protected static string State(Animator a) => StandIn.State(a);
}
