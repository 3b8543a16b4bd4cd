/*
 * Drives one melee enemy through idle, triggered, chasing, attacking, staggered and dead phases,
 * with the string field status choosing the phase and frame counters stepping through each phase.
 * FixedUpdate handles movement, facing and the attack sequence. OnTriggerEnter2D takes player
 * weapon hits, lowering hp and counting hits toward a stagger. Update reacts to hp reaching zero
 * and to the player's death. All three share hp, is_hit, hit_counter and is_dead, and the player
 * object found by name in Start is read every step.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class white_man_ctrl : MonoBehaviour //怪物移动
{

    public Vector2 scale;
    

    string status;
    Rigidbody2D rb;
    //变量


    public Animator animator;
    //声明
    string monster_idle = "white monster idle";
    string mnother_sitting = "white monster idle";
    string monster_run = "white monster walk";
    string monster_trigger = "white monster trigger";
    string monster_atk = "white monster atk";
    string monster_die = "white monster die";
    string monster_finish = "white monster finish";
    string monster_fall = "white monster fall";
    //绑定
    public string current_state;

    public float hp = 20;

    public GameObject dead;
    public float start_pos;

    public GameObject weapon;
    public GameObject blood_pos;
    public GameObject head_pos;
    public GameObject gold;
    public GameObject pic_blood1;
    public GameObject pic_blood2;
    public GameObject pic_blood3;
    public GameObject pic_blood4;
    public GameObject Big_BLOOD;
    bool is_hit;
    //组件
    public AudioClip scream1;
    public AudioClip scream2;
    public AudioClip slash;
    public AudioClip roar;
    public AudioClip gore;

    public UnityEvent shock;

    public AudioSource audio_source;
    public AudioSource audio_source2;
    public AudioSource audio_source3;


    public GameObject atk_collider;
    private float blood_count;
    private GameObject player;
    public GameObject trigger_collider;
    //绑定

    public GameObject knife1;
    public GameObject knife2;
    public GameObject knifepos;
    GameObject no_blood;
    //生成

    float hit_counter;
    float trigger_timer;
    float atk_timer;
    float atk_timer2;
    bool is_atk;
    bool is_atk2;
    bool player_dead;
    bool is_dead;
    float hit_timer;
    //计时器

    float speed = 8f;
    float atk_cd = 40;
    //数值

    public GameObject limb1;
    GameObject temp_limb1;
    //生成怪物的部位

    float foot_timer;

    bool is_spawn;
    //开关

    float blood_timer;
    //计时器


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
    /// <summary>
    /// Skips replaying the clip that is already current, so calling this every step doesn't restart
    /// the animation.
    /// </summary>
    void ChangeAnimationState(string new_state)
    {
        if (current_state == new_state) return;
        animator.Play(new_state);
        current_state = new_state;
    }
    private void FixedUpdate()
    {
        
        // The third weapon hit causes a stagger: it cancels any attack in progress, hides the
        // weapon and cuts horizontal speed by 5% per step until hit_timer reaches 130 steps.
        if (is_hit && !is_dead &&hit_counter >= 3) {
            hit_timer++;
            ChangeAnimationState(monster_fall);
            
            is_atk = false;
            atk_timer = 0;
            weapon.SetActive(false);
            atk_cd = 0;
            atk_timer2 = 0;
            is_atk2 = false;
            audio_source3.Stop();
            rb.velocity = new Vector2(0.95f * rb.velocity.x, rb.velocity.y);
        }

        if(hit_timer >= 130)
        {
            hit_counter = 0;
            hit_timer = 0;
            is_hit = false;
        }


        if (hp <= 0)
        {
            blood_timer++;
        }

        // The flag latches, and nothing here clears it once the player is dead.
        if(player.GetComponent<新玩家ctrl>().is_dead == true) { player_dead = true; }

        // Counts down every step and keeps going below zero while there is no attack; an attack
        // can only start at zero or less.
        atk_cd--;

        if (is_dead == false && player_dead == false)
        {

            if(status == "idle"){
                rb.velocity = new Vector2(0,rb.velocity.y);
                ChangeAnimationState(mnother_sitting);
            }

            if (atk_cd > 0 && current_state != monster_run && status != "idle" && !is_hit && status != "move") { ChangeAnimationState(monster_idle); }

            // Wakes on the detection collider or on any hp other than 20, such as after a first
            // hit from the default 20. Once trigger_timer passes 5, this no longer resets status.
            if ((trigger_collider.GetComponent<trigger_collider_ctrl>().is_collide == true) || hp != 20)
            {
                if (trigger_timer <= 5)
                {
                    status = "triggered";
                    gameObject.tag = "monster";
                }
            }

            // trigger_timer only advances during the triggered phase, so the roar at step 2 plays
            // once, and status turns to move after 21 steps of the trigger animation.
            if (status == "triggered" && is_hit == false)
            {
                ChangeAnimationState(monster_trigger);
                trigger_timer++;
            }
            if (trigger_timer == 2)
            {
                audio_source.PlayOneShot(roar);
            }
            if (trigger_timer > 20) status = "move";
            //触发情况

            if (status == "move" && is_atk == false && is_atk2 == false && is_hit == false)
            {

                foot_timer++;
                ChangeAnimationState(monster_run);
                // Chases with a 5-unit dead zone: outside it the enemy runs at full speed toward
                // the player, and inside it horizontal speed halves each step.
                if (gameObject.transform.position.x > player.transform.position.x + 5)
                {
                    rb.velocity = new Vector2(-speed, rb.velocity.y);
                }
                else if (gameObject.transform.position.x < player.transform.position.x - 5)
                {
                    rb.velocity = new Vector2(speed, rb.velocity.y);
                }
                else
                {
                    rb.velocity = new Vector2(0.5f * rb.velocity.x,rb.velocity.y);
                }
            }
            if (status == "move" && atk_collider.GetComponent<trigger_collider_ctrl>().is_collide == true && is_atk2 == false && atk_cd <= 0 && is_hit == false) { is_atk = true; }


            // Attack timeline in fixed steps: a lunge at step 1, sound at step 20, then the shock
            // event, weapon and thrown knife at step 42. The weapon turns off at step 44, and the
            // attack ends at step 80 with a 15-step cooldown. A stagger resets the timer and ends
            // the attack early.
            if (is_atk) { atk_timer++; }
            if (atk_timer == 1) { 
                // scale.x is positive while the enemy is right of the player, so the negative
                // factor pushes it left, toward the player; a negative scale pushes it right.
                ChangeAnimationState(monster_atk); rb.AddForce(transform.right * gameObject.transform.localScale.x * -200);

            }
            if (atk_timer == 20) { audio_source3.Play(); }
            if (atk_timer == 42) { shock.Invoke(); weapon.SetActive(true);
                if (transform.localScale.x > 0){Instantiate(knife2, knifepos.transform.position, Quaternion.identity);}
                if (transform.localScale.x < 0){Instantiate(knife1, knifepos.transform.position, Quaternion.identity);}
            }
            if (atk_timer == 44) { weapon.SetActive(false); }
            if (atk_timer == 80)
            {
                is_atk = false;
                atk_timer = 0;
                atk_cd = 15;
            }


            Vector3 temp_scale = transform.localScale;
            // Faces the player by the sign of scale.x, which is positive when the enemy is more
            // than 0.1 to the player's right. Within 0.1 the facing stays as it is, and it never
            // flips while attacking, idle or staggered.
            if(is_atk2 == false && is_atk == false && status != "idle" && is_hit == false)
            {
            if (gameObject.transform.position.x > player.transform.position.x + 0.1) { temp_scale.x = scale.x; }
            if (gameObject.transform.position.x < player.transform.position.x - 0.1) { temp_scale.x = -scale.x; }
            }
            transform.localScale = temp_scale;

        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        
        if (collision.gameObject.tag == "player_weapon" && is_dead == false)
        {
            // hit_counter only resets after a stagger ends, so any three hits, however far apart,
            // cause a stagger.
            hit_counter++;
            if (hit_counter >= 3) { is_hit = true; }
            // A value from 0 to 10 picks a splash: 8 and above gives the first, below 3 the
            // second, 3 to 5 the third, and between 5 and 8 the fourth.
            float rand = Random.Range(0f, 10f);
            if(no_blood.GetComponent<没血>().no_blood == false) { 
            if (rand >= 8) { Instantiate(pic_blood1, blood_pos.transform.position, Quaternion.identity); }
            else if (rand < 3) {Instantiate(pic_blood2, blood_pos.transform.position, Quaternion.identity);}
            else if (rand >= 3 && rand <= 5) { Instantiate(pic_blood3, blood_pos.transform.position, Quaternion.identity); }
            else if (rand > 5 && rand < 8) {Instantiate(pic_blood4, blood_pos.transform.position, Quaternion.identity);}
            }
            // Knockback follows the facing sign, pushing away from the player; for a scale.x of 1
            // that is 5400 units of force to the right.
            rb.AddForce(transform.right * gameObject.transform.localScale.x * 5400);
            hp -= player.GetComponent<新玩家ctrl>().atk_damage;
            audio_source.PlayOneShot(scream1);
        }
    }
    private void Update()
    {
        if(player_dead && is_dead == false)
        {
            ChangeAnimationState(monster_finish);
            rb.velocity = new Vector2(0, rb.velocity.y);
        }

        // The one-time death effects are guarded by is_dead and the limb by is_spawn. The lines
        // after them rerun every frame while hp is zero or less, holding the death animation,
        // pressing the body down and stopping horizontal motion.
        if (hp <= 0)
        {
            if(is_dead == false)
            {
                audio_source.PlayOneShot(scream2);
                if(no_blood.GetComponent<没血>().no_blood == false)
                {
                    Instantiate(Big_BLOOD, blood_pos.transform.position, Quaternion.identity);
                }
                
                Instantiate(gold, blood_pos.transform.position, Quaternion.identity);
                // Setting is_dead stops the FixedUpdate behaviour, and further weapon hits are
                // ignored.
                is_dead = true;
                audio_source3.Stop();
            }
            if (is_spawn == false)
            {
                temp_limb1 = Instantiate(limb1, head_pos.transform.position, Quaternion.identity);
                // The limb flies up at 14 and sideways at ten times scale.x, with torque scaled by
                // the same sign.
                temp_limb1.GetComponent<Rigidbody2D>().velocity = new Vector2(gameObject.transform.localScale.x*10, 14);
                temp_limb1.GetComponent<Rigidbody2D>().AddTorque(gameObject.transform.localScale.x * 5, ForceMode2D.Impulse);
                audio_source2.PlayOneShot(gore);
                is_spawn = true;
            }
            ChangeAnimationState(monster_die);
            dead.SetActive(true);
            weapon.SetActive(false);
            gameObject.layer = LayerMask.NameToLayer("dead enemy");
            rb.AddForce(transform.up * -4000);
            rb.velocity = new Vector2(0, rb.velocity.y);
        }
       
        //死亡时的情况
    }
}
