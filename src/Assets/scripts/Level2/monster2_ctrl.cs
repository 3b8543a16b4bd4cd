/*
 * Drives one enemy through a fixed-step state machine held in the status string. The enemy waits
 * idle until its detection collider fires, then plays a trigger animation for 76 physics steps.
 * After that it chases the player, stopping for timed attacks and a short cooldown. Bullet
 * collisions and melee trigger hits lower hp only while it is chasing, and each hit pushes it back
 * and lays blood. Update turns hp at or below zero into a one-time death. All timers count
 * FixedUpdate calls, not seconds, so changing the physics timestep changes every duration.
 */
using UnityEngine;

public class monster2_ctrl : MonoBehaviour
{
    public Vector2 scale;

    /// <summary>
    /// Holds "idle", "triggered" or "move"; it only advances forward and is never set back to
    /// "idle".
    /// </summary>
    string status;
    Rigidbody2D rb;
    public Animator animator;

    public string monster_idle;

    string monster_run = "monster1_run";

    string monster_trigger = "monster1_trigger";
    string monster_atk = "monster1_atk";
    string monster_die = "monster2_die";
    string monster_pause = "monster2_pause";

    public string current_state;
    public float start_pos;

    public GameObject weapon;
    public GameObject blood_pos;

    public GameObject blood;
    public GameObject blood2;
    public GameObject blood3;

    public GameObject particle_blood;
    public GameObject big_blood;

    public GameObject ammo_case;

    /// <summary>
    /// Starting at 80, this takes 80 bullet hits or 16 melee hits to reach zero; FixedUpdate also
    /// compares against 80 directly.
    /// </summary>
    float hp = 80;

    public GameObject atk_collider;

    public AudioClip roar;
    public AudioClip splash;
    /// <summary>
    /// Cycles 0 to 4 across hits; decals spawn only on 0, 2 and 4, so every second hit leaves one
    /// and the three prefabs take turns.
    /// </summary>
    float blood_count;
    public GameObject player;


    public GameObject trigger_collider;
    float trigger_timer;

    float atk_timer;
    bool is_atk;

    bool player_dead;

    bool is_dead;

    bool atk_cd;
    float atk_cd_timer;

    /// <summary>
    /// Last spawned blood decal, kept so it can be mirrored after the spawn loop.
    /// </summary>
    GameObject temp;



    // Start is called before the first frame update
    void Start()
    {
        weapon.SetActive(false);

        scale = transform.localScale;
        status = "idle";
        rb = gameObject.GetComponent<Rigidbody2D>();

        // Initial push along the local right axis; start_pos is used as a force magnitude, not a
        // position.
        rb.AddForce(transform.right*start_pos);


       
    }

    /// <summary>
    /// Calls Animator.Play only when the requested state differs from the one recorded in
    /// current_state, since FixedUpdate asks for a state every step.
    /// </summary>
    void ChangeAnimationState(string new_state)
    {
        if (current_state == new_state)
        {
            return;
        }

        animator.Play(new_state);
        current_state = new_state;


    }

    private void FixedUpdate()
    {

        if (!is_dead)
        {
            // Idle zeroes horizontal speed but keeps the vertical speed, so gravity still acts.
            if (status == "idle")
            {
                rb.velocity = new Vector2(0f, rb.velocity.y);
                ChangeAnimationState(monster_idle);
            }

            // Enters the trigger phase when the detection collider reports a hit or hp is below
            // 80, but only while trigger_timer has not passed 75, so once the chase begins this
            // block never pulls status back.
            if (trigger_collider.GetComponent<trigger_collider_red>().triggered || hp != 80)
            {
                if (trigger_timer <= 75)
                {
                    status = "triggered";
                    gameObject.tag = "monster";
                }
            }

            if (status == "triggered")
            {
                ChangeAnimationState(monster_trigger);
                trigger_timer += 1;
            }

            // trigger_timer climbs from 0; on the step it reaches 76 this check switches to "move"
            // in the same FixedUpdate, giving 76 steps of the trigger animation.
            if (trigger_timer > 75)
            {
                status = "move";
            }



            // Chases at a fixed speed of 4 toward the player's x; inside the ±0.5 dead zone
            // neither branch runs and the previous horizontal velocity stays.
            if (status == "move" && !is_atk && !atk_cd)
            {
                ChangeAnimationState(monster_run);



                if (gameObject.transform.position.x > player.transform.position.x + 0.5f)
                {
                    rb.velocity = new Vector2(-4f, rb.velocity.y);
                }

                if (gameObject.transform.position.x < player.transform.position.x - 0.5f)
                {
                    rb.velocity = new Vector2(4f, rb.velocity.y);
                }



            }

            // The attack range collider latches is_atk, which stays set until the attack finishes
            // even if the player leaves the range.
            if (status == "move" && atk_collider.GetComponent<trigger_collider_red>().triggered)
            {
                is_atk = true;
            }

            // While attacking, the enemy stands still and atk_timer counts steps.
            if (is_atk && !atk_cd)
            {
                rb.velocity = new Vector2(0f, rb.velocity.y);
                ChangeAnimationState(monster_atk);

                atk_timer += 1;
            }

            // The weapon hitbox is live for atk_timer values 53 through 57 (five steps); the
            // attack then ends at 75 and the cooldown begins.
            if (atk_timer == 53)
            {
                weapon.SetActive(true);
            }

            if (atk_timer == 53 + 5)
            {
                weapon.SetActive(false);
            }

            if (atk_timer == 25 * 3)
            {
                is_atk = false;
                atk_cd = true;
                atk_timer = 0;
            }

            // The cooldown shows the pause animation for 10 steps; the chase block also checks
            // atk_cd, so the enemy does not chase during it.
            if (atk_cd)
            {
                atk_cd_timer += 1;
                ChangeAnimationState(monster_pause);
            }

            if (atk_cd_timer == 10)
            {
                atk_cd = false;
                atk_cd_timer = 0;
            }

            // Facing follows horizontal velocity: moving left restores the scale captured in
            // Start, moving right mirrors it, and zero velocity keeps the current facing.
            Vector3 flip = transform.localScale;
            if (rb.velocity.x < 0)
            {
                flip.x = scale.x;
            }

            if (rb.velocity.x > 0)
            {
                flip.x = -scale.x;
            }

            transform.localScale = flip;
        }



    }

    /// <summary>
    /// Bullets count only while chasing and alive; the knockback uses localScale.x as a signed
    /// factor, so its direction flips with the facing.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "bullet" && status == "move" && !is_dead)
        {
            hp -= 1;
            GetComponent<AudioSource>().PlayOneShot(roar);
            rb.AddForce(transform.right * (transform.localScale.x * 100));

            // Each contact point gets a particle splash, plus a decal when blood_count is 0, 2 or
            // 4.
            foreach (ContactPoint2D contact in collision.contacts)
            {
                Vector2 point = contact.point;

                Instantiate(particle_blood, new Vector3(point.x, point.y, 0), Quaternion.identity);

                if (blood_count == 0)
                {
                    temp = Instantiate(blood, new Vector3(point.x, point.y, 0), Quaternion.identity);
                }
                if (blood_count == 2)
                {
                    temp = Instantiate(blood2, new Vector3(point.x, point.y, 0), Quaternion.identity);
                }
                if (blood_count == 4)
                {
                    temp = Instantiate(blood3, new Vector3(point.x, point.y, 0), Quaternion.identity);
                }
                   
            }

            // On even counts (the hits that just spawned a decal), a flipped enemy mirrors the
            // decal to match its facing.
            if (transform.localScale.x < 0 && blood_count % 2 == 0)
                {
                    temp.transform.localScale = new Vector3(-temp.transform.localScale.x, temp.transform.localScale.y, temp.transform.localScale.z);

                }

                blood_count += 1;
                // Wraps after 4, so the sequence runs 0, 1, 2, 3, 4, 0 and so on.
                if (blood_count >= 5)
                {
                    blood_count = 0;
                }
            
        }
    }

    /// <summary>
    /// Melee hits from "player_weapon" triggers cost 5 hp and place a single decal at blood_pos
    /// rather than at contact points.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "player_weapon" && status == "move" && !is_dead)
        {
            hp -= 5;
            GetComponent<AudioSource>().PlayOneShot(splash);

            rb.AddForce(transform.right * (transform.localScale.x * 100));

            

            

            if (blood_count == 0)
            {
                temp = Instantiate(blood, blood_pos.transform.position, Quaternion.identity);
            }
            if (blood_count == 2)
            {
                temp = Instantiate(blood2, blood_pos.transform.position, Quaternion.identity);
            }
            if (blood_count == 4)
            {
                temp = Instantiate(blood3, blood_pos.transform.position, Quaternion.identity);
            }

            if(transform.localScale.x < 0 && blood_count % 2 == 0)
            {
                temp.transform.localScale = new Vector3(-temp.transform.localScale.x, temp.transform.localScale.y, temp.transform.localScale.z);

            }

            blood_count += 1;
            if (blood_count >= 5)
            {
                blood_count = 0;
            }


        }



    }

    // Update is called once per frame
    void Update()
    {
        // The is_dead guard makes the death animation and the ammo_case drop happen once, and
        // FixedUpdate skips all behaviour once the flag is set.
        if (hp <= 0)
        {
            if (!is_dead)
            {
                ChangeAnimationState(monster_die);
                Instantiate(ammo_case, blood_pos.transform.position, Quaternion.identity);


            }
            // Later frames reapply the weapon shutdown and the "dead enemy" layer on every Update.
            is_dead = true;
           
            weapon.SetActive(false);
            gameObject.layer = LayerMask.NameToLayer("dead enemy");
        }
    }
}
