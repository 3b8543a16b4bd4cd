/*
 * Runs a boss enemy as a state machine that advances once per physics step. The boss sits idle
 * until its trigger zone reports contact or it loses hp. It then plays a wake-up animation, chases
 * the player along x, and starts one of four timed attacks, chosen by which of four range
 * colliders is touching. Each attack is a counter that rises once per FixedUpdate, with velocity
 * changes, weapon hitbox toggles and knife spawns tied to exact counter values, followed by a
 * short cooldown in atk_cd. OnTriggerEnter2D lowers hp on player weapon hits, and Update turns hp
 * at or below zero into the death sequence, after which FixedUpdate skips all AI.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class boss4_ctrl : MonoBehaviour
{   
    /// <summary>
    /// Filled from localScale in Start, before any flipping. Facing is set by copying scale.x with
    /// a sign: moving right restores the starting x scale and moving left negates it.
    /// </summary>
    public UnityEngine.Vector2 scale;
    //monster state
    string monster_idle = "final idle";
    /// <summary>
    /// Animator state names passed to ChangeAnimationState; each must match a state name in the
    /// Animator for animator.Play to find it.
    /// </summary>
    string mnother_sitting = "final sitting";
    string monster_run = "final run";   
    string monster_trigger = "final trigger";
    string monster_atk = "final atk1";
    string monster_atk2 = "final atk3";
    string monster_atk3 = "final dash"; 
    string monster_atk4 = "final atk4";
    string monster_atk5 = "boss3_atk5";
    string monster_atk6 = "final atk2";

    string monster_die = "final die";
    
    
    //變數
    public float hp = 30;
    /// <summary>
    /// Main AI phase: "idle" until woken, then "triggered" while the wake-up animation plays, then
    /// "move", the only phase in which chasing and attack starts happen.
    /// </summary>
    string status;
    private Rigidbody2D rb;
    private float speed = 2;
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

    float blood_count;

    public GameObject player;
    public GameObject trigger_collider;

    public GameObject knife1;
    public GameObject knife2;
    public GameObject knifepos;


    /// <summary>
    /// Counts fixed steps spent in "triggered". The attack timers below count fixed steps since
    /// their attack began, with 0 meaning not running.
    /// </summary>
    float trigger_timer; //觸發時間
    float atk_timer; //atk1
    float atk_timer2; //攻擊2
    float atk_timer3; //攻擊3
    float atk_timer4; //攻擊4
    /// <summary>
    /// Decremented every fixed step, even while dead; an attack may start only at 0 or below.
    /// Waking takes at least 46 steps after Start, so this initial 40 has always run out by the
    /// time "move" begins.
    /// </summary>
    float atk_cd = 40; //攻擊cd
    /// <summary>
    /// At most one attack flag is true at a time, because each start condition requires the other
    /// three to be false.
    /// </summary>
    bool is_atk;//攻擊
    bool is_atk2;
    bool is_atk3;
    bool is_atk4;
    bool player_dead; //玩家屍體
    bool is_dead; //死亡狀態

    public GameObject limb1;

    GameObject temp_limb1;
    /// <summary>
    /// Keeps the severed limb to a single spawn across the many Update frames after death.
    /// </summary>
    bool is_spawn;
    
    /// <summary>
    /// Counts rendered frames after death, not fixed steps.
    /// </summary>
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
        
    }
    /// <summary>
    /// Returning early on an unchanged name keeps repeated per-step calls from replaying the same
    /// state. current_state is also read by FixedUpdate's idle-pose check.
    /// </summary>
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
    /// All blocks run in the written order each step. If several range colliders touch at once, the
    /// earliest attack check wins: for example, attack 1 sets is_atk before attack 2's check runs,
    /// and that check then fails on !is_atk.
    /// </summary>
    void FixedUpdate()
    {   
        // After an attack sets atk_cd to 2, the next two steps bring it to 1 and then 0, so a new
        // attack can start on the second step after the old one ends.
        atk_cd -= 1;

        if(!is_dead)
        {
            if(status == "idle") //ai控制ENEMY的主要狀態
            {   
                rb.velocity = new Vector2(0,rb.velocity.y);
                ChangeAnimationState(mnother_sitting);
            }

            // Shows the standing pose while the cooldown is positive and the boss is awake and not
            // running. When no attack is active in "move", the run block later in the same step
            // replaces it.
            if(atk_cd > 0 && current_state != monster_run && status != "idle") //monster非攻擊姿態
            {   
                ChangeAnimationState(monster_idle);
            }
            // Any hp other than 30 also wakes the boss, so a first hit from 30 counts even outside
            // the zone. The trigger_timer <= 5 gate stops status from being forced back to
            // "triggered" after six wake-up steps, which is what lets it reach "move" while hp
            // stays below 30.
            if(trigger_collider.GetComponent<trigger_collider_ctrl>().is_collide || hp != 30)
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

            // The wake-up lasts 46 steps: trigger_timer goes 1 to 46, and on 46 the status changes
            // in the same step.
            if(trigger_timer > 45)
            {   
                status = "move";
            }

           // Velocity changes only outside a 0.1 band around the player's x, so inside that band
           // the last chase velocity carries on.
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
            // Attack 1 starts when its range collider touches, no other attack is running, and the
            // cooldown has expired.
            if(status == "move" && atk_collider.GetComponent<trigger_collider_ctrl>().is_collide && !is_atk2 && !is_atk3 && !is_atk4 && atk_cd <= 0)
            {
                is_atk = true;
            }

            if(is_atk)
            {
                atk_timer += 1;
            }

            // atk_timer only grows by exactly 1 from 0, so each whole-number comparison below
            // matches on exactly one step.
            if(atk_timer == 1)
            {   
                // The float range is 0 to 10, so ii >= 5 plays "final atk1" and ii < 5 plays
                // "final atk4", at roughly even odds. Both use the same timing below.
                float ii = UnityEngine.Random.Range(0f, 10f);
                if(ii >= 5)
                {
                    ChangeAnimationState(monster_atk);
                }
                if(ii < 5)
                {
                    ChangeAnimationState(monster_atk4);
                }
                rb.velocity = new Vector2(0,rb.velocity.y);
            }
        
            // The lunge is 80 times the x scale, so the sign of localScale.x sets its direction.
            // The flip block keeps that facing because the velocity has the same sign as the
            // scale.
            if(atk_timer == 40)
            {   
                audio_source2.PlayOneShot(slash);
                rb.velocity = new Vector2(transform.localScale.x * 80, rb.velocity.y);
            }
     
            // Knife2 spawns when the x scale is negative and knife1 when it is positive; none
            // spawns at exactly zero. The weapon hitbox stays on for steps 44 to 47.
            if(atk_timer == 44)
            {   
                rb.velocity = new Vector2(transform.localScale.x * 2, rb.velocity.y);
                weapon.SetActive(true);
                if(transform.localScale.x < 0)
                {
                    Instantiate(knife2, knifepos.transform.position , Quaternion.identity);
                }
                if(transform.localScale.x > 0)
                {
                    Instantiate(knife1, knifepos.transform.position , Quaternion.identity);
                }
            }
            if(atk_timer == 48)
            {
                weapon.SetActive(false);
                rb.velocity = new Vector2(transform.localScale.x * 1, rb.velocity.y);
            }
            // Clearing the timer lets the atk_timer == 1 setup run again on the next attack 1.
            if(atk_timer == 70)
            {
                is_atk = false;
                atk_timer = 0;
                atk_cd = 2;
            }
            // Attack 2 uses the same start rule on its own range collider.
            if(status == "move" && atk_collider2.GetComponent<trigger_collider_ctrl>().is_collide && !is_atk && !is_atk3 && !is_atk4 && atk_cd <= 0)
            {
                is_atk2 = true;
            }
            
            if(is_atk2)
            {
                atk_timer2 += 1;
            }

            if(atk_timer2 == 1)
            {   
                ChangeAnimationState(monster_atk2);
                rb.velocity = new Vector2(0,rb.velocity.y);
            }
            if(atk_timer2 == 40)
            {
                audio_source2.PlayOneShot(slash);
                rb.velocity = new Vector2(transform.localScale.x * 20, rb.velocity.y);
            }
            if(atk_timer2 == 44)
            {
                rb.velocity = new Vector2(transform.localScale.x * 2, rb.velocity.y);
                weapon.SetActive(true);
                if(transform.localScale.x < 0)
                {
                    Instantiate(knife2, knifepos.transform.position , Quaternion.identity);
                }
                if(transform.localScale.x > 0)
                {
                    Instantiate(knife1, knifepos.transform.position , Quaternion.identity);
                }
            }
            if(atk_timer2 == 48)
            {
                rb.velocity = new Vector2(transform.localScale.x * 1, rb.velocity.y);
                weapon.SetActive(false);
            }
            
            // A fast move against the facing direction. The flip block skips while is_atk2 is set,
            // so this backward motion does not turn the sprite around.
            if(atk_timer2 == 62)
            {
                rb.velocity = new Vector2(transform.localScale.x * -230, rb.velocity.y);
            }
            // Restores a small forward velocity before handing control back to the chase.
            if(atk_timer2 == 71)
            {
                rb.velocity = new Vector2(transform.localScale.x * 1, rb.velocity.y);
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

            // Dash: one animation and sound on step 1, a forward burst of 150 times the x scale
            // from step 5 to 18, then an end at 20.
            if(atk_timer3 == 1)
            {   
                ChangeAnimationState(monster_atk3);
                audio_source2.PlayOneShot(slash);
            }
            if(atk_timer3 == 5)
            {
                rb.velocity = new Vector2(transform.localScale.x * 150, rb.velocity.y);
            }
            if(atk_timer3 == 18)
            {
                rb.velocity = new Vector2(transform.localScale.x * 1, rb.velocity.y);
            }
            if(atk_timer3 == 20)
            {
                is_atk3 = false;
                atk_timer3 = 0;
                // A cooldown of 7 means the next attack can start on the seventh step after this
                // one ends.
                atk_cd = 7;
            }

            if(status == "move" && atk_collider4.GetComponent<trigger_collider_ctrl>().is_collide && !is_atk && !is_atk2 && !is_atk3 && atk_cd <= 0)
            {
                is_atk4 = true;
            }
            
            if(is_atk4)
            {
                atk_timer4 += 1;
            }

            // Jump attack: back off on steps 5 to 15, rise at 25, reappear near the player at 45,
            // then drive downward at 55 and strike at 62.
            if(atk_timer4 == 1)
            {   
                ChangeAnimationState(monster_atk6);
            }

            if(atk_timer4 == 5)
            {
                rb.velocity = new Vector2(transform.localScale.x * -30, rb.velocity.y);
            }

            if(atk_timer4 == 15)
            {
                rb.velocity = new Vector2(transform.localScale.x * -1, rb.velocity.y);
            }
            if(atk_timer4 == 25)
            {
                rb.AddForce(transform.up * 2000);
            }
            // Facing is frozen during is_atk4, so the x scale still has its pre-attack sign. For
            // example, with an x scale of 1 and the player at (5, 0), the boss is placed at (-15,
            // 2).
            if(atk_timer4 == 45)
            {
                float x = player.transform.position.x + transform.localScale.x * -20;
                float y = player.transform.position.y + 2;

                gameObject.transform.position = new Vector2(x,y) ;
                audio_source2.PlayOneShot(slash);
            }
            if(atk_timer4 == 50)
            {
                rb.AddForce(transform.up * 4000);
            }
            // Right of the player, horizontal speed becomes 30 times the x scale; left of it, a
            // fixed +30. Inside the 0.1 band, horizontal velocity is left unchanged.
            if(atk_timer4 == 55)
            {
                rb.AddForce(transform.up * -8000);
                if(gameObject.transform.position.x > player.transform.position.x + 0.1f)
                { 
                    rb.velocity = new Vector2(transform.localScale.x * 30,rb.velocity.y);
                }
                if(gameObject.transform.position.x < player.transform.position.x  - 0.1f)
                {
                    rb.velocity = new Vector2(30,rb.velocity.y);
                }
            }

            // Invokes every listener of shock, enables weapon3 until step 65, and spawns a knife
            // chosen by x scale as in attack 1.
            if(atk_timer4 == 62)
            {
                weapon3.SetActive(true);
                shock.Invoke();
                if(transform.localScale.x < 0)
                {
                    Instantiate(knife2, knifepos.transform.position , Quaternion.identity);
                }
                if(transform.localScale.x > 0)
                {
                    Instantiate(knife1, knifepos.transform.position , Quaternion.identity);
                }
            }
            if(atk_timer4 == 65)
            {
                weapon3.SetActive(false);
                rb.velocity = new Vector2(transform.localScale.x, rb.velocity.y);
            }
            if(atk_timer4 == 95)
            {
                is_atk4 = false;
                atk_timer4 = 0;
                atk_cd = 2;
            }

            // Only x is rewritten, so y and z of the live scale are kept. A velocity between -0.01
            // and 0.01 keeps the last facing. Attacks 2 and 4 are excluded because they move
            // against the facing direction.
            Vector3 temp_scale = gameObject.transform.localScale;

            if(!is_atk2 && !is_atk4)
            {
                if(rb.velocity.x < -0.01)
                {
                    temp_scale.x = -scale.x;
                }
                if(rb.velocity.x > 0.01)
                {
                    temp_scale.x = scale.x;
                }
            }
            
            gameObject.transform.localScale = temp_scale;
        
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        
    }
    /// <summary>
    /// Each entry of a collider tagged "player_weapon" costs one hp, so a weapon that stays
    /// overlapping counts once until it leaves and enters again.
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

    /// <summary>
    /// Runs every rendered frame once hp is at or below zero. The !is_dead check limits the die
    /// animation and scream to the first such frame.
    /// </summary>
    private void Update()
    {   
        if(hp <= 0)
        {   
            if(!is_dead)
            {
                ChangeAnimationState(monster_die);
                audio_source.PlayOneShot(scream2);
            }
            is_dead = true;

            if(!is_spawn)
            {
                //limb1
                temp_limb1 = Instantiate(limb1, blood_pos.transform.position, Quaternion.identity);
                // Flings the limb up and slightly left, with a spinning impulse.
                temp_limb1.GetComponent<Rigidbody2D>().velocity = new Vector2(-1,9);
                temp_limb1.GetComponent<Rigidbody2D>().AddTorque(-1,ForceMode2D.Impulse);
                is_spawn = true;
            }

            blood_timer += 1;
            // A particle spawns on frames 1, 6, 11 and so on up to 296, which is 60 in all.
            // Because the count is in frames, how long the spray lasts depends on frame rate.
            if(blood_timer%5 == 1 && blood_timer < 300)
            {
                Instantiate(particle_blood, blood_pos.transform.position , Quaternion.identity);
            }
            
            // Repeated every frame: hitboxes off, layer moved to "dead enemy", and horizontal
            // velocity held at zero while y is left to the physics.
            weapon.SetActive(false);
            weapon2.SetActive(false);
            weapon3.SetActive(false);
            gameObject.layer = LayerMask.NameToLayer("dead enemy"); 
            rb.velocity = new Vector2(0,rb.velocity.y);
        }
    }
}
