/*
 * Waits for the boss's 大黄人ctrl hp to reach 0, then counts physics steps, showing mubu at step 400
 * and loading base2 at step 800.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class boss2结束detect : MonoBehaviour
{
    public GameObject boss;
    bool is_finished;
    public GameObject mubu;
    float timer;
    void Start()
    {
        mubu.SetActive(false);
    }
    void FixedUpdate()
    {
        if (boss.GetComponent<大黄人ctrl>().hp<=0)
        {
            is_finished =true;
            // Raises level_lock to at least 4 and never lowers a higher value.
            if (PlayerPrefs.GetInt("level_lock") < 4)
            {
                PlayerPrefs.SetInt("level_lock" , 4);
            }
        }
        if (is_finished)
        {
            timer++;
        }
        if (timer==400)
        {
            mubu.SetActive(true);
        }
        if (timer == 800)
        {
            SceneManager.LoadScene("base2");
        }
    }

}
