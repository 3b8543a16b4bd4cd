/*
 * Drives a small exploding enemy that idles until its trigger zone fires or it is damaged, spends
 * 30 physics steps in a trigger animation, then runs at the player and blows itself up on reaching
 * attack range. FixedUpdate advances the status string and step counters; bullet collisions and
 * player weapon triggers subtract hp and leave splatters; Update, seeing hp at or below zero,
 * scatters body parts, drops ammo_case and destroys the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class 自爆蘑菇 : MonoBehaviour
{
    public Vector2 scale;
    private float blood_count;
    string status;
    Rigidbody2D rb;

    public Animator animator;
    public string monster_idle;
    public string current_state;
    string monster_run = "small_mushroom_run";
    string monster_trigger = "small_mushroom_trigger";
    string monster_atk = "small_mushroom_atk";
    [HideInInspector]
    public float start_pos;
    public GameObject weapon;

    /// <summary>
    /// Starting hp; any other value counts as damage and provokes the enemy. A bullet removes 1 and
    /// a weapon hit 5, so two weapon hits kill.
    /// </summary>
    float hp = 10;
    public GameObject blood_pos;
    public GameObject ammo_case;
    public GameObject explosion;
    public GameObject explosion_pos;
    public GameObject blood;
    public GameObject blood2;
    public GameObject blood3;
    public GameObject particle_blood;
    public GameObject big_blood;
    public GameObject body1;
    public GameObject body2;
    public GameObject body3;
    public GameObject body4;
    public AudioClip roar;
    public AudioClip splash;


    public GameObject player;
    public GameObject atk_collider;
    public GameObject trigger_collider;
    float trigger_timer;
    float atk_timer;
    bool is_atk;

    bool player_dead;
    GameObject temp;


    // Start is called before the first frame update
    void Start()
    {
        weapon.SetActive(false);
        scale = transform.localScale;
        status = "idle";
        rb = gameObject.GetComponent<Rigidbody2D>();
        rb.AddForce(transform.right * start_pos);
    }

    void ChangeAnimationState(string new_state)
    {
        if (current_state == new_state) return;
        animator.Play(new_state);
        current_state = new_state;
    }
    void FixedUpdate()
    {

        if (status == "idle")
        {
            rb.velocity = new Vector2(0, rb.velocity.y);
            ChangeAnimationState(monster_idle);
        }

        // Provocation sets triggered only while trigger_timer is 30 or less; on the 31st triggered
        // step the count passes 30 and status becomes move in that same step.
        if (trigger_collider.GetComponent<trigger_collider_red>().triggered || hp != 10f)
        {
            if (trigger_timer <= 30f)
            {
                status = "triggered";
            }
        }
        if (status == "triggered")
        {
            ChangeAnimationState(monster_trigger);
            trigger_timer++;
        }
        if (trigger_timer > 30)
        {
            status = "move";
        }
        if (status == "move" && is_atk == false)
        {
            ChangeAnimationState(monster_run);
            // Runs at 6 units per second toward the player; inside the 0.3 unit band the last
            // velocity is left as is.
            if (gameObject.transform.position.x > player.transform.position.x + 0.3f)
            {
                rb.velocity = new Vector2(-6, rb.velocity.y);
            }
            if (gameObject.transform.position.x < player.transform.position.x - 0.3f)
            {
                rb.velocity = new Vector2(6, rb.velocity.y);
            }
        }
        // Once set, is_atk is never cleared: the enemy halts and the attack counter runs until the
        // object is destroyed.
        if (status == "move" && atk_collider.GetComponent<trigger_collider_red>().triggered)
        {
            is_atk = true;
        }
        if (is_atk == true)
        {
            rb.velocity = new Vector2(0, rb.velocity.y);
            ChangeAnimationState(monster_atk);
            atk_timer++;
        }

        // Weapon collider is live for steps 55 and 56; on step 58 the explosion prefab spawns and
        // the object is destroyed, which takes effect at the end of the frame, so the facing code
        // below still runs.
        if (atk_timer == 55)
        {
            weapon.SetActive(true);
        }
        if (atk_timer == 57)
        {
            weapon.SetActive(false);
        }
        if (atk_timer == 58)
        {
            Instantiate(explosion, explosion_pos.transform.position, Quaternion.identity);
            Destroy(gameObject);
        }

        // Facing follows velocity sign rather than player position: moving toward negative x keeps
        // the stored scale, positive x negates it, and zero leaves it unchanged.
        Vector3 scale = transform.localScale;
        if (rb.velocity.x < 0)
        {
            scale.x = this.scale.x;
        }
        if (rb.velocity.x > 0)
        {
            scale.x = -this.scale.x;
        }
        transform.localScale = scale;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "bullet")
        {
            hp = hp - 1;
            GetComponent<AudioSource>().PlayOneShot(roar);

            // Knockback of 100 along transform.right times scale.x, so it flips with facing; the
            // weapon hit below does the same.
            rb.AddForce(transform.right * (transform.localScale.x * 100));
            foreach (ContactPoint2D point in collision.contacts)
            {
                Vector2 pos = point.point;
                Instantiate(particle_blood, new Vector3(pos.x, pos.y, 0), Quaternion.identity);

                // blood_count cycles 0 to 4 per hit and decals spawn on 0, 2 and 4, so five hits
                // give blood, none, blood2, none, blood3; with several contacts the decal spawns
                // at each and temp holds the last.
                if (blood_count == 0)
                {
                    temp = Instantiate(blood, new Vector3(pos.x, pos.y, 0), Quaternion.identity);
                }
                if (blood_count == 2)
                {
                    temp = Instantiate(blood2, new Vector3(pos.x, pos.y, 0), Quaternion.identity);
                }
                if (blood_count == 4)
                {
                    temp = Instantiate(blood3, new Vector3(pos.x, pos.y, 0), Quaternion.identity);
                }
                
            }
            // Mirrors the decal when facing negative scale; the even check matches the spawn
            // steps, so temp is the decal from this hit.
            if (transform.localScale.x<0&&blood_count%2==0)
            {
                temp.transform.localScale = new Vector3(-temp.transform.localScale.x,temp.transform.localScale.y,temp.transform.localScale.z);
            }
            blood_count++;
            if (blood_count >= 5)
            {
                blood_count = 0;
            }
        }
    }


    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "player_weapon")
        {
            // Uses the same five-step decal cycle as bullets, but at blood_pos and without contact
            // particles.
            hp = hp - 5;
            GetComponent<AudioSource>().PlayOneShot(splash);

            rb.AddForce(transform.right * (transform.localScale.x * 100));
            if (blood_count == 0)
            {
                temp = Instantiate(blood, blood_pos.transform.position, Quaternion.identity);
            }
            if (blood_count == 2)
            {
                temp = Instantiate(blood2, blood_pos.transform.position, Quaternion.identity);
            }
            if (blood_count == 4)
            {
                temp = Instantiate(blood3, blood_pos.transform.position, Quaternion.identity);
            }
            if (transform.localScale.x < 0 && blood_count % 2 == 0)
            {
                temp.transform.localScale = new Vector3(-temp.transform.localScale.x,temp.transform.localScale.y,temp.transform.localScale.z);
            }
            blood_count++;
            if (blood_count >= 5)
            {
                blood_count = 0;
            }
        }
    }


    // Update is called once per frame
    void Update()
    {

        if (hp <= 0)
        {
            Instantiate(blood3, blood_pos.transform.position, Quaternion.identity);
            GameObject temp = Instantiate(body1, blood_pos.transform.position, Quaternion.identity);
            GameObject temp1 = Instantiate(body2, blood_pos.transform.position, Quaternion.identity);
            GameObject temp2 = Instantiate(body3, blood_pos.transform.position, Quaternion.identity);
            GameObject temp3 = Instantiate(body4, blood_pos.transform.position, Quaternion.identity);
            Instantiate(big_blood, blood_pos.transform.position, Quaternion.identity);
            // Each part is thrown with an x speed scaled by facing; with scale.x of 1, body1 gets
            // (-30, 6), body2 (24, 8), body3 (17, 6), body4 (-10, 3).
            temp.GetComponent<Rigidbody2D>().velocity = new Vector2(transform.localScale.x * -30,6);
            temp1.GetComponent<Rigidbody2D>().velocity = new Vector2(transform.localScale.x * 24, 8);
            temp2.GetComponent<Rigidbody2D>().velocity = new Vector2(transform.localScale.x * 17, 6);
            temp3.GetComponent<Rigidbody2D>().velocity = new Vector2(transform.localScale.x * -10, 3);

            Instantiate(ammo_case, blood_pos.transform.position, Quaternion.identity);
            Destroy(gameObject);
        }
    }
}
