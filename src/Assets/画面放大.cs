/*
 * Once the Player touches this object, by trigger or by collision, it grows the Cinemachine lens's
 * orthographic size by rate each fixed step and then destroys itself.
 */
using Cinemachine;
using UnityEngine;

public class 画面放大 : MonoBehaviour
{
    public CinemachineVirtualCamera ortho;
    public float rate;
    // Start is called before the first frame update
    bool is_trigger;
    float timer;

    void Start()
    {
        
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Player")
        {
            is_trigger = true;
        }
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            is_trigger = true;
        }
    }

    private void FixedUpdate()
    {
        if(is_trigger)
        {
            timer++;
        }

        // The counter starts when the flag is set. Growth runs on steps 10 through 79, 70 steps in
        // all, so the total change is 70 × rate.
        if (timer >= 10 && timer < 80)
        {
            ortho.m_Lens.OrthographicSize += rate;
        }

        if (timer == 80)
        {
            Destroy(this.gameObject);
        }
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
