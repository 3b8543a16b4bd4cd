/*
 * Waits for the boss to have been seen, then become null, as Unity destroyed objects compare equal
 * to null. It then counts physics steps and loads "lab9" at 200, repeating the load at 300 and
 * 400.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class 侦测null进入new : MonoBehaviour

{
    float timer;
    bool state;
    bool is_change;
    public GameObject boss;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void FixedUpdate()
    {
        // state records that the boss existed, so a boss that was never assigned does not trigger
        // the change.
        if (boss != null) { state = true; }
        if (boss == null && state) { is_change = true; }
        if (is_change) { timer++; }
        if (timer == 200) { SceneManager.LoadScene("lab9"); }
        if (timer == 300) { SceneManager.LoadScene("lab9"); }
        if (timer == 400) { SceneManager.LoadScene("lab9"); }
    }
    void Update()
    {
        
    }
}
