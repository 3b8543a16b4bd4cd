/*
 * Counts physics steps for a short-lived shooter, pushing it along its negative up axis each step.
 * It plays its sound and fires bullets sideways in two bursts of four on a fixed schedule, then
 * destroys itself at step 210.
 */
using UnityEngine;

public class yellow_ctrl : MonoBehaviour
{
    float timer;
    public GameObject bullet;
    Rigidbody2D rb;
    public AudioSource ad;
    public GameObject pose1;
    // Start is called before the first frame update
    void Start()
    {
        rb = gameObject.GetComponent<Rigidbody2D>();
    }

    private void FixedUpdate()
    {
        timer++;
        rb.AddForce(transform.up * -100);
        if (timer == 33 || timer == 41 || timer == 49 || timer == 57 || timer == 93 || timer == 101 || timer == 109 || timer == 118)
        {
          ad.Play();
        }
        // Rotating up by -90 degrees gives (1, 0), so a positive scale.x fires right with an
        // impulse of 25 and a negative one fires left.
        if(timer == 35 || timer == 43 || timer == 51 || timer == 59 || timer == 92 || timer == 100 || timer == 108 || timer == 116)
        {
            Rigidbody2D temp = Instantiate(bullet, pose1.transform.position, Quaternion.identity).GetComponent<Rigidbody2D>();
            if (transform.localScale.x > 0)
            {
                Vector2 force = Quaternion.Euler(0, 0, -90) * Vector2.up;
                temp.AddForce(force * 25, ForceMode2D.Impulse);
            }
            if (transform.localScale.x < 0)
            {
                Vector2 force = Quaternion.Euler(0, 0, 90) * Vector2.up;
                temp.AddForce(force * 25, ForceMode2D.Impulse);
            }
        }
        if (timer == 210) { Destroy(gameObject); }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
