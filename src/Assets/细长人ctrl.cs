/*
 * Runs a melee enemy in fixed steps. It idles until trigger_collider's trigger_collider_red
 * reports triggered or it loses hp, plays a trigger animation for 76 steps, then chases player and
 * attacks when atk_collider reports contact. A bullet collision removes 1 hp and a player_weapon
 * trigger removes 5, but only while status is move. Both add knockback and leave blood decals in a
 * cycle. Update handles death once hp reaches 0.
 */
using UnityEngine;

public class 细长人ctrl : MonoBehaviour
{

    public Vector2 scale;
    string status;
    Rigidbody2D rb;
    public Animator animator;
    public string monster_idle;
    string monster_run = "细长人run";
    string monster_trigger = "细长人trigger";
    string monster_atk = "细长人atk";
    string monster_die = "细长人die";
    public string current_state;
    float hp = 120f;
    public float start_pos;
    public GameObject weapon, blood_pos;
    public GameObject blood, blood2, blood3;
    public GameObject particle_blood, big_blood, ammo_case;
    public GameObject atk_collider;
    public AudioClip roar, splash;
    float blood_count;
    public GameObject player;
    public GameObject trigger_collider;

    float trigger_timer;
    float atk_timer;
    bool is_atk;
    bool player_dead;

    bool is_dead;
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

    /// <summary>
    /// Skips animator.Play when the state is unchanged, so calls made every step do not restart
    /// clips.
    /// </summary>
    void ChangeAnimationState(string new_state)
    {
        if (current_state == new_state) return;
        animator.Play(new_state);
        current_state = new_state;
    }

    void FixedUpdate()
    {
        if (!is_dead)
        {
            if(status == "idle")
            {
                rb.velocity = new Vector2(0, rb.velocity.y);
                ChangeAnimationState(monster_idle);
            }

            // Comparing hp with its starting 120 treats any damage as a trigger. The trigger_timer
            // check stops status from returning to triggered once the phase has passed.
            if (trigger_collider.GetComponent<trigger_collider_red>().triggered || hp != 120)
            {
                if (trigger_timer <= 75)
                {
                    status = "triggered";
                    gameObject.tag = ("monster");
                }

            }

            if (status == "triggered")
            {
                ChangeAnimationState(monster_trigger);
                trigger_timer++;

            }

            if (trigger_timer > 75)
            {
                status = "move";
            }

            // Chases at speed 4, with a 0.5-unit dead zone on X, only while not attacking.
            if (status == "move" && !is_atk)
            {
                ChangeAnimationState(monster_run);
                if (gameObject.transform.position.x > player.transform.position.x + 0.5f)
                {
                    rb.velocity = new Vector2(-4, rb.velocity.y);
                }
                if (gameObject.transform.position.x < player.transform.position.x - 0.5f)
                {
                    rb.velocity = new Vector2(4, rb.velocity.y);
                }
            }

            // Once set, is_atk runs for 75 steps whether or not contact continues, holding the
            // enemy still with the hitbox live on steps 46 to 54. There is no cooldown, so
            // continued contact starts a new attack on the next step.
            if (status == "move" && atk_collider.GetComponent<trigger_collider_red>().triggered)
            {
                is_atk = true;
            }

            if (is_atk)
            {
                rb.velocity = new Vector2(0, rb.velocity.y);
                ChangeAnimationState(monster_atk);
                atk_timer++;
            }

            if (atk_timer == 46)
            {
                weapon.SetActive(true);
            }

            if (atk_timer == 55)
            {
                weapon.SetActive(false);
            }
            
            if (atk_timer == 75)
            {
                is_atk = false;
                atk_timer = 0;
            }

            // Facing follows horizontal velocity. A velocity of exactly 0 keeps the current scale,
            // so the enemy keeps its last facing while attacking.
            Vector3 theScale = transform.localScale;
            if (rb.velocity.x < 0)
            {
                theScale.x = scale.x;
            }
            if (rb.velocity.x > 0)
            {
                theScale.x = -scale.x;
            }
            
            transform.localScale = theScale;

        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "bullet" && status == "move" && !is_dead)
        {
            hp -= 1;
            GetComponent<AudioSource>().PlayOneShot(roar);
            // Knockback runs along transform.right, multiplied by the X scale, whose sign tracks
            // facing.
            rb.AddForce(transform.right * transform.localScale.x *100);

            // A particle spawns at every contact point. A decal appears only when blood_count is
            // 0, 2 or 4, so three of every five hits leave one, cycling blood, blood2 and blood3.
            foreach (ContactPoint2D c in collision.contacts)
            {
                Vector2 pos = c.point;
                Instantiate(particle_blood, new Vector3(pos.x, pos.y, 0), Quaternion.identity);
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

            // While facing with negative X scale, the decal just made (even blood_count) is
            // mirrored. temp holds the last decal created, so with several contact points only
            // that one flips.
            if (transform.localScale.x < 0 && blood_count % 2 == 0)
            {
                temp.transform.localScale = new Vector3(-temp.transform.localScale.x, temp.transform.localScale.y, temp.transform.localScale.z);
            }

            blood_count++;
            if (blood_count >= 5) blood_count = 0;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "player_weapon" && status == "move" && !is_dead)
        {
            // A weapon hit costs 5 hp against a bullet's 1, so from 120 it takes 24 weapon hits or
            // 120 bullet hits.
            hp -= 5;
            GetComponent<AudioSource>().PlayOneShot(splash);
            rb.AddForce(transform.right * transform.localScale.x * 100);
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
                temp.transform.localScale = new Vector3(-temp.transform.localScale.x, temp.transform.localScale.y, temp.transform.localScale.z);
            }

            blood_count++;
            if (blood_count >= 5) blood_count = 0;
        }
    }

    void Update()
    {
        // Runs every frame once hp is 0 or below. The die clip and ammo_case drop happen once
        // through is_dead, which also stops the FixedUpdate logic. The weapon and the "dead enemy"
        // layer are reapplied every frame.
        if(hp <= 0)
        {
            if (!is_dead)
            {
                ChangeAnimationState(monster_die);
                Instantiate(ammo_case, blood_pos.transform.position, Quaternion.identity);
            }
            is_dead = true;
            weapon.SetActive(false);
            gameObject.layer = LayerMask.NameToLayer("dead enemy");
        }
    }
}
