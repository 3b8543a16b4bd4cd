/*
 * Watches the boss's hp. After it reaches 0, this raises the saved level_lock to at least 2, shows
 * mubu 300 physics steps later, and loads "base2" at step 600.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class 新恐夜症boss1结束 : MonoBehaviour
{
    public GameObject boss;
    private bool is_finished;
    public GameObject mubu;
    private float timer;
    // Start is called before the first frame update
    void Start()
    {
        mubu.SetActive(false);
    }

    void FixedUpdate()
    {
        if (boss.GetComponent<新恐夜症boss1>().hp <= 0)
        {
            is_finished = true;
            // The value is only raised, never lowered; a missing key reads as 0.
            if(PlayerPrefs.GetInt("level_lock") < 2)
            {
                PlayerPrefs.SetInt("level_lock", 2);
            }
        }
        if (is_finished)
        {
            // Counts physics steps after the boss dies, and is_finished never resets.
            timer++;
        }
        if (timer == 300)
        {
            mubu.SetActive(true);
        }
        if (timer == 600)
        {
            SceneManager.LoadScene("base2");
        }
    }
}
