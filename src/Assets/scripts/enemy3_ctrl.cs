/*
 * Controls a fast melee enemy with 5 hit points and two attacks. Three trigger colliders feed it.
 * trigger_collider3 turns on chasing for good, and trigger_collider and trigger_collider2 start
 * either the attack cycle or a pause. Each rule requires the other flag to be clear and at least
 * 30 chase steps counted in timer. While triggered, FixedUpdate runs a 115-step cycle on timer2:
 * aim, a horizontal lunge, a short rest, a re-aim, then a leap that is pulled downward. On death
 * it falls, throws two limb prefabs once and spawns blood.
 */
using UnityEngine;

public class enemy3_ctrl : MonoBehaviour
{
    Vector2 scale;
    public GameObject trigger_collider;
    public GameObject trigger_collider2;
    public GameObject trigger_collider3;

    public GameObject limb1;
    public GameObject limb2;

    private Rigidbody2D rb;

    private string current_state;

    public Animator animator;

    public GameObject player;
    public GameObject weapon;

    private float trigger_timer;
    private float trigger_timer2;
    bool triggered;
    bool triggered2;
    bool triggered3;

    public GameObject blood;
    bool is_dead=false;
    Vector2 spawn_loc;

    float timer;
    float timer2;

    private float speed=3f;
    private string enemy_run="enemy3 run";
    private string enemy_idel="enemy3 idle";
    private string enemy_atk="enemy3 atk1";
    private string enemy_atk2="enemy3 atk2";
    private string enemy_die="enemy3 die1";

    /// <summary>
    /// temp_limb1 and temp_limb2 keep the spawned limbs so their rigidbodies can be given launch
    /// velocities.
    /// </summary>
    GameObject temp1,temp2,temp_limb1,temp_limb2;
    private float hp=5f;

    bool right;
    /// <summary>
    /// is_spawn makes the limb and blood burst happen on only the first death step.
    /// </summary>
    bool is_spawn;
    void Start()
    {
        scale = transform.localScale;
        rb=gameObject.GetComponent<Rigidbody2D>();
        weapon.SetActive(false);
    }
    void ChangeAnimationState(string new_state)
    {
        if (current_state == new_state) return;

        animator.Play(new_state);

        current_state = new_state;
    }
    void Update()
    {
        // triggered3 is never cleared, so once the player has entered that area the enemy keeps
        // chasing whenever no attack or pause is active.
        if(trigger_collider3.GetComponent<trigger_collider_ctrl>().is_collide == true)
        {
            triggered3=true;
        }
        
        // The limb spawn point is refreshed every frame at 0.5 right of and 1 above the enemy's
        // position.
        spawn_loc.x=transform.position.x + 0.5f;
        spawn_loc.y=transform.position.y+1f;
        if(is_dead == false)
        {
            Vector3 temp=transform.localScale;
            
            // A small dead zone of 0.02 keeps the facing steady when the speed is nearly zero;
            // moving left keeps the original x scale.
            if (rb.velocity.x < -0.02f)
            {
                temp.x = scale.x;
            }
            if (rb.velocity.x > 0.02f)
            {
                temp.x = -scale.x;
            }
            transform.localScale = temp;
        }
        // Requiring timer of at least 30 means the enemy must have chased for 30 steps since its
        // last attack before contact can start another one.
        if (trigger_collider.GetComponent<trigger_collider_ctrl>().is_collide == true&&timer>=30&&triggered2==false)
        {
            triggered = true;
            trigger_timer = 0;
            
        }
        if(trigger_collider2.GetComponent<trigger_collider_ctrl>().is_collide == true&&timer>=30&&triggered==false)
        {
            triggered2=true;
            trigger_timer2=0;
        }
        
    }
    void FixedUpdate()
    {
        if(is_dead==true)
        {
            ChangeAnimationState(enemy_die);
            // Each dead step halves the horizontal speed and forces a fall at 10, so the body
            // slides to a stop as it drops.
            rb.velocity=new Vector2(0.5f*rb.velocity.x,-10);
            
            if(is_spawn == false)
            {
                temp_limb1=Instantiate(limb1,spawn_loc,Quaternion.identity);
                temp_limb2=Instantiate(limb2,spawn_loc,Quaternion.identity);
                
                // The two limbs fly up and to the left at different horizontal speeds so they
                // separate.
                temp_limb1.GetComponent<Rigidbody2D>().velocity=new Vector2(-5f,4f);
                temp_limb2.GetComponent<Rigidbody2D>().velocity=new Vector2(-2f,4f);
                
                Instantiate(blood,transform.position,Quaternion.identity);
                is_spawn=true;
            }
        }


        // ATK2 is the downward speed taken away on each step of the leap's descent.
        float ATK2=3f;
        if(is_dead == false)
        {
            if (triggered == true && player.GetComponent<新血姬player>().is_dead == false)
            {
                trigger_timer++;
                timer = 0;
                timer2=timer2+1;
                // The side is chosen once at step 1. "Right" means the player's x, less 1 plus
                // half the player's x scale, is at or beyond the enemy. For example, a player at 5
                // with scale 1 gives 4.5. If the player is inside the window between the two
                // tests, the previous side is kept.
                if(timer2==1)
                {
                    if(player.transform.position.x-1+0.5*player.transform.localScale.x >= gameObject.transform.position.x)
                    {
                        right=true;
                    }
                    else if(player.transform.position.x+1+0.5*player.transform.localScale.x < gameObject.transform.position.x)
                    {
                        right=false;
                    }
                }
                
                if (timer2 > 2 && timer2 < 31)
                {
                    ChangeAnimationState(enemy_atk);
                    // Within the atk1 animation, steps 21 to 29 lunge at 20 units toward the
                    // chosen side with the weapon active.
                    if(timer2>20 && timer2<30)
                    {
                        if(right == true)
                        {
                            rb.velocity = new Vector2(20, rb.velocity.y);
                        }
                        else if(right == false)
                        {
                            rb.velocity = new Vector2(-20, rb.velocity.y);
                        }
                        weapon.SetActive(true);
                    }
                    
                }
                // Steps 32 to 39 halt the enemy with the weapon off before the second attack.
                if (timer2 > 31 && timer2 < 40)
                {
                    weapon.SetActive(false);
                    ChangeAnimationState(enemy_idel);
                    rb.velocity = new Vector2(0, rb.velocity.y);
                }
                // Step 40 re-aims using the same rule as step 1, so the leap follows the player's
                // new position.
                if(timer2==40)
                {
                    if(player.transform.position.x-1+0.5*player.transform.localScale.x >= gameObject.transform.position.x)
                    {
                        right=true;
                    }
                    else if(player.transform.position.x+1+0.5*player.transform.localScale.x < gameObject.transform.position.x)
                    {
                        right=false;
                    }
                }
                if (timer2 > 40 && timer2 < 85)
                {
                    ChangeAnimationState(enemy_atk2);
                    // Steps 42 to 59 set the leap velocity to 5 sideways and 10 upward. The weapon
                    // comes on at step 50, and steps 61 to 73 take 3 from the vertical speed on
                    // each step to bring it down.
                    if(timer2>41 && timer2<60)
                    {
                        if(right == true)
                        {
                            rb.velocity=new Vector2(5,10);
                        }
                        if(right == false)
                        {
                            rb.velocity=new Vector2(-5,10);
                        }
                    }
                    if(timer2==50)
                    {
                        weapon.SetActive(true);
                    }
                    if(timer2>60 && timer2<74)
                    {
                        rb.velocity=new Vector2(rb.velocity.x,rb.velocity.y-ATK2);
                    }
                }
                // Steps 87 to 114 set no velocity, and timer2 wraps at 115 so that step 1 aims
                // again.
                if(timer2 == 86)
                {
                    weapon.SetActive(false);
                    ChangeAnimationState(enemy_idel);
                }
                if(timer2 == 115)
                {
                    timer2=0;
                }
            }
            // triggered2 only counts up to 125 steps. While it holds, neither the attack branch
            // nor the chase branch runs, so the enemy keeps its last velocity.
            if (triggered2 == true)
            {
                trigger_timer2++;
            }
            if (trigger_timer2 > 125)
            {
                triggered2 = false;
            }
            // The attack ends 125 steps after the last contact or when the player dies, and the
            // weapon is switched off with it.
            if(trigger_timer > 125 || player.GetComponent<新血姬player>().is_dead)
            {
                triggered = false;
                weapon.SetActive(false);
            }
            if (triggered == false&&triggered2==false&&triggered3==true)
            {
                
                timer ++;
                timer2 = 0;

                // Chasing moves at speed 3 toward the player using the same offset window as the
                // aim test; inside the window, velocity is left unchanged.
                if(player.transform.position.x-1 + 0.5*player.transform.localScale.x >= gameObject.transform.position.x)
                {
                    rb.velocity=new Vector2(speed,rb.velocity.y);
                    ChangeAnimationState(enemy_run);
                }
                if (player.transform.position.x + 1+ 0.5*player.transform.localScale.x < gameObject.transform.position.x)
                {
                    rb.velocity=new Vector2(-speed,rb.velocity.y);
                    ChangeAnimationState(enemy_run);
                }
                
            }
        }
    }
    void OnTriggerEnter2D(Collider2D collision)
    {
        // Touching the player starts the attack at once, without the 30-step chase rule used in
        // Update.
        if(collision.gameObject.tag == "Player")
        {
            triggered=true;
            trigger_timer=0;
        }
        if (collision.gameObject.tag == "player_weapon")
        {
            // Each weapon hit takes 1 hp and spawns blood. Death happens only when hp lands
            // exactly on 0, which is the fifth hit from 5.
            hp--;
            if(hp==0)
            {
                is_dead = true;
                Destroy(weapon);
            }
            Instantiate(blood,transform.position,Quaternion.identity);
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
    }
}
