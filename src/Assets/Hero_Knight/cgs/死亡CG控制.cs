/*
 * While the player's death_CG_timer flag is set, counts physics steps, shows pic from step 1 to
 * 309, and at step 316 clears the flag and resets the counter.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class 死亡CG控制 : MonoBehaviour
{
    // Start is called before the first frame update
    public GameObject pic;
    GameObject player;
    private float timer = 0;
    void Start()
    {
        
        player = GameObject.Find("新玩家");
        pic.SetActive(false);
    }

    void FixedUpdate()
    {
        if (player.GetComponent<新玩家ctrl>().death_CG_timer)
        {
            timer += 1;
        }
        if (timer == 1)
        {
            pic.SetActive(true);
        }
        if (timer == 310)
        {
            pic.SetActive(false);
        }
        // Clearing the player's flag here ends the counting, so the cycle can start again the next
        // time the flag is set.
        if (timer > 315)
        {
            player.GetComponent<新玩家ctrl>().death_CG_timer = false;
            timer = 0;
        }

    }
    void Update()
    {
        
    }
}
