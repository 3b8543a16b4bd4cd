/*
 * Controls a player whose animation is shown by activating one child object from the state array
 * at a time. Update reads keys (K jump, J attack combo, L dash, U block, LeftShift sprint, R
 * reload) and picks a state index from flags. FixedUpdate applies custom gravity and horizontal
 * movement, and runs the jump, attack, dash and block timers that clear those flags. Trigger hits
 * take 5 HP and record a death method; after death FixedUpdate loads a scene chosen by that
 * method.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ninjga_girl_move : MonoBehaviour
{
    public Vector2 scale;


    public Rigidbody2D rb;

    private float direction = 0;

    public GameObject hang_collider;



    private int current_state;
    /// <summary>
    /// Indexed by animation state; indices up to 13 are used, so at least 14 entries are needed.
    /// </summary>
    public GameObject[] state;
    /// <summary>
    /// Every hit removes 5, so a single hit from 3 is fatal.
    /// </summary>
    private float HP = 3;
    /// <summary>
    /// Update compares this exactly with 30 and 40 to choose the run (1) or sprint (8) state.
    /// </summary>
    float speed = 30;
    private float enemy_number;

    private string death_method;

    bool is_grounded = true;
    private bool is_atk;
    private bool is_flash = false;
    private bool is_invincible = false;
    public bool is_dead = false;


    private bool is_cdr;
    /// <summary>
    /// Dash needs a value over 40 and it rises one per tick, so from 31 the first dash is available
    /// after about ten ticks.
    /// </summary>
    private float flash_cdr = 31;


    private bool is_jump;

    private float jump_timer;

    private float atk_cdr;
    private bool is_block;
    private float block_timer;
    /// <summary>
    /// Subtracted from vertical velocity every tick scaled by the fixed step; lowered to 10 during
    /// ticks 4–17 of an attack.
    /// </summary>
    private float gravity = 25f;


    private float atk_pose;
    private float atk_pose_timer;
    private float atk_timer;
    private float flash_timer;

    private float blood_timer;

    // Start is called before the first frame update
    void Start()
    {
        scale = transform.localScale;
    }
    /// <summary>
    /// Deactivates every state object and activates the chosen one. Because current_state starts at
    /// 0, a first request for state 0 is skipped and leaves the scene's initial activation as it
    /// is.
    /// </summary>
    void ChangeAnimationState(int new_state)
    {
        if (current_state == new_state)
        {
            return;
        }
        for (int i = 0; i < state.Length; i++)
        {
            state[i].SetActive(false);
        }
        state[new_state].SetActive(true);

        current_state = new_state;

    }

    // Update is called once per frame

    void Update()
    {

        // Reloads the current scene at any time, alive or dead.
        if (Input.GetKeyDown(KeyCode.R))
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }

        // Picks the death pose from the last hit source (1→9, 2→10, 3→13); any other value keeps
        // the current pose. Horizontal motion is zeroed every frame.
        if (HP <= 0)
        {
            if (!is_dead)
            {
                if (enemy_number == 1)
                {

                    ChangeAnimationState(9);
                }
                if (enemy_number == 2)
                {

                    ChangeAnimationState(10);
                }
                if (enemy_number == 3)
                {

                    ChangeAnimationState(13);
                }


            }
            rb.velocity = new Vector2(0, rb.velocity.y);
            is_dead = true;


        }

        // Any vertical speed under 7 counts as grounded, including the slow top of a jump.
        if (Mathf.Abs(rb.velocity.y) < 7f)
        {

            is_grounded = true;

        }
        if (Mathf.Abs(rb.velocity.y) >= 7f)
        {
            is_grounded = false;
        }



        if (!is_dead)
        {

            if (direction > 0 && is_jump == false && is_atk == false && is_grounded == true && is_flash == false && is_block == false && hang_collider.GetComponent<hang_detection>().triggered == false && speed == 30)
            {
                ChangeAnimationState(1);
            }
            if (direction > 0 && is_jump == false && is_atk == false && is_grounded == true && is_flash == false && is_block == false && hang_collider.GetComponent<hang_detection>().triggered == false && speed == 40)
            {
                ChangeAnimationState(8);
            }
            if (direction == 0 && is_jump == false && is_atk == false && is_flash == false && is_block == false && is_grounded == true && hang_collider.GetComponent<hang_detection>().triggered == false)
            {
                ChangeAnimationState(0);

            }
            // State 2 is shown only while the hang detector is triggered; otherwise the later
            // check sets state 5, which is activated last.
            if (direction == 0 && is_jump == false && is_atk == false && is_flash == false && is_grounded == false && is_block == false)
            {
                ChangeAnimationState(2);

            }
            if (is_atk == false && is_jump == false && is_block == false && hang_collider.GetComponent<hang_detection>().triggered == true)
            {
                ChangeAnimationState(4);

            }
            if (is_jump == false && is_atk == false && is_flash == false && is_grounded == false && is_block == false && hang_collider.GetComponent<hang_detection>().triggered == false)
            {
                ChangeAnimationState(5);
            }
            // Starts a jump only at exactly zero vertical speed; the upward velocity is applied
            // later, at jump_timer 5 in FixedUpdate.
            if (Input.GetKeyDown(KeyCode.K) && is_atk == false && is_flash == false && is_jump == false && rb.velocity.y == 0)
            {

                is_jump = true;
                ChangeAnimationState(2);
            }

            // atk_pose is raised before the checks, so presses map 1→6, 2→11, 3→12 and then reset
            // to 0; the 0 branch is not reached from here. Air attacks use state 7 but still
            // advance atk_pose.
            if (Input.GetKeyDown(KeyCode.J) && is_atk == false && hang_collider.GetComponent<hang_detection>().triggered == false)
            {
                atk_pose += 1;

                is_atk = true;
                atk_cdr = 0;
                if (is_jump == false)
                {
                    if (atk_pose == 0)
                    {

                        ChangeAnimationState(6);
                        atk_pose_timer = 0;

                    }
                    if (atk_pose == 1)
                    {

                        ChangeAnimationState(6);
                        atk_pose_timer = 0;

                    }
                    if (atk_pose == 2)
                    {

                        ChangeAnimationState(11);
                        atk_pose_timer = 0;

                    }
                    if (atk_pose == 3)
                    {

                        ChangeAnimationState(12);
                        atk_pose = 0;

                    }
                }


                else if (is_jump == true)
                {

                    ChangeAnimationState(7);

                }

            }
            // Dash resets flash_cdr, so the next dash needs over 40 more ticks.
            if (Input.GetKeyDown(KeyCode.L) && is_atk == false && is_flash == false && flash_cdr > 40 && hang_collider.GetComponent<hang_detection>().triggered == false)
            {
                is_flash = true;

                is_cdr = false;
                flash_cdr = 0;
                ChangeAnimationState(3);
            }
            // Block lasts 25 ticks, counted in FixedUpdate.
            if (Input.GetKeyDown(KeyCode.U) && is_atk == false && is_flash == false && is_jump == false && is_block == false && hang_collider.GetComponent<hang_detection>().triggered == false)
            {

                is_block = true;
            }

            if (Input.GetKeyDown(KeyCode.LeftShift) && is_atk == false && is_flash == false && is_jump == false && is_block == false && hang_collider.GetComponent<hang_detection>().triggered == false)
            {

                speed = 40f;
            }

            // Releasing shift always restores 30, even if the sprint was never started.
            if (Input.GetKeyUp(KeyCode.LeftShift))
            {

                speed = 30f;
            }
        }
    }



    void OnTriggerEnter2D(Collider2D collision)
    {

        // Hits are ignored while attacking or dashing, since both set is_invincible. The push is
        // along transform.right scaled by -localScale.y.
        if (collision.gameObject.tag == "enemy1" && !is_dead && !is_invincible)
        {
            death_method = "normal";
            HP -= 5;

            rb.AddForce(transform.right * 2000 * -transform.localScale.y);
            enemy_number = 1;
        }
        if (collision.gameObject.tag == "enemy2" && !is_dead && !is_invincible)
        {

            death_method = "decap";

            HP -= 5;
            rb.AddForce(transform.right * 2000 * -transform.localScale.y);
            enemy_number = 2;

        }
        // This tag records the "spike" death and applies no push.
        if (collision.gameObject.tag == "眼球陷阱" && !is_dead && !is_invincible)
        {
            death_method = "spike";
            HP -= 5;

            enemy_number = 3;
        }





    }



    void FixedUpdate()
    {


        // A combo step must follow within 50 ticks; presses 1 and 2 reset the count, while the
        // third press clears atk_pose directly.
        if (atk_pose != 0)
        {
            atk_pose_timer += 1;
        }
        if (atk_pose_timer >= 50)
        {
            atk_pose = 0;
            atk_pose_timer = 0;
        }
        flash_cdr++;

        // The death scene is loaded at blood_timer 350, about 7 s with Unity's default 0.02 s
        // fixed step. Calls repeat at 400 and 450, and an unknown death_method loads nothing.
        if (is_dead)
        {
            blood_timer++;
            if (blood_timer == 350 || blood_timer == 400 || blood_timer == 450)
            {
                if (death_method == "normal")
                {
                    SceneManager.LoadScene("normal CG0");
                }
                if (death_method == "spike")
                {
                    SceneManager.LoadScene("穿刺CG");
                }
                if (death_method == "decap")
                {
                    SceneManager.LoadScene("decap CG");
                }


            }

        }
        // A jump ends when vertical speed is nearly zero and more than 15 jump ticks have passed,
        // so takeoff's first ticks don't end it.
        if (Mathf.Abs(rb.velocity.y) < 0.01f && jump_timer > 15)
        {
            is_jump = false;
            jump_timer = 0;
        }
        // Custom gravity: with the default 25 and a 0.02 s step, vertical velocity drops by 0.5
        // per tick.
        rb.velocity = new Vector2(rb.velocity.x, rb.velocity.y - gravity * Time.fixedDeltaTime);

        if (!is_dead)
        {
            float x = 0;
            atk_cdr += 1;
            x = Input.GetAxisRaw("Horizontal");
            direction = Mathf.Abs(x);


            Vector3 newScale = transform.localScale;
            // Steering is blocked during attack ticks 1–12 unless jumping. E.g. speed 30 with full
            // input and a 0.02 s step gives 30 × 0.02 × 36 = 21.6 units/s.
            if (atk_timer == 0 || atk_timer >= 13 || is_jump == true)
            {
                if (!is_flash && is_block == false)
                {
                    rb.velocity = new Vector2(speed * x * Time.fixedDeltaTime * 36, rb.velocity.y);



                    if (x < 0)
                    {

                        newScale.x = -scale.x;
                    }

                    if (x > 0)
                    {
                        newScale.x = scale.x;

                    }
                }
            }


            if (is_jump == true)
            {
                jump_timer += 1;
            }
            // Replaces the whole velocity with (0, 11), so horizontal speed is zero on that tick.
            if (jump_timer == 5)
            {
                rb.velocity = Vector2.up * 11;
            }
            if (is_block)
            {

                block_timer += 1;

            }
            if (block_timer == 25)
            {
                is_block = false;

            }

            if (block_timer >= 25)
            {
                block_timer = 0;
            }
            transform.localScale = newScale;
            // Attacking makes the player invincible and, on the ground outside a dash, keeps 30%
            // of horizontal speed each tick. At tick 18 the attack ends, gravity is restored, and
            // an air-attack pose (7) falls back to 5.
            if (is_atk == true)
            {
                is_invincible = true;
                atk_timer += 1;
                if (!is_flash && !is_jump && atk_timer < 18)
                {
                    rb.velocity = new Vector2(0.3f * rb.velocity.x, rb.velocity.y);
                }
            }

            if (atk_timer == 4)
            {

                gravity = 10;
            }
            if (atk_timer == 18)
            {

                is_invincible = false;
                is_atk = false;
                gravity = 25;
                if (current_state == 7)
                {
                    ChangeAnimationState(5);

                }
            }
            if (atk_timer >= 18)
            {
                atk_timer = 0;
            }
            if (is_flash)
            {
                flash_timer += 1;
                is_invincible = true;
            }
            // Dash ticks 1–8 add 6 × scale.x to horizontal speed each tick and cut vertical speed
            // to 10%; tick 9 ends it, and a dash pose (3) falls back to 5.
            if (flash_timer >= 1 && flash_timer <= 8)
            {

                rb.velocity = new Vector2(rb.velocity.x + 6 * newScale.x, rb.velocity.y * 0.1f);
            }

            if (flash_timer == 9)
            {
                is_flash = false;
                is_invincible = false;

                if (current_state == 3)
                {
                    ChangeAnimationState(5);

                }
            }
            if (flash_timer >= 9)
            {
                flash_timer = 0;
            }


        }
    }
}
