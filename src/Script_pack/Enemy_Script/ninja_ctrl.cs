/*
 * Runs an enemy as a tick-counted state machine in FixedUpdate. A status string moves from "idle"
 * to "triggered" and then to "move". In "move" the enemy chases the player along x. When one of
 * four child trigger zones reports is_collide and the shared atk_cd countdown has run out, it
 * starts one of four attacks, each driven by its own timer with effects at fixed tick numbers.
 * OnTriggerEnter2D lowers hp on weapon hits, and Update turns hp <= 0 into the death state, which
 * stops FixedUpdate's logic through is_dead.
 */
using UnityEngine;

public class ninja_ctrl : MonoBehaviour
{
    /// <summary>
    /// Clip names passed to Animator.Play; several fields name the same clip, so those states look
    /// identical.
    /// </summary>
    private string monster_idle = "ninja idle";
    private string mnother_sitting = "ninja idle";
    private string monster_run = "ninja run";
    private string monster_trigger = "enemy3 trigger";
    private string monster_atk = "ninja atk2";
    private string monster_atk2 = "ninja atk2";
    private string monster_atk3 = "ninja dash";
    private string monster_atk4 = "melee enemy backdash";
    private string monster_atk5 = "boss3_atk5";
    private string monster_atk6 = "ninja atk";
    private string monster_die = "ninja disappear";

    public Vector2 scale;
    private string status;

    private Rigidbody2D rb;

    public Animator animator;
    public string current_state;


    /// <summary>
    /// Magnitude of the single push along transform.right applied in Start.
    /// </summary>
    public float start_pos;

    public GameObject weapon;
    public GameObject weapon2;
    public GameObject weapon3;

    public GameObject blood_pos;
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

    public float hp = 8;
    float speed = 2;
    private float trigger_timer;

    /// <summary>
    /// Counts down by one every FixedUpdate, so no attack can start during the first 40 ticks; each
    /// attack's end sets it to a short cooldown (2, 10 or 15).
    /// </summary>
    float atk_cd = 40;
    private float atk_timer;
    private float atk_timer2;
    private float atk_timer3;
    private float atk_timer4;
    private bool is_atk;
    private bool is_atk2;
    private bool is_atk3;
    private bool is_atk4;

    bool player_dead;
    bool is_dead;
    bool is_spawn;

    private float blood_timer;

    void Start()
    {
        weapon.SetActive(false);
        weapon2.SetActive(false);
        weapon3.SetActive(false);


        scale = transform.localScale;
        status = "idle";
        rb = gameObject.GetComponent<Rigidbody2D>();

        rb.AddForce(transform.right * start_pos);
    }

    /// <summary>
    /// Skips Animator.Play when the clip is already current, so FixedUpdate can request a state
    /// every tick without restarting it; current_state is also read by the cooldown check below.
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
    void FixedUpdate()
    {
        // Decrements even while dead and may go below zero; the attack checks only test <= 0.
        atk_cd--;

        if (!is_dead)
        {

            if (status == "idle")
            {
                rb.velocity = new Vector2(0, rb.velocity.y);

                ChangeAnimationState(mnother_sitting);
            }

            // While cooling down after leaving idle, shows the idle clip unless the run clip is
            // already playing.
            if (atk_cd > 0 && current_state != monster_run && status != "idle")
            {
                ChangeAnimationState(monster_idle);
            }


            // The player entering the trigger zone, or any damage, starts the intro; the
            // trigger_timer <= 5 guard means this cannot send the enemy back to "triggered" once
            // the intro has finished.
            if (trigger_collider.GetComponent<trigger_collider_ctrl>().is_collide == true || hp != 8)
            {
                if (trigger_timer <= 5)
                {
                    status = "triggered";
                    gameObject.tag = "monster";
                }
            }
            // trigger_timer rises by one per tick here; on the sixth triggered tick it exceeds 5
            // and the check below switches status to "move", which also stops further increments.
            if (status == "triggered")
            {

                ChangeAnimationState(monster_trigger);
                trigger_timer += 1;
            }
            if (trigger_timer > 5)
            {
                status = "move";
            }

            // Chasing is suspended during any attack. Within 0.1 units of the player's x neither
            // branch runs, so the previous velocity is kept.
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

            // Each attack's start condition excludes the other attacks and needs atk_cd <= 0; once
            // is_atk is set it stays true until tick 100, whatever the zone reports.
            if (status == "move" && atk_collider.GetComponent<trigger_collider_ctrl>().is_collide == true && !is_atk2 && !is_atk3 && !is_atk4 && atk_cd <= 0)
            {
                is_atk = true;
            }

            if (is_atk)
            {

                atk_timer += 1;


            }
            // Attack 1 timeline: tick 1 stop and play the clip, 25 slash sound, 30 lunge, weapon
            // on and knife spawned, 35 weapon off, 100 end. Timers are floats stepped by 1, so the
            // == checks hit exact integers.
            if (atk_timer == 1)
            {
                ChangeAnimationState(monster_atk);
                rb.velocity = new Vector2(0, rb.velocity.y);
            }
            if (atk_timer == 25)
            {
                audio_source2.PlayOneShot(slash);
            }

            if (atk_timer == 30)
            {
                // Lunge is -80 times localScale.x. The facing code at the end gives the starting
                // scale.x when moving left, so with a positive starting scale this lunge goes the
                // way the enemy faces.
                rb.velocity = new Vector2(transform.localScale.x * -80, rb.velocity.y);
                weapon.SetActive(true);
                if (transform.localScale.x < 0)
                {
                    // The knife prefab is chosen by the sign of localScale.x; a scale of exactly 0
                    // spawns none.
                    Instantiate(knife2, knifepos.transform.position, Quaternion.identity);
                }
                if (transform.localScale.x > 0)
                {
                    Instantiate(knife1, knifepos.transform.position, Quaternion.identity);
                }
            }

            if (atk_timer == 35)
            {
                weapon.SetActive(false);
                // Leaves a small velocity of the same sign, so the facing code below does not flip
                // the enemy.
                rb.velocity = new Vector2(transform.localScale.x * -1, rb.velocity.y);
            }
            if (atk_timer == 100)
            {

                is_atk = false;
                atk_timer = 0;
                atk_cd = 2;
            }

            // Same timeline as attack 1 with a weaker lunge (20); the facing code is skipped while
            // it runs.
            if (status == "move" && atk_collider2.GetComponent<trigger_collider_ctrl>().is_collide == true && is_atk == false && !is_atk3 && !is_atk4 && atk_cd <= 0)
            {
                is_atk2 = true;
            }

            if (is_atk2)
            {

                atk_timer2 += 1;


            }
            if (atk_timer2 == 1)
            {

                ChangeAnimationState(monster_atk2);
                rb.velocity = new Vector2(0, rb.velocity.y);
            }
            if (atk_timer2 == 25)
            {
                audio_source2.PlayOneShot(slash);
            }

            if (atk_timer2 == 30)
            {
                rb.velocity = new Vector2(transform.localScale.x * -20, rb.velocity.y);
                weapon.SetActive(true);
                if (transform.localScale.x < 0)
                {
                    Instantiate(knife2, knifepos.transform.position, Quaternion.identity);
                }
                if (transform.localScale.x > 0)
                {
                    Instantiate(knife1, knifepos.transform.position, Quaternion.identity);
                }
            }
            if (atk_timer2 == 35)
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

            // Attack 3 is a short dash: clip and sound on tick 1, burst of -90 times scale.x on
            // tick 5, slow on 18, and end on 20 with atk_cd = 10.
            if (status == "move" && atk_collider3.GetComponent<trigger_collider_ctrl>().is_collide == true && is_atk == false && is_atk2 == false && !is_atk4 && atk_cd <= 0)
            {
                is_atk3 = true;
            }

            if (is_atk3)
            {

                atk_timer3 += 1;


            }
            if (atk_timer3 == 1)
            {
                ChangeAnimationState(monster_atk3);
                audio_source2.PlayOneShot(slash);
            }
            if (atk_timer3 == 5)
            {
                rb.velocity = new Vector2(transform.localScale.x * -90, rb.velocity.y);
            }
            if (atk_timer3 == 18)
            {
                rb.velocity = new Vector2(transform.localScale.x * -1, rb.velocity.y);
            }

            if (atk_timer3 == 20)
            {
                is_atk3 = false;
                atk_timer3 = 0;
                atk_cd = 10;
            }

            // Attack 4 timeline: tick 5 moves +30 times scale.x (opposite in sign to the other
            // lunges), 25 jumps with an upward force, 45 teleports beside the player, 65 dives and
            // rushes, 75–80 weapon3 is active, 95 ends with atk_cd = 15.
            if (status == "move" && atk_collider4.GetComponent<trigger_collider_ctrl>().is_collide == true && is_atk == false && is_atk2 == false && is_atk3 == false && atk_cd <= 0)
            {
                is_atk4 = true;
            }

            if (is_atk4)
            {

                atk_timer4 += 1;


            }
            if (atk_timer4 == 1)
            {
                ChangeAnimationState(monster_atk6);
            }
            if (atk_timer4 == 5)
            {
                rb.velocity = new Vector2(transform.localScale.x * 30, rb.velocity.y);
            }

            if (atk_timer4 == 15)
            {
                rb.velocity = new Vector2(transform.localScale.x * 1, rb.velocity.y);
            }
            if (atk_timer4 == 25)
            {
                rb.AddForce(transform.up * 2000);
            }
            if (atk_timer4 == 45)
            {
                // Places the enemy 20 units from the player on the side given by the sign of
                // scale.x, at the player's height; e.g. player x = 3, scale.x = 1 gives x = 23.
                float x = player.transform.position.x + transform.localScale.x * 20;
                float y = player.transform.position.y;
                gameObject.transform.position = new Vector2(x, y);
                audio_source2.PlayOneShot(slash);
            }
            if (atk_timer4 == 65)
            {
                rb.AddForce(transform.up * -6000);
                // Both branches set the same rush of -200 times scale.x, back toward the player
                // from the side chosen at tick 45; within 0.1 units neither runs.
                if (gameObject.transform.position.x > player.transform.position.x + 0.1f)
                {

                    rb.velocity = new Vector2(transform.localScale.x * -200, rb.velocity.y);
                }
                if (gameObject.transform.position.x < player.transform.position.x - 0.1f)
                {


                    rb.velocity = new Vector2(transform.localScale.x * -200, rb.velocity.y);

                }

            }
            if (atk_timer4 == 75)
            {
                weapon3.SetActive(true);
            }
            if (atk_timer4 == 80)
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
            Vector3 newScale = transform.localScale;



            // Facing is frozen during attacks 2 and 4 and for speeds within ±0.01. Negative x
            // velocity restores the starting scale.x and positive velocity negates it.
            if (!is_atk2 && !is_atk4)
            {
                if (rb.velocity.x < -0.01)
                {
                    newScale.x = scale.x;
                }

                if (rb.velocity.x > 0.01)
                {
                    newScale.x = -scale.x;

                }
            }


            transform.localScale = newScale;

        }

    }




    void OnCollisionEnter2D(Collision2D collision)
    {
    }

    void OnTriggerEnter2D(Collider2D collision)
    {

        {

            // Each entry of an object tagged "player_weapon" removes 1 hp, so the default 8 hp
            // takes eight hits; hits after death are ignored.
            if (collision.gameObject.tag == "player_weapon" && !is_dead)
            {
                float blood_count = UnityEngine.Random.Range(0f, 10f);
                hp -= 1;

                Instantiate(particle_blood, blood_pos.transform.position, Quaternion.identity);
                audio_source.PlayOneShot(scream1);
            }



        }
    }


    // Update is called once per frame
    void Update()
    {
        // Runs every frame once hp <= 0. The !is_dead guard plays the death clip and scream only
        // once, and setting is_dead stops FixedUpdate's behaviour. Weapons, layer and horizontal
        // stop are reapplied each frame.
        if (hp <= 0)
        {
            if (!is_dead)
            {
                ChangeAnimationState(monster_die);
                audio_source.PlayOneShot(scream2);
            }
            is_dead = true;
            if (!is_spawn)
            {
                is_spawn = true;
            }
            blood_timer++;
            weapon.SetActive(false);
            weapon2.SetActive(false);
            weapon3.SetActive(false);
            gameObject.layer = LayerMask.NameToLayer("dead enemy");
            rb.velocity = new Vector2(0, rb.velocity.y);

        }
    }


}
