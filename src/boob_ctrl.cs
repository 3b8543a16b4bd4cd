/*
 * Runs one enemy, apparently a boss given the eight gold drops, as a step-counted state machine.
 * FixedUpdate moves it from idle through a short trigger animation into chasing the player, then
 * plays one of four scripted attacks, each keyed to a step counter. OnTriggerEnter2D lowers hp on
 * each hit, and Update handles the death sequence once hp reaches zero. The state these methods
 * share is status, the is_atk flags, their timers, atk_cd and hp.
 */
using UnityEngine;

public class boob_ctrl : MonoBehaviour
{
    /// <summary>
    /// Starting localScale, saved in Start; the facing flip writes either scale.x or -scale.x, so
    /// the starting sign sets which way the sprite faces when moving left.
    /// </summary>
    public Vector2 scale;
    private string status;
    Rigidbody2D rb;

    private string monster_idle = "boob_idle";
    private string monster_run = "boob_run";
    private string monster_trigger = "enemy3 trigger";
    private string monster_atk = "boob_atk1";
    private string monster_atk2 = "boob_atk2";
    private string monster_atk3 = "boob_atk3";
    private string monster_atk4 = "boob_atk4";
    private string monster_atk5 = "boss3_atk5";
    private string monster_atk6 = "boss3_atk6";
    private string monster_die = "boob_disappear";
    public Animator animator; // an parameter so that we can edit animator enemy idle animator clips
    public string current_state;
    private float speed = 6f; //enemy speed
    public float hp = 80f; //hp bar of enemy
    public float start_pos; //make start direction left or right
    public GameObject weapon; //weapon of enemy 

    public GameObject weapon2; //weapon of enemy

    public GameObject weapon3; //weapon of enemy

    public GameObject blood_pos;
    
    public GameObject tit1;
    public GameObject tit2;

    public GameObject particle_blood;
    public AudioClip scream1;
    public AudioClip scream2;

    public AudioClip slash;
    public AudioClip woosh;

    public AudioSource audio_source;
    public AudioSource audio_source2;
    public GameObject atk_collider; //point of attack for player hitting
    public GameObject atk_collider2; //point of attack for player hitting

    public GameObject atk_collider3; //point of attack for player hitting
    
    public GameObject atk_collider4; //point of attack for player hitting

    private float blood_count;
    /// <summary>
    /// Counted down by one per FixedUpdate step and read as a cooldown; an attack may only start at
    /// zero or below, so the first 40 steps never attack.
    /// </summary>
    private float atk_cd = 40f;

    private GameObject player; //player gameobject

    private bool player_dead;
    public GameObject trigger_collider; //monster start triggering ground when player enter this collider for the 1st time

    public GameObject death;

    public GameObject gold;
    private GameObject temp_gold1;
    private GameObject temp_gold2;
    private GameObject temp_gold3;
    private GameObject temp_gold4;
    private GameObject temp_gold5;
    private GameObject temp_gold6;
    private GameObject temp_gold7;
    private GameObject temp_gold8;


    /// <summary>
    /// Counts the steps spent in the trigger animation; once it passes 5, status becomes "move".
    /// </summary>
    private float trigger_timer;
    /// <summary>
    /// Each attack has its own step counter, advanced only while its is_atk flag is set; the
    /// equality checks on exact whole numbers work because the counters only ever grow by 1 from
    /// zero.
    /// </summary>
    private float atk_timer;

    private float atk_timer2;

    private float atk_timer3;

    private float atk_timer4;
    private bool is_atk;

    private bool is_atk2;

    private bool is_atk3;

    private bool is_atk4;
    private bool is_dead;

    private bool is_spawn;

    private float blood_timer;
    void Start()
    {
        // The weapon objects stay inactive except inside each attack's short hit window.
        weapon.SetActive(false);
        weapon2.SetActive(false);
        weapon3.SetActive(false);
        scale = transform.localScale;
        status = "idle";
        rb = gameObject.GetComponent<Rigidbody2D>();
        // Gives one initial sideways push; the sign of start_pos picks the direction.
        rb.AddForce(transform.right * start_pos);

        // The player is looked up by object name, so the scene must contain an object with exactly
        // that name.
        player = GameObject.Find("新玩家"); //get player data
        
    }

    /// <summary>
    /// Returns early when the requested clip is already current, so the calls made every step only
    /// reach the Animator when the state really changes.
    /// </summary>
    private void ChangeAnimationState(string new_state){
        if(current_state == new_state)
            return;
        animator.Play(new_state); //change state
        current_state = new_state;
    }

    private void FixedUpdate() {

        // player_dead is only ever set, never cleared, so once the player dies this enemy stays
        // passive.
        if(player.GetComponent<新玩家ctrl>().is_dead)
        {
            player_dead = true;
        }

        atk_cd--;
        // Adds extra downward force every step on top of the body's own gravity.
        rb.AddForce(transform.up * -100f);

        if(hp <= 40f)
        {
            tit1.SetActive(false);
            tit2.SetActive(false);
        }

        if(!is_dead && !player_dead)
        {
            if(status == "idle")
            {
                rb.velocity = new Vector2(0f, rb.velocity.y);
                ChangeAnimationState(monster_idle);
            }
            // Between attacks, while the cooldown is still positive, the idle clip is shown unless
            // the run clip is playing; atk_cd keeps counting down during attacks, so this does not
            // cut an attack short.
            if(atk_cd > 0f && current_state != monster_run)
            {
                ChangeAnimationState(monster_idle);
            }
            // Any hit also triggers it, since hp starts at 80 and drops by one per hit. With
            // trigger_timer at 0..5 the status is reset to "triggered" and the counter reaches 6,
            // so the trigger clip shows for six steps before 253 switches to "move".
            if(trigger_collider.GetComponent<trigger_collider_ctrl>().is_collide || hp != 80f)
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
            if(status == "move" && !is_atk && !is_atk2 && !is_atk3 && !is_atk4)
            {
                ChangeAnimationState(monster_run);
                // The 0.1 dead zone on each side keeps it from jittering when it stands level with
                // the player.
                if(gameObject.transform.position.x > player.transform.position.x + 0.1f)
                {
                    rb.velocity = new Vector2(-speed, rb.velocity.y);
                }

                if(gameObject.transform.position.x < player.transform.position.x - 0.1f)
                {
                    rb.velocity = new Vector2(speed, rb.velocity.y);
                }
            }
            // Each attack starts only when its own range collider touches the player, no other
            // attack is running and the cooldown is done; because the four checks run in order and
            // each tests the earlier flags, at most one attack can begin per step.
            if(status == "move" && atk_collider.GetComponent<trigger_collider_ctrl>().is_collide && !is_atk2 && !is_atk3 && !is_atk4 && atk_cd <= 0f)
            {
                is_atk = true;
            }
            if(is_atk)
            {
                atk_timer++;
            }
            
            // Attack 1 timeline: stop at step 1, slash sound at 28, weapon active for steps 36–39,
            // switch to the atk2 clip at 70, dash during 71–85, end at 90 with a 5-step cooldown.
            if(atk_timer == 1f)
            {
                ChangeAnimationState(monster_atk);
                rb.velocity = new Vector2(0f, rb.velocity.y);
            }

            if(atk_timer == 28f)
            {
                audio_source2.PlayOneShot(slash);
            }

            if(atk_timer == 36f)
            {
                rb.velocity = new Vector2(transform.localScale.x * 1f, rb.velocity.y);
                weapon.SetActive(true);
            }

            if(atk_timer == 40f)
            {
                weapon.SetActive(false);
                rb.velocity = new Vector2(transform.localScale.x * 1f, rb.velocity.y);
            }

            if(atk_timer == 70f)
            {
                ChangeAnimationState(monster_atk2);
            }

            if(atk_timer >= 71f && atk_timer <= 85f )
            {
                // With a positive starting scale.x, a negative multiplier on localScale.x moves
                // the body the way it faces, and a positive one moves it backward.
                rb.velocity = new Vector2(transform.localScale.x * -110f, rb.velocity.y);
            }
            if(atk_timer == 90f)
            {
                rb.velocity = new Vector2(transform.localScale.x * 1f, rb.velocity.y);
            }
            if(atk_timer == 90f)
            {
                is_atk = false;
                atk_timer = 0f;
                atk_cd = 5f;
            }


            if(status == "move" && atk_collider2.GetComponent<trigger_collider_ctrl>().is_collide && !is_atk && !is_atk3 && !is_atk4 && atk_cd <= 0f)
            {
                is_atk2 = true;
            }
            if(is_atk2)
            {
                atk_timer2++;
            }
            
            // Attack 2: whoosh and stop at step 1, dash from step 5, slow to a crawl at 18, finish
            // at 22.
            if(atk_timer2 == 1f)
            {
                ChangeAnimationState(monster_atk2);
                rb.velocity = new Vector2(0f, rb.velocity.y);

                audio_source.PlayOneShot(woosh);
            }

            if(atk_timer2 == 5f)
            {
                rb.velocity = new Vector2(transform.localScale.x * -180f, rb.velocity.y);
            }

            if(atk_timer2 == 18f)
            {
                rb.velocity = new Vector2(transform.localScale.x * 1f, rb.velocity.y);
            }

            if(atk_timer2 == 22f)
            {
                is_atk2 = false;
                atk_timer2 = 0f;
                atk_cd = 5;
            }

            if(status == "move" && atk_collider3.GetComponent<trigger_collider_ctrl>().is_collide && !is_atk && !is_atk2 && !is_atk4 && atk_cd <= 0f)
            {
                is_atk3 = true;
            }
            if(is_atk3)
            {
                atk_timer3++;
            }
            
            // Attack 3: slash sound at step 36, a push at 40, weapon3 active only for steps 48–49,
            // end at 100.
            if(atk_timer3 == 1f)
            {
                ChangeAnimationState(monster_atk3);
                rb.velocity = new Vector2(0f, rb.velocity.y);
            }

            if(atk_timer3 == 36f)
            {
                audio_source2.PlayOneShot(slash);
            }

            if(atk_timer3 == 40f)
            {
                rb.velocity = new Vector2(transform.localScale.x * 120f, rb.velocity.y);
            }

            if(atk_timer3 == 48f)
            {
                weapon3.SetActive(true);
            }

            if(atk_timer3 == 50f)
            {
                weapon3.SetActive(false);
                rb.velocity = new Vector2(transform.localScale.x * 1f, rb.velocity.y);
            }

            if(atk_timer3 == 100f)
            {
                is_atk3 = false;
                atk_timer3 = 0f;
                atk_cd = 5;
            }

            if(status == "move" && atk_collider4.GetComponent<trigger_collider_ctrl>().is_collide && !is_atk && !is_atk2 && !is_atk3 && atk_cd <= 0f)
            {
                is_atk4 = true;
            }
            if(is_atk4)
            {
                atk_timer4++;
            }

            // Attack 4: backward hop at step 5, upward force at 30, a strong downward force plus
            // horizontal velocity at 50, weapon3 active for steps 55–56, end at 110 with a longer
            // 10-step cooldown.
            if(atk_timer4 == 1f)
            {
                ChangeAnimationState(monster_atk4);
            }

            if(atk_timer4 == 5f)
            {
                rb.velocity = new Vector2(transform.localScale.x * -110f, rb.velocity.y);
            }

            if(atk_timer4 == 25f)
            {
                rb.velocity = new Vector2(transform.localScale.x * 1f, rb.velocity.y);
            }

            if(atk_timer4 == 30f)
            {
                rb.AddForce(transform.up * 6500f);
            }

            if(atk_timer4 == 50f)
            {
                rb.AddForce(transform.up * -18000f);
                if(gameObject.transform.position.x > player.transform.position.x + 0.1f)
                {
                    rb.velocity = new Vector2(transform.localScale.x * 180f, rb.velocity.y);
                }

                if(gameObject.transform.position.x < player.transform.position.x - 0.1f)
                {
                    rb.velocity = new Vector2(transform.localScale.x * 180f, rb.velocity.y);
                }

                audio_source2.PlayOneShot(slash);
            }

            if(atk_timer4 == 55f)
            {

                weapon3.SetActive(true);
                
            }

            if(atk_timer4 == 57f)
            {
                weapon3.SetActive(false);
                rb.velocity = new Vector2(transform.localScale.x * 1f, rb.velocity.y);
            }

            if(atk_timer4 == 110f)
            {
                is_atk4 = false;
                atk_timer4 = 0f;
                atk_cd = 10f;
            }



            Vector3 newScale = transform.localScale;

            // Facing only follows velocity when attacks 1, 2 and 4 are not running, so those keep
            // the direction they started with. Speeds within 0.01 of zero leave the scale
            // unchanged.
            if(!is_atk && !is_atk2 && !is_atk4)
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
        
        if(collision.gameObject.tag == "player_weapon" && !is_dead)
        {
            // Each player_weapon hit costs exactly one hp, so the default 80 hp takes 80 hits;
            // hits are ignored once dead.
            float get_blood = Random.Range(0f,10f);
            
            hp --;
            Instantiate(particle_blood, blood_pos.transform.position, Quaternion.identity);
            audio_source.PlayOneShot(scream1);
        }
    }

    void Update()
    {
        // Update repeats the stop and idle every frame while the player is dead, overriding any
        // velocity left over from FixedUpdate.
        if(player_dead && !is_dead)
        {
            ChangeAnimationState(monster_idle);
            rb.velocity = new Vector2(0f, rb.velocity.y);
        }
        if(hp <= 0f)
        {
            // The is_dead guard, set just below, makes the death clip, scream, death object and
            // gold drop happen only on the first frame with hp at zero or less.
            if(!is_dead)
            {
                ChangeAnimationState(monster_die);
                audio_source.PlayOneShot(scream2);
                

                death.SetActive(true);

                // Eight gold pickups spawn at one point and are spread by different horizontal
                // speeds, multiplied by localScale.x so the spread mirrors with facing.
                temp_gold1 = Instantiate(gold, blood_pos.transform.position, Quaternion.identity);
                temp_gold2 = Instantiate(gold, blood_pos.transform.position, Quaternion.identity);
                temp_gold3 = Instantiate(gold, blood_pos.transform.position, Quaternion.identity);
                temp_gold4 = Instantiate(gold, blood_pos.transform.position, Quaternion.identity);
                temp_gold5 = Instantiate(gold, blood_pos.transform.position, Quaternion.identity);
                temp_gold6 = Instantiate(gold, blood_pos.transform.position, Quaternion.identity);
                temp_gold7 = Instantiate(gold, blood_pos.transform.position, Quaternion.identity);
                temp_gold8 = Instantiate(gold, blood_pos.transform.position, Quaternion.identity);

                temp_gold1.GetComponent<Rigidbody2D>().velocity = new Vector2(gameObject.transform.localScale.x * -10f, 2f);
                temp_gold2.GetComponent<Rigidbody2D>().velocity = new Vector2(gameObject.transform.localScale.x * 10f, 2f);
                temp_gold3.GetComponent<Rigidbody2D>().velocity = new Vector2(gameObject.transform.localScale.x * -3f, 2f);
                temp_gold4.GetComponent<Rigidbody2D>().velocity = new Vector2(gameObject.transform.localScale.x * -4f, 2f);
                temp_gold5.GetComponent<Rigidbody2D>().velocity = new Vector2(gameObject.transform.localScale.x * -5f, 2f);
                temp_gold6.GetComponent<Rigidbody2D>().velocity = new Vector2(gameObject.transform.localScale.x * 4f, 2f);
                temp_gold7.GetComponent<Rigidbody2D>().velocity = new Vector2(gameObject.transform.localScale.x * 5f, 2f);
                temp_gold8.GetComponent<Rigidbody2D>().velocity = new Vector2(gameObject.transform.localScale.x * 6f, 2f);
                
            }
            is_dead = true;
            // Written on every frame while dead, not only once.
            PlayerPrefs.SetInt("orange_boss", 1);

            if (!is_spawn)
            {
                is_spawn = true;
            }

            blood_timer++;
            // blood_timer counts frames after death; the modulo spawns blood on frames 1, 6, 11 …
            // 296, which makes 60 bursts before it stops at 300.
            if(blood_timer % 5f == 1f && blood_timer < 300f)
            {
                Instantiate(particle_blood, blood_pos.transform.position, Quaternion.identity);
            }

            weapon.SetActive(false);
            weapon2.SetActive(false);
            weapon3.SetActive(false);

            // Moving to the "dead enemy" layer changes which colliders the body still interacts
            // with under the project's collision matrix.
            gameObject.layer = LayerMask.NameToLayer("dead enemy");

            rb.velocity = new Vector2(0f, rb.velocity.y);
        }
    }
}
