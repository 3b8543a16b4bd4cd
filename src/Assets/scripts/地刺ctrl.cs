/*
 * Runs a spike trap that waits timer physics steps, shows a warning light, then thrusts up and
 * back down before waiting again. The countdown sets is_trigger only when it lands exactly on 0,
 * so the start value has to be a whole number. timer2 then drives the sequence, and the reset
 * restores timer from stored_timer.
 */
using UnityEngine;

public class 地刺ctrl : MonoBehaviour
{
    public float timer;
    float stored_timer;
    float timer2;
    Rigidbody2D rb;
    public GameObject light;
    bool is_trigger;
    void Start()
    {
        rb = gameObject.GetComponent<Rigidbody2D>();
        stored_timer = timer;
        light.SetActive(false);
    }
    void FixedUpdate()
    {
        timer-=1;
        if(timer == 0)
        {
            is_trigger = true;
        }
        if(is_trigger)
        {
            timer2 += 1;
        }
        if(timer2 == 1)
        {
            light.SetActive(true);
        }
        if(timer2 == 45)
        {
            light.SetActive(false);
        }
        // Light on at step 1 and off at 45; moves up at 15 for steps 51–99, holds for 101–119,
        // moves down for 121–169, and resets at step 171.
        if(timer2 > 50 && timer2 < 100)
        {
            rb.velocity = new Vector2(0, 15f);
        }
        if(timer2 > 100 && timer2 < 120)
        {
            rb.velocity = new Vector2(0, 0);
        }
        if(timer2 > 120 && timer2 < 170)
        {
            rb.velocity = new Vector2(0, -15f);
        }
        if(timer2 > 170)
        {
            rb.velocity = new Vector2(0, 0);
            timer2 = 0;
            timer = stored_timer;
            is_trigger = false;
        }
    }
    void Update()
    {
        
    }
}
