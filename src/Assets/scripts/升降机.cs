/*
 * Moves a body up and down on a loop counted in physics steps: up at speed for steps 2–199,
 * stopped for 201–249, down for 251–449, stopped for 451–499, and the count restarts at 501.
 */
using UnityEngine;

public class 升降机 : MonoBehaviour
{
    Rigidbody2D rb;
    public float speed;
    float timer;
    void Start()
    {
        rb = gameObject.GetComponent<Rigidbody2D>();
    }
    void FixedUpdate()
    {
        timer+=1;
        // On the exact boundary steps 200, 250, 450 and 500 no branch matches, so the previous
        // velocity carries over.
        if(timer>1&&timer<200)
        {
            rb.velocity = new Vector2(0, speed);
        }
        if(timer>200&&timer<250)
        {
            rb.velocity = new Vector2(0, 0);
        }
        if(timer>250&&timer<450)
        {
            rb.velocity = new Vector2(0, -speed);
        }
        if(timer>450&&timer<500)
        {
            rb.velocity = new Vector2(0, 0);
        }
        if(timer>500)
        {
            timer = 0;
        }
    }
    void Update()
    {
        
    }
}
