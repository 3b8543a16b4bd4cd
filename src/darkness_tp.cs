/*
 * Counts physics steps from scene start and loads the "final" scene at step 450, calling the load
 * again at 550 and 650 if this object is still running.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Playables;

public class darkness_tp : MonoBehaviour
{
    float timer;
    void Start()
    {
    }

    void FixedUpdate()
    {
        timer++;
        if(timer == 450)
        {
            SceneManager.LoadScene("final");
        }
        if (timer == 550)
        {
            SceneManager.LoadScene("final");
        }
        if (timer == 650)
        {
            SceneManager.LoadScene("final");
        }
    }
    void Update()
    {
    }
}
