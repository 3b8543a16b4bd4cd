/*
 * Watches the boss's boss4_ctrl hp every physics step; once it is at or below zero, timer counts
 * steps, mubu is shown at 300 and "starting scene5" loads at 600.
 */
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.SceneManagement;

public class 结束detect4 : MonoBehaviour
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
        if (boss.GetComponent<boss4_ctrl>().hp <= 0)
        {
            // Never cleared, so the countdown continues even if hp rises again.
            is_finished = true;
        }
        if (is_finished)
        {
            timer++;
        }
        if (timer == 300)
        {
            mubu.SetActive(true);
        }
        if (timer == 600)
        {
            SceneManager.LoadScene("starting scene5");
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
