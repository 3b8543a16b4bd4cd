/*
 * Waits for the trigger object's trigger_collider_red to report triggered, then counts physics
 * steps and switches six lights on in a fixed flicker pattern ending at step 43.
 */
using UnityEngine;

public class 灯光控制 : MonoBehaviour
{
    public GameObject[] lights;
    public GameObject trigger;
    private bool is_trigger = false;
    private float timer = 0;
    // Start is called before the first frame update
    void Start()
    {
        // The array must hold at least six lights, or Start throws an index error.
        for (int i = 0; i < 6; i++) { lights[i].SetActive(false); }
    }
    void FixedUpdate()
    {
        if (is_trigger)
        {
            timer++;
        }
        // Order: light 0 at 10, 1 at 15, 2 at 20, 2 off at 25, 1 off at 28, both back on at 33,
        // then 3, 4 and 5 at 35, 40 and 43. The timer keeps growing, so the pattern plays once.
        if (timer == 10)
        {
            lights[0].SetActive(true);
        }
        if (timer == 15)
        {
            lights[1].SetActive(true);
        }
        if (timer == 20)
        {
            lights[2].SetActive(true);
        }
        if (timer == 25)
        {
            lights[2].SetActive(false);
        }
        if (timer == 28)
        {
            lights[1].SetActive(false);
        }
        if (timer == 33)
        {
            lights[1].SetActive(true);
            lights[2].SetActive(true);
        }
        if (timer == 35)
        {
            lights[3].SetActive(true);
        }
        if (timer == 40)
        {
            lights[4].SetActive(true);
        }
        if (timer == 43)
        {
            lights[5].SetActive(true);
        }

    }
    // Update is called once per frame
    void Update()
    {
        // Latched; is_trigger is never cleared here.
        if (trigger.GetComponent<trigger_collider_red>().triggered)
        {
            is_trigger = true;
        }
    }
}
