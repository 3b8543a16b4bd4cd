/*
 * Drives a flying laser enemy. It stays idle until its trigger collider reports contact or its hp
 * is no longer 15. It then plays a triggered phase, and after that it holds a set distance from
 * the player and fires timed bullet volleys. FixedUpdate runs the AI on frame counters
 * (trigger_timer, atk_timer, hit_timer, atk_cd). OnTriggerEnter2D sets is_hit and lowers hp, and
 * both of these feed back into FixedUpdate. Update handles the player's death and its own death,
 * which drops gold and a limb and sets is_dead, and that flag stops the AI.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class laser_ctrl : MonoBehaviour

{
    public Vector2 scale;

    string status;
    Rigidbody2D rb;
    public Animator animator;

    public GameObject dead;
    public float hp = 15;

    /// <summary>
    /// Most of these names map to the same clip "laser_idle". Because ChangeAnimationState skips
    /// repeats, switching between those states never restarts the clip.
    /// </summary>
    string monster_idle = "laser_idle";
    string mnother_sitting = "laser_idle";
    string monster_run = "laser_idle";
    string monster_trigger = "laser_idle";
    string monster_atk = "boss3_laser";
    string monster_die = "laser_disappear";
    string monster_finish = "laser_idle";
    string monster_fall = "laser_hit";

    public string current_state;
    public float start_pos;

    public GameObject bulletPrefab;
    public Transform shootPoint;

    public GameObject blood_pos;
    public GameObject head_pos;

    public GameObject gold;
    float speed = 1f;

    bool is_hit;
    float hit_counter;

    public AudioClip scream1;
    public AudioClip scream2;
    public AudioClip slash;
    public AudioClip roar;
    public AudioClip gore;

    public AudioSource audio_source;
    public AudioSource audio_source2;
    public AudioSource audio_source3;
    public AudioSource audio_source4;

    public GameObject atk_collider;
    public GameObject atk_collider2;
    public GameObject limb1;
    GameObject temp_limb1;
    GameObject no_blood;

    GameObject temp_gold1;
    GameObject temp_gold2;
    GameObject temp_gold3;
    GameObject temp_gold4;
    GameObject temp_gold5;
    GameObject temp_gold6;
    GameObject temp_gold7;
    GameObject temp_gold8;

    float blood_count;
    GameObject player;

    public GameObject trigger_collider;
    float trigger_timer;

    float atk_timer;
    /// <summary>
    /// The value is counted in FixedUpdate steps and drops by one each step. Starting at 120 delays
    /// the first shot, and after each volley it is set to 40.
    /// </summary>
    float atk_cd = 120;
    bool is_atk;
    bool is_atk2;
    bool is_atk3;
    bool is_atk4;

    bool player_dead;

    bool is_dead;

    float hit_timer;

    float foot_timer;

    bool is_spawn;

    float blood_timer;


    // Start is called before the first frame update
    void Start()
    {
        
        scale = transform.localScale;
        status = "idle";
        rb = gameObject.GetComponent<Rigidbody2D>();

        // Gives a one-time push along the object's right axis, scaled by start_pos.
        rb.AddForce(transform.right * start_pos);

        // FixedUpdate reads this object's 新玩家ctrl every step, so a GameObject with exactly this
        // name must exist in the scene.
        player = GameObject.Find("新玩家");
        no_blood = GameObject.Find("no blood");

    }


    void ShootBullet()
    {
       
            if (bulletPrefab != null && shootPoint != null)
            {
                
                Transform currentShootPoint = shootPoint;
                float angle = currentShootPoint.eulerAngles.z;

                // The bullet takes the shoot point's z rotation and moves at 30 units/s along its
                // right axis. It is destroyed after 2 s, which limits its reach to about 60 units
                // if nothing slows it.
                GameObject bullet = Instantiate(bulletPrefab, shootPoint.position, Quaternion.Euler(0, 0, angle));

                // This local rb refers to the bullet's body, not to the enemy's own rb field.
                Rigidbody2D rb = bullet.GetComponent<Rigidbody2D>();

                if (rb != null)
                {
                    
                    Vector2 direction = shootPoint.transform.right;

                    rb.velocity = direction * 30f;
                }

                Destroy(bullet, 2f);
            }

    }

    

    void ChangeAnimationState(string new_state)
    {

        // Skips a state that is already playing, so calling this every frame does not restart the
        // clip from frame 0.
        if (current_state == new_state)
        {
            return;
        }

        animator.Play(new_state);
        current_state = new_state;


    }

    private void FixedUpdate()
    {

        // While stunned, any attack in progress is cancelled and its sounds are stopped. Setting
        // atk_cd to 0 lets a new attack start as soon as the stun ends.
        if (is_hit && !is_dead)
        {
            hit_timer += 1;
            ChangeAnimationState(monster_fall);
            is_atk = false;
            atk_timer = 0;
            atk_cd = 0;
            audio_source3.Stop();
            audio_source4.Stop();

            
        }


            // A hit stuns the enemy for 30 FixedUpdate steps.
            if (hit_timer >= 30)
        {
            hit_timer = 0;
            is_hit = false;
        }

        if (hp <= 0)
        {
            blood_timer += 1;
        }


        if (player.GetComponent<新玩家ctrl>().is_dead)
        {
            player_dead = true;
        }

        // The count keeps going below zero, and attacks are allowed whenever it is at or below 0.
        atk_cd -= 1;

        if (!is_dead && !player_dead)
        {

            if (status == "idle")
            {
                rb.velocity = new Vector2(0f, rb.velocity.y);
                ChangeAnimationState(mnother_sitting);
            }

            if(atk_cd >0 && current_state != monster_run && status != "idle" && !is_hit && status != "move")
            {
                ChangeAnimationState(monster_idle);
            }
           

            // An hp other than 15, such as after the first hit, also wakes the enemy. The
            // trigger_timer <= 5 guard stops a later contact from pulling the enemy back out of
            // "move" into "triggered".
            if (trigger_collider.GetComponent<trigger_collider_ctrl>().is_collide || hp!=15)
            {
                if (trigger_timer <= 5)
                {
                    status = "triggered";
                    gameObject.tag = "monster";
                }
            }

            if (status == "triggered" && !is_hit)
            {
                ChangeAnimationState(monster_trigger);
                trigger_timer += 1;
            }

            // The roar plays once, 30 steps into the triggered phase. After 100 steps the enemy
            // switches to moving.
            if (trigger_timer == 30)
            {
                audio_source.PlayOneShot(roar);
            }

            if(trigger_timer > 100)
            {
                status = "move";
            }

            if(status == "move" &&!is_hit)
            {
                foot_timer += 1;

                if (!is_atk)
                {
                    ChangeAnimationState(monster_run);
                }

                // When the enemy is 0.1–12 units to the right of the player, it moves right at
                // 3*speed. When it is 0.1–12 units to the left, it moves left, so inside 12 units
                // it backs away. Beyond 14 units it closes in at speed. Between 12 and 14 units,
                // or within 0.1 units, it holds still.
                if (gameObject.transform.position.x > player.transform.position.x + 0.1f && gameObject.transform.position.x < player.transform.position.x + 12f)
                {
                    rb.velocity = new Vector2(3f * speed, rb.velocity.y);
                }
                else if (gameObject.transform.position.x < player.transform.position.x - 0.1f && gameObject.transform.position.x > player.transform.position.x - 12f)
                {
                    rb.velocity = new Vector2(-3f * speed, rb.velocity.y);
                }
                else if (gameObject.transform.position.x < player.transform.position.x - 14f )
                {
                    rb.velocity = new Vector2(speed, rb.velocity.y);
                }
                else if (gameObject.transform.position.x > player.transform.position.x + 14f)
                {
                    rb.velocity = new Vector2(-speed, rb.velocity.y);
                }
                else
                {
                    rb.velocity = new Vector2(0f, rb.velocity.y);
                }

                // The enemy settles in a band between 2 and 3 units below the player's y. Above
                // that band it sinks at 1, and below it rises at 1.
                if (gameObject.transform.position.y > player.transform.position.y - 2f)
                {
                    rb.velocity = new Vector2(rb.velocity.x, -1f);
                }
                else if (gameObject.transform.position.y < player.transform.position.y - 3f)
                {
                    rb.velocity = new Vector2(rb.velocity.x, 1f);
                }
                else
                {
                    rb.velocity = new Vector2(rb.velocity.x, 0f);
                }

            }

            // An attack starts only while moving, not stunned, off cooldown, and with the attack
            // collider touching something.
            if (status == "move" && atk_collider.GetComponent<trigger_collider_ctrl>().is_collide && !is_atk2&& !is_atk3&&!is_atk4 && atk_cd <=0 && !is_hit)
            {
                is_atk = true;
            }

            if (is_atk )
            {
                atk_timer += 1;
            }

            // Attack timeline in steps: the charge sound starts at 1, the fire sound at 120, the
            // bullet spawns at 124, and at 240 the attack ends and the cooldown is set to 40.
            if(atk_timer == 1)
            {
                audio_source4.Play();
            }

            if(atk_timer == 120)
            {
                audio_source3.Play();
            }

            if(atk_timer == 120 + 4)
            {
                ShootBullet();
            }

            if (atk_timer == 120 *2)
            {
                is_atk = false;
                atk_timer = 0;
                atk_cd = 40;
            }


            // The facing comes from the scale.x stored in Start. With scale.x positive, the enemy
            // gets +scale.x when it is right of the player and -scale.x when it is left. Inside
            // the 0.1 band, the current facing is kept.
            Vector3 flip = transform.localScale;

            if (status != "idle" && !is_hit)
            {
                if (gameObject.transform.position.x > player.transform.position.x + 0.1f)
                {
                    flip.x = scale.x;
                }
                if (gameObject.transform.position.x < player.transform.position.x - 0.1f)
                {
                    flip.x = -scale.x;
                }
            }

            transform.localScale = flip;
        }



    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
       

        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "player_weapon" && !is_dead)
        {
            float random_num = Random.Range(0f, 10f);

            is_hit = true;
            // The knockback is scaled by localScale.x, so its direction follows the current facing
            // flip. Damage comes from the player's atk_damage, and the stun starts through is_hit.
            rb.AddForce(transform.right * (gameObject.transform.localScale.x * 3000));
            hp -= player.GetComponent<新玩家ctrl>().atk_damage;
            audio_source.PlayOneShot(scream1);

            

            


        }



    }

    // Update is called once per frame
    void Update()
    {

        // Once the player dies, the enemy freezes horizontally on the finish clip. FixedUpdate has
        // already stopped its AI through player_dead.
        if (player_dead && !is_dead)
        {
            ChangeAnimationState(monster_finish);
            rb.velocity = new Vector2(0f, rb.velocity.y);
        }

        if (hp <= 0)
        {
            // The loot burst runs only on the first frame with hp <= 0, because is_dead then
            // blocks it. With localScale.x = 1, the five coins leave at x speeds of -10, 10, -4, 4
            // and 5, each with an upward speed of 2.
            if (!is_dead)
            {
                audio_source.PlayOneShot(scream2);

                temp_gold1 = Instantiate(gold, blood_pos.transform.position, Quaternion.identity);
                temp_gold2 = Instantiate(gold, blood_pos.transform.position, Quaternion.identity);
                temp_gold4 = Instantiate(gold, blood_pos.transform.position, Quaternion.identity);
                temp_gold6 = Instantiate(gold, blood_pos.transform.position, Quaternion.identity);
                temp_gold7 = Instantiate(gold, blood_pos.transform.position, Quaternion.identity);

                temp_gold1.GetComponent<Rigidbody2D>().velocity = new Vector2(gameObject.transform.localScale.x* -10, 2);
                temp_gold2.GetComponent<Rigidbody2D>().velocity = new Vector2(gameObject.transform.localScale.x * 10, 2);
                temp_gold4.GetComponent<Rigidbody2D>().velocity = new Vector2(gameObject.transform.localScale.x * -4, 2);
                temp_gold6.GetComponent<Rigidbody2D>().velocity = new Vector2(gameObject.transform.localScale.x * 4, 2);
                temp_gold7.GetComponent<Rigidbody2D>().velocity = new Vector2(gameObject.transform.localScale.x * 5, 2);

                



                is_dead = true;

                audio_source3.Stop();
                audio_source4.Stop();

            }

            // is_spawn limits this to a single limb, launched with a spin that follows the facing
            // sign.
            if (!is_spawn)
            {
                audio_source2.PlayOneShot(gore);
                temp_limb1 = Instantiate(limb1, head_pos.transform.position, Quaternion.identity);
                temp_limb1.GetComponent<Rigidbody2D>().velocity = new Vector2(gameObject.transform.localScale.x * 18, 25);
                temp_limb1.GetComponent<Rigidbody2D>().AddTorque(gameObject.transform.localScale.x * 5, ForceMode2D.Impulse);
                is_spawn = true;
            }

            


            // These steps repeat on every frame while hp <= 0. They keep the death clip playing,
            // keep the dead object active, set the dead-enemy layer, push the body down, and zero
            // its horizontal speed.
            ChangeAnimationState(monster_die);

            dead.SetActive(true);
            gameObject.layer = LayerMask.NameToLayer("dead enemy");

            rb.AddForce(transform.up * -4000f);
            rb.velocity = new Vector2(0f, rb.velocity.y);

           
            

        }

        
    }
}
