/*
 * Runs a fixed timed sequence from spawn. Every step it pushes the body down along its own up
 * axis. In four 40-step cycles it plays the sound, jumps to the next pose object, then shows the
 * weapon for two steps. At step 340 it destroys itself.
 */
using UnityEngine;

public class purple_ctrl : MonoBehaviour
{
    float timer;
    public GameObject weapon;
    Rigidbody2D rb;
    public AudioSource ad;
    public GameObject pose1, pose2, pose3, pose4;
    // Start is called before the first frame update
    void Start()
    {
        rb = gameObject.GetComponent<Rigidbody2D>();
        weapon.SetActive(false);
    }
    private void FixedUpdate()
    {
        timer++;
        rb.AddForce(transform.up * -100f);
        // Each cycle is offset by 40. For example, the second cycle plays the sound at 50, moves
        // to pose2 at 60, shows the weapon at 65 and hides it at 67.
        if (timer == 10 || timer == 50 || timer == 90 || timer == 130)
        {
            ad.Play();
        }
        if (timer == 25 || timer == 65 || timer == 105 || timer == 145)
        {
            weapon.SetActive(true);
        }
        if (timer == 20)
        {
            gameObject.transform.position = pose1.transform.position;
        }
        if (timer == 60)
        {
            gameObject.transform.position = pose2.transform.position;
        }
        if (timer == 100)
        {
            gameObject.transform.position = pose3.transform.position;
        }
        if (timer == 140)
        {
            gameObject.transform.position = pose4.transform.position;
        }
        if (timer == 27 || timer == 67 || timer == 107 || timer == 147)
        {
            weapon.SetActive(false);
        }
        if (timer == 340)
        {
            Destroy(gameObject);
        }
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
