/*
 * Drives one melee enemy with a state machine that advances once per physics step. It sits idle
 * until its trigger collider reports contact or it loses health, plays a trigger clip, then chases
 * the player. When the matching attack collider reports contact it runs one of two timed lunge
 * attacks. Every counter (trigger, attack, stagger, cooldown) goes up or down by one per
 * FixedUpdate, so all timings here are counted in physics steps. OnTriggerEnter2D applies player
 * weapon hits, and every second hit starts a stagger that cancels attacks; Update handles the
 * player's death and this enemy's own death. Start must run first because it caches the rigidbody,
 * the initial scale used for facing, and the player and blood-setting objects found by name.
 */
using UnityEngine;

public class 大奶近战ctrl : MonoBehaviour
{
    /// <summary>
    /// Initial localScale captured in Start. The facing step copies scale.x when the enemy is right
    /// of the player and -scale.x when it is left, so at run time only the sign of localScale.x
    /// changes.
    /// </summary>
    public Vector2 scale;
    /// <summary>
    /// Behaviour phase: "idle" until triggered, "triggered" while the trigger counter runs, then
    /// "move". Nothing shown sets it back to idle.
    /// </summary>
    private string status;
    private Rigidbody2D rb;
    public Animator animator;
    public GameObject dead;
    public GameObject gun;
    /// <summary>
    /// Name of the clip last passed to Animator.Play; ChangeAnimationState compares against it.
    /// </summary>
    public string current_state;
    /// <summary>
    /// A force applied once along transform.right in Start, not a position.
    /// </summary>
    public float start_pos;
    public GameObject tittys;
    private GameObject limb1;
    private GameObject limb2;

    public GameObject blood_pos;
    public GameObject head_pos;
    public GameObject gold;
    public GameObject pic_blood1;
    public GameObject pic_blood2;
    public GameObject pic_blood3;
    public GameObject pic_blood4;

    public GameObject Big_BLOOD;
    /// <summary>
    /// Stagger flag. While it is set, FixedUpdate plays the fall clip and cancels attacks.
    /// </summary>
    bool is_hit;







    public AudioClip scream1;
    public AudioClip scream2;
    public AudioClip slash;
    public AudioClip gore;
    public AudioSource audio_source;
    public AudioSource audio_source2;

    public AudioSource audio_source3;

    public GameObject weapon;
    public GameObject atk_collider;
    public GameObject atk_collider2;

    public GameObject knife_gas;
    public GameObject knife_gas2;

    /// <summary>
    /// Hits taken since the last stagger ended. It is reset only when the stagger timer reaches 90,
    /// so hits spread over any length of time still add up to a stagger.
    /// </summary>
    float hit_counter;



    /// <summary>
    /// Scene object found by name in Start; its 没血 component's no_blood flag turns blood decals
    /// off.
    /// </summary>
    private GameObject no_blood;

    float blood_count;
    private GameObject player;
    public GameObject trigger_collider;
    public GameObject knifepos;

    SpriteRenderer spriteRenderer;
    /// <summary>
    /// Steps spent in the triggered phase. Once it passes 5, new contacts can no longer reset
    /// status to triggered.
    /// </summary>
    float trigger_timer;
    /// <summary>
    /// Step counters for the two attacks; each attack's events fire at fixed values of its counter.
    /// </summary>
    float atk_timer;
    float atk_timer2;

    bool is_atk;
    bool is_atk2;
    bool is_atk3;
    bool is_atk4;



    bool player_dead;

    /// <summary>
    /// Starting health. FixedUpdate also compares hp against the literal 18 to detect first damage,
    /// so both must change together.
    /// </summary>
    public float hp = 18;


    float speed = 7;
    bool is_dead;

    float hit_timer;




    /// <summary>
    /// Cooldown in steps, decremented every FixedUpdate and checked as &lt;= 0 before an attack
    /// starts. The initial 40 delays the first attack to 40 steps after spawn.
    /// </summary>
    float atk_cd = 40;






    bool is_spawn;
    float blood_timer;


    /// <summary>
    /// Animator state names passed to Animator.Play. Several phases share one clip name, so
    /// ChangeAnimationState treats them as the same state.
    /// </summary>
    string monster_idle = "enemy2_idle";
    string mnother_sitting = "enemy2_idle";
    string monster_run = "enemy2_walk";
    string monster_trigger = "enemy2_trigger";
    string monster_atk = "enemy2_atk";
    string monster_atk2 = "enemy2_atk2";
    string monster_die = "enemy2_vanish";
    string monster_finish = "enemy2_idle";
    string monster_fall = "enemy2_fall";

    void Start()
    {
        // Hides the tittys sprite by zeroing its alpha; FixedUpdate sets alpha back to 1 once hp
        // is 10 or below.
        spriteRenderer = tittys.GetComponent<SpriteRenderer>();
        Color op = spriteRenderer.color;
        Color colop = new Color(op.r, op.g, op.b, 0);
        spriteRenderer.color = colop;
        weapon.SetActive(false);







        scale = transform.localScale;
        status = "idle";
        rb = gameObject.GetComponent<Rigidbody2D>();
        rb.AddForce(transform.right * start_pos);
        // The player and the blood setting are looked up by object name. FixedUpdate and the hit
        // handler dereference both, so both must exist in the scene.
        player = GameObject.Find("新玩家");
        no_blood = GameObject.Find("no blood");
    }

 

    void ChangeAnimationState(string new_state)
    {


        // FixedUpdate and Update request a clip every step, so this check limits Animator.Play
        // calls to real state changes.
        if (current_state == new_state) return;
        animator.Play(new_state);
        current_state = new_state;
    }

    void FixedUpdate()
    {



        // Runs before the state logic, so attack flags and timers are already cleared this step.
        // atk_cd is set to 0 and then decremented below, so an attack may start as soon as the
        // stagger ends.
        if (is_hit && !is_dead)
        {
            hit_timer++;
            ChangeAnimationState(monster_fall);

            is_atk = false;
            atk_timer = 0;
            atk_cd = 0;
            atk_timer2 = 0;
            is_atk2 = false;
            
            
            audio_source3.Stop();
           

        }
        // hit_timer is incremented above in the same step, so the stagger ends on its 90th step,
        // which also resets the hit count.
        if (hit_timer >= 90)
        {
            hit_counter = 0;

            hit_timer = 0;
            is_hit = false;
        }
        // Alpha is forced to 1 every step while hp <= 10 and is never set back to 0.
        if (hp <= 10)
        {
            Color op = spriteRenderer.color;
            Color colop = new Color(op.r, op.g, op.b, 1);
            spriteRenderer.color = colop;
        }

        if (hp <= 0)
        {
            blood_timer++;
        }


        // Latched: player_dead is never cleared, so after the player dies this enemy's state logic
        // stays off.
        if (player.GetComponent<新玩家ctrl>().is_dead)
        {
            player_dead = true;
        }

        // Decremented every step, even during an attack or after death; only an attack's end sets
        // it again.
        atk_cd--;




        // A dead enemy or a dead player skips the whole state machine; Update handles both cases.
        if (!is_dead&&!player_dead)
        {
            if(status=="idle")
            {
                rb.velocity = new Vector2(0,rb.velocity.y);
                ChangeAnimationState(mnother_sitting);
            }
            // Apart from idle and move, the only status is triggered, so this applies only in that
            // phase. When not hit, the trigger clip requested below replaces it within the same
            // step.
            if (atk_cd>0&&current_state!=monster_run&&status!="idle"&&!is_hit&&status!="move")
            {
                ChangeAnimationState(monster_idle);
            }

            // Aggro starts on contact with the trigger collider or on any damage (hp differing
            // from its starting 18). The trigger_timer <= 5 check stops later contacts from
            // pulling status back from move to triggered.
            if (trigger_collider.GetComponent<trigger_collider_ctrl>().is_collide|| hp!=18)
            {
                if (trigger_timer<=5)
                {
                    status = "triggered";
                    gameObject.tag = "monster";
                }
              
            }

            if (status == "triggered"&&!is_hit)
            {
                
                ChangeAnimationState(monster_trigger);
                trigger_timer++;
            }

            // The counter only advances while not staggered, so the triggered phase lasts 41 unhit
            // steps before chasing starts.
            if (trigger_timer > 40)
            {
                status = "move";
            }

            if (status == "move" && !is_atk && !is_atk2 &&!is_atk3&&!is_atk4 && !is_hit)
            {
                ChangeAnimationState(monster_run);


                // Chase with a 2-unit dead zone. For example, 5 units right of the player gives a
                // velocity of -7. Within 2 units the horizontal velocity halves each step, 7 → 3.5
                // → 1.75, easing to a stop.
                if (gameObject.transform.position.x > player.transform.position.x + 2)
                {

                    rb.velocity = new Vector2(-speed, rb.velocity.y);
                }

                else if (gameObject.transform.position.x < player.transform.position.x - 2)
                {

                    rb.velocity = new Vector2(speed, rb.velocity.y);
                }
                else
                {
                    rb.velocity = new Vector2(0.5f * rb.velocity.x, rb.velocity.y);
                }


            }

            // Attack 1 is checked first and sets is_atk, which the attack 2 condition then
            // rejects. If both colliders report contact in the same step, attack 1 wins.
            if (status == "move" && atk_collider.GetComponent<trigger_collider_ctrl>().is_collide && !is_atk2&&! is_atk3 && !is_atk4 && atk_cd<=0 && !is_hit)
            {

                is_atk = true;
            }

            if (is_atk)
            {
                atk_timer++;

            }

            // Attack 1 timeline in steps: 1 start clip and stop, 2–10 lunge, 25 stop, 35 sound, 43
            // weapon on and slash prefab spawned, 45 weapon off, 75 end with a 25-step cooldown.
            if (atk_timer == 1)
            {
                ChangeAnimationState(monster_atk);
                rb.velocity = new Vector2(0, rb.velocity.y);
            }

            if (atk_timer >= 2 && atk_timer <= 10)
            {
                // With a positive localScale.x, which the facing step sets when the player is to
                // the left, the nine pushes act along -transform.right. Their strength also scales
                // with the size of localScale.x.
                rb.AddForce(transform.right * -gameObject.transform.localScale.x * 2800);
            }
            if (atk_timer==25)
            {
                rb.velocity = new Vector2(0, rb.velocity.y);
            }

            if (atk_timer == 35)
            {
                audio_source3.Play();
            }


            if (atk_timer == 43)
            {
                weapon.SetActive(true);

                // The slash prefab is chosen by the sign of the facing; if scale.x is exactly 0,
                // neither is spawned.
                if (transform.localScale.x > 0)
                {
                    GameObject atk1 = Instantiate(knife_gas2, knifepos.transform.position, Quaternion.identity) as GameObject;
                    Rigidbody2D b = atk1.GetComponent<Rigidbody2D>();
                }
                if (transform.localScale.x < 0)
                {
                    GameObject atk2 = Instantiate(knife_gas, knifepos.transform.position, Quaternion.identity) as GameObject;
                    Rigidbody2D b = atk2.GetComponent<Rigidbody2D>();
                }
            }

            if (atk_timer == 45)
            {
                weapon.SetActive(false);
            }

            // Ends the attack. The 25-step cooldown means the next attack can start no sooner than
            // 25 steps after this one ends.
            if (atk_timer == 75)
            {
                is_atk = false;
                atk_timer = 0;
                atk_cd = 25;
            }


            if (status == "move" && atk_collider2.GetComponent<trigger_collider_ctrl>().is_collide && !is_atk && !is_atk3 && !is_atk4 && atk_cd <= 0 && !is_hit)
            {

                is_atk2 = true;
            }

            if (is_atk2)
            {
                atk_timer2++;

            }

            // Same timeline as attack 1, but the push at 2–10 is stronger and acts along
            // +localScale.x, so for the same facing it goes the opposite way.
            if (atk_timer2 == 1)
            {
                ChangeAnimationState(monster_atk2);
                rb.velocity = new Vector2(0, rb.velocity.y);
            }

            if (atk_timer2 >= 2 && atk_timer2 <= 10)
            {
                rb.AddForce(transform.right * gameObject.transform.localScale.x * 3200);
            }
            if (atk_timer2 == 25)
            {
                rb.velocity = new Vector2(0, rb.velocity.y);
            }
            if (atk_timer2 == 35)
            {
                audio_source3.Play();
            }

            if (atk_timer2 == 43)
            {
                weapon.SetActive(true);
                if (transform.localScale.x > 0)
                {
                    GameObject atk1 = Instantiate(knife_gas2, knifepos.transform.position, Quaternion.identity) as GameObject;

                }
                if (transform.localScale.x < 0)
                {
                    GameObject atk2 = Instantiate(knife_gas, knifepos.transform.position, Quaternion.identity) as GameObject;

                }
            }

            if (atk_timer2 == 45)
            {
                weapon.SetActive(false);
            }

            if (atk_timer2 == 75)
            {
                is_atk2 = false;
                atk_timer2 = 0;
                atk_cd = 25;
            }



            // Facing only updates outside attacks, idle and stagger, and uses a 0.1-unit band so
            // it doesn't flip back and forth when level with the player. localScale is written
            // back every step regardless.
            Vector3 flip = transform.localScale;
            if (!is_atk2&& !is_atk4 && !is_atk && status != "idle" && !is_hit)
            {
            

                if (gameObject.transform.position.x > player.transform.position.x + 0.1)
                {
                    flip.x = scale.x;
                }
                if (gameObject.transform.position.x < player.transform.position.x - 0.1)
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
        if (collision.gameObject.tag == "player_weapon"&&!is_dead)
        {
            // The decal is chosen by range: [0,3) pic_blood2, [3,5] pic_blood3, (5,8) pic_blood4,
            // [8,10] pic_blood1. For example, 6.2 gives pic_blood4.
            float target = Random.Range(0f, 10f);

            if (!no_blood.GetComponent<没血>().no_blood)
            {

                if (target >= 8)
                {
                    GameObject normal_blood = Instantiate(pic_blood1, blood_pos.transform.position, Quaternion.identity) as GameObject;

                }
                else if (target < 3)
                {
                    GameObject normal_blood = Instantiate(pic_blood2, blood_pos.transform.position, Quaternion.identity) as GameObject;

                }
                else if (target >= 3 && target <= 5)
                {
                    GameObject normal_blood = Instantiate(pic_blood3, blood_pos.transform.position, Quaternion.identity) as GameObject;

                }
                else if (target > 5 && target < 8)
                {
                    GameObject normal_blood = Instantiate(pic_blood4, blood_pos.transform.position, Quaternion.identity) as GameObject;

                }
            }
            // Counts every hit, including those during a stagger. The counter is cleared only when
            // the stagger ends, so the second hit after that starts the next stagger.
            hit_counter++;
            if (hit_counter>=2)
            {
                is_hit = true;
            }
            

            // Knockback along -localScale.x, the same sign as attack 1's lunge.
            rb.AddForce(transform.right * gameObject.transform.localScale.x * -5000);

            // Damage is read from the player's atk_damage at hit time. hp can go below zero, and
            // Update's hp <= 0 check covers that.
            hp -= player.GetComponent<新玩家ctrl>().atk_damage;
            audio_source.PlayOneShot(scream1);

        }

    }
    // Update is called once per frame
    void Update()
    {
        // Runs every frame after the player dies and holds this enemy in the finish clip with no
        // horizontal motion.
        if (player_dead&&!is_dead)
        {
            ChangeAnimationState(monster_finish);
            rb.velocity = new Vector2(0, rb.velocity.y);

        }
         
        if (hp <= 0)
        {
          
            // One-time death effects. is_dead also stops FixedUpdate's state logic and makes
            // further hits ignored.
            if (!is_dead)
            {
                audio_source.PlayOneShot(scream2);
                if (!no_blood.GetComponent<没血>().no_blood)
                {
                    GameObject b = Instantiate(Big_BLOOD, blood_pos.transform.position, Quaternion.identity) as GameObject;

                }
                GameObject normal_blood = Instantiate(gold, blood_pos.transform.position, Quaternion.identity) as GameObject;
                is_dead = true;
                audio_source3.Stop();
            }
            if (!is_spawn)
            {
                float target = Random.Range(0f, 10f);
                audio_source2.PlayOneShot(gore);

                // Throws the gun prefab from the head position, upward and against the facing
                // sign, with spin. is_spawn makes this happen once.
                limb2 = Instantiate(gun, head_pos.transform.position, Quaternion.identity) as GameObject;
                limb2.GetComponent<Rigidbody2D>().velocity = new Vector2(gameObject.transform.localScale.x*-8,10);
                limb2.GetComponent<Rigidbody2D>().AddTorque(gameObject.transform.localScale.x * 12, ForceMode2D.Impulse);

                is_spawn = true;
            }


            // The lines below repeat every frame while hp <= 0: the dead object stays enabled, the
            // layer is reassigned, a downward force is reapplied and horizontal velocity is
            // zeroed.
            ChangeAnimationState(monster_die);
         
                  dead.SetActive(true);
                gameObject.layer = LayerMask.NameToLayer("dead enemy");
                rb.AddForce(transform.up * -4000);
                rb.velocity = new Vector2(0, rb.velocity.y);

        }






    }
}
