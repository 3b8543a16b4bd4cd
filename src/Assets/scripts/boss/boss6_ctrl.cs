/*
 * Drives a 2D boss through a string status (sitting idle, triggered, then move) and four attack
 * sequences counted in fixed steps. Start records the base scale that later facing flips use.
 * FixedUpdate chases the player and starts at most one attack per step, when that attack's range
 * collider reports contact and the shared cooldown atk_cd has run out. Each attack advances its
 * own timer once per step, acts at exact counts, and ends by clearing its flag, resetting its
 * timer and setting atk_cd. OnTriggerEnter2D takes hp per weapon hit, and Update handles death and
 * player defeat through is_dead and player_dead, which halt FixedUpdate's logic.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;
using Cinemachine;


public class boss6_ctrl : MonoBehaviour
{
    /// <summary>
    /// Animator state names passed to ChangeAnimationState; each must match a state in the
    /// animator.
    /// </summary>
    private string monster_idle = "boss6 idle";
    private string mnother_sitting = "boss6 sitting";
    private string monster_run = "boss6 run";
    private string monster_trigger = "boss6 trigger";
    private string monster_atk = "boss6 atk1";
    private string monster_atk2 = "boss5 atk1";
    private string monster_dash = "boss6 dash";
    private string monster_atk3 = "boss6 atk2";
    private string monster_atk4 = "boss6 atk4";
    private string monster_atk5 = "boss3_atk5";
    private string monster_atk6 = "boss5 atk3";
    private string monster_die = "boss6 die";
    private string monster_finish = "boss6 finish";
    /// <summary>
    /// Starting health; FixedUpdate treats any value other than 12 as damage taken, so one hit (12
    /// to 11) wakes the boss.
    /// </summary>
    public float hp = 12;
    private float speed = 1.5f;
    /// <summary>
    /// Counts down by one every fixed step; an attack may start only once it is at or below zero.
    /// </summary>
    private float atk_cd = 40;
    /// <summary>
    /// Base scale captured in Start; the facing flip sets localScale.x to scale.x or its negation.
    /// </summary>
    public Vector2 scale;
    /// <summary>
    /// Holds "idle", "triggered" or "move".
    /// </summary>
    private string status;
    private Rigidbody2D rb;
    public Animator animator;
    public string current_state;
    public float start_pos;

    public GameObject weapon;
    public GameObject weapon2;
    public GameObject weapon3;
    public GameObject blood_pos;
    public UnityEvent shock;
    public GameObject particle_blood;

    public AudioClip scream1;
    public AudioClip scream2;
    public AudioClip slash;
    public AudioSource audio_source;
    public AudioSource audio_source2;
    public GameObject atk_collider;
    public GameObject atk_collider2;
    public GameObject atk_collider3;
    public GameObject atk_collider4;
    private float blood_count;
    public GameObject player;
    public GameObject trigger_collider;
    public GameObject knife1;
    public GameObject knife2;
    public GameObject knifepos;
    /// <summary>
    /// Counts fixed steps spent in the triggered state; past 90 the boss moves.
    /// </summary>
    private float trigger_timer;
    private float atk_timer;
    private float atk_timer2;
    private float atk_timer3;
    private float atk_timer4;
    /// <summary>
    /// At most one of these four flags is true at a time, since each attack's start condition
    /// requires the other three to be false.
    /// </summary>
    private bool is_atk;
    private bool is_atk2;
    private bool is_atk3;
    private bool is_atk4;
    private bool player_dead;
    private bool is_dead;
    private float count;
    public GameObject limb1;
    private GameObject temp_limb1;
    private bool is_spawn;
    private float blood_timer;
    // Start is called before the first frame update
    void Start()
    {
        weapon.SetActive(false);
        weapon2.SetActive(false);
        weapon3.SetActive(false);
        // Must be read before any flip changes localScale.
        scale = this.transform.localScale;
        status = "idle";
        rb = this.gameObject.GetComponent<Rigidbody2D>();
        // One-time push along the boss's right axis, scaled by start_pos.
        rb.AddForce(transform.right * start_pos);
    }
    void ChangeAnimationState(string new_state)
    {
        // Skipping a repeated state lets callers request the same animation every step;
        // current_state also feeds the idle check in FixedUpdate.
        if (current_state == new_state)
        {
            return;
        }
        animator.Play(new_state);
        current_state = new_state;
    }
    private void FixedUpdate()
    {
        // player_dead latches true and is never cleared, so the boss stays stopped after the
        // player dies.
        if (player.GetComponent<新血姬player>().is_dead)
        {
            player_dead = true;
        }
        // Decrements even while dead or idle.
        atk_cd--;
        if (!is_dead && !player_dead)
        {
            if (status == "idle")
            {
                rb.velocity = new Vector2(0, rb.velocity.y);
                ChangeAnimationState(mnother_sitting);
            }
            // During move with no attack, the run block below executes later in this same step and
            // replaces this idle animation.
            if (atk_cd > 0 && current_state != monster_run && status != "idle" && status != "triggered")
            {
                ChangeAnimationState(monster_idle);
            }
            if (trigger_collider.GetComponent<trigger_collider_ctrl>().is_collide || hp != 12)
            {
                // The gate only holds while trigger_timer is 0 to 5; after that status is not
                // forced back to triggered, so it can advance to move at 91 and stay there.
                if (trigger_timer <= 5)
                {
                    status = "triggered";
                    this.gameObject.tag = "monster";
                }
            }
            if (status == "triggered")
            {
                ChangeAnimationState(monster_trigger);
                trigger_timer++;
            }
            // trigger_timer stops growing once status leaves triggered, so this stays true and
            // keeps status at move.
            if (trigger_timer > 90)
            {
                status = "move";
            }
            if (status == "move" && !is_atk && !is_atk2 && !is_atk3 && !is_atk4)
            {
                ChangeAnimationState(monster_run);
                // A 0.1 dead zone on each side keeps the boss from jittering when level with the
                // player; inside it the velocity is left unchanged.
                if (this.gameObject.transform.position.x > player.transform.position.x + 0.1f)
                {
                    rb.velocity = new Vector2(-speed, rb.velocity.y);
                }
                if (this.gameObject.transform.position.x < player.transform.position.x - 0.1f)
                {
                    rb.velocity = new Vector2(speed, rb.velocity.y);
                }

            }
            #region atk
            #region atk1
            // The blocks run in order and a started attack blocks the later checks, so when
            // several range colliders overlap, attack 1 wins over 2, then 3, then 4.
            if (status == "move" && atk_collider.GetComponent<trigger_collider_ctrl>().is_collide && !is_atk2 && !is_atk3 && !is_atk4 && atk_cd <= 0)
            {
                is_atk = true;
            }
            if (is_atk)
            {
                atk_timer++;
            }
            // Timers are floats raised by exactly 1, so equality with whole counts is reliable.
            if (atk_timer == 1)
            {
                // Range is about 0 to 10, so roughly 70% of attacks play monster_atk and 30%
                // monster_atk4.
                float temp= UnityEngine.Random.Range(0.0f, 10);
                if (temp >= 3)
                {
                    ChangeAnimationState(monster_atk);
                }
                if (temp < 3)
                {
                    ChangeAnimationState(monster_atk4);
                }
                
                // localScale.x is scale.x while moving left, so with a positive base scale,
                // -localScale.x pushes in the direction the boss last moved.
                rb.velocity = new Vector2(transform.localScale.x * -1, rb.velocity.y);
            }
            if (atk_timer == 21)
            {
                audio_source2.PlayOneShot(slash);
                rb.velocity = new Vector2(transform.localScale.x * -30, rb.velocity.y);
            }
            if (atk_timer == 25)
            {
                rb.velocity = new Vector2(transform.localScale.x * -2, rb.velocity.y);
                weapon.SetActive(true);
                // knife2 spawns for positive scale, knife1 for negative; a zero scale spawns none.
                if (transform.localScale.x>0)
                {
                    Instantiate(knife2, knifepos.transform.position, Quaternion.identity);
                }
                if (transform.localScale.x < 0)
                {
                    Instantiate(knife1, knifepos.transform.position, Quaternion.identity);
                }
            }
            if (atk_timer == 27)
            {
                weapon.SetActive(false);
                rb.velocity = new Vector2(transform.localScale.x * -1, rb.velocity.y);
            }
            if (atk_timer == 32)
            {
                float target = 0;
                // This local count is separate from the count field.
                float count = UnityEngine.Random.Range(0.0f, 10);
                if (count >= 5)
                {
                    // Teleports past or behind the player; with localScale.x 1 and player x 10,
                    // target is 38 or -15.
                    target = player.transform.position.x + transform.localScale.x * 28;
                }
                if (count < 5)
                {
                    target = player.transform.position.x - transform.localScale.x * 25;
                }
                this.gameObject.transform.position = new Vector2(target, this.gameObject.transform.position.y);
            }
            if (atk_timer == 36)
            {
                is_atk = false;
                atk_timer = 0;
                // Sets the cooldown to 8 steps before another attack may start.
                atk_cd = 8;
            }
            #endregion
            #region atk2
            if (status == "move" && atk_collider2.GetComponent<trigger_collider_ctrl>().is_collide && !is_atk && !is_atk3 && !is_atk4 && atk_cd <= 0)
            {
                is_atk2 = true;
            }
            if (is_atk2)
            {
                atk_timer2++;
            }
            if (atk_timer2 == 1)
            {
                ChangeAnimationState(monster_atk3);
                rb.velocity = new Vector2(0, rb.velocity.y);
            }
            if (atk_timer2 == 80)
            {
                audio_source2.PlayOneShot(slash);
                rb.velocity = new Vector2(transform.localScale.x * -2, rb.velocity.y);
            }
            if (atk_timer2 == 83)
            {
                weapon.SetActive(true);
                // Holds this very high speed for only 3 steps (83 to 86) before slowing to -1.
                rb.velocity = new Vector2(transform.localScale.x * -1500, rb.velocity.y);
            }
            if (atk_timer2 == 86)
            {
                rb.velocity = new Vector2(transform.localScale.x * -1, rb.velocity.y);
                weapon.SetActive(false);
            }
            if (atk_timer2 == 100)
            {
                is_atk2 = false;
                atk_timer2 = 0;
                atk_cd = 2;
            }
            #endregion
            #region atk3
            // Attack 3 is missing from the flip block's exclusions, so the boss may turn during
            // its dash.
            if (status == "move" && atk_collider3.GetComponent<trigger_collider_ctrl>().is_collide && !is_atk && !is_atk2 && !is_atk4 && atk_cd <= 0)
            {
                is_atk3 = true;
            }
            if (is_atk3)
            {
                atk_timer3++;
            }
            if (atk_timer3 == 1)
            {
                rb.velocity = new Vector2(transform.localScale.x * -10, rb.velocity.y);
                ChangeAnimationState(monster_dash);

            }
            if (atk_timer3 == 20)
            {
                // Lands 9 units from the player on the side given by current facing.
                float target = player.transform.position.x + transform.localScale.x * 9;
                this.gameObject.transform.position = new Vector2(target, this.gameObject.transform.position.y);
            }
            if (atk_timer3 == 28)
            {
                is_atk3 = false;
                atk_timer3 = 0;
                atk_cd = 2;
            }
            #endregion

            #region atk4
            if (status == "move" && atk_collider4.GetComponent<trigger_collider_ctrl>().is_collide && !is_atk && !is_atk2 && !is_atk3 && atk_cd <= 0)
            {
                is_atk4 = true;
            }
            if (is_atk4)
            {
                atk_timer4++;
            }
            if (atk_timer4 == 1)
            {
                ChangeAnimationState(monster_atk6); 

            }
            if (atk_timer4 == 5)
            {

                // Positive localScale.x here, the opposite sign to the other attacks' lunges.
                rb.velocity = new Vector2(transform.localScale.x * 30, rb.velocity.y);
            }
            if (atk_timer4 == 15)
            {
                rb.velocity = new Vector2(transform.localScale.x * 1, rb.velocity.y);
            }
            if (atk_timer4 == 22)
            {
                // Upward force applied in one step, using the default force mode.
                rb.AddForce(transform.up * 2000);
            }
            if (atk_timer4 == 40)
            {
                // Repositions the boss above the player, 3.2 units up and 10 units sideways by
                // facing.
                float target = player.transform.position.x + transform.localScale.x * 10;
                float target2 = player.transform.position.y + 3.2f;
                this.gameObject.transform.position = new Vector2(target, target2);
                audio_source2.PlayOneShot(slash);
                    }
            if (atk_timer4 == 41)
            {
                rb.AddForce(transform.up * 10);
            }
            if (atk_timer4 == 51)
            {
                
                // Downward force for the slam; the horizontal sign depends on both the boss's side
                // of the player and its current facing.
                rb.AddForce(transform.up * -6000);
                if (this.gameObject.transform.position.x > player.transform.position.x + 0.1f)
                {
                    rb.velocity = new Vector2(transform.localScale.x * -30, rb.velocity.y);
                }
                if (this.gameObject.transform.position.x < player.transform.position.x - 0.1f)
                {
                    rb.velocity = new Vector2(transform.localScale.x * 30, rb.velocity.y);
                }
            }
            if (atk_timer4 == 55)
            {
                weapon3.SetActive(true);
            }
            if (atk_timer4 == 63) 
            { 
                if (transform.localScale.x > 0)
                {
                    Instantiate(knife2, knifepos.transform.position, Quaternion.identity);
                }
                if (transform.localScale.x < 0)
                {
                    Instantiate(knife1, knifepos.transform.position, Quaternion.identity);
                }
            }

            if (atk_timer4 == 68)
            {
                weapon3.SetActive(false);
                // Invokes whatever listeners are set on shock at the slam's end.
                shock.Invoke();
                rb.velocity = new Vector2(transform.localScale.x, rb.velocity.y);
                
            }
            if (atk_timer4 == 80)
            {
                is_atk4 = false;
                atk_timer4 = 0;
                atk_cd = 9;
            }
            #endregion
            #endregion

            Vector3 temp2 = transform.localScale;
            // Facing stays locked during attacks 1, 2 and 4; otherwise it follows horizontal
            // velocity with a 0.01 dead zone, and localScale is written back unchanged when
            // neither bound is crossed.
            if (!is_atk2 && !is_atk4 && !is_atk)
            {
                if (rb.velocity.x < -0.01)
                {
                    temp2.x = scale.x;
                }
                if (rb.velocity.x > 0.01)
                {
                    temp2.x = -scale.x;
                }
            }
            transform.localScale = temp2;
            

        }
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {

    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Each qualifying trigger entry removes exactly 1 hp and plays blood and a scream.
        if (collision.gameObject.tag == "player_weapon" && !is_dead)
        {
            float damage = UnityEngine.Random.Range(0.0f, 10);
            hp--;
            Instantiate(particle_blood, blood_pos.transform.position, Quaternion.identity);
            audio_source.PlayOneShot(scream1);
        }
    }
    // Update is called once per frame
    void Update()
    {
        // Runs every rendered frame, holding the finish animation and zeroing horizontal speed.
        if (player_dead)
        {
            ChangeAnimationState(monster_finish);
            rb.velocity = new Vector2(0, rb.velocity.y);

        }
        if (hp <= 0)
        {
            // Checked before is_dead is set, so the death animation and scream play only on the
            // first frame of death.
            if (!is_dead)
            {
                ChangeAnimationState(monster_die);
                audio_source.PlayOneShot(scream2);
            }
            is_dead = true;
            // The limb is spawned once, flung up and left with an impulse spin.
            if (!is_spawn)
            {
                temp_limb1 = Instantiate(limb1, blood_pos.transform.position, Quaternion.identity);
                temp_limb1.GetComponent<Rigidbody2D>().velocity = new Vector2(-1, 9);
                temp_limb1.GetComponent<Rigidbody2D>().AddTorque(-1, ForceMode2D.Impulse);
                is_spawn = true;
            }
            blood_timer++;
            // Counts rendered frames, not fixed steps; particles spawn at counts 1, 6, ..., 296,
            // so 60 in total.
            if (blood_timer % 5 == 1 && blood_timer < 300)
            {
                Instantiate(particle_blood, blood_pos.transform.position, Quaternion.identity);
            }
            weapon.SetActive(false);
            weapon2.SetActive(false);
            weapon3.SetActive(false);
            // Switches the boss to the "dead enemy" layer, which affects what it collides with
            // from then on.
            this.gameObject.layer = LayerMask.NameToLayer("dead enemy");
            rb.velocity = new Vector2(0, rb.velocity.y);

        }
    }
}
