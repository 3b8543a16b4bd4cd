/*
 * Player character that reads K to jump, J to shoot and the Horizontal axis to walk. Update picks
 * the animation and starts jumps and shots; FixedUpdate adds extra gravity, runs the shot timer
 * that spawns the bullet and shell, and applies walking and facing. Landing on a ground-tagged
 * collider allows the next jump, and touching a monster1weapon trigger replaces the player with a
 * death object.
 */
using UnityEngine;

public class red_ctrl : MonoBehaviour
{
    public Vector2 scale;
    Rigidbody2D rb;

    string player_idel = "red_idle";
    string player_run = "red_run";
    string player_jump = "red_jump";
    string player_atk = "red_shoot";
    string player_death1 = "red_death1";
    float speed = 2.2f;
    float direction;
    public Animator animator;
    public bool is_dead;
    public GameObject bullet;
    public GameObject bullet2;
    public GameObject shoot_pos;
    public GameObject death_pos;
    public GameObject shell;
    public GameObject red_death1;
    public string current_state;
    bool is_on_wall;
    public bool is_atk;
    bool is_invincible;

    public AudioClip shot;
    public string player_death;
    bool is_cdr;
    float atk_cdr;
    bool is_jump;
    public float atk_timer;
    // Start is called before the first frame update
    void Start()
    {
        scale = transform.localScale;
        rb = gameObject.GetComponent<Rigidbody2D>();
    }
    void ChangeAnimationState(string new_state)
    {
        if (current_state == new_state) return;
        animator.Play(new_state);
        current_state = new_state;
    }
    // Update is called once per frame
    void Update()
    {
        if (is_dead == false)
        {
            // Idle and run are chosen only outside jumps and shots so those animations are not cut
            // short.
            if (rb.velocity.x == 0 && is_jump == false && is_atk == false)
            {
                ChangeAnimationState(player_idel);
            }
            if (rb.velocity.x != 0 && is_jump == false && is_atk == false)
            {
                ChangeAnimationState(player_run);
            }
            if (Input.GetKeyDown(KeyCode.K) && is_jump == false && is_atk == false)
            {
                // Assigning Vector2.up zeroes horizontal speed; FixedUpdate restores it from the
                // axis on the next step.
                rb.velocity = Vector2.up * 10.5f;
                is_jump = true;
                ChangeAnimationState(player_jump);
            }
            if (Input.GetKeyDown(KeyCode.J) && is_atk == false)
            {
                is_atk = true;
                // Resetting the timer starts a new shot; the bullet appears when it reaches 8.
                atk_timer = 0;
                ChangeAnimationState(player_atk);
            }
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "monster1weapon")
        {
            // The death object copies the player's scale so it faces the same way.
            Instantiate(red_death1, death_pos.transform.position, Quaternion.identity).transform.localScale = transform.localScale;
            is_dead = true;
            Destroy(gameObject);
        }
    }
    private void OnCollisionStay2D(Collision2D collision)
    {
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "ground")
        {
            is_jump = false;
        }

    }
    private void OnCollisionExit2D(Collision2D collision)
    {

    }
    private void FixedUpdate()
    {

        // Extra downward acceleration of 20 units/s² on top of the body's own gravity, e.g. 0.4
        // less upward speed per step at a 0.02 s fixed step.
        rb.velocity = new Vector2(rb.velocity.x, rb.velocity.y - 20 * Time.fixedDeltaTime);
        if (is_atk == true)
        {
            // The timer only advances while attacking, so after a shot it rests at 25 and the == 8
            // branch fires once per press.
            atk_timer++;
            rb.velocity = new Vector2(0, rb.velocity.y);
        }
        if (atk_timer == 8)
        {
            AudioSource audio = GetComponent<AudioSource>();
            audio.clip = shot;
            audio.Play();
            GameObject shell_temp = Instantiate(shell, shoot_pos.transform.position, Quaternion.identity);
            shell_temp.GetComponent<Rigidbody2D>().AddTorque(30f);

            // Positive x scale spawns bullet, negative spawns bullet2; the shell is thrown
            // backward and up from the facing.
            if (transform.localScale.x > 0)
            {
                Instantiate(bullet, shoot_pos.transform.position, Quaternion.identity);
                shell_temp.GetComponent<Rigidbody2D>().velocity = new Vector2(-2.5f, 3.5f);
            }
            if (transform.localScale.x < 0)
            {
                Instantiate(bullet2, shoot_pos.transform.position, Quaternion.identity);
                shell_temp.GetComponent<Rigidbody2D>().velocity = new Vector2(2.5f, 3.5f);
            }
        }
        // A shot locks movement for 25 physics steps.
        if (atk_timer > 24)
        {
            is_atk = false;
        }

        if (is_dead == false)
        {
            float move_hori = 0;
            atk_cdr++;
            move_hori = Input.GetAxisRaw("Horizontal");
            direction = Mathf.Abs(move_hori);
            Vector3 local_scale = transform.localScale;
            if (is_atk == false)
            {
                // Walking speed depends on the fixed step: 2.2 × 1 × 0.02 × 80 gives 3.52 units/s
                // at 0.02 s.
                rb.velocity = new Vector2((speed * move_hori * Time.fixedDeltaTime) * 80, rb.velocity.y);
                // Zero input keeps the current facing; while shooting, facing and movement stay
                // locked.
                if (move_hori < 0)
                {
                    local_scale.x = -scale.x;
                }
                if (move_hori > 0)
                {
                    local_scale.x = scale.x;
                }
            }
            transform.localScale = local_scale;
        }


    }
}
