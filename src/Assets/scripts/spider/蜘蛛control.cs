/*
 * Controls a ranged-contact enemy with two melee attacks. Each physics tick it advances an idle →
 * triggered → move state, and it starts either attack when the player enters the matching attack
 * collider. The two attacks exclude each other, and each runs a 75-tick timeline that briefly
 * enables its own weapon collider. Bullets colliding with the body and player weapon triggers
 * reduce hp and knock the enemy back. Update switches to death once hp reaches 0.
 */
using UnityEngine;

public class 蜘蛛control : MonoBehaviour
{
    public Vector2 scale;

    private string status;

    private Rigidbody2D rb;

    public Animator animator;
    string monster_run = "spider_run";
    string monster_trigger = "spider_trigger";
    string monster_atk = "spider_atk";
    string monster_atk2 = "spider_atk2";
    string monster_die = "spider_die";
    /// <summary>
    /// The idle animation name is set per instance in the inspector, unlike the other state names.
    /// </summary>
    public string monster_idle;
    public string current_state;

    public float start_pos;

    public GameObject weapon;
    public GameObject weapon2;

    public GameObject blood_pos;
    public GameObject particle_blood;

    public GameObject ammo_case;

    public GameObject atk_collider;
    public GameObject atk_collider2;

    public AudioClip roar;
    public AudioClip splash;

    /// <summary>
    /// Starting hp. The trigger check treats any value other than 120 as having been hurt.
    /// </summary>
    float hp = 120;

    float blood_count;

    public GameObject player;
    public GameObject trigger_collider;

    float trigger_timer;

    float atk_timer;
    float atk_timer2;

    bool is_atk;
    bool is_atk2;
    bool player_dead;
    bool is_dead;
    void Start()
    {
        weapon.SetActive(false);
        weapon2.SetActive(false);
        scale=transform.localScale;
        status = "idle";
        rb = gameObject.GetComponent<Rigidbody2D>();
        rb.AddForce(transform.right * start_pos);
    }
    void ChangeAnimationState(string new_state)
    {
        if (current_state == new_state) return;

        animator.Play(new_state);
        current_state = new_state;
    }
    void FixedUpdate()
    {
        if (is_dead == false)
        {
            if (status == "idle")
            {
                rb.velocity = new Vector2(0f, rb.velocity.y);
                ChangeAnimationState(monster_idle);
            }
            // The trigger can be re-armed only while trigger_timer is 75 or less. After that the
            // status stays "move".
            if ((trigger_collider.GetComponent<trigger_collider_red>().triggered || hp != 120) && trigger_timer <= 75)
            {
                status = "triggered";
                gameObject.tag = "monster";
            }
            if (status == "triggered")
            {
                ChangeAnimationState(monster_trigger);
                trigger_timer++;
            }
            // The trigger animation plays for 76 ticks before the chase begins.
            if (trigger_timer > 75)
            {
                status = "move";
            }
            if (status == "move" && is_atk == false && is_atk2 == false)
            {
                ChangeAnimationState(monster_run);
                // Chases at 3.5 with a 0.5-unit dead zone. Inside the zone there is no else
                // branch, so the last horizontal velocity is kept.
                if (gameObject.transform.position.x > player.transform.position.x + 0.5f)
                {
                    rb.velocity = new Vector2(-3.5f, rb.velocity.y);
                }
                if (gameObject.transform.position.x < player.transform.position.x - 0.5f)
                {
                    rb.velocity = new Vector2(3.5f, rb.velocity.y);
                }
            }
            // Attack 1 is checked first. Because attack 2's check requires is_atk to be false,
            // both can never start in the same tick.
            if (status == "move" && atk_collider.GetComponent<trigger_collider_red>().triggered && is_atk2 == false)
            {
                is_atk = true;
            }
            if (is_atk)
            {
                rb.velocity = new Vector2(0f, rb.velocity.y);
                ChangeAnimationState(monster_atk);
                atk_timer++;
            }
            // Attack 1 stands still for the whole 75 ticks, and its weapon is live only for ticks
            // 55 to 59.
            if (atk_timer == 55)
            {
                weapon.SetActive(true);
            }
            if (atk_timer == 60)
            {
                weapon.SetActive(false);
            }
            if (atk_timer == 75)
            {
                is_atk = false;
                atk_timer = 0;
            }
            if (status == "move" && atk_collider2.GetComponent<trigger_collider_red>().triggered && is_atk == false)
            {
                is_atk2 = true;
            }
            if (is_atk2)
            {
                rb.velocity = new Vector2(0f, rb.velocity.y);
                ChangeAnimationState(monster_atk2);
                atk_timer2++;
            }
            // Attack 2 uses weapon2 for ticks 53 to 57 and also ends at 75.
            if (atk_timer2 == 53)
            {
                weapon2.SetActive(true);
            }
            if (atk_timer2 == 58)
            {
                weapon2.SetActive(false);
            }
            if (atk_timer2 == 75)
            {
                is_atk2 = false;
                atk_timer2 = 0;
            }
            // Facing follows the sign of the horizontal velocity. At zero velocity, for example
            // during attacks, the current facing is kept.
            Vector3 temp = transform.localScale;
            if (rb.velocity.x < 0)
            {
                temp.x = scale.x;
            }
            if (rb.velocity.x > 0)
            {
                temp.x = -scale.x;
            }
            transform.localScale = temp;
        }
    }
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "bullet" && is_dead==false)
        {
            // Each bullet contact removes 1 hp and spawns blood at every contact point. A 120-hp
            // spider therefore needs 120 bullet hits if nothing else damages it.
            hp--;
            GetComponent<AudioSource>().PlayOneShot(roar);
            // Knockback of 100 along the facing sign.
            rb.AddForce(transform.right * (transform.localScale.x * 100));
            foreach (ContactPoint2D hit in collision.contacts)
            {
                Vector2 temp = hit.point;
                Instantiate(particle_blood, new Vector3(temp.x, temp.y, 0), Quaternion.identity);
            }
            blood_count++;
            if (blood_count >= 5)
            {
                blood_count = 0;
            }
        }
    }
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "player_weapon" && is_dead == false)
        {
            // A player weapon removes 5 hp per trigger entry, so 24 hits from full.
            hp -= 5;
            GetComponent<AudioSource>().PlayOneShot(splash);
            rb.AddForce(transform.right * (transform.localScale.x * 100));
            blood_count++;
            if (blood_count >= 5)
            {
                blood_count = 0;
            }
        }
    }
    void Update()
    {
        if (hp <= 0)
        {
            // The death animation and the ammo_case drop happen only on the first frame hp reaches
            // 0 or below. The weapons stay disabled every frame afterward.
            if (is_dead==false)
            {
                ChangeAnimationState(monster_die);
                Instantiate(ammo_case, blood_pos.transform.position, Quaternion.identity);
            }
            is_dead = true;
            weapon.SetActive(false);
            weapon2.SetActive(false);
            gameObject.layer = LayerMask.NameToLayer("dead enemy");
        }
    }
}
