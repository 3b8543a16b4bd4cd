/*
 * Rotates a turret toward the player while the turret sensor's trigger_collider_ctrl reports
 * contact, and fires a bullet every 50 physics steps during that time.
 */
using UnityEngine;

public class 炮台控制 : MonoBehaviour
{

    public GameObject player;
    public GameObject turret;
    public GameObject bullet_pre;
    public Transform firepoint;
    public AudioClip gun;
    float angle;
    float timer = 0; 
    float bullet_force = 8f;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
       
    }
    void FixedUpdate()
    {
        timer += 1;
        if (turret.GetComponent<trigger_collider_ctrl>().is_collide)
        {
            Vector2 direction = player.transform.position - transform.position;
            // Atan2 measures from the +x axis; subtracting 90 degrees turns the object's up axis,
            // which the bullet impulse uses through firepoint.up, toward the player.
            angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg - 90f;
            transform.rotation = Quaternion.Euler(Vector3.forward * angle);
            // The timer also runs while nobody is in range, so the first shot can come anywhere
            // from 0 to 49 steps after detection.
            if (timer % 50 == 0)
            {
                shoot();
            }

        }
    }
    void shoot()
    {
        GameObject bullet;
        // The bullet inherits the firepoint's rotation and gets a one-off impulse of 8 along its
        // up axis. It is destroyed after 2 seconds whatever it hits.
        bullet = Instantiate(bullet_pre, firepoint.position, firepoint.rotation);
        bullet.GetComponent<Rigidbody2D>().AddForce(firepoint.up * bullet_force, ForceMode2D.Impulse);
        GetComponent<AudioSource>().PlayOneShot(gun);
        Destroy(bullet, 2f);
    }
}
