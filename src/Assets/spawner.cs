using UnityEngine;

public class spawner : MonoBehaviour
{
    public GameObject monster;
    public float time;
    private float timer;
    private bool is_spawn;
    // Start is called before the first frame update
    void Start()
    {
        timer = time;
    }
    /// <summary>
    /// timer counts physics steps, while spawning is checked in Update. Each spawn shrinks time by
    /// 20 after the reset, so with time 200 the gaps run 200, 200, 180, 160.
    /// </summary>
    private void FixedUpdate() {
        timer--;
    }
    // Update is called once per frame
    void Update()
    {
        if(timer <= 0 && is_spawn == false){
            Instantiate(monster,transform.position,Quaternion.identity);
            timer = time;
            is_spawn = true;
            time -= 20;
        }
        // Clears is_spawn 20 steps after a spawn, once timer falls to the reduced time.
        if (timer == time){
            is_spawn = false;
        }
    }
}
