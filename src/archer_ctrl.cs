/*
 * Runs an enemy archer as a tick-counting state machine in FixedUpdate. It idles until the player
 * enters trigger_collider or it loses hp, plays a trigger clip for six ticks, then walks toward
 * the player's x. Two attacks, a bow shot and a lunge, are sequenced by their own tick counters,
 * and the shared countdown atk_cd keeps one from following straight after another.
 * OnTriggerEnter2D takes hp on weapon hits, and Update handles death once hp reaches zero,
 * throwing head, limb and bow pieces and spraying blood.
 */
using UnityEngine;

public class archer_ctrl : MonoBehaviour
{
    /// <summary>
    /// Starting scale, saved in Start; facing is set by copying its x or its negated x, so the sign
    /// relative to this value decides the direction.
    /// </summary>
    public Vector2 scale;
    private string status;
    Rigidbody2D rb;

    private string monster_idle = "archer_idle";
    private string monster_run = "boss3_walk";
    private string monster_trigger = "enemy3 trigger";
    private string monster_atk = "archer_atk";
    private string monster_atk2 = "archer";
    private string monster_atk3 = "boss3_atk3";
    private string monster_atk4 = "boss3_atk4";
    private string monster_atk5 = "boss3_atk5";
    private string monster_atk6 = "boss3_atk6";
    private string monster_die = "archer_disappear";
    public Animator animator; // an parameter so that we can edit animator enemy idle animator clips
    public string current_state;
    private float speed = 0.1f; //enemy speed
    public float hp = 2f; //hp bar of enemy
    public float start_pos; //make start direction left or right

    public GameObject arrow_left;
    public GameObject arrow_right;

    public GameObject blood_pos;
    public GameObject particle_blood;
    public GameObject particle_blood2;

    public AudioClip scream1;
    public AudioClip scream2;
    public AudioClip bow_shoot;

    public AudioSource audio_source;
    public AudioSource audio_source2;
    public GameObject atk_collider; //point of attack for player hitting
    public GameObject atk_collider2; //point of attack for player hitting

    public GameObject limb;

    public GameObject head;

    public GameObject bow;

    private float blood_count;
    /// <summary>
    /// Drops by one every FixedUpdate tick, dead or alive; an attack may only begin at zero or
    /// below, so the first waits 40 ticks, and each attack ends by resetting it to 5 or 2.
    /// </summary>
    private float atk_cd = 40f;

    public GameObject player; //player gameobject

    public GameObject trigger_collider; //monster start triggering ground when player enter this collider for the 1st time

    public GameObject death;


    private float trigger_timer;
    private float atk_timer;

    private float atk_timer2;

    private float atk_timer3;

    private float atk_timer4;
    private bool is_atk;

    private bool is_atk2;

    private bool is_atk3;

    private bool is_atk4;

    private bool player_dead;
    private bool is_dead;

    /// <summary>
    /// Keep the arrow spawned at tick 36 so tick 45 can push that same instance.
    /// </summary>
    private GameObject Arrow_left;
    private GameObject Arrow_right;
    public GameObject arrow_pos;

    private bool is_spawn;

    private float blood_timer;

    private GameObject Head;
    private GameObject Bow;
    private GameObject Limb;
    void Start()
    {
        scale = transform.localScale;
        status = "idle";
        rb = gameObject.GetComponent<Rigidbody2D>();
        rb.AddForce(transform.right * start_pos);
    }

    /// <summary>
    /// Only calls animator.Play when the requested clip differs from current_state, so calling this
    /// every tick keeps the running clip rather than reissuing it, and current_state stays the
    /// record that the cooldown check reads.
    /// </summary>
    private void ChangeAnimationState(string new_state){
        if(current_state == new_state)
            return;
        animator.Play(new_state); //change state
        current_state = new_state;
    }

    private void FixedUpdate() {
        atk_cd--;
        if(!is_dead)
        {
            if(status == "idle")
            {
                rb.velocity = new Vector2(0f, rb.velocity.y);
                ChangeAnimationState(monster_idle);
            }
            if(atk_cd > 0f && current_state != monster_run)
            {
                ChangeAnimationState(monster_idle);
            }
            // Any hit triggers it too, since hp starts at 2. The trigger_timer guard stops this
            // from pushing status back to triggered: the timer goes from 0 to 6 over six triggered
            // ticks, then status stays move.
            if(trigger_collider.GetComponent<trigger_collider_ctrl>().is_collide || hp != 2f)
            {
                if(trigger_timer <= 5f)
                {
                    status = "triggered";
                    gameObject.tag = "monster";
                }
                    
            }
            if(status == "triggered")
            {
                ChangeAnimationState(monster_trigger);
                trigger_timer++;
            }
            if(trigger_timer > 5f)
            {
                status = "move";
            }
            // Within 0.1 units of the player's x neither branch runs, and the last horizontal
            // velocity is kept.
            if(status == "move" && !is_atk && !is_atk2 && !is_atk3 && !is_atk4)
            {
                if(gameObject.transform.position.x > player.transform.position.x + 0.1f)
                {
                    rb.velocity = new Vector2(-speed, rb.velocity.y);
                }

                if(gameObject.transform.position.x < player.transform.position.x - 0.1f)
                {
                    rb.velocity = new Vector2(speed, rb.velocity.y);
                }
            }
            // Bow attack: once started, atk_timer counts ticks; tick 1 plays the clip and stops,
            // 36 spawns the arrow, 45 launches it and 70 ends the attack.
            if(status == "move" && atk_collider.GetComponent<trigger_collider_ctrl>().is_collide && !is_atk2 && atk_cd <= 0f)
            {
                is_atk = true;
            }
            if(is_atk)
            {
                atk_timer++;
            }
            
            if(atk_timer == 1f)
            {
                ChangeAnimationState(monster_atk);
                rb.velocity = new Vector2(0f, rb.velocity.y);
            }

            // The sign of scale x picks which arrow prefab is spawned at arrow_pos: negative gives
            // the right arrow, positive the left.
            if(atk_timer == 36f)
            {
                if(transform.localScale.x < -0.1)
                {
                    Arrow_right = Instantiate(arrow_right, arrow_pos.transform.position, Quaternion.identity);
                }
                if(transform.localScale.x > 0.1)
                {
                    Arrow_left = Instantiate(arrow_left, arrow_pos.transform.position, Quaternion.identity);
                }
                
            }

            // The same sign test chooses the push direction, 600 along transform.right or against
            // it.
            if(atk_timer == 45f)
            {
                audio_source.PlayOneShot(bow_shoot);
                if(transform.localScale.x < -0.1)
                {
                    Arrow_right.GetComponent<Rigidbody2D>().AddForce(transform.right * 600);
                }
                if(transform.localScale.x > 0.1)
                {
                    Arrow_left.GetComponent<Rigidbody2D>().AddForce(transform.right * -600);
                }
            }

            if(atk_timer == 70f)
            {
                is_atk = false;
                atk_timer = 0f;
                atk_cd = 5f;
            }


            // Lunge: tick 1 stops and plays the clip, 5 dashes, 18 steps back, and 25 ends it with
            // a cooldown of 2.
            if(status == "move" && atk_collider2.GetComponent<trigger_collider_ctrl>().is_collide && !is_atk && atk_cd <= 0f)
            {
                is_atk2 = true;
            }
            if(is_atk2)
            {
                atk_timer2++;
            }
            
            if(atk_timer2 == 1f)
            {
                ChangeAnimationState(monster_atk2);
                rb.velocity = new Vector2(0f, rb.velocity.y);

                
            }

            if(atk_timer2 == 5f)
            {
                // Dash speed is scaled by localScale.x, so its sign follows facing; a scale x of
                // 0.5 gives 90.
                rb.velocity = new Vector2(transform.localScale.x * 180f, rb.velocity.y);
            }

            if(atk_timer2 == 18f)
            {
                rb.velocity = new Vector2(transform.localScale.x * -1f, rb.velocity.y);
            }

            if(atk_timer2 == 25f)
            {
                is_atk2 = false;
                atk_timer2 = 0f;
                atk_cd = 2f;
            }



            Vector3 newScale = transform.localScale;

            // Facing is frozen during the lunge so its dash and step-back velocities don't flip
            // the sprite; below 0.01 either way the scale is left as is.
            if(!is_atk2 && !is_atk4)
            {
                if (rb.velocity.x < -0.01f)
                {
                    newScale.x = scale.x;
                }
                else if (rb.velocity.x > 0.01f)
                {
                    newScale.x = -scale.x;
                }
            }
            transform.localScale = newScale;
        }
        
    }

    private void OnCollisionEnter2D(Collision2D collision) {
        
    }

    private void OnTriggerEnter2D(Collider2D collision ) {
        
        // Each weapon hit removes one hp, so two hits kill an archer at the default 2.
        if(collision.gameObject.tag == "player_weapon" && !is_dead)
        {
            float get_blood = Random.Range(0f,10f);
            
            hp --;
            Instantiate(particle_blood, blood_pos.transform.position, Quaternion.identity);
            audio_source.PlayOneShot(scream1);
        }
    }

    void Update()
    {
        // Runs every frame while hp is at or below zero; the is_dead check lets the clip, scream,
        // death object and body pieces happen only on the first of those frames.
        if(hp <= 0f)
        {
            if(!is_dead)
            {
                ChangeAnimationState(monster_die);
                audio_source2.PlayOneShot(scream2);

                death.SetActive(true);
                

                // Head, limb and bow all spawn at blood_pos and get fixed pushes, the bow's
                // against transform.right.
                Head = Instantiate(head, blood_pos.transform.position, Quaternion.identity);
                Head.GetComponent<Rigidbody2D>().AddForce(transform.right * 50f);
                Head.GetComponent<Rigidbody2D>().AddForce(transform.up * 800f);

                Limb = Instantiate(limb, blood_pos.transform.position, Quaternion.identity);
                Limb.GetComponent<Rigidbody2D>().AddForce(transform.right * 300f);
                Limb.GetComponent<Rigidbody2D>().AddForce(transform.up * 300f);

                Bow = Instantiate(bow, blood_pos.transform.position, Quaternion.identity);
                Bow.GetComponent<Rigidbody2D>().AddForce(transform.right * -100f);
                Bow.GetComponent<Rigidbody2D>().AddForce(transform.up * 100f);
                


                
            }
            is_dead = true;

            if (!is_spawn)
            {
                is_spawn = true;
            }

            // blood_timer counts dead frames; the modulo test spawns blood at frames 1, 6, 11 up
            // to 296, which is 60 bursts.
            blood_timer++;
            if(blood_timer % 5f == 1f && blood_timer < 300f)
            {
                Instantiate(particle_blood2, blood_pos.transform.position, Quaternion.identity);
            }


            gameObject.layer = LayerMask.NameToLayer("dead enemy");

            rb.velocity = new Vector2(0f, rb.velocity.y);
        }
    }
}
