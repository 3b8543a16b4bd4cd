/*
 * Shows one of four images to match zombie_player_strl.hp: cg1 at 3, down to cg4 below 1. After
 * death it counts 300 fixed steps and then loads the scene "CG1".
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class 立绘切换 : MonoBehaviour
{
    public GameObject cg1, cg2, cg3, cg4;
    public GameObject player;
    bool is_dead;
    float timer;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // hp above 3 matches no branch, so the images stay as they are.
        if(player.GetComponent<zombie_player_strl>().hp == 3)
        {
            cg1.SetActive(true);
            cg2.SetActive(false);
            cg3.SetActive(false);
            cg4.SetActive(false);
        }

        if (player.GetComponent<zombie_player_strl>().hp == 2)
        {
            cg1.SetActive(false);
            cg2.SetActive(true);
            cg3.SetActive(false);
            cg4.SetActive(false);
        }

        if (player.GetComponent<zombie_player_strl>().hp == 1)
        {
            cg1.SetActive(false);
            cg2.SetActive(false);
            cg3.SetActive(true);
            cg4.SetActive(false);
        }

        if (player.GetComponent<zombie_player_strl>().hp < 1)
        {
            cg1.SetActive(false);
            cg2.SetActive(false);
            cg3.SetActive(false);
            cg4.SetActive(true);
            is_dead = true;
        }
    }

    void FixedUpdate()
    {
        // is_dead is never cleared, so the count continues. At Unity's default 50 fixed steps per
        // second, 300 steps take about 6 seconds.
        if (is_dead)
        {
            timer++;
        }

        if(timer == 300)
        {
            SceneManager.LoadScene("CG1");
        }
    }
}
