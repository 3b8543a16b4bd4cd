/*
 * Controls a stationary-looking boss whose idle, sitting and run states share one animation. It
 * wakes on trigger contact or any damage, plays a 100-step wake sequence with a roar, then keeps
 * itself near the player and fires a long laser attack when its attack collider reports contact.
 * Every fourth hit staggers it for 40 steps, which cancels the laser and clears the cooldown. If
 * the player dies, it stops and plays a finish animation. At zero hp, Update scatters eight gold
 * pickups once, then holds it in the death animation on the dead layer.
 */
using UnityEngine;

public class 植物boss_ctrl : MonoBehaviour
{
    /// <summary>
    /// The wake check compares hp against the literal 120, so the two must stay equal.
    /// </summary>
    public float hp = 120;
    public Vector2 scale;
    private string status = ("idle");
    private Rigidbody2D rb;
    public Animator animator;

    /// <summary>
    /// The first three names are identical. ChangeAnimationState compares strings, so switching
    /// between idle, sitting and run never restarts the animation.
    /// </summary>
    private string monster_idle = "boss3 idle";
    private string mnother_sitting = "boss3 idle";
    private string monster_run = "boss3 idle";
    private string monster_trigger = "fish trigger";
    private string monster_atk = "boss3_laser";
    private string monster_die = "boss3_die";
    private string monster_finish = "monster1_finish";
    private string monster_fall = "boss3_hit";
    public string current_state;
    private float speed = 2;
    private float atk_cd = 40;
    public float start_pos;

    public GameObject blood_pos;
    public GameObject head_pos;
    public GameObject gold;
    public GameObject tentacle;
    /// <summary>
    /// hit_counter counts hits since the last stagger, and the fourth hit sets is_hit.
    /// </summary>
    private bool is_hit = false;
    private float hit_counter = 0;
    public AudioClip scream1;
    public AudioClip scream2;
    public AudioClip slash;
    public AudioClip roar;
    public AudioClip gore;


    public AudioSource audio_source;
    public AudioSource audio_source2;
    /// <summary>
    /// Carries the laser sound. It is started with Play rather than PlayOneShot, so Stop can cut it
    /// on a stagger or on death.
    /// </summary>
    public AudioSource audio_source3;
    public GameObject atk_collider;
    public GameObject atk_collider2;
    private float blood_count = 0;
    private GameObject player;
    private GameObject no_blood;
    
    public GameObject trigger_collider;
    public GameObject knife1;
    public GameObject knife2;
    public GameObject knifepos;
    private float trigger_timer = 0;
    private float atk_timer = 0;
    private bool is_atk = false;
    private bool is_atk2 = false;
    private bool is_atk3 = false;
    private bool is_atk4 = false;
    private bool player_dead = false;
    private bool is_dead = false;
    /// <summary>
    /// Hold the eight gold pickups spawned at death long enough to set their launch velocities.
    /// </summary>
    private GameObject temp_gold1;
    private GameObject temp_gold2;
    private GameObject temp_gold3;
    private GameObject temp_gold4;
    private GameObject temp_gold5;
    private GameObject temp_gold6;
    private GameObject temp_gold7;
    private GameObject temp_gold8;
    /// <summary>
    /// Counts stagger steps; at 40 the stagger ends.
    /// </summary>
    private float hit_timer = 0;
    private float foot_timer = 0;
    private bool is_spawn = false;
    private float blood_timer = 0;

    void Start()
    {
        scale = transform.localScale;
        status = ("idle");
        rb = gameObject.GetComponent<Rigidbody2D>();
        rb.AddForce(transform.right * start_pos);
        // The player is looked up by name once. If no active object has that exact name, player
        // stays null and the first FixedUpdate throws on GetComponent.
        player = GameObject.Find("新玩家");
        no_blood = GameObject.Find("no blood");
    }

    void ChangeAnimationState(string new_state)
    {
        if (current_state == new_state)
            return;

        animator.Play(new_state);

        current_state = new_state;
    }

    void FixedUpdate()
    {
        // The stagger runs before the main block each step. It holds the hit animation, aborts any
        // laser by zeroing its counter and sound, and sets atk_cd to 0 so the boss can fire again
        // right after recovering.
        if (is_hit && !is_dead && hit_counter >= 4)
        {
            hit_timer += 1;
            ChangeAnimationState(monster_fall);
            is_atk = false;
            atk_timer = 0;
            atk_cd = 0;
            audio_source3.Stop();
        }
        if (hit_timer >= 40)
        {
            hit_counter = 0;
            hit_timer = 0;
            is_hit = false;
        }
        if (hp <= 0)
        {
            blood_timer++;
        }
        // Once latched, player_dead is not cleared in this class, so the boss stays stopped for
        // the rest of the scene.
        if (player.GetComponent<新玩家ctrl>().is_dead)
        {
            player_dead = true;
        }

        atk_cd -= 1;
        if (!is_dead && !player_dead)
        {

            if (status == "idle")
            {
                rb.velocity = new Vector2(0, rb.velocity.y);
                ChangeAnimationState(mnother_sitting);
            }
            // Shows idle during cooldown outside the idle and move states. Since idle and run
            // share a name, this only changes the animation away from trigger, laser or hit.
            if (atk_cd > 0 && current_state != monster_run && status != "idle" && !is_hit && status != "move")
            {
                ChangeAnimationState(monster_idle);
            }
            // Any damage wakes the boss; trigger_timer ≤ 5 stops this from resetting status once
            // the wake sequence has gone past five steps.
            if (trigger_collider.GetComponent<trigger_collider_ctrl>().is_collide || hp != 120)
            {
                if (trigger_timer <= 5) 
                { 
                    status = "triggered";
                    gameObject.tag = "monster";
                }
            }
            // Staggering pauses the wake sequence, because trigger_timer advances only while
            // is_hit is false.
            if (status == "triggered" && !is_hit)
            {
                ChangeAnimationState(monster_trigger);
                trigger_timer += 1;
            }
            // Equality on a float works here because trigger_timer goes up by exactly 1 from 0.
            // The roar plays on step 30, and status becomes "move" after step 100.
            if (trigger_timer == 30)
            {
                audio_source.PlayOneShot(roar);
            }
            if (trigger_timer > 100)
            {
                status = "move";
            }

            if (status == "move" && !is_hit)
            {
                foot_timer += 1;
                if (!is_atk)
                {
                    ChangeAnimationState(monster_run);
                }
                // Horizontal hold: it moves at speed 2 toward the player until within 2 units,
                // then stops.
                if (gameObject.transform.position.x > player.transform.position.x + 2f) 
                {
                    rb.velocity = new Vector2(-speed, rb.velocity.y);
                }
                else if (gameObject.transform.position.x < player.transform.position.x - 2f)
                {
                    rb.velocity = new Vector2(speed, rb.velocity.y);
                }
                else
                {
                    rb.velocity = new Vector2(0, rb.velocity.y);
                }
                // Vertical hold keeps the boss 7 to 8 units below the player. With the player at y
                // 0, a boss at y -5 moves down, one at y -7.5 stops and one at y -9 moves up.
                if (gameObject.transform.position.y > player.transform.position.y - 7) 
                {
                    rb.velocity = new Vector2(rb.velocity.x, -speed);
                }
                else if (gameObject.transform.position.y < player.transform.position.y - 8)
                {
                    rb.velocity = new Vector2(rb.velocity.x, speed);
                }
                else
                {
                    rb.velocity = new Vector2(rb.velocity.x, 0);
                }
            }

            // The laser starts only in "move", off cooldown, not staggered and with the attack
            // collider reporting contact.
            if (status == "move" && atk_collider.GetComponent<trigger_collider_ctrl>().is_collide && !is_atk2 && !is_atk3 && !is_atk4 && atk_cd <= 0 && !is_hit)
            {
                is_atk = true;
            }
            if (is_atk)
            {
                atk_timer++;
            }
            if (atk_timer == 1)
            {
                ChangeAnimationState(monster_atk);
            }
            if (atk_timer == 50)
            {
                audio_source3.Play();
            }
            
            // A full laser takes 280 steps with sound from step 50, followed by a 40-step
            // cooldown.
            if (atk_timer == 280)
            {
                is_atk = false;
                atk_timer = 0;
                atk_cd = 40;
            }
            
            Vector3 localScale = transform.localScale;
            // Facing follows the player's position, not velocity. It is frozen while idle, firing
            // or staggered so the laser does not swing around.
            if (!is_atk2 && !is_atk4 && !is_atk && status != "idle" && !is_hit)
            {
                if (gameObject.transform.position.x > player.transform.position.x + 0.1f)
                {
                    localScale.x = scale.x;
                }
                if (gameObject.transform.position.x < player.transform.position.x - 0.1f)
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
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == ("player_weapon") && !is_dead)
        {
            Random.Range(0f, 10f);
            // The knockback force along transform.right is scaled by localScale.x, which pushes
            // the body one way or the other depending on facing. Damage is taken from the player's
            // atk_damage rather than a fixed 1.
            hit_counter += 1;
            if (hit_counter >= 4)
            {
                is_hit = true;
            }
            rb.AddForce(transform.right * gameObject.transform.localScale.x * 3000);
            hp -= player.GetComponent<新玩家ctrl>().atk_damage;
            audio_source.PlayOneShot(scream1);
        }
    }
    // Update is called once per frame
    void Update()
    {
        // Holds the finish animation and stops horizontal motion every frame after the player
        // dies.
        if (player_dead && !is_dead)
        {
            ChangeAnimationState(monster_finish);
            rb.velocity = new Vector2(0, rb.velocity.y);
        }
        if (hp <= 0)
        {
            // Runs once: eight coins spawn at blood_pos with x speeds of localScale.x times -10,
            // 10, -3, -4, -5, 4, 5 and 6, all with y speed 2. The laser sound stops and the
            // tentacle hides.
            if (!is_dead)
            {
                audio_source.PlayOneShot(scream2);
                temp_gold1 = Instantiate(gold, blood_pos.transform.position, Quaternion.identity);
                temp_gold2 = Instantiate(gold, blood_pos.transform.position, Quaternion.identity);
                temp_gold3 = Instantiate(gold, blood_pos.transform.position, Quaternion.identity);
                temp_gold4 = Instantiate(gold, blood_pos.transform.position, Quaternion.identity);
                temp_gold5 = Instantiate(gold, blood_pos.transform.position, Quaternion.identity);
                temp_gold6 = Instantiate(gold, blood_pos.transform.position, Quaternion.identity);
                temp_gold7 = Instantiate(gold, blood_pos.transform.position, Quaternion.identity);
                temp_gold8 = Instantiate(gold, blood_pos.transform.position, Quaternion.identity);
                
                temp_gold1.GetComponent<Rigidbody2D>().velocity = new Vector2(gameObject.transform.localScale.x * -10, 2);
                temp_gold2.GetComponent<Rigidbody2D>().velocity = new Vector2(gameObject.transform.localScale.x * 10, 2);
                temp_gold3.GetComponent<Rigidbody2D>().velocity = new Vector2(gameObject.transform.localScale.x * -3, 2);
                temp_gold4.GetComponent<Rigidbody2D>().velocity = new Vector2(gameObject.transform.localScale.x * -4, 2);
                temp_gold5.GetComponent<Rigidbody2D>().velocity = new Vector2(gameObject.transform.localScale.x * -5, 2);
                temp_gold6.GetComponent<Rigidbody2D>().velocity = new Vector2(gameObject.transform.localScale.x * 4, 2);
                temp_gold7.GetComponent<Rigidbody2D>().velocity = new Vector2(gameObject.transform.localScale.x * 5, 2);
                temp_gold8.GetComponent<Rigidbody2D>().velocity = new Vector2(gameObject.transform.localScale.x * 6, 2);
                is_dead = true;
                audio_source3.Stop();
                tentacle.SetActive(false);
            }
            if (!is_spawn)
            {
                Random.Range(0f, 10f);
                audio_source2.PlayOneShot(gore);
                is_spawn = true;
            }
            // This runs every frame after death, pressing the body down and cancelling x motion so
            // it stays where it fell.
            ChangeAnimationState(monster_die);
            
            gameObject.layer = LayerMask.NameToLayer("dead enemy");
            rb.AddForce(transform.up * -4000);
            rb.velocity = new Vector2(0, rb.velocity.y);

        }
    }
}
