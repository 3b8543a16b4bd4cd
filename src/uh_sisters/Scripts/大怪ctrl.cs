/*
 * Controls a large enemy that walks in long passes past the player and from time to time spawns
 * another monster. After its trigger collider reports contact or it takes damage, it roars and
 * starts walking. Each 127-step walk cycle briefly enables one of two foot weapon objects,
 * alternating between them, then plays a step sound and invokes the shock event on the footfall.
 * When its attack collider reports contact and the cooldown allows, it stops, plays its attack
 * clip and instantiates the monster prefab at spawn_point, then must wait 720 steps. Hits spawn
 * blood, push it back and subtract the player's atk_damage; Update handles the player's death and
 * its own death at hp zero.
 */
using UnityEngine;
using UnityEngine.Events;
 

public class 大怪ctrl : MonoBehaviour
{
    public Vector2 scale;
    private string status;
    private Rigidbody2D rb;
    public Animator animator;

  
   
    public GameObject spawn_point;
    public GameObject monster;
    public string current_state;
    public float start_pos;

    public GameObject blood_pos;
    public GameObject gold;
    public GameObject pic_blood1;
    public GameObject pic_blood2;
    public GameObject pic_blood3;
    public GameObject pic_blood4;

    public GameObject particle_blood;

    public GameObject Big_BLOOD;
    bool is_hit;

    /// <summary>
    /// Invoked on every footfall; its listeners are assigned in the inspector.
    /// </summary>
    public UnityEvent shock;


    public AudioClip scream1;
    public AudioClip scream2;
    public AudioClip slash;
    public AudioClip roar;
    public AudioClip gore;
    public AudioSource audio_source;
    public AudioSource audio_source2;

    public AudioSource audio_source3;
    public AudioClip step;


    public GameObject atk_collider;

    public GameObject weapon1;
    public GameObject weapon2;

    /// <summary>
    /// Footfalls since the walk cycle last reset. Its parity picks which foot weapon is enabled
    /// next.
    /// </summary>
    int step_counter;


    private GameObject no_blood;

    float blood_count;
    private GameObject player;
    public GameObject trigger_collider;


    float trigger_timer;
    float atk_timer;
    float atk_timer2;
    float atk_timer3;

    float atk_timer4;
    bool is_atk;
    bool is_atk2;
    bool is_atk3;
    bool is_atk4;



    bool player_dead;

    /// <summary>
    /// Starting health, also compared as the literal 180 to start aggro on first damage.
    /// </summary>
    public float hp = 180;


    float speed = 3.5f;
    bool is_dead;

    float hit_timer;


    /// <summary>
    /// Counts only steps spent walking without attacking; the footfall cycle is foot_timer modulo
    /// 127.
    /// </summary>
    float foot_timer;

    /// <summary>
    /// Cooldown in steps, decremented every FixedUpdate; the initial 40 delays the first spawn
    /// attack.
    /// </summary>
    float atk_cd = 40;


    





    bool is_spawn;
    float blood_timer;


    string monster_idle = "mother_idle";
    string mnother_sitting = "mother_idle";
    string monster_run = "mother_walk";
    string monster_trigger = "mother_idle";
    string monster_atk = "mother_atk";
    string monster_die = "mother_death";
    string monster_finish = "mother_idle";



    void Start()
    {





        scale = transform.localScale;
        status = "idle";
        rb = gameObject.GetComponent<Rigidbody2D>();
        rb.AddForce(transform.right * start_pos);
        player = GameObject.Find("新玩家");
        no_blood = GameObject.Find("no blood");
        weapon1.SetActive(false);
        weapon2.SetActive(false);
    }



    void ChangeAnimationState(string new_state)
    {


        if (current_state == new_state) return;
        animator.Play(new_state);
        current_state = new_state;
    }

    void FixedUpdate()
    {



        // Runs while is_hit is set. It clears the attack and stops its sound, but requests no clip
        // of its own.
        if (is_hit && !is_dead)
        {
            hit_timer++;
            is_atk = false;
            atk_timer = 0;
            atk_cd = 0;
            audio_source3.Stop();


        }
        // Clears is_hit on its 105th step, since hit_timer rises earlier in the same step.
        if (hit_timer >= 105)
        {
            hit_timer = 0;
            is_hit = false;
        }

        if (hp <= 0)
        {
            blood_timer++;
        }


        if (player.GetComponent<新玩家ctrl>().is_dead)
        {
            player_dead = true;
        }

        atk_cd--;




        if (!is_dead && !player_dead)
        {
            if (status == "idle")
            {
                rb.velocity = new Vector2(0, rb.velocity.y);
                ChangeAnimationState(mnother_sitting);
            }
            // Only the triggered phase meets this condition; the trigger clip below has the same
            // name, so nothing visibly changes.
            if (atk_cd > 0 && current_state != monster_run && status != "idle" && !is_hit && status != "move")
            {
                ChangeAnimationState(monster_idle);
            }

            if (trigger_collider.GetComponent<trigger_collider_ctrl>().is_collide || hp != 180)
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
                trigger_timer++;
            }
            // The roar plays once, on the fifth triggered step. The triggered phase ends once the
            // counter passes 10.
            if (trigger_timer == 5)
            {
                 audio_source.PlayOneShot(roar);
            }

            if (trigger_timer > 10)
            {
                status = "move";
            }

            if (status == "move" && !is_atk && !is_atk2 && !is_atk3 && !is_atk4 && !is_hit)
            {
                foot_timer++;
                // In each 127-step cycle: at 125 one foot weapon turns on, chosen by step_counter
                // parity. At 0 (the footfall) both turn off, the step sound and shock event fire
                // and the count advances. For example, foot_timer 125 enables weapon1, 127 turns
                // it off, 252 enables weapon2 and 254 turns it off.
                if (foot_timer%127==125&&step_counter%2==0)
                {
                    weapon1.SetActive(true);
                }
                if (foot_timer % 127 == 125 && step_counter % 2 == 1)
                {
                    weapon2.SetActive(true);
                }
                if (foot_timer%127==0)
                {
                    audio_source2.PlayOneShot(step);
                    shock.Invoke();
                    weapon1.SetActive(false);
                    weapon2.SetActive(false);
                    step_counter++;
                }

                ChangeAnimationState(monster_run);


                // 16-unit band. Outside it the enemy heads toward the player; inside it, it keeps
                // walking along -localScale.x, so it passes the player. For example, starting 20
                // units right, it moves left at 3.5 and keeps going until it is more than 16 units
                // left, where the facing step flips the scale and it turns back. Inside the band
                // the speed also scales with the size of localScale.x.
                if (gameObject.transform.position.x > player.transform.position.x + 16)
                {

                    rb.velocity = new Vector2(-speed, rb.velocity.y);
                }

                else if (gameObject.transform.position.x < player.transform.position.x - 16)
                {

                    rb.velocity = new Vector2(speed, rb.velocity.y);
                }
                else
                {
                    rb.velocity = new Vector2(-speed*transform.localScale.x, rb.velocity.y);
                }


            }

            if (status == "move" && atk_collider.GetComponent<trigger_collider_ctrl>().is_collide && ! is_atk2 && !is_atk3 && !is_atk4 && atk_cd <= 0 && !is_hit)
            {

                is_atk = true;
            }

            if (is_atk)
            {
                atk_timer++;

            }

            // Timeline in steps: 1 clip and stop, 60 sound, 182 monster prefab spawned, 280 end.
            // Horizontal velocity is zeroed only at step 1.
            if (atk_timer == 1)
            {
                ChangeAnimationState(monster_atk);
                rb.velocity = new Vector2(0, rb.velocity.y);
            }
            if (atk_timer == 60)
            {
                audio_source3.Play();

            }

            if (atk_timer == 182)
            {
                GameObject b = Instantiate(monster, spawn_point.transform.position, Quaternion.identity) as GameObject;
            }

            // Resets the walk cycle so weapon1 comes first on the next pass. The 720-step cooldown
            // puts roughly 1000 steps (280 + 720) between attack starts.
            if (atk_timer == 280)
            {
                is_atk = false;
                atk_timer = 0;
                atk_cd = 720;
                foot_timer = 0;
                step_counter = 0;
            }

          




            Vector3 flip = transform.localScale;
            // Facing uses the same 16-unit band as the chase, so the enemy only turns around once
            // it is well past the player.
            if (!is_atk2 && !is_atk4 && !is_atk && status != "idle" && !is_hit)
            {
                if (gameObject.transform.position.x > player.transform.position.x + 16)
                {
                    flip.x = scale.x;
                }
                if (gameObject.transform.position.x < player.transform.position.x - 16)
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
            // The particle blood spawns on every hit, whatever the no_blood setting. The decal
            // choice uses the same ranges as below; for example, 2.4 gives pic_blood2.
            GameObject normal_blood1 = Instantiate(particle_blood, blood_pos.transform.position, Quaternion.identity) as GameObject;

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

          

            // Knockback along +localScale.x, scaled by 2600.
            rb.AddForce(transform.right * gameObject.transform.localScale.x * 2600);

            // Any damage moves hp away from 180, which starts aggro in FixedUpdate if the enemy is
            // still idle.
            hp -= player.GetComponent<新玩家ctrl>().atk_damage;
            audio_source.PlayOneShot(scream1);

        }


    }
    // Update is called once per frame
    void Update()
    {
        // Holds the finish clip with no horizontal motion after the player dies.
        if (player_dead && !is_dead)
        {
            ChangeAnimationState(monster_finish);
            rb.velocity = new Vector2(0, rb.velocity.y);

        }
         
        if (hp <= 0)
        {
          
            // One-time effects. is_dead also stops the FixedUpdate logic and makes further hits
            // ignored.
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
