/*
 * Runs a ranged enemy whose status string moves from idle to triggered to move. It is set off by
 * its trigger_collider_red or by taking any damage. In the move status, FixedUpdate chases the
 * player, and when atk_collider reports contact it runs a 70-step shooting attack followed by a
 * 120-step cooldown. Bullet and weapon hits take hp, push the enemy back and leave a blood decal
 * on every other hit. Update detects hp reaching 0, plays the death animation, drops ammo_case
 * once and moves the enemy to the "dead enemy" layer.
 */
using UnityEngine;

public class enemy_lab_vtrl : MonoBehaviour
{
    public Vector2 scale;
    private string status;
    private Rigidbody2D rb;
    public Animator animator;
    /// <summary>
    /// Set from outside the script; this is the clip played while status is "idle".
    /// </summary>
    public string monster_idle;
    public string current_state;
    public float start_pos;
    public GameObject blood_pos;
    public GameObject blood;
    public GameObject blood2;
    public GameObject blood3;
    public GameObject particle_blood;
    public GameObject big_blood;
    public GameObject ammo_case;
    public GameObject atk_collider;
    public GameObject firepoint;
    public GameObject bullet;

    public AudioClip roar;
    public AudioClip splash;
    /// <summary>
    /// blood_count counts hits from 0 to 4 and then wraps; decals are spawned only at counts 0, 2
    /// and 4.
    /// </summary>
    float blood_count = 0;
    public GameObject player;
    public GameObject trigger_collider;
    private float trigger_timer=0;
    private float atk_timer =0;
    bool is_atk;

    private string monster_run="enemy_run";
    private string monster_trigger="enemy_trigger";
    private string monster_atk="enemy_atk";
    private string monster_die="enemy_die";
    private string monster_pause="enemy_pause";

    /// <summary>
    /// Full hp is 40. FixedUpdate treats any other value as having been hit, which triggers the
    /// enemy.
    /// </summary>
    private float hp=40;

    bool player_dead,is_dead,atk_cd;

    float atk_cd_timer;

    GameObject temp;
    void Start()
    {
        scale = transform.localScale;
        status = "idle";
        rb=gameObject.GetComponent<Rigidbody2D>();
        // The starting push scales transform.right by start_pos, so a value of 0 leaves the enemy
        // at rest.
        rb.AddForce(transform.right * start_pos);
    }
    void ChangeAnimationState(string new_state)
    {
        // Plays only on a change of state. This lets FixedUpdate call it every step without
        // restarting clips.
        if (current_state == new_state) return;

        animator.Play(new_state);

        current_state = new_state;
    }
    void FixedUpdate()
    {
        if(is_dead==false)
        {
            if(status == "idle")
            {
                rb.velocity = new Vector2(0, rb.velocity.y);
                ChangeAnimationState(monster_idle);
            }

            // Triggering is accepted only while trigger_timer is at most 50; after that, status is
            // held at "move" on every step.
            if (trigger_collider.GetComponent<trigger_collider_red>().triggered == true||hp != 40)
            {
                if(trigger_timer <= 50)
                {
                    status = "triggered";
                    // The tag changes to "monster" once triggered, so other code that looks for
                    // that tag sees the enemy only after it wakes.
                    gameObject.tag="monster";
                }
            }
            if(status=="triggered")
            {
                ChangeAnimationState(monster_trigger);
                // The trigger animation plays for about 51 steps: trigger_timer counts from 1 and
                // the move status takes over once it passes 50.
                trigger_timer++;
            }
            if(trigger_timer>50)
            {
                status="move";
            }


            // While in cooldown the enemy still moves but skips the run clip, so the pause
            // animation stays visible.
            if(status=="move"&&is_atk==false)
            {
                if(atk_cd==false)
                {
                    ChangeAnimationState(monster_run);
                }
                
                // The enemy chases at speed 3 when more than 0.5 units from the player; inside
                // that band it keeps its current velocity.
                if(gameObject.transform.position.x>player.transform.position.x+0.5f)
                {
                    rb.velocity=new Vector2(-3,rb.velocity.y);
                }
                if(gameObject.transform.position.x<player.transform.position.x-0.5f)
                {
                    rb.velocity=new Vector2(3,rb.velocity.y);
                }
            }


            // If atk_collider fires during cooldown, is_atk is set at once. This halts the chase
            // block, and the attack itself waits until atk_cd clears.
            if(status=="move" && atk_collider.GetComponent<trigger_collider_red>().triggered==true)
            {
                is_atk=true;
            }
            if(is_atk == true&&atk_cd==false)
            {
                rb.velocity=new Vector2(0,rb.velocity.y);
                ChangeAnimationState(monster_atk);
                atk_timer++;
                
                
            }
            // At step 50 of the attack, the bullet is fired at 70 times the x scale in the
            // opposite direction. Because moving left restores the original scale, the shot goes
            // the way the enemy faces.
            if(atk_timer==50)
            {
                Instantiate(bullet,firepoint.transform.position,Quaternion.identity)
                .GetComponent<Rigidbody2D>()
                .velocity=new Vector2(-70*transform.localScale.x,0);
            }
            // Step 70 ends the attack and starts the cooldown. Both counters step by 1, so the
            // exact tests at 50, 70 and 120 are always reached.
            if(atk_timer==70)
            {
                is_atk = false;
                atk_cd=true;
                atk_timer=0;
            }
            if(atk_cd==true)
            {
                atk_cd_timer++;
                ChangeAnimationState(monster_pause);
            }
            if(atk_cd_timer==120)
            {
                atk_cd=false;
                atk_cd_timer=0;
            }

            Vector3 temp_vec3 = transform.localScale;

            if (rb.velocity.x < 0f)
            {
                temp_vec3.x = scale.x;
            }
            if (rb.velocity.x > 0f)
            {
                temp_vec3.x = -scale.x;
            }

            transform.localScale = temp_vec3;
        }
    }
    void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.tag == "bullet" && status == "move" && is_dead==false)
        {
            hp -= 1;
            GetComponent<AudioSource>().PlayOneShot(roar);
            // The knockback force is transform.right times x scale times 100, so it flips
            // direction with the enemy's facing.
            rb.AddForce(transform.right * (transform.localScale.x * 100f));
            foreach (ContactPoint2D contact in collision.contacts)
                {
                    Vector2 collisionPoint = contact.point;

                    // A particle burst is spawned at every contact point on every hit. Only the
                    // decal depends on blood_count, and when there are several contacts, temp
                    // holds the decal from the last one.
                    Instantiate(particle_blood,new Vector3(collisionPoint.x,collisionPoint.y,0),Quaternion.identity);
                    
                    if(blood_count == 0)
                    {
                        temp = Instantiate(blood,new Vector3(collisionPoint.x,collisionPoint.y,0),Quaternion.identity);
                    }
                    if(blood_count == 2)
                    {
                        temp = Instantiate(blood2,new Vector3(collisionPoint.x,collisionPoint.y,0),Quaternion.identity);
                    }
                    if(blood_count == 4)
                    {
                        temp = Instantiate(blood3,new Vector3(collisionPoint.x,collisionPoint.y,0),Quaternion.identity);
                    }
                }
                // An even blood_count means a decal was spawned on this hit, so it is mirrored to
                // match a left-facing enemy. For example, hits one to five give counts 0 to 4,
                // which spawn blood, blood2 and blood3 on the first, third and fifth hits.
                if(transform.localScale.x<0&&blood_count%2==0)
                {
                    temp.transform.localScale = new Vector3(-temp.transform.localScale.x,temp.transform.localScale.y,temp.transform.localScale.z);
                }

                blood_count++;
                if(blood_count>=5)
                {
                    blood_count=0;
                }
        }
    }
    void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "player_weapon" && status == "move"&&  is_dead == false)
        {
            // A melee hit takes 5 hp instead of the bullet's 1, and the decal is placed at
            // blood_pos instead of at the contact point.
            hp -= 5;
            GetComponent<AudioSource>().PlayOneShot(splash);
            rb.AddForce(transform.right * (transform.localScale.x * 100f));

            if(blood_count == 0)
                    {
                        temp = Instantiate(blood,blood_pos.transform.position,Quaternion.identity);
                    }
                    if(blood_count == 2)
                    {
                        temp = Instantiate(blood2,blood_pos.transform.position,Quaternion.identity);
                    }
                    if(blood_count == 4)
                    {
                        temp = Instantiate(blood3,blood_pos.transform.position,Quaternion.identity);
                    }
                    if(transform.localScale.x<0&&blood_count%2==0)
                {
                    temp.transform.localScale = new Vector3(-temp.transform.localScale.x,temp.transform.localScale.y,temp.transform.localScale.z);
                }
                    blood_count++;
                    if(blood_count>=5)
                    {
                        blood_count=0;
                    }
        }

    }

    void Update()
    {
        // Death is handled here and not in the damage callbacks, so it catches hp dropping to 0 or
        // below from any source. Checking is_dead first means ammo_case drops only once.
        if(hp<=0)
        {
            if(is_dead==false)
            {
                ChangeAnimationState(monster_die);

                Instantiate(ammo_case,blood_pos.transform.position,Quaternion.identity);
            }
            is_dead=true;
            // Switching to the "dead enemy" layer happens after FixedUpdate has stopped its logic
            // for the body.
            gameObject.layer = LayerMask.NameToLayer("dead enemy");
        }
    }
}
