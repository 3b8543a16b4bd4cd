/*
 * Controls a slow melee enemy with a state machine that advances once per physics step. It idles
 * until its trigger collider reports contact or it is damaged, waits through a short triggered
 * phase, then chases the player. It runs one timed attack that enables the weapon object for two
 * steps. Every hit staggers it for 35 steps, hides the weapon and cancels the attack; damage comes
 * from the player's atk_damage. Update freezes it when the player object reports death and runs
 * the death sequence, which drops gold, once hp reaches zero. Start caches the rigidbody, the
 * initial scale and the objects found by name that FixedUpdate and the hit handler rely on.
 */
using UnityEngine;

public class 大蜗牛ctrl : MonoBehaviour
{
    /// <summary>
    /// Initial localScale. Facing copies scale.x or its negation, so only the sign changes at run
    /// time.
    /// </summary>
    public Vector2 scale;
    private string status;
    private Rigidbody2D rb;
    public Animator animator;
    
    public string current_state;
    public float start_pos;

    public GameObject blood_pos;
    public GameObject head_pos;
    public GameObject gold;





    bool is_hit;



    public AudioClip gore;
    public AudioSource audio_source;

    public AudioSource audio_source3;


    
    public GameObject atk_collider;

    private GameObject no_blood;

    float blood_count;
    private GameObject player;
    public GameObject trigger_collider;
    public GameObject knifepos;
    public GameObject weapon;

    float trigger_timer;
    float atk_timer;

    bool is_atk;
  


    bool player_dead;

    /// <summary>
    /// Starting health. FixedUpdate compares hp against the literal 20 to start aggro on first
    /// damage, so both must change together.
    /// </summary>
    public float hp = 20;


    float speed = 2.5f;
    bool is_dead;

    float hit_timer;


   

    /// <summary>
    /// Cooldown in steps, decremented every FixedUpdate. An attack starts only at &lt;= 0, so the
    /// first one waits 40 steps after spawn.
    /// </summary>
    float atk_cd = 40;







    bool is_spawn;
    float blood_timer;


    string monster_idle = "snail2_idle";
    string mnother_sitting= "snail2_idle";
    string monster_run = "snail2_walk";
  
    string monster_atk = "snail2_atk";
    string monster_die = "snail2_die";
    string monster_finish = "snail2_idle";
    string monster_fall = "snail2_fall";



    void Start()
    {

        weapon.SetActive(false);



        scale = transform.localScale;
        status = "idle";
        rb = gameObject.GetComponent<Rigidbody2D>();
        rb.AddForce(transform.right * start_pos);
        player = GameObject.Find("新玩家");
        no_blood = GameObject.Find("no blood");
    }

    void ChangeAnimationState(string new_state)
    {


        // FixedUpdate and Update request a clip every step; this check limits Animator.Play to
        // real state changes.
        if (current_state == new_state) return;
        animator.Play(new_state);
        current_state = new_state;
    }

    void FixedUpdate()
    {



        // Stagger branch. It also hides the weapon immediately, so a hit during the two active
        // steps removes the hitbox. atk_cd 0 lets an attack start right after the stagger.
        if (is_hit && !is_dead)
        {
            hit_timer++;
            ChangeAnimationState(monster_fall);

            is_atk = false;
            atk_timer = 0;
            weapon.SetActive(false);
            atk_cd = 0;
           

            audio_source3.Stop();
           

        }
        // hit_timer rises in the same step, so the stagger ends on its 35th step.
        if (hit_timer >= 35)
        {
            hit_timer =0;
            is_hit = false;
        }

      

        if (hp <= 0)
        {
            blood_timer++;
        }


        // Latched and never cleared, so this enemy's state logic stays off after the player dies.
        if (player.GetComponent<新玩家ctrl>().is_dead)
        {
            player_dead = true;
        }

        atk_cd--;

       


     
        if (!is_dead&&!player_dead)
        {
            if(status=="idle")
            {
                rb.velocity = new Vector2(0,rb.velocity.y);
                ChangeAnimationState(mnother_sitting);
            }
            // Only the triggered phase meets this condition. With no trigger clip, it shows the
            // idle clip (the same name as the sitting clip) while atk_cd is still positive.
            if (atk_cd>0&&current_state!=monster_run&&status!="idle"&&!is_hit&&status!="move")
            {
                ChangeAnimationState(monster_idle);
            }

            // Contact or any damage starts aggro. Once more than 5 triggered steps have passed,
            // later contacts no longer reset status.
            if (trigger_collider.GetComponent<trigger_collider_ctrl>().is_collide|| hp!=20)
            {
                if (trigger_timer<=5)
                {
                    status = "triggered";
                    gameObject.tag = "monster";
                }
              
            }

            if (status == "triggered"&&!is_hit)
            {
                trigger_timer++;
            }

            // The counter advances only while not hit, so chasing starts after 21 unhit triggered
            // steps.
            if (trigger_timer > 20)
            {
                status = "move";
            }

            if (status == "move" && !is_atk  && !is_hit)
            {
                ChangeAnimationState(monster_run);


                // 2-unit dead zone. For example, 4 units left of the player gives +2.5. Inside the
                // zone, horizontal velocity halves each step.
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

            // The attack can only start while chasing, off cooldown and not staggered.
            if (status == "move" && atk_collider.GetComponent<trigger_collider_ctrl>().is_collide && atk_cd <= 0 && !is_hit)
            {

                is_atk = true;
            }

            if (is_atk)
            {
                atk_timer++;

            }

            // Timeline in steps: 1 clip, 25 sound, 46–47 weapon active, 74 end with a 55-step
            // cooldown. The chase branch is skipped meanwhile, so velocity isn't set by this code
            // during the swing.
            if (atk_timer == 1)
            {
                ChangeAnimationState(monster_atk);
            }
            if (atk_timer == 25)
            {
                audio_source3.Play();
            }

            if (atk_timer == 46)
            {
                weapon.SetActive(true);
            }

            if (atk_timer == 48)
            {
                weapon.SetActive(false);
            }

            if (atk_timer == 74)
            {
                is_atk = false;
                atk_timer = 0;
                atk_cd = 55;
            }

            

            Vector3 flip = transform.localScale;
            // Facing updates outside the attack, idle and stagger, with a 0.1-unit band;
            // localScale is written every step.
            if (!is_atk && status != "idle" && !is_hit)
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
            float target = Random.Range(0f, 10f);

            if (!no_blood.GetComponent<没血>().no_blood)
            {

          
            }
            // Every hit staggers. A hit during a stagger doesn't lengthen it, because hit_timer
            // isn't reset here.
            is_hit = true; 
            
           
            // Knockback along +localScale.x, scaled by 2600.
            rb.AddForce(transform.right * gameObject.transform.localScale.x * 2600);

            // hp may go negative; Update's hp <= 0 check runs the death once.
            hp -= player.GetComponent<新玩家ctrl>().atk_damage;
          
          

        }
        
    }
    // Update is called once per frame
    void Update()
    {

       
        // Holds the finish clip with no horizontal motion after the player dies.
        if (player_dead&&!is_dead)
        {
            ChangeAnimationState(monster_finish);
            rb.velocity = new Vector2(0, rb.velocity.y);
           

        }
         
        if (hp <= 0)
        {
          
            // One-time effects. The gold drop happens here, and is_dead stops the FixedUpdate
            // logic and makes further hits ignored.
            if (!is_dead)
            {
                if (!no_blood.GetComponent<没血>().no_blood)
                {
                  

                }
                GameObject normal_blood = Instantiate(gold, blood_pos.transform.position, Quaternion.identity) as GameObject;
                is_dead = true;
                audio_source3.Stop();
            }
            if (!is_spawn)
            {
                float target = Random.Range(0f, 10f);
                audio_source.PlayOneShot(gore);
                is_spawn = true;
            }


            // Repeats every frame while hp <= 0: the layer is reassigned, a downward force is
            // reapplied and horizontal velocity is zeroed.
            ChangeAnimationState(monster_die);
              
                gameObject.layer = LayerMask.NameToLayer("dead enemy");
                rb.AddForce(transform.up * -4000);
                rb.velocity = new Vector2(0, rb.velocity.y);

        }






    }
}
