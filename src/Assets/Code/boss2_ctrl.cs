/*
 * Runs a large boss as a string-status machine stepped in FixedUpdate. It stays idle until its
 * trigger_collider_red reports a trigger or it takes any damage, plays a 150-step wake-up, then
 * follows the player horizontally. Two more trigger_collider_red areas start mirrored 140-step
 * attacks that fling weapon or weapon2 out and back by setting their velocities on fixed steps.
 * Bullet collisions cost 1 hp and player_weapon triggers cost 5, and both push the boss back.
 * Update watches hp, switches to the death state and, once death_timer reaches 200, loads the lab1
 * scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class boss2_ctrl : MonoBehaviour
{
    public Vector2 scale;
    private string status;
    private Rigidbody2D rb;
    public Animator animator;
    public string current_state;
    public float start_pos;
    public GameObject weapon;
    public GameObject weapon2;
    public GameObject weapon3;
    public GameObject weapon4;
    public GameObject weapon1_light;
    public GameObject weapon2_light;
    public GameObject blood_pos;
    public GameObject particle_blood;
    public GameObject ammo_case;
    public GameObject atk_collider;
    public GameObject atk_collider2;
    public GameObject boss_light;
    public GameObject blocker;
    public AudioClip roar;
    public AudioClip splash;
    private float blood_count;
    /// <summary>
    /// The starting value 600 also marks the boss as untouched: FixedUpdate wakes the boss whenever
    /// hp differs from it.
    /// </summary>
    public float hp=600;
    public GameObject player;
    public GameObject trigger_collider;
    /// <summary>
    /// Counts wake-up steps while status is triggered; above 150 the boss chases the player and
    /// status moves on to move.
    /// </summary>
    private float trigger_timer;
    private float atk_timer;
    private float atk_timer2;
    private bool is_atk;
    private bool is_atk2;
    private bool player_dead;
    private bool is_dead;
    private float death_timer;
    string monster_idle = "boss2 idle";
    string monster_trigger = "boss2 trigger";
    string monster_atk = "boss2 atk";
    string monster_die = "boss2 die";
    void Start()
    {
        scale = transform.localScale;
        status = "idle";
        rb = gameObject.GetComponent<Rigidbody2D>();
        rb.AddForce(transform.right * start_pos);
        weapon1_light.SetActive(false);
        weapon2_light.SetActive(false);
        boss_light.SetActive(false);
    }
    /// <summary>
    /// Skips animator.Play when the state is unchanged, so calls made every step leave the current
    /// clip running.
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
    private void FixedUpdate()
    {
        if (!is_dead)
        {
            if (status == "idle")
            {
                rb.velocity = new Vector2(0, rb.velocity.y);
            }
            // Any damage moves hp off 600 and also wakes the boss; the trigger_timer <= 150 guard
            // keeps this from pulling status back to triggered once the boss is moving or
            // attacking.
            if (trigger_collider.GetComponent<trigger_collider_red>().triggered || hp!=600)
            {
                if (trigger_timer <= 150)
                {
                    status = "triggered";
                    ChangeAnimationState(monster_trigger);
                    gameObject.tag = "monster";
                }
            }
            if (status == "triggered")
            {
                trigger_timer++;
            }
            if (trigger_timer > 150 && status == "triggered")
            {
                status = "move";
            }
            if (status == "move")
            {
                if (!is_atk && !is_atk2)
                {
                    ChangeAnimationState(monster_idle);
                }
            }
            // After the wake-up, the chase runs in every status, attacks included, at 1.5 units/s;
            // within ±0.5 of the player's x the boss stops in any status.
            if (trigger_timer > 150 && gameObject.transform.position.x > player.transform.position.x + 0.5)
            {
                rb.velocity = new Vector2(-1.5f, rb.velocity.y);
            }
            if (trigger_timer > 150 && gameObject.transform.position.x < player.transform.position.x - 0.5)
            {
                rb.velocity = new Vector2(1.5f, rb.velocity.y);
            }
            if (gameObject.transform.position.x <= player.transform.position.x + 0.5 && gameObject.transform.position.x >= player.transform.position.x - 0.5)
            {
                rb.velocity = new Vector2(0, rb.velocity.y);
            }
            // Attack one starts only from move. Because status becomes atk in this same step
            // before attack two is checked, attack one wins when both areas report at once.
            if (status == "move" && atk_collider.GetComponent<trigger_collider_red>().triggered)
            {
                is_atk = true;
            }
            if (is_atk)
            {
                status = "atk";
                atk_timer++;
            }
            // Timeline: step 1 turns on the lights and animation; 55 launches the weapon at
            // (-90,-90); 65 stops it; 70 sends it back at (30,30); 100 stops it; 140 returns to
            // move. Travel per axis is 10 × 90 out and 30 × 30 back, both 900 times the step
            // length.
            if (atk_timer == 1)
            {
                weapon1_light.SetActive(true);
                boss_light.SetActive(true);
                ChangeAnimationState(monster_atk);
            }
            if (atk_timer == 55)
            {
                weapon.GetComponent<Rigidbody2D>().velocity = new Vector2(-90, -90);
                weapon1_light.SetActive(false);
            }
            if (atk_timer == 65)
            {
                weapon.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
            }
            
            if (atk_timer == 70)
            {
                
                    weapon.GetComponent<Rigidbody2D>().velocity = new Vector2(30, 30);
                boss_light.SetActive(false);
            }
            if (atk_timer == 100)
            {
                weapon.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
            }
            if (atk_timer == 140)
            {
                is_atk = false;
                atk_timer = 0;
                status = "move";
            }

            // Attack two mirrors attack one with weapon2 and negated x velocities; it sets status
            // to atk only on its own first step.
            if (status == "move" && atk_collider2.GetComponent<trigger_collider_red>().triggered)
            {
                is_atk2 = true;
            }
            if (is_atk2)
            {
                atk_timer2++;
            }
            if (atk_timer2 == 1)
            {
                weapon2_light.SetActive(true);
                boss_light.SetActive(true);
                ChangeAnimationState(monster_atk);
                status = "atk";
            }
            if (atk_timer2 == 55)
            {
                weapon2.GetComponent<Rigidbody2D>().velocity = new Vector2(90, -90);
                weapon2_light.SetActive(false);
            }
            if (atk_timer2 == 65)
            {
                weapon2.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
            }

            if (atk_timer2 == 70)
            {

                weapon2.GetComponent<Rigidbody2D>().velocity = new Vector2(-30, 30);
                boss_light.SetActive(false);
            }
            if (atk_timer2 == 100)
            {
                weapon2.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
            }
            if (atk_timer2 == 140)
            {
                is_atk2 = false;
                atk_timer2 = 0;
                status = "move";
            }
        }
        if (is_dead)
        {
            // Advances one per physics step once Update has flagged death.
            death_timer++;
        }

        
    }
    void OnCollisionEnter2D(Collision2D collision)
    {
        // Bullets are ignored after death. Each costs 1 hp and pushes the boss along
        // transform.right by localScale.x × 100, so the push follows the sign of the current x
        // scale.
        if (collision.gameObject.tag=="bullet"&&!is_dead)
        {
            
            hp = hp - 1;
            GetComponent<AudioSource>().PlayOneShot(roar);
            rb.AddForce(transform.right * (transform.localScale.x* 100));
            foreach (ContactPoint2D hit in collision.contacts)
            {
                Vector2 hit_pos = hit.point;
                Instantiate(particle_blood, new Vector3(hit_pos.x, hit_pos.y, 0), Quaternion.identity);
            }
            blood_count = blood_count + 1;
            if (blood_count >= 5)
            {
                blood_count = 0;
            }
        }
    }
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "player_weapon" && !is_dead)
        {
            // Melee hits cost 5 hp, so 120 of them empty the 600 hp, against 600 bullet hits; they
            // play splash and push the boss back the same way bullets do.
            hp = hp - 5;
            GetComponent<AudioSource>().PlayOneShot(splash);
            {
                rb.AddForce(transform.right * (transform.localScale.x * 100));
                blood_count = blood_count + 1;
                if (blood_count >= 5)
                {
                    blood_count = 0;
                }
            }
        }
    }
    private void Update()
    {
        // Runs every frame while hp is 0 or less; the is_dead guard makes the die animation and
        // the ammo_case drop at blood_pos happen only once.
        if (hp <= 0)
        {
            Destroy(blocker);
            if (!is_dead)
            {
                ChangeAnimationState(monster_die);
                Instantiate(ammo_case, blood_pos.transform.position, Quaternion.identity);
            }
            is_dead = true;
            weapon.SetActive(false);
            weapon2.SetActive(false);
            weapon3.SetActive(false);
            weapon4.SetActive(false);
            gameObject.layer = LayerMask.NameToLayer("dead enemy");
        }
        // From death step 200 on, the scene load is requested every frame.
        if (death_timer >= 200)
        {
            SceneManager.LoadScene("lab1");
        }
        if (death_timer == 300)
        {
            Destroy(gameObject);
        }

    }
}
