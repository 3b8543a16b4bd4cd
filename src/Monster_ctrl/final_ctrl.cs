/*
 * Runs a boss that sleeps until a trigger zone reports contact or its hp leaves 200. It then plays
 * a 156-step wake-up animation, stays put, and launches one of four timed attacks when that
 * attack's zone reports contact and the shared cooldown has run out. FixedUpdate advances every
 * timer once per physics step, so all timings are step counts. Once hp is gone or the player has
 * died, the AI is skipped and Update holds the death or finish pose. Each player_weapon hit costs
 * 1 hp and flashes the renderers red, and the colors saved in Start are restored afterward.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering;

public class final_ctrl : MonoBehaviour
{
    public Vector2 scale;
    private string status;
    private Rigidbody2D rb;
    public Animator animator;
    /// <summary>
    /// These are the Animator state names passed to ChangeAnimationState, and each must match a
    /// state name in the assigned controller. monster_idle and monster_run hold the same name.
    /// </summary>
    private string monster_idle = "final_idle";
    private string mnother_sitting = "final_sleep";
    private string monster_run = "final_idle";
    private string monster_trigger = "final_trigger";
    private string monster_atk = "final_atk1";
    private string monster_atk2 = "final_atk2";
    private string monster_atk3 = "final_atk3";
    private string monster_atk4 = "boss5 atk4";
    private string monster_atk5 = "boss3_atk5";
    private string monster_atk6 = "boss5 atk3";
    private string monster_die = "final_die";
    private string monster_finish = "boss5 finish";
    public string current_state;

    /// <summary>
    /// With the default of 200, any hit wakes the boss because FixedUpdate checks hp != 200, and
    /// 200 weapon hits at 1 hp each bring it to 0.
    /// </summary>
    public float hp = 200;

    public float start_pos;

    public GameObject weapon;
    public GameObject weapon2;
    public GameObject weapon3;

    public GameObject blood_pos;

    public UnityEvent shock;

    public GameObject tentacle;

    public GameObject particle_blood;

    public AudioClip scream1;
    public AudioClip scream2;
    public AudioClip slash;
    public AudioClip laser;

    public AudioSource audio_source;
    public AudioSource audio_source2;

    public GameObject atk_collider;
    public GameObject atk_collider2;
    public GameObject atk_collider3;
    public GameObject atk_collider4;

    /// <summary>
    /// A shared cooldown, decremented every physics step even during attacks. An attack may start
    /// only at 0 or below, and each attack's end resets it to 180, 60, 60 or 2.
    /// </summary>
    private float atk_cd = 40;
    private GameObject player;

    public GameObject trigger_collider;

    public GameObject knife1;

    public GameObject knife2;

    public GameObject knifepos;
    public GameObject knifepos2;

    private Color hitColor = Color.red;
    private float hitDuration = 0.2f;


    private float trigger_timer;

    private float atk_timer;
    private float atk_timer2;
    private float atk_timer3;
    private float atk_timer4;

    private bool is_atk;
    private bool is_atk2;
    private bool is_atk3;
    private bool is_atk4;

    private bool player_dead;

    private bool is_dead;

    public SpriteRenderer[] bossRenderer;
    private Color[] originalColor;

    // Start is called before the first frame update
    void Start()
    {
        originalColor = System.Array.ConvertAll(bossRenderer, r => r.color);
        
        weapon.SetActive(false);
        weapon2.SetActive(false);
        weapon3.SetActive(false);
        scale = transform.localScale;

        status = "idle";

        rb = this.gameObject.GetComponent<Rigidbody2D>();
        rb.AddForce(transform.right * start_pos);

        // The object must exist at Start, since FixedUpdate reads its 新玩家ctrl component on every
        // step.
        player = GameObject.Find("新玩家");
    }

    void ChangeAnimationState(string new_state)
    {

        if (current_state == new_state)
        {
            return;
        }

        animator.Play(new_state);

        current_state = new_state;
    }

    private bool is_spawn;

    void FixedUpdate()
    {
        if(hp <= 0)
        {
            blood_timer += 1;
        }

        // Latched: nothing clears it, so after the player reports is_dead the AI block stays off
        // and Update holds the finish animation.
        if (player.GetComponent<新玩家ctrl>().is_dead)
        {
            player_dead = true;
        }


        // It counts down even while asleep, so the cooldown has long expired by the time status
        // reaches "move" and the first attack can begin at once.
        atk_cd -= 1;
        if (!is_dead && !player_dead)
        {
            if (status == "idle")
            {


                rb.velocity = new Vector2(0, rb.velocity.y);
                
                ChangeAnimationState(mnother_sitting);
            }
            // Applies outside "idle" while cooling down. Since monster_run names the same state as
            // monster_idle, this only replaces another animation, such as an attack's.
            if (atk_cd > 0 && current_state != monster_run && status != "idle")
            {
                ChangeAnimationState(monster_idle);
            }
          
            // The ≤5 bound on trigger_timer keeps the zone from sending the boss back into
            // "triggered" once it has started moving.
            if ((trigger_collider.GetComponent<trigger_collider_ctrl>().is_collide ||
                hp != 200) && trigger_timer <= 5)
            {
                status = "triggered";
                this.gameObject.tag = "monster";
            }
            if (status == "triggered")
            {
                ChangeAnimationState(monster_trigger);
                trigger_timer++;
            }
            // On the 156th triggered step the timer reaches 156 and status becomes "move" for
            // good. This boss sets no horizontal velocity while moving.
            if(trigger_timer > 155)
            {
                status = "move";
            }
            if (status == "move" && !is_atk && !is_atk2 && !is_atk3 && !is_atk4)
            {
                ChangeAnimationState(monster_run);
            }

            //Attack

            if (status == "move" && atk_collider.GetComponent<trigger_collider_ctrl>().is_collide &&
                !is_atk2 && !is_atk3 && !is_atk4 && atk_cd <= 0)
            {
                // The four start checks run in order each step, so when several zones report
                // contact together the lowest-numbered attack wins.
                is_atk = true;
            }
            if (is_atk)
            {
                atk_timer += 1;
            }
            
            if (atk_timer == 1)
            {
                // Attack 1 timeline in steps: laser sound at 72, weapon active from 100 through
                // 234, done at 239 with a 180-step cooldown. That is about 4.8 s at the default
                // 0.02 s fixed step.
                ChangeAnimationState(monster_atk);

            }
            if (atk_timer == 72)
            {
                audio_source2.PlayOneShot(laser);
            }
            if (atk_timer == 100)
            {
                weapon.SetActive(true);
            }
            if (atk_timer == 235)
            {
                weapon.SetActive(false);
            }
            if (atk_timer == 239)
            {
                is_atk = false;
                atk_timer = 0;
                atk_cd = 180;
            }

            //atk2

            if (status == "move" && atk_collider2.GetComponent<trigger_collider_ctrl>().is_collide &&
                !is_atk && !is_atk3 && !is_atk4 && atk_cd <= 0)
            {
                is_atk2 = true;
            }
            if (is_atk2)
            {
                atk_timer2 += 1;
            }

            if (atk_timer2 == 1)
            {
                // Attack 2 timeline: slash at 60, then weapon2 is active for steps 80 to 82 and a
                // knife2 is spawned at knifepos on 80. It finishes at 125 with a 60-step cooldown.
                // Attack 3 follows the same timeline using weapon3, knife1 and knifepos2.
                ChangeAnimationState(monster_atk2);

            }
            if (atk_timer2 == 60)
            {
                audio_source2.PlayOneShot(slash);
            }
            if (atk_timer2 == 80)
            {
                weapon2.SetActive(true);
                Instantiate(knife2, knifepos.transform.position, Quaternion.identity);
            }
            if (atk_timer2 == 83)
            {
                weapon2.SetActive(false);
            }

            if (atk_timer2 == 125)
            {
                is_atk2 = false;
                atk_timer2 = 0;
                atk_cd = 60;
            }

            //atk3

            if (status == "move" && atk_collider3.GetComponent<trigger_collider_ctrl>().is_collide &&
                !is_atk && !is_atk2 && !is_atk4 && atk_cd <= 0)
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

            }
            if (atk_timer3 == 60)
            {
                audio_source2.PlayOneShot(slash);
            }
            if (atk_timer3 == 80)
            {
                weapon3.SetActive(true);
                Instantiate(knife1, knifepos2.transform.position, Quaternion.identity);
            }
            if (atk_timer3 == 83)
            {
                weapon3.SetActive(false);
            }
            if (atk_timer3 == 125)
            {
                is_atk3 = false;
                atk_timer3 = 0;
                atk_cd = 60;
            }

            //atk 4

            if (status == "move" && atk_collider4.GetComponent<trigger_collider_ctrl>().is_collide &&
                !is_atk && !is_atk2 && !is_atk3 && atk_cd <= 0)
            {
                is_atk4 = true;
            }
            if (is_atk4)
            {
                atk_timer4 += 1;
            }

            if (atk_timer4 == 1)
            {
                // Attack 4 leaps in stages: dash, jump, reposition above the player, slam toward
                // them, knife, then shock. localScale.x scales every horizontal speed in it.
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
            if (atk_timer4 == 22)
            {
                rb.AddForce(transform.up * 2000);
            }
            if (atk_timer4 == 40)
            {
                // Places the boss 10 × localScale.x beside the player and 3.2 above. With
                // localScale.x = 1 and the player at (4, 0), it lands at (14, 3.2).
                float temp_x = player.transform.position.x + transform.localScale.x * 10;
                float temp_y = player.transform.position.y + 3.2f;
                gameObject.transform.position = new Vector2(temp_x, temp_y);
                audio_source2.PlayOneShot(slash);
            }
            if(atk_timer4 == 41)
            {
                rb.AddForce(transform.up * 10);
            }
            if (atk_timer4 == 51)
            {
                rb.AddForce(transform.up * -6000);
                // Horizontal speed changes only outside a 0.1 band around the player's x.
                // Continuing the example, 14 > 4.1 gives a speed of −30.
                if(gameObject.transform.position.x > player.transform.position.x + 0.1f)
                {
                    rb.velocity = new Vector2(transform.localScale.x * -30, rb.velocity.y);
                }
                if (gameObject.transform.position.x < player.transform.position.x - 0.1f)
                {
                    rb.velocity = new Vector2(transform.localScale.x * 30, rb.velocity.y);
                }
            }
            if(atk_timer4 == 55)
            {
                weapon3.SetActive(true);
            }
            if (atk_timer4 == 63)
            {
                // A positive scale spawns knife2 and a negative one spawns knife1, both at
                // knifepos. A scale of exactly 0 spawns neither.
                if(transform.localScale.x > 0)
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
                // shock listeners run once per attack 4, on the step the weapon3 hitbox closes.
                shock.Invoke();
                rb.velocity = new Vector2(transform.localScale.x, rb.velocity.y);
            }
            if (atk_timer4 == 80)
            {
                is_atk4 = false;
                atk_timer4 = 0;
                atk_cd = 2;
            }

        }


    }

    private void OnCollisionEnter2D(Collision2D collision)
    {

    }

    IEnumerator HitEffect()
    {
        // 變紅
        for (int i = 0; i < bossRenderer.Length; i++)
        {
            // Overlapping hits run separate coroutines, and the first to finish restores the
            // colors. So hits at 0 s and 0.1 s end the red at 0.2 s.
            bossRenderer[i].color = hitColor;
        }

        // 等待一段時間
        yield return new WaitForSeconds(hitDuration);

        // 恢復原本的顏色
        for (int i = 0; i < bossRenderer.Length; i++)
        {
            bossRenderer[i].color = originalColor[i];
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // Hits are ignored once is_dead is set. Each one costs 1 hp, spawns particle_blood at
        // blood_pos and plays scream1.
        if (collision.gameObject.tag == "player_weapon" && is_dead == false)
        {
            StartCoroutine(HitEffect());
            Random.Range(0f, 10f);
            hp -= 1;
            Instantiate(particle_blood, blood_pos.transform.position, Quaternion.identity);
            audio_source.PlayOneShot(scream1);
        }
    }

    private float blood_timer;

    private bool is_playing;

    // Update is called once per frame
    void Update()
    {
        if (player_dead)
        {
            ChangeAnimationState(monster_finish);
            rb.velocity = new Vector2(0, rb.velocity.y);
        }
        if (hp <= 0)
        {
            if (is_dead == false)
            {
                // The is_dead guard makes the die animation and scream2 start only on the first
                // frame hp is 0 or less. Everything after it repeats each frame.
                ChangeAnimationState(monster_die);
                audio_source.PlayOneShot(scream2);
            }
            is_dead = true;

            PlayerPrefs.SetInt("final_boss", 1);
            if (is_spawn == false)
            {
                is_spawn = true;
            }
            tentacle.SetActive(false);
            weapon.SetActive(false);
            weapon2.SetActive(false);
            weapon3.SetActive(false);
            // Moves the body to the layer named "dead enemy", then pushes it down and clears
            // horizontal speed every frame so it drops in place.
            this.gameObject.layer = LayerMask.NameToLayer("dead enemy");
            rb.AddForce(transform.up * -4000);
            rb.velocity = new Vector2(0, rb.velocity.y);
        }

    }
}
