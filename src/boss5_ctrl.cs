/*
 * Runs a second boss with the same per-physics-step state machine: asleep until its trigger zone
 * reports contact or hp leaves its starting value, a wake-up phase, then a chase with four timed
 * attacks picked by which range collider is touching. Its facing is mirrored: moving left sets the
 * starting x scale and moving right negates it, so forward velocities are negative multiples of
 * localScale.x. The AI stops for good once the player's 新血姬player component reports death. After
 * its own death, FixedUpdate plays a timed blood burst, activates boss2 at this position and then
 * deactivates this object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class boss5_ctrl : MonoBehaviour
{   
    public UnityEngine.Vector2 scale;
    //monster state
    string monster_idle = "boss5 idle";
    /// <summary>
    /// Animator state names for ChangeAnimationState; the attack code below picks among them by
    /// variable, not by the number in the name.
    /// </summary>
    string mnother_sitting = "boss5 sitting";
    string monster_run = "boss5 run";   
    string monster_trigger = "boss5 trigger";
    string monster_atk = "boss5 atk1";
    string monster_atk2 = "boss5 atk1";
    string monster_dash = "boss5 dash"; 
    string monster_atk3 = "boss5 atk2";
    string monster_atk4 = "boss5 atk4";
    string monster_atk5 = "boss3_atk5";
    string monster_atk6 = "boss5 atk3";

    string monster_die = "boss5 die";
    string monster_finish = "boss5 finish";
    
    
    //變數
    public float hp = 12;
    /// <summary>
    /// Set from hp in Start, so the wake check compares against whatever hp held then.
    /// </summary>
    float start_hp;
    string status;
    private Rigidbody2D rb;
    private float speed = 6;
    public Animator animator;
    public string current_state;
    public float start_pos;

    public GameObject weapon;
    public GameObject weapon2;
    public GameObject weapon3;

    public GameObject blood_pos;
    public UnityEvent shock;

    public GameObject particle_blood;

    public AudioClip scream1;
    public AudioClip scream2;
    public AudioClip slash;

    public AudioSource audio_source;
    public AudioSource audio_source2;

    public GameObject atk_collider;
    public GameObject atk_collider2;
    public GameObject atk_collider3;
    public GameObject atk_collider4;
    /// <summary>
    /// Hidden in Start and shown at this boss's position near the end of the death sequence.
    /// </summary>
    public GameObject boss2;

    float blood_count;

    public GameObject player;
    public GameObject trigger_collider;

    public GameObject knife1;
    public GameObject knife2;
    public GameObject knifepos;


    float trigger_timer; //觸發時間
    float atk_timer; //atk1
    float atk_timer2; //攻擊2
    float atk_timer3; //攻擊3
    float atk_timer4; //攻擊4
    /// <summary>
    /// Counts down every fixed step, even while dead or after the player dies; an attack may start
    /// only at 0 or below.
    /// </summary>
    float atk_cd = 40; //攻擊cd
    bool is_atk;//攻擊
    bool is_atk2;
    bool is_atk3;
    bool is_atk4;
    /// <summary>
    /// Latched true when the player reports death; nothing here clears it, so the AI stays stopped.
    /// </summary>
    bool player_dead; //玩家屍體
    bool is_dead; //死亡狀態

    bool is_spawn;
    
    float blood_timer; //死後噴血
    // Start is called before the first frame update
    void Start()
    {   
        weapon.SetActive(false);
        weapon2.SetActive(false);
        weapon3.SetActive(false);
        scale = gameObject.transform.localScale;
        status = "idle"; //ai控制ENEMY的主要狀態
        rb = gameObject.GetComponent<Rigidbody2D>();
        //必須定位生怪點後production
        rb.AddForce(transform.right * start_pos);
        // Hidden here so that only the death sequence reveals boss2.
        boss2.SetActive(false);
        start_hp = hp;
    }
    private void ChangeAnimationState(string new_state)
    {
        //stop the same animation from interuuting itself
        if (current_state == new_state) return;
        
        //play the animation
        animator.Play(new_state);
        
        //reassign current state as the new state
        current_state = new_state;
    }
    /// <summary>
    /// The death block at the top runs whether or not is_dead is set yet, counting fixed steps in
    /// blood_timer.
    /// </summary>
    void FixedUpdate()
    {   
        if(hp <= 0)
        {
            blood_timer += 1;
            // Steps 151 to 229 each spawn three particles and invoke shock: 79 steps, 237
            // particles.
            if(blood_timer > 150 && blood_timer < 230)
            {

                Instantiate(particle_blood, blood_pos.transform.position , Quaternion.identity);
                Instantiate(particle_blood, blood_pos.transform.position , Quaternion.identity);
                Instantiate(particle_blood, blood_pos.transform.position , Quaternion.identity);
                shock.Invoke();
            }
            // Steps 226 to 229 add twelve particles each and show boss2 at this position on each
            // of those four steps, so it follows the body if it is still moving.
            if(blood_timer > 225 && blood_timer < 230)
            {
                Instantiate(particle_blood, blood_pos.transform.position , Quaternion.identity);
                Instantiate(particle_blood, blood_pos.transform.position , Quaternion.identity);
                Instantiate(particle_blood, blood_pos.transform.position , Quaternion.identity);
                Instantiate(particle_blood, blood_pos.transform.position , Quaternion.identity);
                Instantiate(particle_blood, blood_pos.transform.position , Quaternion.identity);
                Instantiate(particle_blood, blood_pos.transform.position , Quaternion.identity);
                Instantiate(particle_blood, blood_pos.transform.position , Quaternion.identity);
                Instantiate(particle_blood, blood_pos.transform.position , Quaternion.identity);
                Instantiate(particle_blood, blood_pos.transform.position , Quaternion.identity);
                Instantiate(particle_blood, blood_pos.transform.position , Quaternion.identity);
                Instantiate(particle_blood, blood_pos.transform.position , Quaternion.identity);
                Instantiate(particle_blood, blood_pos.transform.position , Quaternion.identity);
                boss2.SetActive(true);
                boss2.transform.position = gameObject.transform.position;
            }

            // Step 230 matches neither range, and step 231 deactivates this object, which stops
            // its FixedUpdate and Update.
            if(blood_timer == 231)
            {
                gameObject.SetActive(false);
            }
        }

        // GetComponent runs every step; the flag is only ever set, never cleared.
        if(player.GetComponent<新血姬player>().is_dead)
        {
            player_dead = true;
        }

        atk_cd -= 1;

        if(!is_dead && !player_dead)
        {
            if(status == "idle") //ai控制ENEMY的主要狀態
            {   
                rb.velocity = new Vector2(0,rb.velocity.y);
                ChangeAnimationState(mnother_sitting);
            }

            if(atk_cd > 0 && current_state != monster_run && status != "idle") //monster非攻擊姿態
            {   
                ChangeAnimationState(monster_idle);
            }
            // Waking uses start_hp instead of a fixed value, so the first hit wakes the boss
            // whatever hp it started with. The trigger_timer <= 5 gate works as in the wake logic
            // of boss4_ctrl.
            if(trigger_collider.GetComponent<trigger_collider_ctrl>().is_collide || hp != start_hp)
            {   if(trigger_timer <= 5)
                {
                    status = "triggered";
                    gameObject.tag = "monster";
                }
            }

            if(status == "triggered") //monster非移動狀態
            {   
                ChangeAnimationState(monster_trigger);   
                trigger_timer += 1; 
            }

            // The wake-up lasts 56 steps before chasing begins.
            if(trigger_timer > 55)
            {   
                status = "move";
            }

           // Chases at speed 6, with the same 0.1 band in which the last velocity carries on.
           if(status == "move" && !is_atk && !is_atk2 && !is_atk3 && !is_atk4) //monster非攻擊移動狀態
            {   
                ChangeAnimationState(monster_run);
                if(gameObject.transform.position.x > player.transform.position.x + 0.1f)
                { 
                    rb.velocity = new Vector2(-speed,rb.velocity.y);
                }
                if(gameObject.transform.position.x < player.transform.position.x  - 0.1f)
                {
                    rb.velocity = new Vector2(speed,rb.velocity.y);
                }
                
            }
            if(status == "move" && atk_collider.GetComponent<trigger_collider_ctrl>().is_collide && !is_atk2 && !is_atk3 && !is_atk4 && atk_cd <= 0)
            {
                is_atk = true;
            }

            if(is_atk)
            {
                atk_timer += 1;
            }

            // Random animation choice as in boss4_ctrl; the small -1 times the x scale is a
            // forward drift under this file's mirrored facing.
            if(atk_timer == 1)
            {   
                float ii = UnityEngine.Random.Range(0f, 10f);
                if(ii >= 5)
                {
                    ChangeAnimationState(monster_atk);
                }
                if(ii < 5)
                {
                    ChangeAnimationState(monster_atk4);
                }
                rb.velocity = new Vector2(transform.localScale.x * -1, rb.velocity.y);
            }
        
            // The forward lunge is -80 times the x scale.
            if(atk_timer == 18)
            {   
                audio_source2.PlayOneShot(slash);
                rb.velocity = new Vector2(transform.localScale.x * -80, rb.velocity.y);
            }
     
            if(atk_timer == 22)
            {   
                rb.velocity = new Vector2(transform.localScale.x * -2, rb.velocity.y);
                weapon.SetActive(true);
                // Positive x scale means facing left here, so knife2 again goes with the
                // left-facing pose, as in boss4_ctrl.
                if(transform.localScale.x > 0)
                {
                    Instantiate(knife2, knifepos.transform.position , Quaternion.identity);
                }
                if(transform.localScale.x < 0)
                {
                    Instantiate(knife1, knifepos.transform.position , Quaternion.identity);
                }
            }
            if(atk_timer == 24)
            {
                weapon.SetActive(false);
                rb.velocity = new Vector2(transform.localScale.x * -1, rb.velocity.y);
            }
            // Leaps back at 230 times the x scale. The flip block excludes is_atk in this file so
            // that this leap does not turn the sprite.
            if(atk_timer == 35)
            {
                rb.velocity = new Vector2(transform.localScale.x * 230, rb.velocity.y);
            }
            if(atk_timer == 45)
            {
                rb.velocity = new Vector2(transform.localScale.x * -1, rb.velocity.y);
            }
            // Ends at 50; atk_cd = 2 allows the next attack on the second step after this one.
            if(atk_timer == 50)
            {
                is_atk = false;
                atk_timer = 0;
                atk_cd = 2;
            }
            if(status == "move" && atk_collider2.GetComponent<trigger_collider_ctrl>().is_collide && !is_atk && !is_atk3 && !is_atk4 && atk_cd <= 0)
            {
                is_atk2 = true;
            }
            
            if(is_atk2)
            {
                atk_timer2 += 1;
            }

            // Plays "boss5 atk2" through monster_atk3; monster_atk2 is not used.
            if(atk_timer2 == 1)
            {   
                ChangeAnimationState(monster_atk3);
                rb.velocity = new Vector2(0,rb.velocity.y);
            }
            if(atk_timer2 == 16)
            {
                audio_source2.PlayOneShot(slash);
                rb.velocity = new Vector2(transform.localScale.x * -20, rb.velocity.y);
            }
            if(atk_timer2 == 20)
            {
                rb.velocity = new Vector2(transform.localScale.x * -2, rb.velocity.y);
                weapon.SetActive(true);
                if(transform.localScale.x > 0)
                {
                    Instantiate(knife2, knifepos.transform.position , Quaternion.identity);
                }
                if(transform.localScale.x < 0)
                {
                    Instantiate(knife1, knifepos.transform.position , Quaternion.identity);
                }
            }
            if(atk_timer2 == 23)
            {
                rb.velocity = new Vector2(transform.localScale.x * -1, rb.velocity.y);
                weapon.SetActive(false);
            }
            
            // A backward hop: horizontal 100 times the x scale plus an upward force, then pulled
            // down by a larger force at step 52.
            if(atk_timer2 == 35)
            {
                rb.velocity = new Vector2(transform.localScale.x * 100, rb.velocity.y);
                rb.AddForce(transform.up*1900);
            }
            if(atk_timer2 == 52)
            {
                rb.AddForce(transform.up * -4000);
            }
            if(atk_timer2 == 63)
            {
                rb.velocity = new Vector2(transform.localScale.x * -1, rb.velocity.y);
            }
            // Switches to the dash animation partway through the same attack, for a forward burst
            // on steps 68 to 77.
            if(atk_timer2 == 65)
            {
                ChangeAnimationState(monster_dash);
                audio_source2.PlayOneShot(slash);
            }
            if(atk_timer2 == 68)
            {
                rb.velocity = new Vector2(transform.localScale.x * -200, rb.velocity.y);
            }
            if(atk_timer2 == 77)
            {
                rb.velocity = new Vector2(transform.localScale.x * -1, rb.velocity.y);
            }
            if(atk_timer2 == 78)
            {
                is_atk2 = false;
                atk_timer2 = 0;
                atk_cd = 2;
            }

            if(status == "move" && atk_collider3.GetComponent<trigger_collider_ctrl>().is_collide && !is_atk && !is_atk2 && !is_atk4 && atk_cd <= 0)
            {
                is_atk3 = true;
            }
            
            if(is_atk3)
            {
                atk_timer3 += 1;
            }

            // Short dash: forward at -100 times the x scale on steps 3 to 12, then an end at 14
            // with a 2-step cooldown.
            if(atk_timer3 == 1)
            {   
                ChangeAnimationState(monster_dash);
                audio_source2.PlayOneShot(slash);
            }
            if(atk_timer3 == 3)
            {
                rb.velocity = new Vector2(transform.localScale.x * -100, rb.velocity.y);
            }
            if(atk_timer3 == 12)
            {
                rb.velocity = new Vector2(transform.localScale.x * -1, rb.velocity.y);
            }
            if(atk_timer3 == 14)
            {
                is_atk3 = false;
                atk_timer3 = 0;
                atk_cd = 2;
            }

            if(status == "move" && atk_collider4.GetComponent<trigger_collider_ctrl>().is_collide && !is_atk && !is_atk2 && !is_atk3 && atk_cd <= 0)
            {
                is_atk4 = true;
            }
            
            if(is_atk4)
            {
                atk_timer4 += 1;
            }

            // Jump attack: back off on steps 5 to 15, rise at 22, reappear near the player at 40,
            // then drive down at 51 and strike on steps 55 to 68.
            if(atk_timer4 == 1)
            {   
                ChangeAnimationState(monster_atk6);
            }

            if(atk_timer4 == 5)
            {
                rb.velocity = new Vector2(transform.localScale.x * 30, rb.velocity.y);
            }

            if(atk_timer4 == 15)
            {
                rb.velocity = new Vector2(transform.localScale.x * 1, rb.velocity.y);
            }
            if(atk_timer4 == 22)
            {
                rb.AddForce(transform.up * 2000);
            }
            // Facing is frozen during is_atk4. For example, with an x scale of 1 (left-facing
            // here) and the player at (5, 0), the boss is placed at (15, 3.2), to the player's
            // right.
            if(atk_timer4 == 40)
            {
                float x = player.transform.position.x + transform.localScale.x * 10;
                float y = player.transform.position.y + 3.2f;

                gameObject.transform.position = new Vector2(x,y) ;
                audio_source2.PlayOneShot(slash);
            }
            if(atk_timer4 == 41)
            {
                rb.AddForce(transform.up * 10);
            }
            // Right of the player, horizontal speed is -30 times the x scale; left of it, a fixed
            // +30. Inside the 0.1 band, velocity is left unchanged.
            if(atk_timer4 == 51)
            {
                rb.AddForce(transform.up * -6000);
                if(gameObject.transform.position.x > player.transform.position.x + 0.1f)
                { 
                    rb.velocity = new Vector2(transform.localScale.x * -30,rb.velocity.y);
                }
                if(gameObject.transform.position.x < player.transform.position.x  - 0.1f)
                {
                    rb.velocity = new Vector2(30,rb.velocity.y);
                }
            }

            // weapon3 stays active for steps 55 to 67; the knife spawns at 63, and shock fires as
            // the hitbox turns off at 68.
            if(atk_timer4 == 55)
            {
                weapon3.SetActive(true);
            }
            if(atk_timer4 == 63)
            {
                if(transform.localScale.x > 0)
                {
                    Instantiate(knife2, knifepos.transform.position , Quaternion.identity);
                }
                if(transform.localScale.x < 0)
                {
                    Instantiate(knife1, knifepos.transform.position , Quaternion.identity);
                }
            }
            if(atk_timer4 == 68)
            {
                weapon3.SetActive(false);
                shock.Invoke();
                rb.velocity = new Vector2(transform.localScale.x, rb.velocity.y);
            }
            if(atk_timer4 == 80)
            {
                is_atk4 = false;
                atk_timer4 = 0;
                atk_cd = 2;
            }

            Vector3 temp_scale = gameObject.transform.localScale;

            // Signs are mirrored from boss4_ctrl. Attacks 1, 2 and 4 are excluded because each
            // includes motion against the facing direction; only the dash may turn the sprite.
            if(!is_atk2 && !is_atk4 && !is_atk)
            {
                if(rb.velocity.x < -0.01)
                {
                    temp_scale.x = scale.x;
                }
                if(rb.velocity.x > 0.01)
                {
                    temp_scale.x = -scale.x;
                }
            }
            
            gameObject.transform.localScale = temp_scale;
        
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        
    }
    /// <summary>
    /// One hp per entry of a "player_weapon" collider, ignored once Update has set is_dead.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "player_weapon" && !is_dead)
        {
            float avd = UnityEngine.Random.Range(0f, 10f);
            hp -= 1;
            Instantiate(particle_blood, blood_pos.transform.position , Quaternion.identity);
            audio_source.PlayOneShot(scream1);
        }
    }

    private void Update()
    {   
            // Runs every frame once the player is dead, holding the finish animation and stopping
            // horizontal motion.
            if(player_dead)
            {
                ChangeAnimationState(monster_finish);
                rb.velocity = new Vector2(0,rb.velocity.y);
            }
        if(hp <= 0)
        {   
            // The die animation and scream play only on the first frame with hp at or below zero.
            if(!is_dead)
            {
                ChangeAnimationState(monster_die);
                audio_source.PlayOneShot(scream2);
            }
            is_dead = true;

            if(!is_spawn)
            {
                is_spawn = true;
            }
            
            weapon.SetActive(false);
            weapon2.SetActive(false);
            weapon3.SetActive(false);
            gameObject.layer = LayerMask.NameToLayer("dead enemy"); 
            // Every frame while dead, a downward force presses the body down while horizontal
            // velocity is held at zero, until the FixedUpdate sequence deactivates the object.
            rb.AddForce(transform.up * -4000);
            rb.velocity = new Vector2(0,rb.velocity.y);
        }
    }
}
