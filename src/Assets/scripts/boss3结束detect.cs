/*
 * Waits for the watched boss's hp to reach zero, then unlocks level 3 in PlayerPrefs, shows mubu
 * after 400 physics steps and loads base2 after 800.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class boss3结束detect : MonoBehaviour
{
    public GameObject boss;
    bool is_finished = false;
    public GameObject mubu;
    float timer;
    // Start is called before the first frame update
    void Start()
    {
        mubu.SetActive(false);
    }

    void FixedUpdate()
    {
        if (boss.GetComponent<植物boss_ctrl>().hp<=0)
        {
            is_finished = true;
            // Only raises the stored value, so a higher unlock is kept.
            if(PlayerPrefs.GetInt("level_lock")<3)
                PlayerPrefs.SetInt("level_lock", 3);
        }
        if (is_finished)
        {
            timer++;
        }
        if(timer == 400)
        {
            mubu.SetActive(true);
        }
        if(timer == 800)
        {
            SceneManager.LoadScene("base2");
        }
    }
}
