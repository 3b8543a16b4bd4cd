using UnityEngine;

public class 解锁关卡 : MonoBehaviour
{
    public int unlocked_level;
    float level;
    // Start is called before the first frame update
    void Start()
    {
        level_data data = save_system.load_level();
        // A null save counts as level 0.
        level = data?.level ?? 0;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void load_unlocked_scene()
    {
        save_system.save_level(gameObject.GetComponent<解锁关卡>());
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Saves only when this trigger raises the stored level, so replays never lower progress.
        if (collision.gameObject.tag == "Player" && level < unlocked_level)
        {
            load_unlocked_scene();
        }
    }
}
