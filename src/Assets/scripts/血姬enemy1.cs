/*
 * Runs one enemy that patrols back and forth until the player enters its trigger collider. It then
 * plays a trigger animation, chases, and makes a scythe attack followed by a short pause. If the
 * player leaves the exit collider during the chase, everything resets to patrol. The hp it loses
 * per player-weapon hit depends on its state: 10 while idle, 4 once it has started running. Death
 * sets is_dead in Update, and FixedUpdate then plays out a body-part launch and a stream of blood
 * particles.
 */
using UnityEngine;

public class 血姬enemy1 : MonoBehaviour
{
    //基础属性
    public Vector2 scale;

    private string status;

    private Rigidbody2D rb;

    public Animator animator; //动画组件

    string monster_idle = "enemy1_idle";
    string monster_walk = "enemy1_walk";
    string monster_run = "enemy1_run";
    string monster_trigger = "enemy1_trigger";
    string monster_atk = "enemy1_atk";
    string monster_die = "enemy1_die";
    string monster_pause = "enemy1_pause";


    public string current_state;




    public float start_pos;

    public GameObject weapon;

    public GameObject blood_pos;
    public GameObject blood;
    public GameObject blood2;
    public GameObject blood3;
    public GameObject particle_blood;
    public GameObject big_blood;

    public GameObject atk_collider;
    public AudioSource audio_source;

    public GameObject knife_spot;
    public GameObject knife_light1;
    public GameObject knife_light2;

    public GameObject body_part;

    public AudioSource audio_source2;
    public AudioClip slash;
    public AudioClip scream1;
    public AudioClip swing;


    /// <summary>
    /// The amount subtracted from this enemy's own hp per player hit. It starts at 5, becomes 10
    /// while idle and 4 once chasing. With hp 9, one hit during patrol kills, but a chasing enemy
    /// needs three hits: 9 → 5 → 1 → -3.
    /// </summary>
    int damage = 5;

    float hp = 9;

    float blood_count;

    public GameObject player;
    public GameObject trigger_collider;
    public GameObject exit_trigger_collider;

    float trigger_timer;

    float atk_timer;

    bool is_atk;
    bool player_dead;
    bool is_dead;

    /// <summary>
    /// Starting offset into the 1100-tick patrol cycle, so several enemies do not walk in step. An
    /// offset of 300, for example, starts the enemy partway through its rightward walk.
    /// </summary>
    public float walk_offset;

    bool atk_cd;

    float atk_cd_timer;

    float idle_timer;

    float blood_timer;

    float player_death_trigger_timer;
    void Start()
    {
        weapon.SetActive(false);
        scale = transform.localScale;
        status = "idle";
        rb = gameObject.GetComponent<Rigidbody2D>();
        rb.AddForce(transform.right * start_pos);
        
        idle_timer = walk_offset;

    }
    void ChangeAnimationState(string new_state)
    {
        if (current_state == new_state) return;

        animator.Play(new_state);
        current_state = new_state;
    }
    /// <summary>
    /// Holds the most recently spawned blood splatter so the hit handler can mirror it.
    /// </summary>
    GameObject temp;
    //预制体

    void FixedUpdate()
    {
        // After death: the body part is launched on the first tick, and blood particles spawn on
        // ticks 1, 6, 11 and so on up to 196, which makes 40 bursts.
        if(is_dead==true)
        {
            blood_timer++;
            if(blood_timer==1)
            {
                GameObject temp = Instantiate(body_part, blood_pos.transform.position, Quaternion.identity);
                temp.GetComponent<Rigidbody2D>().AddForce(transform.up * 2000);
                temp.GetComponent<Rigidbody2D>().AddForce(transform.right * transform.localScale.x * 4000);
            }
            if(blood_timer%5==1 && blood_timer<200)
            {
                Instantiate(particle_blood, blood_pos.transform.position, Quaternion.identity);
            }
        }
        //如果玩家不在敌人的触发范围内，重置
        if (exit_trigger_collider.GetComponent<trigger_collider_red>().triggered==false&&status=="move")
        {
            // Leaving the exit collider while chasing clears the attack, the cooldown and the
            // trigger progress, and restarts the patrol from its first standing phase.
            trigger_timer = 0;

            is_atk = false;
            atk_timer = 0;

            atk_cd = false;
            atk_cd_timer = 0;

            status = "idle";
            idle_timer = 0;
        }
        //如果玩家死亡，移除触发器并重置状态
        if (player.GetComponent<新血姬player>().is_dead==true)
        {

            // Removing the trigger collider stops the enemy from re-triggering. The trigger check
            // below tests it for null for this reason.
            Destroy(trigger_collider);
            player_death_trigger_timer++;
            if(player_death_trigger_timer==20)
            {
                status = "idle";
            }
            // idle_timer is reset every tick while the player is dead, so the patrol never leaves
            // its first standing phase.
            idle_timer = 0;
        }



        if (is_dead == false)
        {
            //状态设置
            //闲置部分
            if (status == "idle")
            {

                damage = 10;
                idle_timer++;
                // Patrol cycle: stand for ticks 0 to 100, walk right at speed 1 until 500, stand
                // until 700, walk left until 1100, then wrap to 0.
                if(idle_timer>=0&&idle_timer<=100)
                {
                    rb.velocity = new Vector2(0f, rb.velocity.y);
                    ChangeAnimationState(monster_idle);
                }
                if(idle_timer>100 && idle_timer<=500)
                {
                    rb.velocity = new Vector2(1f, rb.velocity.y);
                    ChangeAnimationState(monster_walk);
                }
                if(idle_timer > 500 && idle_timer <= 700)
                {
                    rb.velocity = new Vector2(0f, rb.velocity.y);
                    ChangeAnimationState(monster_idle);
                }
                if(idle_timer > 700 && idle_timer <= 1100)
                {
                    rb.velocity = new Vector2(-1f, rb.velocity.y);
                    ChangeAnimationState(monster_walk);
                }
                if(idle_timer > 1100)
                {
                    idle_timer = 0;
                }

            }
            //触发部分
            if (trigger_collider != null && trigger_collider.GetComponent<trigger_collider_red>().triggered == true && trigger_timer <= 15)
            {
                // The trigger can re-arm only while trigger_timer is 15 or less. The trigger
                // animation then plays for 16 ticks before the chase starts.
                status = "triggered";
                gameObject.tag = "monster";
            }
            if (status == "triggered")
            {
                ChangeAnimationState(monster_trigger);
                trigger_timer++;
            }
            //移动部分
            //当敌人触发后，修改状态为移动
            if (trigger_timer > 15)
            {
                status = "move";
            }
            //达成条件后，使敌人靠近玩家
            if (status == "move" && is_atk == false && atk_cd == false)
            {
                ChangeAnimationState(monster_run);
                // Once chasing, player hits deal 4 instead of the idle 10. Attack and pause keep
                // this value because nothing else changes it.
                damage = 4;
                if (gameObject.transform.position.x > player.transform.position.x + 0.5f)
                {
                    rb.velocity = new Vector2(-3, rb.velocity.y);
                }
                if (gameObject.transform.position.x < player.transform.position.x - 0.5f)
                {
                    rb.velocity = new Vector2(3, rb.velocity.y);
                }
            }
            //近战攻击部分
            //当玩家进入敌人的攻击范围，修改状态为近战攻击
            if (status == "move" && atk_collider.GetComponent<trigger_collider_red>().triggered == true)
            {
                // is_atk can be set even during the cooldown, but its timer only advances once
                // atk_cd clears, so the next attack starts right after the pause.
                is_atk = true;
            }
            //进入攻击状态
            if (is_atk == true && atk_cd == false)
            {
                ChangeAnimationState(monster_atk);
                atk_timer++;
            }
            //攻击时使敌人停止移动
            if (atk_timer == 10)
            {
                rb.velocity = new Vector2(0f, rb.velocity.y);
                

                
            }
            //播放挥剑音效
            if(atk_timer == 18)
            {
                audio_source2.PlayOneShot(swing);
            }
            //生成镰刀的攻击范围和刀光
            if (atk_timer == 31)
            {
                weapon.SetActive(true);
                // The slash effect is picked by facing. Each copy gets a fixed scale that mirrors
                // it to match the direction.
                if (gameObject.transform.localScale.x < 0)
                {
                    GameObject knife_temp=Instantiate(knife_light2, knife_spot.transform.position, knife_spot.transform.rotation);
                    knife_temp.transform.localScale = new Vector2(1, 1);
                }
                if (gameObject.transform.localScale.x > 0)
                {
                    GameObject knife_temp = Instantiate(knife_light1, knife_spot.transform.position, knife_spot.transform.rotation);
                    knife_temp.transform.localScale = new Vector2(-1, 1);
                }
                // Dash force along the facing direction. With positive localScale.x the enemy
                // faces left, and -2000 × 1 pushes it left.
                rb.AddForce(transform.right * -2000 * transform.localScale.x);
            }
            //关闭攻击范围
            if (atk_timer == 34)
            {
                weapon.SetActive(false);
            }
            if (atk_timer == 40)
            {
                rb.velocity = new Vector2(0f, rb.velocity.y);
            }
            //攻击结束，并激活短暂的攻击cd
            if (atk_timer == 70)
            {
                // The end of the attack starts a 40-tick pause. During the pause the chase block
                // is skipped, so the enemy stands in the pause animation.
                is_atk = false;
                atk_cd = true;
                atk_timer = 0;
            }

            //攻击cd部分
            if (atk_cd == true)
            {
                atk_cd_timer++;
                ChangeAnimationState(monster_pause);
            }
            if (atk_cd_timer == 40)
            {
                atk_cd = false;
                atk_cd_timer = 0;
            }
            //方向转向部分
            Vector3 temp = transform.localScale;

            // Facing follows the sign of the horizontal velocity. Zero velocity keeps the current
            // facing.
            if (rb.velocity.x < 0)
            {
                temp.x = scale.x;
            }
            if (rb.velocity.x > 0)
            {
                temp.x = -scale.x;
            }
            transform.localScale = temp;
        }
    }
    void OnCollisionEnter2D(Collision2D collision)
    {

    }
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "player_weapon" && is_dead == false)
        {
            hp -= damage;

            //发射特效
            Instantiate(particle_blood, blood_pos.transform.position, Quaternion.identity);
            //播放声音
            audio_source.PlayOneShot(slash);
            //发射血浆预制体
            if (blood_count == 0)
            {
                // blood_count cycles through 0 to 4, so a splatter spawns on the 1st, 3rd and 5th
                // hit of each five.
                temp=Instantiate(blood, blood_pos.transform.position, Quaternion.identity);
            }
            if (blood_count == 2)
            {
                temp=Instantiate(blood2, blood_pos.transform.position, Quaternion.identity);
            }
            if (blood_count == 4)
            {
                temp=Instantiate(blood3, blood_pos.transform.position, Quaternion.identity);
            }
            // Mirrors the splatter just spawned when the enemy has negative x scale. The
            // even-count test matches exactly the hits that spawned one.
            if(transform.localScale.x<0 && blood_count % 2 == 0)
            {
                temp.transform.localScale = new Vector3(-temp.transform.localScale.x, temp.transform.localScale.y, temp.transform.localScale.z);
            }

            blood_count++;
            if (blood_count >= 5)
            {
                blood_count = 0;
            }
        }
    }
    void Update()
    {
        if (hp <= 0)
        {
            if (is_dead == false)
            {
                ChangeAnimationState(monster_die);
                audio_source.PlayOneShot(scream1);
            }
            // These run every frame once hp is 0 or below: zero horizontal velocity, weapon off,
            // and the "dead enemy" layer. The animation and the scream play only on the first
            // frame.
            rb.velocity = new Vector2(0, rb.velocity.y);
            is_dead = true;
            weapon.SetActive(false);
            gameObject.layer = LayerMask.NameToLayer("dead enemy");
        }
    }
}
