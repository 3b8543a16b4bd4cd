/*
 * A step counter moves the spike through a repeating attack: a warning light, a fast dash left, a
 * pause, a slower return right and a rest until the cycle repeats.
 */
using UnityEngine;

public class boss2_spike : MonoBehaviour
{
    /// <summary>
    /// Starting below zero delays the first warning by 1440 steps, counting from -1200 up to 240.
    /// </summary>
    private float timer = -1200;
    public GameObject light;
    float speed;
    Rigidbody2D rb;
    private void Start()
    {
        rb = gameObject.GetComponent<Rigidbody2D>();
        light.SetActive(false);
    }
    private void FixedUpdate()
    {
        timer++;
        if (timer == 240)
        {
            light.SetActive(true);
        }
        if (timer == 300)
        {
            rb.velocity = new Vector2(-160, 0);
            light.SetActive(false);
        }
        if (timer == 310)
        {
            rb.velocity = new Vector2(0, 0);
        }
        if (timer == 330)
        {
            // Moving right at 80 for 20 steps matches moving left at 160 for 10 steps, so without
            // collisions the spike returns to where it started.
            rb.velocity = new Vector2(80, 0);
        }
        if (timer == 350)
        {
            rb.velocity = new Vector2(0, 0);
        }
        if (timer==450)
        {
            // The next warning comes 240 steps after this reset, so each later cycle lasts 450
            // steps.
            timer = 0;
        }
    }
    void Update()
    {

    }
}
