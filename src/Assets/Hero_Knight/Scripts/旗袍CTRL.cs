/*
 * Drives one melee enemy through a string-based state machine advanced once per physics step. The
 * enemy sits idle until its trigger collider reports contact or its hp falls below the start
 * value, plays a short wake animation, then chases the player on the x axis. While chasing, it
 * starts one of four timed attacks depending on which attack collider reports contact. Each attack
 * is a counter whose fixed tick values switch animation, play sound, set velocity and toggle a
 * weapon hitbox, then reset and load a cooldown. Player-weapon triggers take hp away one point at
 * a time, and Update swaps clothing at set hp values and runs the death sequence, whose is_dead
 * flag stops all FixedUpdate behaviour.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class 旗袍CTRL : MonoBehaviour
{
    /// <summary>
    /// Starting hp; the wake check in FixedUpdate compares against the literal 6, so a change here
    /// must be matched there or the enemy wakes at once.
    /// </summary>
    public float hp = 6;
    /// <summary>
    /// Facing reference captured in Start; the flip code writes either scale.x or -scale.x into
    /// localScale.x.
    /// </summary>
    public Vector2 scale;
    /// <summary>
    /// One of "idle", "triggered" or "move"; any other value matches none of the branches.
    /// </summary>
    private string status = ("idle");
    private Rigidbody2D rb;
    public Animator animator;

    /// <summary>
    /// Animator state names passed to animator.Play; each must match a state in the Animator
    /// exactly.
    /// </summary>
    private string monster_idle = "melee enemy real idle";
    private string mnother_sitting = "melee enemy idle";
    private string monster_run = "melee enemy run";
    private string monster_trigger = "enemy3 trigger";
    private string monster_atk = "melee enemy atk";
    private string monster_atk2 = "melee enemy atk2";
    private string monster_atk3 = "melee enemy dash";
    private string monster_atk4 = "melee enemy backdash";
    private string monster_atk5 = "boss3_atk5";
    private string monster_atk6 = "melee enemy highkick";
    private string monster_die = "melee enemy disappear";
    /// <summary>
    /// Last state handed to the animator, used by ChangeAnimationState to skip repeat calls.
    /// </summary>
    public string current_state;
    private float speed = 3.3f;
    /// <summary>
    /// Counted down by one each physics step from the first FixedUpdate. Attacks can start only at
    /// zero or below, so nothing fires in the first 40 steps.
    /// </summary>
    private float atk_cd = 40;
    /// <summary>
    /// Used as a force magnitude in Start, not as a position.
    /// </summary>
    public float start_pos;
    public GameObject weapon;
    public GameObject weapon2;
    public GameObject weapon3;

    public GameObject blood_pos;
    public GameObject cloth1;
    public GameObject cloth2;
    public GameObject particle_blood;
    public AudioClip scream1;
    public AudioClip scream2;
    public AudioClip slash;


    public AudioSource audio_source;
    public AudioSource audio_source2;
    /// <summary>
    /// Range sensors read through trigger_collider_ctrl.is_collide, one for each attack (1 to 4 in
    /// order).
    /// </summary>
    public GameObject atk_collider;
    public GameObject atk_collider2;
    public GameObject atk_collider3;
    public GameObject atk_collider4;
    private float blood_count = 0;


    public GameObject player;
    public GameObject trigger_collider;
    public GameObject death;
    private float trigger_timer = 0;
    /// <summary>
    /// Per-attack tick counters; 0 means the attack is not running, and each advances by one per
    /// step while its is_atk flag is set.
    /// </summary>
    private float atk_timer = 0;
    private float atk_timer2 = 0;
    private float atk_timer3 = 0;
    private float atk_timer4 = 0;
    private bool is_atk = false;
    private bool is_atk2 = false;
    private bool is_atk3 = false;
    private bool is_atk4 = false;
    private bool player_dead = false;
    private bool is_dead = false;
    private bool is_spawn = false;
    /// <summary>
    /// Counts Update frames after death to pace the blood particles.
    /// </summary>
    private float blood_timer = 0;

    void Start()
    {
        weapon.SetActive(false);
        weapon2.SetActive(false);
        weapon3.SetActive(false);
        scale = transform.localScale;

        status = ("idle");
        rb = gameObject.GetComponent<Rigidbody2D>();
        // A single push at spawn along the object's right axis, scaled by start_pos.
        rb.AddForce(transform.right * start_pos);
        cloth1.SetActive(true);
        cloth2.SetActive(false);
    }

    /// <summary>
    /// Returns early when the state is unchanged, so calling it every step does not restart the
    /// animation from its first frame.
    /// </summary>
    void ChangeAnimationState(string new_state)
    {
        if (current_state == new_state)
            return;

        animator.Play(new_state);

        current_state = new_state;
    }

    void FixedUpdate()
    {
        // Decremented before the is_dead check, so the cooldown keeps falling after death as well.
        atk_cd--;
        if (!is_dead)
        {
            if (status == "idle")
            {
                // Idle clears horizontal motion each step but keeps vertical velocity, so gravity
                // still acts.
                rb.velocity = new Vector2(0, rb.velocity.y);
                ChangeAnimationState(mnother_sitting);
            }
            // During cooldown, this shows the standing idle animation unless the run animation is
            // playing. A later branch in the same step can still replace it.
            if (atk_cd > 0 && current_state != monster_run && status != "idle")
            {
                ChangeAnimationState(monster_idle);
            }
            // Any damage wakes the enemy even if the player never entered the trigger collider;
            // for example, hp 6 to 5 after one hit. The trigger_timer guard stops this from
            // forcing "triggered" again once the wake animation is over.
            if (trigger_collider.GetComponent<trigger_collider_ctrl>().is_collide || hp != 6)
            {
                if (trigger_timer <= 5) { status = "triggered"; gameObject.tag = "monster"; }
            }
            // The wake animation lasts six steps: trigger_timer goes from 1 to 6 here, and at 6
            // the next check switches status to "move".
            if (status == "triggered")
            {
                ChangeAnimationState(monster_trigger);
                trigger_timer += 1;
            }
            if (trigger_timer > 5)
            {
                status = "move";
            }

            // Horizontal chase with a 0.1 unit dead zone. Inside the zone, neither branch writes
            // velocity, so the previous x velocity carries on.
            if (status == "move" && !is_atk && !is_atk2 && !is_atk3 && !is_atk4)
            {
                ChangeAnimationState(monster_run);

                if (gameObject.transform.position.x > player.transform.position.x + 0.1f)
                {
                    rb.velocity = new Vector2(-speed, rb.velocity.y);
                }
                if (gameObject.transform.position.x < player.transform.position.x - 0.1f)
                {
                    rb.velocity = new Vector2(speed, rb.velocity.y);
                }
            }

            // Attack collider checks run in the order 1, 2, 3, 4. If several report contact in the
            // same step, the first one to set its flag blocks the rest through the !is_atk guards.
            if (status == "move" && atk_collider.GetComponent<trigger_collider_ctrl>().is_collide && !is_atk2 && !is_atk3 && !is_atk4 && atk_cd <= 0)
            {
                is_atk = true;
            }
            if (is_atk)
            {
                atk_timer++;
            }
            // Tick 1 starts the swing animation and stops the body so the wind-up stays in place.
            if (atk_timer == 1)
            {
                ChangeAnimationState(monster_atk);
                rb.velocity = new Vector2(0, rb.velocity.y);
            }
            if (atk_timer == 32)
            {
                audio_source2.PlayOneShot(slash);
            }

            // The flip code sets localScale.x to scale.x while moving left. With a positive
            // scale.x, this negative factor lunges the body toward the way it faces.
            if (atk_timer == 42)
            {
                rb.velocity = new Vector2(transform.localScale.x * -80.0f, rb.velocity.y);
                weapon.SetActive(true);
            }
            // The weapon hitbox is active only for ticks 42 to 44, three physics steps.
            if (atk_timer == 45)
            {
                weapon.SetActive(false);
                rb.velocity = new Vector2(transform.localScale.x * -1.0f, rb.velocity.y);
            }
            // The attack takes 73 steps; a cooldown of 2 allows the next attack almost at once.
            if (atk_timer == 73)
            {
                is_atk = false;
                atk_timer = 0;
                atk_cd = 2;
            }

            // Shorter attack: it lunges at tick 20 with a factor of 20, the hitbox is live for
            // ticks 20 to 22, and it ends at tick 50.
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
                ChangeAnimationState(monster_atk2);
                rb.velocity = new Vector2(0, rb.velocity.y);
            }
            if (atk_timer2 == 15)
            {
                audio_source2.PlayOneShot(slash);
            }
            if (atk_timer2 == 20)
            {
                rb.velocity = new Vector2(transform.localScale.x * -20.0f, rb.velocity.y);
                weapon.SetActive(true);
            }
            if (atk_timer2 == 23)
            {
                rb.velocity = new Vector2(transform.localScale.x * -1.0f, rb.velocity.y);
                weapon.SetActive(false);
            }
            if (atk_timer2 == 50)
            {
                is_atk2 = false;
                atk_timer2 = 0;
                atk_cd = 2;
            }
            // The dash toggles no weapon. It moves at a factor of 90 from tick 5 to 17, ends at
            // tick 20 and sets a cooldown of 5.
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
                ChangeAnimationState(monster_atk3); audio_source2.PlayOneShot(slash);
            }
            if (atk_timer3 == 5)
            {
                rb.velocity = new Vector2(transform.localScale.x * -90.0f, rb.velocity.y);
            }
            if (atk_timer3 == 18)
            {
                rb.velocity = new Vector2(transform.localScale.x * -1.0f, rb.velocity.y);
            }
            if (atk_timer3 == 20)
            {
                is_atk3 = false;
                atk_timer3 = 0;
                atk_cd = 5;
            }
            // High-kick sequence, which ends at tick 95 with a cooldown of 15.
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
                // A positive factor here, unlike the other attacks, so this push goes away from
                // the facing direction.
                rb.velocity = new Vector2(transform.localScale.x * 30.0f, rb.velocity.y);
            }
            if (atk_timer4 == 15)
            {
                rb.velocity = new Vector2(transform.localScale.x * 1, rb.velocity.y);
            }
            if (atk_timer4 == 25)
            {
                // Ticks 25 and 60 first push the body up, then drive it down hard while setting x
                // velocity to ±160 toward the player.
                rb.AddForce(transform.up * 2000);
            }
            if (atk_timer4 == 60)
            {
                rb.AddForce(transform.up * -6000);
                if (gameObject.transform.position.x > player.transform.position.x + 0.1f)
                {
                    rb.velocity = new Vector2(-160, rb.velocity.y);
                }
                if (gameObject.transform.position.x < player.transform.position.x - 0.1f)
                {
                    rb.velocity = new Vector2(160, rb.velocity.y);
                }
                audio_source2.PlayOneShot(slash);
            }
            // weapon3 is live for ticks 63 to 67.
            if (atk_timer4 == 63)
            {
                weapon3.SetActive(true);
            }
            if (atk_timer4 == 68)
            {
                weapon3.SetActive(false);
                rb.velocity = new Vector2(transform.localScale.x * -1, rb.velocity.y);
            }
            if (atk_timer4 == 95)
            {
                is_atk4 = false;
                atk_timer4 = 0;
                atk_cd = 15;
            }
            
            // Facing follows the sign of x velocity, with a ±0.01 dead band so near-zero speed
            // keeps the last facing. It is frozen during attacks 2 and 4 so their pushes do not
            // turn the sprite.
            Vector3 localScale = transform.localScale;
            if (!is_atk2 && !is_atk4)
            {
                if (rb.velocity.x < -0.01)
                {
                    localScale.x = scale.x;
                }
                if (rb.velocity.x > 0.01)
                {
                    localScale.x = -scale.x;
                }
            }
            transform.localScale = localScale;
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
    }
    /// <summary>
    /// Each trigger entry from an object tagged player_weapon costs one hp, spawns a blood particle
    /// at blood_pos and plays scream1.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == ("player_weapon") && !is_dead)
        {
            Random.Range(0f, 10f);
            hp -= 1;
            Instantiate(particle_blood, blood_pos.transform.position, Quaternion.identity);
            audio_source.PlayOneShot(scream1);
        }
    }
    // Update is called once per frame
    void Update()
    {
        // Exact comparisons work because hp starts at 6 and only drops by 1 in this class. hp 6–5
        // shows cloth1, 4–3 shows cloth2, and 2–1 shows neither.
        if (hp == 4)
        {
            cloth1.SetActive(false);
            cloth2.SetActive(true);
        }
        if (hp == 2)
        {
            cloth1.SetActive(false);
            cloth2.SetActive(false);
        }
        if (hp <= 0)
        {
            // The death animation, scream and death object run only on the frame before is_dead is
            // first set.
            if (!is_dead)
            {
                ChangeAnimationState(monster_die);
                audio_source.PlayOneShot(scream2);
                
                death.SetActive(true);
            }
            
            is_dead = true;
            if (!is_spawn)
            {
                is_spawn = true;
            }

            // A blood particle spawns on frames 1, 6, 11 … 296, which makes 60 spawns. They are
            // counted in Update frames, so the timing depends on frame rate.
            blood_timer++;
            if (blood_timer % 5 == 1 && blood_timer < 300 && blood_timer % 5 == 1 && blood_timer < 300)
            {
                Instantiate(particle_blood, blood_pos.transform.position, Quaternion.identity);
            }
            // This repeats every frame after death: it keeps hitboxes off, keeps the body on the
            // "dead enemy" layer and cancels horizontal motion.
            weapon.SetActive(false);
            weapon2.SetActive(false);
            weapon3.SetActive(false);
            gameObject.layer = LayerMask.NameToLayer("dead enemy");
            rb.velocity = new Vector2(0, rb.velocity.y);

        }
    }
}
