/*
 * Drives a self-destructing enemy that sits idle until its trigger zone reports contact or it is
 * damaged, roars through a trigger phase, then chases the player and, once its attack zone
 * touches, runs a timed explosion that ends by zeroing its own hp. FixedUpdate moves it through
 * the status string and step counters, OnTriggerEnter2D applies player weapon hits, and Update
 * turns hp at or below zero into one-time gore and a lasting dead state.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class 自爆怪 : MonoBehaviour
{

    public Vector2 scale;
    private float blood_count;
    string status;
    Rigidbody2D rb;

    public Animator animator;
    public GameObject dead;
    public string current_state;

    string monster_idle = "ghoul_idle";
    string mnother_sitting = "ghoul_idle";
    string monster_run = "ghoul_run";
    string monster_trigger = "ghoul_idle";
    string monster_atk = "ghoul_explode";
    string monster_die = "ghoul_dis";

    string monster_finish = "monster1_finish";
    [HideInInspector]
    public float start_pos;
    public GameObject weapon;
    public UnityEvent shock;

    public GameObject blood_pos;
    public GameObject head_pos;
    public GameObject pic_blood1;
    public GameObject pic_blood2;
    public GameObject pic_blood3;
    public GameObject pic_blood4;
    public GameObject Big_BLOOD;



    /// <summary>
    /// Starting hp; FixedUpdate treats any value other than 12 as damage and provokes the enemy.
    /// </summary>
    public float hp = 12;
    bool is_hit;

    public AudioClip slash;
    public AudioClip roar;
    public AudioClip step;
    public AudioClip gore;
    public AudioClip explosion;
    public AudioSource audio_source;
    public AudioSource audio_source2;
    public AudioSource audio_source3;

    public GameObject atk_collider;
    public GameObject light;
    GameObject player;
    float speed = 9;
    /// <summary>
    /// Falls by one every physics step, even after death; attacks need it at zero or below, which
    /// the 100-plus step trigger phase always ensures.
    /// </summary>
    float atk_cd = 40;

    public GameObject trigger_collider;

    float trigger_timer;
    float atk_timer;
    bool is_atk;
    bool is_atk2;
    bool is_atk3;
    bool is_atk4;

    bool is_dead;

    float hit_timer;
    public GameObject limb1;
    public GameObject limb2;
    GameObject temp_limb1;
    GameObject temp_limb2;
    float foot_timer;
    bool is_spawn;
    float blood_timer;
    // Start is called before the first frame update
    void Start()
    {
        weapon.SetActive(false);
        scale = transform.localScale;
        status = "idle";
        rb = gameObject.GetComponent<Rigidbody2D>();
        // One-off push of start_pos along transform.right; a zero value gives none.
        rb.AddForce(transform.right * start_pos);

        player = GameObject.Find("新玩家");
        light.SetActive(false);
    }

    /// <summary>
    /// Skips Play when the state is already current, so calling this every step doesn't restart the
    /// clip.
    /// </summary>
    void ChangeAnimationState(string new_state)
    {
        if (current_state == new_state) return;
        animator.Play(new_state);
        current_state = new_state;
    }
    void FixedUpdate()
    {
        // Hit stun counts only while alive and clears after 60 steps; a second hit doesn't reset
        // it, so stun ends 60 steps after the first.
        if (is_hit && is_dead == false)
        {
            hit_timer++;
        }
        if (hit_timer >= 60)
        {
            hit_timer = 0;
            is_hit = false;
        }

        if (hp <= 0)
        {
            blood_timer++;
        }
        atk_cd--;
        if (is_dead == false)
        {
            if (status == "idle")
            {
                rb.velocity = new Vector2(0, rb.velocity.y);
                ChangeAnimationState(mnother_sitting);
            }
            if (atk_cd > 0 && current_state != monster_run && status != "idle" && !is_hit && status != "move")
            {
                ChangeAnimationState(monster_idle);
            }

            // Provocation sets triggered only while trigger_timer is 5 or less, so later contacts
            // can't pull a moving enemy back.
            if (trigger_collider.GetComponent<trigger_collider_ctrl>().is_collide || hp != 12f)
            {
                if (trigger_timer <= 5f)
                {
                    status = "triggered";
                    gameObject.tag = "monster";
                }
            }
            // trigger_timer pauses during hit stun; the roar plays on its 30th step and status
            // becomes move on its 101st.
            if (status == "triggered" && !is_hit)
            {
                ChangeAnimationState(monster_trigger);
                trigger_timer++;
            }
            if (trigger_timer == 30)
            {
                audio_source.PlayOneShot(roar);
            }
            if (trigger_timer > 100)
            {
                status = "move";
            }
            if (status == "move" && is_atk == false && is_atk2 == false && is_atk3 == false && is_atk4 == false && is_hit == false)
            {
                foot_timer++;
                if ((foot_timer % 14).Equals(0))
                {
                    audio_source2.PlayOneShot(step);
                }
                ChangeAnimationState(monster_run);
                // Full speed beyond 2 units on x; inside that band x velocity halves each step, 9,
                // 4.5, 2.25, easing to a stop.
                if (gameObject.transform.position.x > player.transform.position.x + 2f)
                {
                    rb.velocity = new Vector2(-speed, rb.velocity.y);
                }
                if (gameObject.transform.position.x < player.transform.position.x - 2)
                {
                    rb.velocity = new Vector2(speed, rb.velocity.y);
                }
                if (gameObject.transform.position.x <= player.transform.position.x + 2f && gameObject.transform.position.x >= player.transform.position.x - 2f)
                {
                    rb.velocity = new Vector2(0.5f * rb.velocity.x, rb.velocity.y);
                }
            }
            if (status == "move" && atk_collider.GetComponent<trigger_collider_ctrl>().is_collide && is_atk2 == false && is_atk3 == false && is_atk4 == false && atk_cd <= 0 && is_hit == false)
            {
                is_atk = true;
            }
            // Explosion timeline in steps: animation at 1, sound at 90, light at 98, weapon
            // collider and shock event at 102 for two steps, light off at 105, then hp becomes
            // zero so Update kills it.
            if (is_atk == true)
            {
                atk_timer++;
            }
            if (atk_timer == 1)
            {
                ChangeAnimationState(monster_atk);
            }
            if (atk_timer == 90)
            {
                audio_source3.PlayOneShot(explosion);
            }
            if (atk_timer == 98)
            {
                light.SetActive(true);
            }
            if (atk_timer == 102)
            {
                weapon.SetActive(true);
                shock.Invoke();
            }
            if (atk_timer == 104)
            {
                weapon.SetActive(false);
            }
            if (atk_timer == 105)
            {
                light.SetActive(false);
                is_atk = false;
                atk_timer = 0;
                atk_cd = 5;
                hp = 0;
            }
            Vector3 scale = transform.localScale;
            // Faces the player unless attacking or idle, negating the scale stored in Start when
            // the player is at lower x; the 0.1 band avoids flipping when nearly aligned.
            if (is_atk2 == false && is_atk4 == false && is_atk == false && status != "idle")
            {
                if (gameObject.transform.position.x > player.transform.position.x + 0.1f)
                {
                    scale.x = -this.scale.x;
                }
                if (gameObject.transform.position.x < player.transform.position.x - 0.1f)
                {
                    scale.x = this.scale.x;
                }
            }
            transform.localScale = scale;
        }



    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
    }


    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "player_weapon" && is_dead == false)
        {
            // Picks a splatter from Random.Range(0, 10): about 20% pic_blood1 (8 and up), 30%
            // pic_blood2 (below 3), 20% pic_blood3 (3 to 5), 30% pic_blood4.
            float random = UnityEngine.Random.Range(0f, 10f);
            if (random >= 8)
            {
                GameObject temp = Instantiate(pic_blood1, blood_pos.transform.position, Quaternion.identity);
            }
            else if (random < 3)
            {
                GameObject temp = Instantiate(pic_blood2, blood_pos.transform.position, Quaternion.identity);
            }
            else if (random >= 3 && random <= 5)
            {
                GameObject temp = Instantiate(pic_blood3, blood_pos.transform.position, Quaternion.identity);
            }
            else if (random > 5 && random < 8)
            {
                GameObject temp = Instantiate(pic_blood4, blood_pos.transform.position, Quaternion.identity);
            }



            is_hit = true;


            // Knockback direction follows facing: with scale.x of 1 the force is 3600 along
            // negative transform.right.
            rb.AddForce(transform.right * gameObject.transform.localScale.x * -3600);
            // Damage is read from the player's 新玩家ctrl at hit time.
            hp = hp - player.GetComponent<新玩家ctrl>().atk_damage;




        }
    }


    // Update is called once per frame
    void Update()
    {

        // Runs every frame while hp is at or below zero; the flags make the splatter and limbs
        // spawn once, and setting is_dead stops the AI block and weapon hits for good.
        if (hp <= 0)
        {
            if (is_dead == false)
            {
                Instantiate(Big_BLOOD, blood_pos.transform.position, Quaternion.identity);
                is_dead = true;
            }
            if (is_spawn == false)
            {
                audio_source2.PlayOneShot(gore);
                temp_limb1 = Instantiate(limb1, head_pos.transform.position, Quaternion.identity);
                // With scale.x of -1, limb1 flies at (-10, 5) and limb2 at (10, 8), to opposite
                // sides.
                temp_limb1.GetComponent<Rigidbody2D>().velocity = new Vector2(gameObject.transform.localScale.x * 10, 5);
                temp_limb1.GetComponent<Rigidbody2D>().AddTorque(gameObject.transform.localScale.x * 2, ForceMode2D.Impulse);
                temp_limb2 = Instantiate(limb2, head_pos.transform.position, Quaternion.identity);
                temp_limb2.GetComponent<Rigidbody2D>().velocity = new Vector2(gameObject.transform.localScale.x * -10, 8);
                temp_limb2.GetComponent<Rigidbody2D>().AddTorque(gameObject.transform.localScale.x * 5, ForceMode2D.Impulse);
                is_spawn = true;
            }

            ChangeAnimationState(monster_die);
            dead.SetActive(true);
            weapon.SetActive(false);
            gameObject.layer = LayerMask.NameToLayer("dead enemy");
            rb.velocity = new Vector2(0, rb.velocity.y);
        }


    }
}
