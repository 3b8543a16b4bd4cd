/*
 * Drives a flying fish enemy through idle, triggered, move and dead stages on fixed-step counters.
 * It waits still until its trigger collider reports contact or it takes damage, then roars through
 * a 100-step emergence. After that it hovers below the player while chasing horizontally, and
 * lunges and throws a knife when its attack collider reports contact. OnTriggerEnter2D applies
 * hits, FixedUpdate turns them into a 105-step stagger, and Update runs the death sequence once hp
 * reaches zero.
 */
using System;
using UnityEngine;

public class 鱼怪ctrl : MonoBehaviour
{
    /// <summary>
    /// Captured in Start; facing sets localScale.x to this value or its negation.
    /// </summary>
    public Vector2 scale;
    string status;
    Rigidbody2D rb;
    public Animator animator;
    public string current_state;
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
    public AudioClip scream1;
    public AudioClip scream2;
    public AudioClip slash;
    public AudioClip roar;
    public AudioClip gore;
    public AudioSource audio_source;
    public AudioSource audio_source2;
    public AudioSource audio_source3;
    private string monster_idle = "fish idle";//怪物idle接底的形式
    private string mnother_sitting = "fish idle";//怪物睡眠idle
    private string monster_run = "fish run";//怪物跑步
    private string monster_trigger = "fish trigger";
    private string monster_atk = "fish atk1";//怪物攻击中
    private string monster_die = "fish die";//怪物死亡
    private string monster_finish = "monster1_finish";
    private string monster_fall = "fish hit";
    public float hp = 2;//怪物血量
    private float speed = 4;//移动速度
    public GameObject atk_collider;
    public GameObject atk_collider2;
    public GameObject atk_collider3;
    public GameObject atk_collider4;
    private GameObject no_blood;
    private float blood_count;
    /// <summary>
    /// Drops by one each fixed step and may go negative; attacks start only at zero or below.
    /// </summary>
    private float atk_cd = 40;
    private GameObject player;
    public GameObject trigger_collider;
    public GameObject knife1;
    public GameObject knife2;
    public GameObject knifepos;
    private float trigger_timer = 0;
    private float atk_timer = 0;
    private bool is_atk = false;//是否在攻击
    private bool is_atk2 = false;//是否在攻击
    private bool is_atk3 = false;//是否在攻击
    private bool is_atk4 = false;//是否在攻击
    private bool player_dead = false;//玩家是否死亡
    private bool is_dead = false;//怪物是否已经死亡
    private float hit_timer = 0;//受击计时
    float foot_timer;
    bool is_spawn = false;
    float blood_timer = 0;
    // Start is called before the first frame update
    void Start()
    {
        weapon.SetActive(false);
        scale = transform.localScale;
        //初始状态设置为站立
        status = "idle";
        rb = this.gameObject.GetComponent<Rigidbody2D>();
        rb.AddForce(transform.right * start_pos);
        // GameObject.Find returns null when no object has this exact name, and the later
        // GetComponent calls on player and no_blood depend on these lookups.
        player = GameObject.Find("新玩家");
        no_blood = GameObject.Find("no blood");
    }
    //改变动画状态 
    void ChangeAnimationState(string new_state)
    {
        //停顿，即保持当前状态
        if (current_state == new_state)
        {
            return;
        }
        // Play is only called when the requested state differs from the last one.
        animator.Play(new_state);                      //如果动画切换了，快速切换状态
        current_state = new_state;
    }
    void FixedUpdate()
    {
        // Stagger: cancels any attack, hides the weapon and stops audio_source3. It zeroes the
        // cooldown so an attack may follow as soon as the stagger ends.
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
        // hit_timer advances only while staggered, so the hit clears after 105 staggered steps.
        if (hit_timer >= 105)
        {
            hit_timer = 0;
            is_hit = false;
        }
        if (hp <= 0)
        {
            blood_timer++;
        }
        // Latched: nothing in this class resets player_dead, and it freezes all behaviour inside
        // the block below.
        if(player.GetComponent<新玩家ctrl>().is_dead == true)
        {
            player_dead = true;
        }
        atk_cd--;
        if (!is_dead && !player_dead)
        {
            // An idle fish holds x still and shows its idle clip until triggered.
            if (status == "idle")
            {
                rb.velocity = new Vector2(0, rb.velocity.y);
                ChangeAnimationState(this.mnother_sitting);
            }
            if (atk_cd > 0 && current_state != monster_run && status != "idle" && !is_hit && status != "move")
            {
                
                ChangeAnimationState(this.monster_idle);//切换idle
            }
            // The bitwise | evaluates both sides. Contact, or any hp other than 2, triggers, and
            // because hits land in any stage, damage while idle also triggers the fish. The
            // trigger_timer <= 5 guard keeps this from reopening the triggered stage later.
            if (trigger_collider.GetComponent<trigger_collider_ctrl>().is_collide | hp != 2)//触发
            {
                if (trigger_timer <= 5)
                {
                    status = "triggered";
                    this.gameObject.tag = "monster";
                }
            }
            
            // trigger_timer advances one per step only while triggered and not staggered. The roar
            // at 30 therefore plays once, and the fish switches to move at 101, where the timer
            // then stays.
            if (status == "triggered" && !is_hit)//播放触发动画
            {
                ChangeAnimationState(this.monster_trigger);
                trigger_timer++;
            }
            //触发动画播完并设置移动状态
            if(trigger_timer == 30)
            {
                audio_source.PlayOneShot(roar);
            }

            if (trigger_timer > 100)
            {
                status = "move";
               
            }
            //play move
            if (status == "move" && is_atk == false && is_atk2 == false && is_atk3 == false && is_atk4 == false && is_hit == false)
            {
                foot_timer++;
                ChangeAnimationState(this.monster_run);

                // Horizontal chase: beyond 2 units on either side, the fish moves toward the
                // player at speed 4. Inside that band, x velocity halves every step, for example
                // 4, 2, 1, 0.5.
                if (this.gameObject.transform.position.x > player.gameObject.transform.position.x + 2)
                {
                    rb.velocity = new Vector2(-speed, rb.velocity.y);
                }
                else if (this.gameObject.transform.position.x < player.gameObject.transform.position.x - 2)
                {
                    rb.velocity = new Vector2(speed, rb.velocity.y);
                }
                else
                {
                    rb.velocity = new Vector2(0.5f * rb.velocity.x, rb.velocity.y);
                }

                // Vertical hover: above player.y - 2 it sinks at 2 (half of speed 4), and below
                // player.y - 4 it rises at 2. Between the two, y velocity halves each step, so it
                // settles 2 to 4 units below the player.
                if (this.gameObject.transform.position.y > player.gameObject.transform.position.y - 2)
                {
                    rb.velocity = new Vector2(rb.velocity.x, -0.5f * speed);
                }
                else if (this.gameObject.transform.position.y < player.gameObject.transform.position.y - 4)
                {
                    rb.velocity = new Vector2(rb.velocity.x, 0.5f * speed);
                }
                else
                {
                    rb.velocity = new Vector2(rb.velocity.x, 0.5f * rb.velocity.y);
                }
            }
            
            //检测攻击
            if (status == "move" && atk_collider.GetComponent<trigger_collider_ctrl>().is_collide && is_atk2 == false && is_atk3 == false && is_atk4 == false && atk_cd <= 0 && is_hit == false)
            {
                // An attack starts only in move, on contact at atk_collider, with the cooldown
                // spent and no stagger.
                is_atk = true;
            }
            //播放攻击动画
            if (is_atk == true)
            {
                // Attack timeline in fixed steps: clip at 1, sound at 5, lunge at 20, weapon on
                // and knife thrown at 36, weapon off at 38, and the end at 72 with a 5-step
                // cooldown.
                atk_timer++;
            }
            if (atk_timer == 1)
            {
                ChangeAnimationState(this.monster_atk);
            }
            if (atk_timer == 5)
            {
                audio_source3.Play();
            }
            if (atk_timer == 20)
            {
                // The lunge force is -1800 along transform.right times localScale.x, so its
                // direction follows facing.
                rb.AddForce(this.transform.right * this.gameObject.transform.localScale.x * -1800 );
            }
            if (atk_timer == 36)
            {
                weapon.SetActive(true);
                // Picks knife2 for a positive localScale.x and knife1 for a negative one; a zero
                // scale throws neither.
                if (this.transform.localScale.x > 0)
                {
                    Instantiate(knife2, knifepos.transform.position, Quaternion.identity);
                }
                if (this.transform.localScale.x < 0)
                {
                    Instantiate(knife1, knifepos.transform.position, Quaternion.identity);
                }
            }
            if (atk_timer == 38)
            {
                weapon.SetActive(false);
            }
            if(atk_timer == 72)
            {
                is_atk = false;
                atk_timer = 0;
                atk_cd = 5;
            }
            //朝向
            Vector3 temp_scale = transform.localScale;
            // Facing follows the player whenever it is more than 0.1 units to either side, except
            // while attacking, idle or staggered.
            if (is_atk2 == false && is_atk4 == false && is_atk == false && status != "idle" && is_hit == false)
            {
                if (this.gameObject.transform.position.x > player.gameObject.transform.position.x + 0.1f)
                {
                    temp_scale.x = scale.x;
                }
                if (this.gameObject.transform.position.x < player.gameObject.transform.position.x - 0.1f)
                {
                    temp_scale.x = -scale.x;
                }
            }
            
            transform.localScale = temp_scale;
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        

    }
    //受击判定
    void OnTriggerEnter2D(Collider2D collision)
    {
        // Hits count in any stage as long as the fish is alive.
        if (collision.gameObject.tag == "player_weapon" && is_dead == false)
        {
            // Random.Range with floats returns 0 to 10 inclusive. At 8 or above it gives splash 1,
            // below 3 splash 2, 3 to 5 splash 3, and otherwise splash 4, roughly 20/30/20/30
            // percent.
            float bloody_times = UnityEngine.Random.Range(0f, 10f);
            if (no_blood.GetComponent<没血>().no_blood == false)
            {
                if (bloody_times >= 8)
                {
                    Instantiate(pic_blood1, blood_pos.transform.position, Quaternion.identity);
                }
                else if (bloody_times < 3)
                {
                    Instantiate(pic_blood2, blood_pos.transform.position, Quaternion.identity);
                }
                else if (bloody_times >= 3 && bloody_times <= 5)
                {
                    Instantiate(pic_blood3, blood_pos.transform.position, Quaternion.identity);
                }
                else if (bloody_times > 5 && bloody_times < 8)
                {
                    Instantiate(pic_blood4, blood_pos.transform.position, Quaternion.identity);
                }
            }

            is_hit = true;
            // Knockback of 3000 along transform.right times localScale.x.
            rb.AddForce(this.transform.right * this.gameObject.transform.localScale.x * 3000);
            // Damage is the player's atk_damage as read at hit time.
            hp = hp - player.GetComponent<新玩家ctrl>().atk_damage;
            audio_source.PlayOneShot(scream1);

        }
    }


    void Update()
    {
        // With the player dead, the fish plays the finish clip and stops moving horizontally.
        if (player_dead == true && is_dead == false)
        {
            ChangeAnimationState(monster_finish);
            rb.velocity = new Vector2(0, rb.velocity.y);
        }

        // Runs every frame while hp is at or below zero. is_dead and is_spawn make the scream,
        // blood, gold, sound stop and gore sound happen once. The die clip, weapon, layer,
        // downward force and zeroed x velocity repeat each frame.
        if (hp <= 0)//死亡
        {
            if (is_dead == false)
            {
                audio_source.PlayOneShot(scream2);

                if (no_blood.GetComponent<没血>().no_blood == false)
                {
                    Instantiate(Big_BLOOD, blood_pos.transform.position, Quaternion.identity);
                }
                Instantiate(gold, blood_pos.transform.position, Quaternion.identity);
                is_dead = true;
                audio_source3.Stop();
            }
            
            if (is_spawn == false)
            {
                audio_source2.PlayOneShot(gore);
                is_spawn = true;
            }

            ChangeAnimationState(monster_die);
            weapon.SetActive(false);
            // NameToLayer returns -1 when no layer has this name.
            this.gameObject.layer = LayerMask.NameToLayer("dead enemy");
            rb.AddForce(transform.up * -4000);
            rb.velocity = new Vector2(0, rb.velocity.y);
        }
    }
}
