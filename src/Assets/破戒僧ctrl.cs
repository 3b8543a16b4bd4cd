/*
 * Drives a boss enemy as a fixed-step state machine. It idles until trigger_collider reports
 * contact or it takes damage, then plays a trigger animation before walking toward player. When
 * one of four attack colliders reports contact and atk_cd has run out, it starts one of four timed
 * attacks. Each attack counts its own timer and changes animation, velocity, sound and weapon
 * hitboxes on set steps. OnTriggerEnter2D subtracts hp for player_weapon hits, and Update handles
 * death.
 */
using UnityEngine;

public class 破戒僧ctrl : MonoBehaviour
{

    public Vector2 scale;
    string status;
    Rigidbody2D rb;
    public Animator animator;
    
    string monster_idle = "boss3_idle";
    string monster_run = "boss3_walk";
    string monster_trigger = "enemy3 trigger";
    string monster_atk = "boss3_atk1";
    string monster_atk2 = "boss3_atk2";
    string monster_atk3 = "boss3_atk3";
    string monster_atk4 = "boss3_atk4";
    string monster_atk5 = "boss3_atk5";
    string monster_atk6 = "boss3_atk6";
    string monster_die = "boss3_disappear";
    public string current_state;
    public float hp = 30;

    public float start_pos;
    public GameObject weapon;
    public GameObject weapon2;
    public GameObject weapon3;
    public GameObject blood_pos;
    public GameObject particle_blood;
    public AudioClip scream1, scream2, slash;
    public AudioSource audio_source, audio_source2;

    public GameObject atk_collider;
    public GameObject atk_collider2;
    public GameObject atk_collider3;
    public GameObject atk_collider4;
    float speed = 2f;
    float blood_count;
    public GameObject player;
    public GameObject trigger_collider;
    public GameObject death;

    float trigger_timer;
    float atk_timer;
    float atk_timer2;
    float atk_timer3;
    float atk_timer4;
    float atk_cd = 40;
    bool is_atk;
    bool is_atk2;
    bool is_atk3;
    bool is_atk4;
    bool player_dead;

    bool is_dead;
    bool is_spawn;
    float blood_timer;

    void Start()
    {
        weapon.SetActive(false);
        weapon2.SetActive(false);
        weapon3.SetActive(false);
        scale = transform.localScale;
        status = "idle";
        rb = gameObject.GetComponent<Rigidbody2D>();
        rb.AddForce(transform.right * start_pos);
    }

    /// <summary>
    /// Calls animator.Play only when the state changes, so calling this every step does not restart
    /// the clip. Because each call replaces the last, the latest call in a step decides the clip.
    /// </summary>
    void ChangeAnimationState(string new_state)
    {
        if (current_state == new_state) return;
        animator.Play(new_state);
        current_state = new_state;
    }

    void FixedUpdate()
    {
        // The cooldown drops every fixed step, even before the boss is triggered. It starts at 40,
        // and each finished attack sets it to 10.
        atk_cd--;
        if (!is_dead)
        {
            if(status == "idle")
            {
                rb.velocity = new Vector2(0, rb.velocity.y);
                ChangeAnimationState(monster_idle);
            }

            if(atk_cd > 0 && current_state != monster_run)
            {
                ChangeAnimationState(monster_idle);
            }

            // Comparing hp with its starting 30 lets any damage wake the boss. The trigger_timer
            // check stops status from returning to triggered once that phase has passed.
            if (trigger_collider.GetComponent<trigger_collider_ctrl>().is_collide || hp != 30)
            {
                if (trigger_timer <= 5)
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

            // trigger_timer exceeds 5 after 6 triggered steps; from then on status stays move.
            if (trigger_timer > 5)
            {
                status = "move";
            }

            // Chasing runs only while no attack is active. Within 0.1 units of the player on X,
            // the previous velocity is kept.
            if (status == "move" && !is_atk && !is_atk2 && !is_atk3 && !is_atk4)
            {
                ChangeAnimationState(monster_run);
                if (gameObject.transform.position.x > player.transform.position.x + 0.1f)
                {
                    rb.velocity = new Vector2(-speed, rb.velocity.y);
                }
                if (gameObject.transform.position.x < player.transform.position.x - 0.1f)
                {
                    rb.velocity = new Vector2(speed, rb.velocity.y);
                }
            }
            
            // Each attack starts only when the other three are inactive and atk_cd is 0 or less.
            // The blocks run in order, so the first to set its flag in a step blocks the later
            // ones.
            if(status == "move" && atk_collider.GetComponent<trigger_collider_ctrl>().is_collide && !is_atk2 && !is_atk3 && !is_atk4 && atk_cd <= 0)
            {
                is_atk = true;
            }

            if(is_atk)
            {
                atk_timer++;
            }

            // Random.Range with int arguments returns 0 to 9. Values 5–9 play monster_atk and 0–4
            // play monster_atk5, an even split.
            if(atk_timer == 1)
            {
                float ran1 = Random.Range(0, 10);
                if (ran1 >= 5) ChangeAnimationState(monster_atk);
                else if(ran1 < 5) ChangeAnimationState(monster_atk5);
                rb.velocity = new Vector2(0, rb.velocity.y);
            }

            if(atk_timer == 17)
            {
                audio_source2.PlayOneShot(slash);
            }

            // The weapon hitbox is live on steps 36 to 49. The push is localScale.x × -1, so its
            // direction follows the way the sprite faces.
            if(atk_timer == 36)
            {
                rb.velocity = new Vector2(transform.localScale.x * -1, rb.velocity.y);
                weapon.SetActive(true);
            }

            if(atk_timer == 50)
            {
                weapon.SetActive(false);
                rb.velocity = new Vector2(transform.localScale.x * -1, rb.velocity.y);
            }
            
            // Every attack ends like this, clearing its flag and timer and setting atk_cd to 10,
            // so the next attack waits at least 10 fixed steps.
            if(atk_timer == 80)
            {
                is_atk = false;
                atk_timer = 0;
                atk_cd = 10;
            }

            if (status == "move" && atk_collider2.GetComponent<trigger_collider_ctrl>().is_collide && !is_atk && !is_atk3 && !is_atk4 && atk_cd <= 0)
            {
                is_atk2 = true;
            }

            if (is_atk2)
            {
                atk_timer2++;
            }

            if(atk_timer2 == 1)
            {
                ChangeAnimationState(monster_atk2);
                rb.velocity = new Vector2(0, rb.velocity.y);
            }

            // A dash at 110 × the X scale that slows on step 18. Facing is not updated while
            // is_atk2 runs, so the dash cannot flip direction mid-move.
            if(atk_timer2 == 5)
            {
                rb.velocity = new Vector2(transform.localScale.x * 110, rb.velocity.y);
            }

            if(atk_timer2 == 18)
            {
                rb.velocity = new Vector2(transform.localScale.x * -1, rb.velocity.y);
            }

            if(atk_timer2 == 25)
            {
                is_atk2 = false;
                atk_timer2 = 0;
                atk_cd = 10;
            }

            
            if (status == "move" && atk_collider3.GetComponent<trigger_collider_ctrl>().is_collide && !is_atk && !is_atk2 && !is_atk4 && atk_cd <= 0)
            {
                is_atk3 = true;
            }

            if (is_atk3)
            {
                atk_timer3++;
            }

            // Same even split as the first attack, here between monster_atk3 and monster_atk4.
            if(atk_timer3 == 1)
            {
                float ran2 = Random.Range(0, 10);
                if (ran2 >= 5) ChangeAnimationState(monster_atk3);
                else if(ran2 < 5) ChangeAnimationState(monster_atk4);
                rb.velocity = new Vector2(0, rb.velocity.y);
            }

            if(atk_timer3 == 10)
            {
                audio_source2.PlayOneShot(slash);
            }

            // A lunge at -90 × the X scale, with the weapon3 hitbox live on steps 40 to 44.
            if(atk_timer3 == 35)
            {
                rb.velocity = new Vector2(transform.localScale.x * -90, rb.velocity.y);
            }

            if(atk_timer3 == 40)
            {
                weapon3.SetActive(true);
            }

            if(atk_timer3 == 45)
            {
                weapon3.SetActive(false);
                rb.velocity = new Vector2(transform.localScale.x * -1, rb.velocity.y);
            }

            if(atk_timer3 == 90)
            {
                is_atk3 = false;
                atk_timer3 = 0;
                atk_cd = 10;
            }

            if (status == "move" && atk_collider4.GetComponent<trigger_collider_ctrl>().is_collide && !is_atk && !is_atk2 && !is_atk3 && atk_cd <= 0)
            {
                is_atk4 = true;
            }

            if (is_atk4)
            {
                atk_timer4++;
            }

            if(atk_timer4 == 1)
            {
                ChangeAnimationState(monster_atk6);
            }

            if(atk_timer4 == 5)
            {
                rb.velocity = new Vector2(transform.localScale.x * 90, rb.velocity.y);
            }
            
            if(atk_timer4 == 20)
            {
                rb.velocity = new Vector2(transform.localScale.x * 1, rb.velocity.y);
            }

            // The fourth attack is a jump. An upward force fires on step 25. On step 50 a downward
            // force and a ±120 horizontal velocity toward the player's side follow, and the hitbox
            // is live on steps 55 to 64.
            if (atk_timer4 == 25)
            {
                rb.AddForce(transform.up * 2800);
                
            }

            if(atk_timer4 == 50)
            {
                rb.AddForce(transform.up * -5000);
                if (gameObject.transform.position.x > player.transform.position.x + 0.1f)
                {
                    rb.velocity = new Vector2(-120, rb.velocity.y);
                }
                if (gameObject.transform.position.x < player.transform.position.x - 0.1f)
                {
                    rb.velocity = new Vector2(120, rb.velocity.y);
                }
                audio_source2.PlayOneShot(slash);
            }

            if(atk_timer4 == 55)
            {
                weapon3.SetActive(true);
            }

            if(atk_timer4 == 65)
            {
                weapon3.SetActive(false);
                rb.velocity = new Vector2(transform.localScale.x * -1, rb.velocity.y);
            }

            if (atk_timer4 == 110)
            {
                is_atk4 = false;
                atk_timer4 = 0;
                atk_cd = 10;
            }



            // Outside the dash attacks, facing follows horizontal velocity. Moving left keeps the
            // original X scale, moving right negates it, and speeds within ±0.01 leave it
            // unchanged.
            Vector3 theScale = transform.localScale;
            if (!is_atk2 && !is_atk4)
            {
                if (rb.velocity.x < -0.01)
                {
                    theScale.x = scale.x;
                }
                if (rb.velocity.x > 0.01)
                {
                    theScale.x = -scale.x;
                }
            }
            
            transform.localScale = theScale;

        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
    }

    
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "player_weapon" && !is_dead)
        {
            float ran = Random.Range(0f, 10f);
            
            // Each hit removes exactly 1 hp, so with the default hp of 30 the boss dies on the
            // 30th hit.
            hp -= 1;
            Instantiate(particle_blood, blood_pos.transform.position, Quaternion.identity);
            audio_source.PlayOneShot(scream1);
        }
    }

    void Update()
    {
        // Runs every frame while hp is 0 or below. is_dead limits the clip, scream and death
        // object to the first frame, and it also stops the FixedUpdate logic. Weapons, the layer
        // and the horizontal stop are reapplied every frame.
        if(hp <= 0)
        {
            if (!is_dead)
            {
                ChangeAnimationState(monster_die);
                audio_source.PlayOneShot(scream2);
                death.SetActive(true);
            }
            is_dead = true;

            if (!is_spawn)
            {
                is_spawn = true;
            }
            blood_timer++;
            // blood_timer counts frames, so a particle spawns on frames 1, 6, 11 and so on up to
            // 296, 60 in all.
            if (blood_timer % 5 == 1 && blood_timer < 300)
            {
                Instantiate(particle_blood, blood_pos.transform.position, Quaternion.identity);
            }

            weapon.SetActive(false);
            weapon2.SetActive(false);
            weapon3.SetActive(false);
            gameObject.layer = LayerMask.NameToLayer("dead enemy");
            rb.velocity = new Vector2(0, rb.velocity.y);
        }
    }
}
