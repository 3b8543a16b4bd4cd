/*
 * Controls an Animator-driven player with wall sliding, a double jump, a three-step attack combo
 * and a dash. Update first uses box casts against platformLayermask to detect wall and ground and
 * refill jump_count, then plays death clips or reads input. FixedUpdate applies gravity and
 * movement and runs the attack and dash timers that clear Update's flags. Enemy triggers kill at
 * once unless the player is invincible during an attack or dash.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class player_ctrl : MonoBehaviour
{
    [SerializeField]
    private LayerMask platformLayermask;

    float speed = 5.5f;

    public Vector2 scale;

    private Rigidbody2D rb;
    private float direction = 0;
    /// <summary>
    /// Set to 2 whenever ground is detected and to 1 on a wall, which allows a double jump from the
    /// ground and one jump from a wall.
    /// </summary>
    float jump_count = 2;
    public Animator animator;


    string player_idel = "player_idle";
    string player_run = "player_run";
    string player_atk = "player_atk1";
    string player_atk2 = "player_atk2";
    string player_atk3 = "player_atk3";
    string player_jump = "player_jump";
    string player_wall = "player_wall";
    string player_flash = "player_flash";
    string player_die1 = "player_death1";
    string player_die2 = "player_death2";
    string player_die3 = "player_death3";
    public GameObject weapon;
    public string current_state;
    bool is_on_wall = false;
    private bool is_atk;
    private bool is_flash = false;
    private bool is_invincible = false;
    public bool is_dead = false;
    public GameObject blood;
    public string player_death;
    /// <summary>
    /// Starts over 30, so the first dash is available at once. After a dash it counts from 0 once
    /// FixedUpdate sets is_cdr, so the next dash needs over 30 more ticks.
    /// </summary>
    float flash_cdr = 31;
    /// <summary>
    /// Selects the next combo clip; reset after 40 idle ticks or when it reaches 3 at the end of an
    /// attack.
    /// </summary>
    int atk_mode;

    bool is_grounded = true;
    private bool is_cdr;
    public BoxCollider2D box_collider;
    public CircleCollider2D cir_collider;
    private float atk_cdr;


    private bool is_jump;

    private float atk_timer;
    private float flash_timer;
    void Start()
    {
        scale = transform.localScale;
        rb = gameObject.GetComponent<Rigidbody2D>();
        weapon.SetActive(false);
    }

    void ChangeAnimationState(string new_state)
    {
        if (current_state == new_state)
        {
            return;
        }

        animator.Play(new_state);
        current_state = new_state;

    }

    // Update is called once per frame
    void Update()
    {
        // Touching a wall while off the ground shows the wall clip and leaves one jump; touching
        // both wall and ground clears the wall state and restores two.
        if (wallDetection() == true && groundDetection() == false && is_dead == false)
        {
            is_on_wall = true;
            ChangeAnimationState(player_wall);
            jump_count = 1;
        }
        else if (wallDetection() == false)
        {
            is_on_wall = false;
        }
        if (wallDetection() && groundDetection())
        {
            is_on_wall = false;
            jump_count = 2;
        }
        if (groundDetection())
        {
            jump_count = 2;
        }



        // Reload is allowed only after death.
        if (Input.GetKeyDown(KeyCode.R) && is_dead)
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
        // Each death cause other than "fall" has its own clip; the tag is cleared each frame.
        if (is_dead && player_death == "decap")
        {
            ChangeAnimationState(player_die1);
            this.transform.gameObject.tag = "Untagged";
        }
        if (is_dead && player_death == "shuriken")
        {
            ChangeAnimationState(player_die2);
            this.transform.gameObject.tag = "Untagged";
        }
        if (is_dead && player_death == "boss1")
        {
            ChangeAnimationState(player_die3);
            this.transform.gameObject.tag = "Untagged";
        }

        if (!is_dead)
        {
            // Running resets the box collider size, which also sets the shape that wallDetection
            // casts.
            if (direction > 0 && is_jump == false && !is_on_wall && is_atk == false && is_grounded == true)
            {
                base.GetComponent<BoxCollider2D>().size = new Vector2(1.35f, 2.0f);
                ChangeAnimationState(player_run);

            }
            if (direction == 0 && is_jump == false && !is_on_wall && is_atk == false && is_flash == false && is_grounded == true)
            {
                ChangeAnimationState(player_idel);

            }
            if (direction == 0 && is_jump == false && !is_on_wall && is_atk == false && is_flash == false && is_grounded == false)
            {

                ChangeAnimationState(player_jump);

            }
            // is_jump clears only at exactly zero vertical speed.
            if (rb.velocity.y == 0)
            {
                is_jump = false;
            }
            // Wall and ground jumps behave the same: each spends one jump_count and sets velocity
            // to (0, 16), replacing horizontal speed.
            if (Input.GetKeyDown(KeyCode.K) && is_on_wall && jump_count > 0 && is_atk == false && is_flash == false)
            {
                jump_count--;
                rb.velocity = Vector2.up * 16;
                is_jump = true;
                ChangeAnimationState(player_jump);
            }
            if (Input.GetKeyDown(KeyCode.K) && is_on_wall == false && jump_count > 0 && is_atk == false && is_flash == false)
            {
                jump_count--;
                rb.velocity = Vector2.up * 16;
                is_jump = true;
                ChangeAnimationState(player_jump);
            }
            // atk_mode 0, 1 and 2 play atk1, atk3 and atk2 in that order, then the mode advances;
            // FixedUpdate resets it at 3 or after 40 ticks without attacking.
            if (Input.GetKeyDown(KeyCode.J) && !is_on_wall && is_atk == false)
            {

                is_atk = true;
                atk_cdr = 0;

                if (atk_mode == 0)
                {
                    ChangeAnimationState(player_atk);
                }
                else if (atk_mode == 1)
                {
                    ChangeAnimationState(player_atk3);
                }
                else if (atk_mode == 2)
                {
                    ChangeAnimationState(player_atk2);
                }
                atk_mode++;

            }
            // Dash is blocked on walls and during attacks and requires flash_cdr over 30.
            if (Input.GetKeyDown(KeyCode.L) && is_on_wall == false && is_atk == false && is_flash == false && flash_cdr > 30)
            {
                is_flash = true;
                is_cdr = false;
                flash_cdr = 0;
                ChangeAnimationState(player_flash);
            }

        }

    }

    /// <summary>
    /// Enemy, shuriken or boss contact outside invincibility kills the player, freezes x and
    /// rotation, retags the object and spawns blood; the "death zone" ignores invincibility and
    /// freezes all motion.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "enemy1" && !is_invincible)
        {
            is_dead = true;
            player_death = "decap";
            rb.constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation;
            this.transform.gameObject.tag = "dead_body";
            Instantiate(blood, transform.position, Quaternion.identity);
        }
        if (collision.gameObject.tag == "enemy2" && !is_invincible)
        {

            is_dead = true;
            player_death = "shuriken";
            rb.constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation;
            this.transform.gameObject.tag = "dead_body";
            Instantiate(blood, transform.position, Quaternion.identity);

        }
        if (collision.gameObject.tag == "boss1" && !is_invincible)
        {

            is_dead = true;
            player_death = "boss1";
            rb.constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation;
            this.transform.gameObject.tag = "dead_body";
            Instantiate(blood, transform.position, Quaternion.identity);

        }
        if (collision.gameObject.tag == "death zone")
        {

            is_dead = true;
            player_death = "fall";
            rb.constraints = RigidbodyConstraints2D.FreezeAll;
            this.transform.gameObject.tag = "dead_body";
            Instantiate(blood, transform.position, Quaternion.identity);

        }

    }
    void OnCollisionStay2D(Collision2D collision)
    {

    }

    void OnCollisionEnter2D(Collision2D collision)
    {

    }
    void OnCollisionExit2D(Collision2D collision)
    {

    }


    /// <summary>
    /// Box-casts the collider's bounds 0.5 units left and right and returns true if either cast
    /// hits the platform mask; the debug ray and log do not affect the result.
    /// </summary>
    private bool wallDetection()
    {
        float extraHeight = 0.5f;
        RaycastHit2D rayhit = Physics2D.BoxCast(box_collider.bounds.center, box_collider.bounds.size, 0f, Vector2.left, extraHeight, platformLayermask);
        RaycastHit2D rayhit2 = Physics2D.BoxCast(box_collider.bounds.center, box_collider.bounds.size, 0f, Vector2.right, extraHeight, platformLayermask);
        Color raycolor;
        if (rayhit.collider != null)
        {
            raycolor = Color.green;
        }
        else
        {
            raycolor = Color.red;
        }
        Debug.DrawRay(cir_collider.bounds.center, Vector2.down * (cir_collider.bounds.extents.y + extraHeight), raycolor);
        Debug.Log(rayhit.collider);
        return rayhit.collider != null || rayhit2.collider != null;
    }
    /// <summary>
    /// Ground is any platform-mask hit within 0.1 units below the circle collider's bounds.
    /// </summary>
    private bool groundDetection()
    {
        float extraHeight = 0.1f;
        RaycastHit2D rayhit = Physics2D.BoxCast(cir_collider.bounds.center, cir_collider.bounds.size, 0f, Vector2.down, extraHeight, platformLayermask);
        return rayhit.collider != null;
    }

    void FixedUpdate()
    {

        // Gravity of 30 units/s²: at a 0.02 s step, vertical velocity drops by 0.6 per tick.
        rb.velocity = new Vector2(rb.velocity.x, rb.velocity.y - 30 * Time.fixedDeltaTime);
        if (!is_dead)
        {

            float x = 0;
            atk_cdr += 1;
            // After 40 ticks without attacking, the combo starts over.
            if (atk_cdr > 40 && atk_mode != 0)
            {
                atk_mode = 0;
            }
            x = Input.GetAxisRaw("Horizontal");
            direction = Mathf.Abs(x);


            Vector3 newScale = transform.localScale;

            // Steering is allowed when not attacking or while jumping. E.g. 5.5 × 1 × 0.02 × 80 =
            // 8.8 units/s with full input at a 0.02 s step.
            if (is_atk == false || is_jump == true)
            {

                if (!is_flash)
                {
                    rb.velocity = new Vector2(speed * x * Time.fixedDeltaTime * 80, rb.velocity.y);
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


            transform.localScale = newScale;
            // Each attack tick halves horizontal speed and keeps the player invincible. The weapon
            // is active on ticks 8–12, with a camera shake at 8, and the attack ends at 25.
            if (is_atk == true)
            {
                is_invincible = true;
                atk_timer += 1;
                rb.velocity = new Vector2(0.5f * rb.velocity.x, rb.velocity.y);
            }
            if (atk_timer == 8)
            {
                camera_shake.Instance.shake_camera(1.3f, 0.1f);
                weapon.SetActive(true);
            }
            if (atk_timer == 13)
            {
                weapon.SetActive(false);
            }
            if (atk_timer == 25)
            {
                if(atk_mode == 3 )
                {
                    atk_mode = 0;
                }

                is_invincible = false;
                is_atk = false;


            }
            // atk_timer stays at 25 after an attack; the next attack's first tick raises it to 26
            // and this resets it to 0.
            if (atk_timer > 25)
            {
                atk_timer = 0;
            }
            // Each dash tick adds 26 × scale.x to horizontal speed and zeroes vertical speed.
            if (is_flash)
            {
                is_cdr = true;
                flash_timer += 1;
                rb.velocity = new Vector2(rb.velocity.x + 26 * newScale.x, 0);
                is_invincible = true;
            }
            if (is_cdr == true)
            {

                flash_cdr++;
            }

            if (flash_timer == 10)
            {
                is_flash = false;
                is_invincible = false;

            }
            // flash_timer stays at 10 after a dash; the next dash's first tick makes it 11 and
            // this resets it to 0.
            if (flash_timer > 10)
            {
                flash_timer = 0;
            }

        }
    }
}
