/*
 * Drives a boss through a state machine keyed by strings and stepped once per physics tick. It
 * idles until its trigger zone's is_collide flag fires or it takes damage, plays a short triggered
 * phase, then runs at the player. It chooses one of three attacks depending on which attack zone
 * currently reports contact. The attacks share the cooldown atk_cd and block each other through
 * the is_atk flags, while each one's frame counter walks a fixed timeline of clips, hitbox
 * toggles, lunges, the shock event and an impact sound. At zero hp, Update plays the death clip,
 * throws four limbs once and spawns blood for a while.
 */
using UnityEngine;
using UnityEngine.Events;

public class 巨人boss : MonoBehaviour
{
    public Vector2 scale;
    string status;
    Rigidbody2D rb;
    public Animator animator;
    public string current_state;
    /// <summary>
    /// Clip names. monster_atk plays boss1_atk2 and monster_atk2 plays boss1_atk1, so the field
    /// number and clip number differ for the first two attacks.
    /// </summary>
    string monster_idle = "boss1_idle";
    string monster_run = "boss1_run";
    string monster_trigger = "enemy3 trigger";
    string monster_atk = "boss1_atk2";
    string monster_atk2 = "boss1_atk1";
    string monster_atk3 = "boss1_atk3";
    string monster_die = "boss1_die";
    /// <summary>
    /// FixedUpdate treats the literal 20 as "undamaged". An Inspector value other than 20 makes the
    /// boss wake on its first tick.
    /// </summary>
    public float hp = 20;
    float speed = 3;
    public float start_pos;
    /// <summary>
    /// Starts at 40 and drops by 1 on every physics tick, even while attacking or dead. Each attack
    /// sets it to 10 when it ends, and a new attack can start only at 0 or below. Traced: after an
    /// attack finishes, the next one can begin on the tenth tick.
    /// </summary>
    float atk_cd = 40;
    public GameObject weapon;
    public GameObject weapon2;
    public GameObject weapon3;
    public GameObject blood_pos;
    /// <summary>
    /// Invoked on the impact tick of each attack; its listeners are assigned in the Inspector.
    /// </summary>
    public UnityEvent shock;
    public GameObject particle_blood;
    public AudioClip scream1;
    public AudioClip impact;
    public AudioSource audio_source;
    public AudioSource audio_source2;
    public GameObject atk_collider;
    public GameObject atk_collider2;
    public GameObject atk_collider3;
    float blood_count;
    public GameObject player;
    public GameObject trigger_collider;
    public GameObject limb1;
    public GameObject limb2;
    public GameObject limb3;
    public GameObject limb4;
    float trigger_timer;
    float atk_timer;
    float atk_timer2;
    float atk_timer3;
    bool is_atk;
    bool is_atk2;
    bool is_atk3;
    bool player_dead = false;
    bool is_dead = false;
    /// <summary>
    /// Hold the spawned limbs so their launch velocity and spin can be set right after spawning.
    /// </summary>
    GameObject temp_limb1;
    GameObject temp_limb2;
    GameObject temp_limb3;
    GameObject temp_limb4;
    bool is_spawn;
    /// <summary>
    /// Counts Update frames after death and paces the blood particles.
    /// </summary>
    float blood_timer;
    // Start is called before the first frame update
    void Start()
    {
        weapon.SetActive(false);
        weapon2.SetActive(false);
        weapon3.SetActive(false);
        scale = transform.localScale;
        status = "idle";
        rb = gameObject.GetComponent<Rigidbody2D>();
        // Initial push along the right axis scaled by start_pos.
        rb.AddForce(transform.right * start_pos);
    }
    void ChangeAnimationState(string new_state)
    {
        if (current_state == new_state) return;

        animator.Play(new_state);
        current_state = new_state;
    }
    private void FixedUpdate()
    {
        // Decremented before the is_dead check, so the cooldown keeps falling after death.
        atk_cd--;
        if (!is_dead)
        {
            if (status == "idle")
            {
                rb.velocity = new Vector2(0, rb.velocity.y);
                ChangeAnimationState(monster_idle);
            }
            // Requests idle while the cooldown is positive and the run clip is not current. The
            // state branches below run later in the same tick and can request another clip over
            // it.
            if (atk_cd > 0 && current_state!=monster_run)
                ChangeAnimationState(monster_idle);
            // Wakes on the trigger zone's flag or on any damage. Once trigger_timer passes 5, this
            // can no longer put the boss back into "triggered".
            if (trigger_collider.GetComponent<trigger_collider_ctrl>().is_collide || hp != 20)
            {
                if (trigger_timer <= 5)
                {
                    status = "triggered";
                    gameObject.tag = "monster";
                }
            }
            // The timer counts up to 6 over six ticks, and on that tick the check below switches
            // status to "move".
            if (status == "triggered")
            {
                ChangeAnimationState(monster_trigger);
                trigger_timer++;
            }
            if (trigger_timer > 5)
                status = "move";
            // Runs at speed 3 with a 0.1 unit band around the player's x. Inside the band, the
            // horizontal velocity keeps its last value.
            if (status == "move" && !is_atk&&!is_atk2&&!is_atk3)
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
            // The three start checks run in order within one tick. If two zones report contact at
            // once, this attack sets is_atk first and the later checks see it, so attack 1 wins
            // over 2 and 2 over 3.
            if (status == "move" && atk_collider.GetComponent<trigger_collider_ctrl>().is_collide&& !is_atk2&& !is_atk3&&atk_cd<=0)
            {
                is_atk = true;
            }
            if (is_atk)
            {
                atk_timer++;
            }
            // Attack 1 timeline in ticks: 1 stops and plays the clip, 28 lunges and enables the
            // hitbox, 30 fires shock and the impact sound, 35 disables the hitbox (active for 7
            // ticks), and 60 ends with a cooldown of 10.
            if (atk_timer == 1)
            {
                ChangeAnimationState(monster_atk);
                rb.velocity = new Vector2(0, rb.velocity.y);
            }
            if (atk_timer == 28)
            {
                // Velocity is -2 times the scale x. With a positive stored scale, which is the
                // value set while moving left, this gives -2, a lunge in the direction the boss
                // faces.
                rb.velocity = new Vector2(transform.localScale.x * -2, rb.velocity.y);
                weapon.SetActive(true);
            }
            if (atk_timer == 30)
            {
                shock.Invoke();
                audio_source2.PlayOneShot(impact);
            }
            if (atk_timer == 35)
            {
                weapon.SetActive(false);
                rb.velocity = new Vector2(transform.localScale.x * -1, rb.velocity.y);
            }
            if (atk_timer == 60)
            {
                is_atk = false;
                atk_timer = 0;
                atk_cd = 10;
            }
            /////////////////atk2
            if (status == "move" && atk_collider2.GetComponent<trigger_collider_ctrl>().is_collide && !is_atk&& !is_atk3&&atk_cd <= 0)
            {
                // Attack 2 is a jump slam. Tick 45 pushes up by 300, ticks 46 to 59 steer toward
                // the player at 12, and tick 83 enables the hitbox and slams down. Tick 86
                // disables it, so the hitbox is active for 3 ticks, and tick 135 ends the attack.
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
            if (atk_timer2 == 45)
            {
                rb.AddForce(transform.up * 300);
            }
            if (atk_timer2 > 45 && atk_timer2 < 60)
            {
                // Steering uses a 0.5 unit band: above it the boss moves left at 12, below it
                // right, and inside it horizontal speed is zeroed.
                if (gameObject.transform.position.x > player.transform.position.x + 0.5f)
                {
                    rb.velocity = new Vector2(-12, rb.velocity.y);
                }
                if (gameObject.transform.position.x < player.transform.position.x - 0.5f)
                {
                    rb.velocity = new Vector2(12, rb.velocity.y);
                }
                if (gameObject.transform.position.x > player.transform.position.x - 0.5f&&gameObject.transform.position.x < player.transform.position.x +0.5f)
                {
                    rb.velocity = new Vector2(0, rb.velocity.y);
                }
            }
            if (atk_timer2 == 83)
            {
                weapon2.SetActive(true);
                shock.Invoke();
                audio_source2.PlayOneShot(impact);
                // The large downward force makes the descent fast, and tick 86 applies another.
                rb.AddForce(transform.up * -2500);
            }
            if (atk_timer2 == 86)
            {
                rb.velocity = new Vector2(transform.localScale.x * -5, rb.velocity.y);
                weapon2.SetActive(false);
                rb.AddForce(transform.up * -2500);
            }
            if (atk_timer2 == 95)
            {
                rb.velocity = new Vector2(transform.localScale.x * -1, rb.velocity.y);
            }
            
            if (atk_timer2 == 135)
            {
                is_atk2 = false;
                atk_timer2 = 0;
                atk_cd = 10;
            }
            /////////////////atk3
            if (status == "move" && atk_collider3.GetComponent<trigger_collider_ctrl>().is_collide && !is_atk&& !is_atk2&&atk_cd <= 0)
            {
                // Attack 3 steers at 9 during ticks 29 to 39, enables the hitbox at 45 and
                // disables it at 50, so it is active for 5 ticks, and ends at 67.
                is_atk3 = true;
            }
            if (is_atk3)
            {
                atk_timer3++;
            }
            if (atk_timer3 == 1)
            {
                ChangeAnimationState(monster_atk3);
                rb.velocity = new Vector2(0, rb.velocity.y);
            }

            if (atk_timer3 > 28 && atk_timer3 < 40)
            {
                if (gameObject.transform.position.x > player.transform.position.x + 0.5f)
                {
                    rb.velocity = new Vector2(-9, rb.velocity.y);
                }
                if (gameObject.transform.position.x < player.transform.position.x - 0.5f)
                {
                    rb.velocity = new Vector2(9, rb.velocity.y);
                }
                if (gameObject.transform.position.x > player.transform.position.x - 0.5f && gameObject.transform.position.x < player.transform.position.x + 0.5f)
                {
                    rb.velocity = new Vector2(0, rb.velocity.y);
                }
            }
            if (atk_timer3 == 45)
            {
                weapon3.SetActive(true);
                shock.Invoke();
                audio_source2.PlayOneShot(impact);
                // The small velocities at ticks 45 and 50 let the boss drift slightly forward
                // after the hit instead of stopping dead.
                rb.velocity = new Vector2(transform.localScale.x * -0.5f, rb.velocity.y);
            }
            if (atk_timer3 == 50)
            {
                weapon3.SetActive(false);
                rb.velocity = new Vector2(transform.localScale.x * -0.1f, rb.velocity.y);
            }
            if (atk_timer3 == 67)
            {
                is_atk3 = false;
                atk_timer3 = 0;
                atk_cd = 10;
            }

            // The 0.01 threshold keeps tiny residual speeds from flipping the sprite.
            Vector3 local_scale = transform.localScale;
            if (rb.velocity.x < -0.01f)
                local_scale.x = scale.x;
            if (rb.velocity.x > 0.01f)
                local_scale.x = -scale.x;
            transform.localScale = local_scale;
        }
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Any player-weapon hit costs 1 hp whatever the status, so 20 hits kill from full health.
        if (collision.gameObject.tag == "player_weapon" && !is_dead)
        {
            Random.Range(0f, 10f);
            hp--;
            Instantiate(particle_blood, blood_pos.transform.position, Quaternion.identity);
            audio_source.PlayOneShot(scream1);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (hp <= 0)
        {
            // Guards the death clip so it is requested only once; is_dead then also stops
            // FixedUpdate behaviour.
            if (!is_dead)
            {
                ChangeAnimationState(monster_die);
            }
            is_dead = true;

            // is_spawn makes the four limbs spawn once. Each gets a fixed launch velocity,
            // leftward and upward, and an impulse spin.
            if (!is_spawn)
            {
                temp_limb1 = Instantiate(limb1, blood_pos.transform.position, Quaternion.identity);
                temp_limb2 = Instantiate(limb2, blood_pos.transform.position, Quaternion.identity);
                temp_limb3 = Instantiate(limb3, blood_pos.transform.position, Quaternion.identity);
                temp_limb4 = Instantiate(limb4, blood_pos.transform.position, Quaternion.identity);
                temp_limb1.GetComponent<Rigidbody2D>().velocity=new Vector2(-1,9);
                temp_limb2.GetComponent<Rigidbody2D>().velocity = new Vector2(-2, 4);
                temp_limb3.GetComponent<Rigidbody2D>().velocity = new Vector2(-5, 4);
                temp_limb4.GetComponent<Rigidbody2D>().velocity = new Vector2(-2, 1);
                temp_limb1.GetComponent<Rigidbody2D>().AddTorque(-1, ForceMode2D.Impulse);
                temp_limb2.GetComponent<Rigidbody2D>().AddTorque(3, ForceMode2D.Impulse);
                temp_limb3.GetComponent<Rigidbody2D>().AddTorque(2, ForceMode2D.Impulse);
                temp_limb4.GetComponent<Rigidbody2D>().AddTorque(2, ForceMode2D.Impulse);
                is_spawn = true;
            }
            blood_timer = blood_timer + 1;
            // With the frame counter starting at 1, particles spawn on frames 1, 6, 11 and so on
            // up to 496, giving 100 bursts over the first 499 frames after death. Because Update
            // runs per frame, the duration depends on frame rate.
            if (blood_timer % 5 == 1&&blood_timer<500)
            {
                Instantiate(particle_blood, blood_pos.transform.position, Quaternion.identity);
            }
            // Repeated every frame after death so that no hitbox stays live, whatever the attack
            // was doing when hp ran out.
            weapon.SetActive(false);
            weapon2.SetActive(false);
            weapon3.SetActive(false);
            gameObject.layer = LayerMask.NameToLayer("dead enemy");
        }
    }
}
