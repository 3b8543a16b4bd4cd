/*
 * Once the boss's boob_ctrl hp is at or below zero, raises the saved level_lock to at least 5,
 * shows mubu 700 physics steps later and loads "base2" at step 1000.
 */
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.SceneManagement;

public class 结束detect6 : MonoBehaviour
{
    public GameObject boss;
    bool is_finished;
    public GameObject mubu;
    float timer;
    // Start is called before the first frame update
    void Start()
    {
        mubu.SetActive(false);
    }

    void FixedUpdate()
    {
        if (boss.GetComponent<boob_ctrl>().hp <= 0)
        {
            is_finished = true;
            // Only writes when the stored value is lower, so a higher unlock survives.
            if (PlayerPrefs.GetInt("level_lock") < 5)
            {
                PlayerPrefs.SetInt("level_lock", 5);
            }
        }
        if (is_finished)
        {
            timer++;
        }
        if (timer == 700)
        {
            mubu.SetActive(true);
        }
        if (timer == 1000)
        {
            SceneManager.LoadScene("base2");
        }
    }
}
