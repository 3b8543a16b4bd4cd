/*
 * Drives a ranged enemy that patrols and throws shurikens at the player. Update keeps a throw
 * point above the enemy, faces it along its velocity and re-arms the attack while the
 * trigger_collider_ctrl on trigger_collider reports contact. FixedUpdate runs either a 100-step
 * throw cycle on timer2 or an 800-step idle and walk patrol on timer. A player_weapon trigger sets
 * is_dead, after which death_number picks which die animation plays.
 */
using UnityEngine;

public class enemy2_ctrl : MonoBehaviour
{
    public Vector2 scale;
    /// <summary>
    /// Only the values 1 and 2 select a die animation; any other value leaves the current animation
    /// running after death.
    /// </summary>
    public float death_number;
    public GameObject trigger_collider;
    public GameObject shuriken_left;
    public GameObject shuriken_right;

    private Vector2 shoot_pos;

    private Rigidbody2D rb;

    private string current_state;

    public Animator animator;

    public GameObject player;

    private float trigger_timer;
    bool triggered;

    public GameObject blood;
    bool is_dead=false;

    float timer;
    float timer2;
    void Start()
    {
        scale = transform.localScale;
        rb=gameObject.GetComponent<Rigidbody2D>();
    }
    void ChangeAnimationState(string new_state)
    {
        // Plays only on a change of state, so repeated calls from FixedUpdate do not restart the
        // clip.
        if (current_state == new_state) return;

        // 播放动画
        animator.Play(new_state);

        // 指定当前动画
        current_state = new_state;
    }

    // Update is called once per frame
    void Update()
    {
        
        shoot_pos.x = gameObject.transform.position.x;
        // The throw point scales with height. For example, with localScale.y at 0.5 the shuriken
        // spawns 4 units above the pivot.
        shoot_pos.y = gameObject.transform.position.y + 8*gameObject.transform.localScale.y;
        
        if(is_dead == false)
        {
            // The facing here is the reverse of the other enemies: moving left sets a negative x
            // scale. There is no dead zone, so any nonzero speed flips it.
            Vector3 temp=transform.localScale;
            if(rb.velocity.x<0)
            {
                temp.x=-scale.x;
            }
            else if (rb.velocity.x>0) 
            {
                temp.x=scale.x;
            }
            transform.localScale=temp;
        }
        // Continuous contact keeps trigger_timer at 0, which extends the attack for as long as the
        // player stays inside.
        if (trigger_collider.GetComponent<trigger_collider_ctrl>().is_collide == true)
        {
            triggered = true;
            trigger_timer = 0;
        }
    }
    private float speed=1.4f;
    string enemy_run="enemy2 walk";
    string enemy_idel="enemy2 idle";
    string enemy_atk="enemy2 atk";
    string enemy_die="enemy2 die";
    string enemy_die2="enemy2 die2";
    void FixedUpdate()
    {
        if(is_dead==true)
        {
            if(death_number==1)
            {
                ChangeAnimationState(enemy_die);
            } 
            if(death_number==2)
            {
                ChangeAnimationState(enemy_die2);
            }
        }
        
        bool is_dash=false;
        
        if(is_dead == false)
        {
            if (triggered == true && player.GetComponent<player_ctrl>().is_dead == false)
            {
                trigger_timer++;
                timer = 0;
                // timer is cleared so that patrol begins again from idle once the attack ends.
                timer2=timer2+1;
                
                if (timer2 > 0 && timer2 <= 20)
                {
                    ChangeAnimationState(enemy_atk);
                }
                // timer2 rises by 1 per step, so this window holds steps 21 and 22, giving two
                // throws per cycle. A throw happens only if the player is more than 2 units away
                // horizontally, using the prefab for that side.
                if (timer2 >20 && timer2 <23)
                {
                    if (player.transform.position.x-2f >= gameObject.transform.position.x && is_dash==false)
                    {
                        Instantiate(shuriken_right,shoot_pos,Quaternion.identity);
                    }
                    else if (player.transform.position.x + 2f < gameObject.transform.position.x && is_dash == false)
                    {
                        Instantiate(shuriken_left,shoot_pos,Quaternion.identity);
                    }
                }
                else if (timer2 > 46 && timer2 < 100)
                {
                    is_dash=false;
                    ChangeAnimationState(enemy_idel);
                    rb.velocity = new Vector2(0, rb.velocity.y);
                }
                if (timer2 == 100)
                {
                    timer2 = 0;
                }
            }
            // Unlike the melee enemy, disengaging here depends only on 90 steps passing without
            // contact; player death is checked only when the attack is started.
            if (trigger_timer > 90)
            {
                triggered = false;
            }
            if (triggered == false)
            {
                
                // Patrol timeline: steps 1 to 99 idle, 101 to 399 walk left at 1.4, 401 to 499
                // idle, 501 to 799 walk right, then the timer resets after 800.
                timer ++;
                timer2 = 0;

                if (timer > 0 && timer < 100)
                {
                    ChangeAnimationState(enemy_idel);
                    rb.velocity = new Vector2(0, rb.velocity.y);
                }
                else if (timer > 100 && timer < 400)
                {
                    ChangeAnimationState(enemy_run);
                    rb.velocity = new Vector2(-speed, rb.velocity.y);
                }
                else if (timer > 400 && timer < 500)
                {
                    ChangeAnimationState(enemy_idel);
                    rb.velocity = new Vector2(0, rb.velocity.y);
                }
                else if (timer > 500 && timer < 800)
                {
                    ChangeAnimationState(enemy_run);
                    rb.velocity = new Vector2(speed, rb.velocity.y);
                }

                if (timer > 800)
                {
                    timer = 0;
                }
            }
        }
    }
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "player_weapon")
        {
            // FixedUpdate then stops all movement logic and only plays the chosen die animation.
            is_dead = true;
            Instantiate(blood,transform.position,Quaternion.identity);
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.tag=="wall"&&triggered==false)
        {
            // A wall hit during patrol adds 200 to timer, moving the enemy forward into the next
            // phase of its walk loop.
            timer=timer+200;
        }
    }
}
