/*
 * Drives a melee enemy that patrols and then charges the player. Each frame, Update flips the
 * sprite to face its horizontal velocity and re-arms the attack while the trigger_collider_ctrl on
 * trigger_collider reports contact, zeroing trigger_timer. FixedUpdate counts physics steps with
 * two counters: timer2 steps through a 100-step approach, dash and rest attack cycle while
 * triggered, and timer steps through an 800-step idle and walk patrol otherwise. A player_weapon
 * trigger kills it, and wall collisions push the patrol timer forward.
 */
using UnityEngine;

public class enemy1_ctrl : MonoBehaviour
{
    public Vector2 scale;
    public GameObject trigger_collider;

    private Rigidbody2D rb;

    private string current_state;

    public Animator animator;

    public GameObject player;
    public GameObject weapon;

    private float trigger_timer;
    bool triggered;

    public GameObject blood;
    bool is_dead=false;

    float timer;
    float timer2;
    void Start()
    {
        // The starting scale is stored so the sprite can later be mirrored by setting x to plus or
        // minus its original value.
        scale = transform.localScale;
        rb=gameObject.GetComponent<Rigidbody2D>();
        weapon.SetActive(false);
    }
    /// <summary>
    /// Calls Play only when the state name changes, so an animation started this step is not
    /// restarted on every later step; current_state starts null, so the first call always plays.
    /// </summary>
    void ChangeAnimationState(string new_state)
    {
        if (current_state == new_state) return;

        animator.Play(new_state);

        current_state = new_state;
    }
    void Update()
    {
        if(is_dead == false)
        {
            // Moving left restores the original x scale and moving right mirrors it. Speeds
            // between -0.3 and 0.3 change nothing, so the enemy keeps facing its last direction
            // while nearly still.
            Vector3 temp=transform.localScale;
                
            if (rb.velocity.x < -0.3f)
            {
                temp.x = scale.x;
            }
            if (rb.velocity.x > 0.3f)
            {
                temp.x = -scale.x;
            }
            transform.localScale = temp;
        }
        // Re-latching on every frame of contact holds trigger_timer at 0, so the attack only stops
        // once the player has been out of the trigger area for more than 90 physics steps.
        if (trigger_collider.GetComponent<trigger_collider_ctrl>().is_collide == true)
        {
            triggered = true;
            trigger_timer = 0;
        }
    }
    private float speed=2f;
    private string enemy_run="enemy1_walk";
    private string enemy_idel="enemy1_idle";
    private string enemy_atk="enemy1_atk";
    private string enemy_die="enemy1_die";
    void FixedUpdate()
    {
        if (is_dead == true)
        {
            // The early return in ChangeAnimationState means the die animation is started once and
            // then left to play.
            ChangeAnimationState(enemy_die);
        }
        bool is_dash=false;
        
        if(is_dead == false)
        {
            // Zeroing timer here makes the patrol start again from its idle phase after the enemy
            // disengages.
            if (triggered == true && player.GetComponent<player_ctrl>().is_dead == false)
            {
                trigger_timer++;
                timer = 0;
                timer2=timer2+1;
                
                // Steps 1 to 20 creep toward the player at 0.5 only when the player is more than 2
                // units away horizontally; closer than that, the current velocity is kept.
                if (timer2 > 0 && timer2 <= 20)
                {
                    if (player.transform.position.x - 2f >= gameObject.transform.position.x)
                    {
                        rb.velocity = new Vector2(0.5f, rb.velocity.y);
                    }
                    else if (player.transform.position.x + 2f < gameObject.transform.position.x)
                    {
                        rb.velocity = new Vector2(-0.5f, rb.velocity.y);

                    }
                    ChangeAnimationState(enemy_atk);
                }
                // Steps 21 to 35 turn the weapon on and dash at 8 units toward the player, with
                // the same 2-unit dead zone.
                if (timer2 > 20 && timer2 < 36)
                {
                    weapon.SetActive(true);
                    if (player.transform.position.x-2f >= gameObject.transform.position.x&&is_dash==false)
                    {
                        is_dash=true;
                        rb.velocity = new Vector2(8, rb.velocity.y);

                    }
                    else if (player.transform.position.x + 2f < gameObject.transform.position.x&&is_dash==false)
                    {
                        is_dash = true;
                        rb.velocity = new Vector2(-8, rb.velocity.y);
                    }
                }
                else if (timer2 > 36 && timer2 < 100)
                {
                    // Steps 37 to 99 are the rest phase: the weapon is off and the enemy stands
                    // still.
                    is_dash=false;
                    weapon.SetActive(false);
                    ChangeAnimationState(enemy_idel);
                    rb.velocity = new Vector2(0, rb.velocity.y);
                }
                // timer2 grows by exactly 1 per step, so it reaches 100 and the cycle wraps back
                // to step 1.
                if (timer2 == 100)
                {
                    timer2 = 0;
                }
            }
            // The attack ends after more than 90 steps without fresh contact, or at once when the
            // player dies.
            if (trigger_timer > 90 || player.GetComponent<player_ctrl>().is_dead)
            {
                triggered = false;
            }
            if (triggered == false)
            {
                
                // Patrol timeline: steps 1 to 99 idle, 101 to 399 walk left at speed 2, 401 to 499
                // idle, 501 to 799 walk right, then the timer resets after 800. For example, timer
                // 250 means walking left.
                timer ++;
                timer2 = 0;
                weapon.SetActive(false);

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
            // After a hit, FixedUpdate skips all movement logic and only keeps the die animation,
            // so the body stays where it fell.
            is_dead = true;
            Destroy(weapon);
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
            // Jumping 200 steps ahead during patrol cuts the current leg short. For example,
            // hitting a wall at timer 250 lands on 450, an idle phase, which is followed by
            // walking the other way.
            timer=timer+200;
        }
    }
}
