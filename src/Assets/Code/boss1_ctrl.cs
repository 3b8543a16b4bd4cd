/*
 * Drives a melee boss with a Rigidbody2D, counting physics steps in FixedUpdate. While neither
 * attack flag is set, it walks toward the player and counts up timer. Once timer reaches 30,
 * Update lets contact with either trigger_collider_ctrl object start one of two attacks: one
 * spawns and removes a pair of pushers, the other leaps toward the player and then slams down with
 * the weapon enabled. Both attacks use timer2 as their step counter and end once their own counter
 * passes 50. Hits tagged player_weapon lower hp, and at zero the next physics step scatters limbs
 * and blood and destroys the boss.
 */
using UnityEngine;

public class boss1_ctrl : MonoBehaviour
{
    /// <summary>
    /// Starting scale, kept so Update can set the x sign from it: the unflipped value is used while
    /// moving left and the negated one while moving right.
    /// </summary>
    private Vector2 scale;
    public GameObject trigger_collider;
    public GameObject trigger_collider2;
    public GameObject pusher1;
    public GameObject pusher2;
    public GameObject limb1;
    public GameObject limb2;
    public GameObject limb3;
    private Rigidbody2D rb;
    private string current_state;
    public Animator animator;
    public GameObject player;
    public GameObject weapon;
    /// <summary>
    /// Steps since the leap attack began; Update resets it when the attack starts, and FixedUpdate
    /// ends the attack once it passes 50.
    /// </summary>
    private float trigger_timer;
    private float trigger_timer2;
    private bool triggered;
    private bool triggered2;
    float speed = 2.5f;
    string enemy_run = "boss_walk";
    string enemy_idel = "boss1_idle";
    string enemy_atk = "boss1_atk";
    float hp=10;
    public GameObject blood;
    private bool is_dead;
    private Vector2 spawn_loc;
    /// <summary>
    /// Steps spent walking with no attack running; every attack step zeroes it, so a new attack
    /// needs 30 walking steps first.
    /// </summary>
    private float timer;
    /// <summary>
    /// Step counter shared by both attacks; the walking branch sets it back to 0 each step, so
    /// every attack starts from step 1.
    /// </summary>
    private float timer2;
    private GameObject temp1;
    private GameObject temp2;
    private GameObject temp_limb1;
    private GameObject temp_limb2;
    private GameObject temp_limb3;
    /// <summary>
    /// Leap direction picked on the attack's first step; if the player is inside the dead band, the
    /// previous attack's value is kept.
    /// </summary>
    private bool right;

    // Start is called before the first frame update
    void Start()
    {
        scale = transform.localScale;
        rb = gameObject.GetComponent<Rigidbody2D>();
        weapon.SetActive(false);
    }
    /// <summary>
    /// Calls animator.Play only when the state differs from the last one requested, so calling this
    /// every step does not restart the clip.
    /// </summary>
    private void ChangeAnimationState(string new_state)
    {
        if (current_state == new_state)
        {
            return;
        }
        else
        {
            animator.Play(new_state);
            current_state = new_state;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Limb spawn point, 0.5 right of and 1 above the boss, refreshed every frame so it is
        // current when FixedUpdate handles death.
        spawn_loc.x = transform.position.x+0.5f;
        spawn_loc.y = transform.position.y +1;
        if (!is_dead)
        {
            Vector3 character_scale = transform.localScale;
            // A velocity within ±0.02 leaves the scale unchanged, so the boss keeps its last
            // facing while nearly still.
            if (rb.velocity.x < -0.02)
            {
                character_scale.x = scale.x;
            }
            if (rb.velocity.x > 0.02)
            {
                character_scale.x = -scale.x;
            }
            transform.localScale = character_scale;
        }
        // Each attack can start only while the other is idle, so the two flags are never set
        // together; the timer check stops repeated restarts, because the first attack step zeroes
        // timer.
        if (trigger_collider.GetComponent<trigger_collider_ctrl>().is_collide && timer >= 30&&!triggered2)
        {
            triggered = true;
            trigger_timer = 0;
        }
        if (trigger_collider2.GetComponent<trigger_collider_ctrl>().is_collide && timer >= 30&&!triggered)
        {
            triggered2 = true;
            trigger_timer2 = 0;
        }
    }
    private void FixedUpdate()
    {
        if (is_dead)
        {
            // Throws three limbs, two to the left and one to the right, each with upward speed 4,
            // then destroys the boss; enabled = false stops further FixedUpdate calls, since Unity
            // defers Destroy to the end of the frame.
            temp_limb1 =Instantiate(limb1,spawn_loc,Quaternion.identity);
            temp_limb2 =Instantiate(limb2, spawn_loc, Quaternion.identity);
            temp_limb3 =Instantiate(limb3, spawn_loc, Quaternion.identity);

            temp_limb1.GetComponent<Rigidbody2D>().velocity = new Vector2(-7, 4);
            temp_limb2.GetComponent<Rigidbody2D>().velocity = new Vector2(-9, 4);
            temp_limb3.GetComponent<Rigidbody2D>().velocity = new Vector2(7, 4);
            Instantiate(blood,transform.position, Quaternion.identity);
            Destroy(gameObject);
            enabled = false;
        }
        // Extra vertical speed added on each leap step: 2.5 makes the boss rise, and it is later
        // set to -8 for the slam.
        float vel_y = 2.5f;
        if (!is_dead)
        {

            // Pusher attack: on step 15 both pushers appear at the boss, and on step 35 they are
            // destroyed; the branch is skipped while the player's is_dead is set.
            if (triggered2&&!player.GetComponent<新血姬player>().is_dead)
            {
                trigger_timer2++;
                timer = 0f;
                timer2++;
                if (timer2 == 15)
                {
                    temp1 = Instantiate(pusher1,transform.position,Quaternion.identity) ;
                    temp2 = Instantiate(pusher2, transform.position, Quaternion.identity);
                }
                else if (timer2 == 35)
                {
                    Destroy(temp1);
                    Destroy(temp2);
                }
            }
            if (triggered && !player.GetComponent<新血姬player>().is_dead)
            {
                trigger_timer++;
                timer = 0;
                timer2 = timer2 + 1;
                if (timer2 == 1)
                {
                    // Compares against the player's x shifted by half its x scale, with a margin
                    // of 1 on each side: a player at x=5 with scale 1 gives 5.5, so right is
                    // chosen for a boss at 4.5 or less and left for one above 6.5.
                    if (player.transform.position.x - 1 + 0.5 * player.transform.localScale.x >= transform.position.x)
                    {
                        right = true;
                    }
                    else if (player.transform.position.x + 1 + 0.5 * player.transform.localScale.x < transform.position.x)
                    {
                        right = false;
                    }
                }
                // Steps 3–49 move the boss at 8 units/s toward the chosen side; from step 31 the
                // weapon is active and vel_y turns the rise into a slam. Step 50 matches neither
                // range.
                if (timer2 > 2 && timer2 < 50)
                {
                    ChangeAnimationState(enemy_atk);
                    if (timer2 > 30 && timer2 < 50)
                    {
                        weapon.SetActive(true);
                        vel_y = -8f;
                    }
                    if (right)
                    {
                        rb.velocity = new Vector2(8, rb.velocity.y + vel_y);
                    }
                    else if (!right)
                    {
                        rb.velocity = new Vector2(-8, rb.velocity.y + vel_y);
                    }
                }
                else if (timer2 > 50 && timer2 < 70)
                {
                    weapon.SetActive(false);
                    ChangeAnimationState(enemy_idel);
                    vel_y = 2.5f;
                }
                if (timer2 == 70)
                {
                    timer2 = 0;
                }
            }
            if (trigger_timer2 > 50)
            {
                triggered2 = false;
                
            }
            if (trigger_timer > 50)
            {
                triggered = false;
                
            }
            if (!triggered && !triggered2)
            {
                timer = timer + 1;
                timer2 = 0;
                // Walks at speed toward the player using the same band as the leap; inside the
                // band, the current horizontal velocity is left as it is.
                if (player.transform.position.x - 1 + 0.5 * player.transform.localScale.x >= transform.position.x)
                {
                    rb.velocity = new Vector2(speed, rb.velocity.y);
                    ChangeAnimationState(enemy_run);
                }
                if (player.transform.position.x + 1 + 0.5 * player.transform.localScale.x < transform.position.x)
                {
                    rb.velocity = new Vector2(-speed, rb.velocity.y);
                    ChangeAnimationState(enemy_run);
                }
            }


        }
    }
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "player_weapon")
        {
            // Each player_weapon hit takes 1 of the 10 hp; death is flagged only when hp lands
            // exactly on 0, and the weapon is destroyed at that moment.
            hp = hp - 1;
            if (hp == 0)
            {
                is_dead = true;
                Destroy(weapon);
            }
            Instantiate(blood, transform.position, Quaternion.identity);
        }
    }
    void OnTriggerStay2D(Collider2D collision)
    {
        
    }
    void OnCollisionEnter2D(Collision2D collision)
    {
        

    }
}
