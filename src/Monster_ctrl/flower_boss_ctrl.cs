/*
 * Runs a boss that stays still until its trigger zone fires and raises big_spike during a 26-step
 * wake-up. It then walks toward the player and, whenever its attack zone reports contact, plays
 * the next attack in an eight-slot rotation. FixedUpdate counts physics steps for all timing;
 * atk_count picks which attack block runs, and the three blocks share one attack timer and one
 * cooldown timer. Bullets and player weapons cost 1 and 5 hp, push the boss back and leave blood
 * decals on a five-hit cycle. Update handles death.
 */
using UnityEngine;

public class flower_boss_ctrl : MonoBehaviour
{
    public Vector2 scale;
    private string status;
    private Rigidbody2D rb;
    public Animator animator;
    private string monster_idle = "boss1_idle";
    private string monster_run = "boss1_walk";
    private string monster_trigger = "boss1_trigger";
    private string monster_atk = "boss1_atk";
    private string monster_atk2 = "boss1_atk2";
    private string monster_die = "boss1_die";
    public string current_state;

    /// <summary>
    /// With the default 500, that is 500 bullet hits, 100 weapon hits, or any mix.
    /// </summary>
    public float hp = 500;

    public GameObject player;

    public float start_pos;

    public GameObject weapon;

    public GameObject trigger_collider;

    public GameObject blood_pos;

    public GameObject spike;
    public GameObject big_spike;

    public GameObject particle_blood;

    public GameObject explode_mush;

    public GameObject spawn_point;

    public GameObject spawn_point2;

    public GameObject spawn_point3;

    public GameObject door;

    public GameObject blood;
    public GameObject blood2;
    public GameObject blood3;

    public GameObject big_blood;

    public GameObject ammo_case;

    public GameObject atk_collider;

    /// <summary>
    /// Shared by both hit handlers and cycling from 0 to 4; a decal spawns only on 0, 2 and 4.
    /// </summary>
    private float blood_count;

    public GameObject hp_bg;

    public GameObject hp_bar;

    public AudioClip roar;
    public AudioClip splash;

    private float trigger_timer;

    private float atk_timer;

    private bool is_atk;

    private bool player_dead;

    private bool is_dead;

    private float atk_count;

    /// <summary>
    /// True during the idle pause after each attack; it blocks both walking and the start of the
    /// next attack.
    /// </summary>
    private bool atk_cd;

    private float atk_cd_timer;

    /// <summary>
    /// The most recent decal spawned, which the hit handlers flip when localScale.x is negative.
    /// </summary>
    private GameObject temp;

    // Start is called before the first frame update
    void Start()
    {
        weapon.SetActive(false);
        scale = transform.localScale;

        status = "idle";


        rb = this.gameObject.GetComponent<Rigidbody2D>();
        rb.AddForce(transform.right * start_pos);

        // The health bar stays hidden until the wake-up ends.
        hp_bg.SetActive(false);
        hp_bar.SetActive(false);
    }

    void ChangeAnimationState(string new_state)
    {

        if (current_state == new_state)
        {
            return;
        }

        animator.Play(new_state);

        current_state = new_state;
    }

    private bool is_spawn;

    void FixedUpdate()
    {
        if (!is_dead)
        {
            if (status == "idle")
            {


                rb.velocity = new Vector2(0,rb.velocity.y);

                ChangeAnimationState(monster_idle);
            }
         
            // The ≤25 bound keeps the zone from putting the boss back into "triggered" once it has
            // started moving.
            if (trigger_collider.GetComponent<trigger_collider_red>().triggered == true &&
                trigger_timer <= 25)
            {
                status = "triggered";
                this.gameObject.tag = "monster";
            }
            if (status == "triggered")
            {
                ChangeAnimationState(monster_trigger);
                trigger_timer++;
            }
            if(trigger_timer == 5)
            {
                // big_spike rises at 50 units/s from step 5 until step 16 stops it.
                big_spike.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 50);
                
            }
            if (trigger_timer == 16)
            {
                big_spike.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
            }
            if (trigger_timer > 25)
            {
                // Reached on the 26th triggered step. The bars are re-enabled each step until
                // death hides them.
                status = "move";

                hp_bg.SetActive(true);
                hp_bar.SetActive(true);
            }
            if (status == "move" && !is_atk && !atk_cd)
            {
                ChangeAnimationState(monster_run);

                // Chases at 2.5 units/s. Within 0.5 of the player's x neither branch fires, and
                // the previous horizontal speed is kept.
                if (this.gameObject.transform.position.x > player.transform.position.x + 0.5f)
                {
                    rb.velocity = new Vector2(-2.5f, rb.velocity.y);
                }
                if (this.gameObject.transform.position.x < player.transform.position.x - 0.5f)
                {
                    rb.velocity = new Vector2(2.5f, rb.velocity.y);
                }

            }

            if (status == "move" && atk_collider.GetComponent<trigger_collider_red>().triggered == true )
            {
                // Set even during a cooldown; the attack blocks wait for atk_cd to clear before
                // acting on it.
                is_atk = true;
            }


            //Atk1

            if (atk_count == 8)
            {
                // Count 8 follows the mushroom attack's cooldown. No block matches it, so it is
                // reset here at the start of the next step.
                atk_count = 0;
            }
            // The rotation runs swing (0), spike (1), swing (2), spike (3), swing (4), spike (5),
            // swing (6), mushrooms (7).
            if (atk_count == 0 || atk_count == 2 || atk_count == 4 || atk_count == 6)
            {
                if (is_atk && !atk_cd)
                {
                    // The boss stands still while swinging. The weapon is active for steps 63 to
                    // 67 and the swing is over at 90, followed by a 5-step cooldown before
                    // atk_count advances.
                    rb.velocity = new Vector2(0, rb.velocity.y);
                    ChangeAnimationState(monster_atk);
                    atk_timer++;

                }
                if (atk_timer == 63)
                {
                    weapon.SetActive(true);
                }
                if (atk_timer == 68)
                {
                    weapon.SetActive(false);
                }
                if (atk_timer == 90)
                {
                    is_atk = false;
                    atk_cd = true;
                    atk_timer = 0;
                }
                if (atk_cd)
                {
                    atk_cd_timer++;
                    ChangeAnimationState(monster_idle);
                }
                if (atk_cd_timer == 5)
                {
                    atk_cd = false;
                    atk_cd_timer = 0;
                    // The next block is checked later in this same step, so if is_atk is already
                    // set the following attack begins immediately.
                    atk_count++;
                }
            }

            //Atk2 spike

            if (atk_count == 1 || atk_count == 3 || atk_count == 5)
            {
                if (is_atk && !atk_cd)
                {
                    rb.velocity = new Vector2(0, rb.velocity.y);
                    ChangeAnimationState(monster_atk2);
                    atk_timer++;

                }
                if (atk_timer == 60)
                {
                    // The spike rises at 25 units/s for 10 steps, holds for 10, falls at the same
                    // speed for 10 and stops at 90. The attack ends at 100 and cools down for 10
                    // steps.
                    spike.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 25);
                }
                if (atk_timer == 70)
                {
                    spike.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
                }
                if (atk_timer == 80)
                {
                    spike.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -25);
                }
                if (atk_timer == 90)
                {
                    spike.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
                }
                if (atk_timer == 100)
                {
                    is_atk = false;
                    atk_cd = true;
                    atk_timer = 0;
                }
                if (atk_cd)
                {
                    atk_cd_timer++;
                    ChangeAnimationState(monster_idle);
                }
                if (atk_cd_timer == 10)
                {
                    atk_cd = false;
                    atk_cd_timer = 0;
                    atk_count++;
                }
            }

            //atk3

            if (atk_count == 7)
            {
                if (is_atk && !atk_cd)
                {
                    rb.velocity = new Vector2(0, rb.velocity.y);
                    ChangeAnimationState(monster_atk2);
                    atk_timer++;

                }
                if (atk_timer == 60)
                {
                    // Spawns one explode_mush per spawn point at step 60, played with the spike
                    // attack's animation.
                    Instantiate(explode_mush, spawn_point.transform.position, Quaternion.identity);

                    Instantiate(explode_mush, spawn_point2.transform.position, Quaternion.identity);

                    Instantiate(explode_mush, spawn_point3.transform.position, Quaternion.identity);
                }

                if (atk_timer == 100)
                {
                    is_atk = false;
                    atk_cd = true;
                    atk_timer = 0;
                }
                if (atk_cd)
                {
                    atk_cd_timer++;
                    ChangeAnimationState(monster_idle);
                }
                if (atk_cd_timer == 10)
                {
                    atk_cd = false;
                    atk_cd_timer = 0;
                    atk_count++;
                }
            }

           
            // Faces by horizontal speed: moving left uses the starting scale.x and moving right
            // uses its negation. At zero speed the current facing is kept.
            Vector3 temp_scale = transform.localScale;

            if(rb.velocity.x < 0 )
            {
                temp_scale.x = scale.x;
            }
            if (rb.velocity.x > 0 )
            {
                temp_scale.x = -scale.x;
            }
            transform.localScale = temp_scale;

        }


    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Bullet collisions count only in "move" and while alive, so hits during sleep or wake-up
        // do nothing.
        if(collision.gameObject.tag == "bullet" && status == "move" && !is_dead)
        {
            hp -= 1;
            GetComponent<AudioSource>().PlayOneShot(roar);
                // With localScale.x = 1 the push is 100 along transform.right; a negative scale
                // reverses it.
                rb.AddForce(transform.right * transform.localScale.x * 100);
            foreach (ContactPoint2D hit in collision.contacts)
            {
                Vector2 point;


                point = hit.point;
                Instantiate(particle_blood, new Vector3(point.x, point.y, 0), Quaternion.identity);
                // Each contact point gets a particle, but blood_count advances once per collision.
                // Counts 0, 2 and 4 spawn blood, blood2 and blood3; counts 1 and 3 spawn none.
                if(blood_count == 0)
                {
                    
                    temp = Instantiate(blood, new Vector3(point.x, point.y, 0), Quaternion.identity);
                }
                else if(blood_count == 2)
                {
                    
                    temp = Instantiate(blood2, new Vector3(point.x, point.y, 0), Quaternion.identity);
                }
                else if(blood_count == 4)
                {
                    
                    temp = Instantiate(blood3, new Vector3(point.x, point.y, 0), Quaternion.identity);
                }
            }
            // Only even counts spawned a decal in this hit, so only those are flipped to match a
            // negative facing.
            if(transform.localScale.x < 0 && blood_count % 2 == 0)
            {
                temp.transform.localScale = new Vector3(-temp.transform.localScale.x, temp.transform.localScale.y, temp.transform.localScale.z);
            }
            blood_count++;
            if(blood_count >= 5)
            {
                blood_count = 0;
            }
        }
        
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "player_weapon" && status == "move" && !is_dead)
        {

            // Player weapons cost 5 hp and share blood_count with bullets, so the decal cycle
            // interleaves both kinds of hit.
            hp -= 5;

            GetComponent<AudioSource>().PlayOneShot(splash);

            rb.AddForce(transform.right * transform.localScale.x * 100);

            

                if (blood_count == 0)
                {

                    temp = Instantiate(blood, blood_pos.transform.position, Quaternion.identity);
                }
                else if (blood_count == 2)
                {

                    temp = Instantiate(blood2, blood_pos.transform.position, Quaternion.identity);
                }
                else if (blood_count == 4)
                {

                    temp = Instantiate(blood3, blood_pos.transform.position, Quaternion.identity);
                }
            
            if (transform.localScale.x < 0 && blood_count % 2 == 0)
            {
                temp.transform.localScale = new Vector3(-temp.transform.localScale.x, temp.transform.localScale.y, temp.transform.localScale.z);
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
        // Applied every rendered frame. At the default 0.02 s fixed step, each call adds a
        // downward force of 0.3.
        rb.AddForce(transform.up * -15 * Time.fixedDeltaTime);
        if (hp <= 0)
        {
            // This block repeats every frame while hp is 0 or less, holding the body still.
            rb.velocity = new Vector2(0, 0);


            // Points the door's door_dash_script at scene "school5" once the boss is down.
            door.GetComponent<door_dash_script>().scene_name = "school5";

            if (is_dead == false)
            {
                // The is_dead guard plays the die animation and drops one ammo_case only on the
                // first frame.
                ChangeAnimationState(monster_die);
                Instantiate(ammo_case, blood_pos.transform.position, Quaternion.identity);
            }
            is_dead = true;

            weapon.SetActive(false);
            
            // Both spike objects are removed along with the boss.
            Destroy(big_spike);
            Destroy(spike);
            
            this.gameObject.layer = LayerMask.NameToLayer("dead enemy");

            hp_bg.SetActive(false);
            hp_bar.SetActive(false);
        }

    }
}
