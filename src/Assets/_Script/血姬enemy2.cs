/*
 * Runs a melee enemy on per-step counters in FixedUpdate. It idles until its trigger collider
 * reports contact or it takes damage, plays a short trigger clip, then chases the player
 * horizontally. It starts one of three timed attacks depending on which attack collider reports
 * the player and whether the shared cooldown has run out. Each attack counts its own timer up from
 * 1 and switches the clip, sound, weapon hitbox and slash effect at fixed step numbers before it
 * resets and sets the cooldown. Hits cost hp in OnTriggerEnter2D, and Update turns hp at or below
 * zero into death, which sets is_dead and so stops the chase and attack logic.
 */
using UnityEngine;

public class 血姬enemy2 : MonoBehaviour
{
    public Vector2 scale;
    string status;
    Rigidbody2D rb;
    public Animator animator;
    public string current_state;
    public float start_pos;
    public GameObject weapon, weapon2, blood_pos;
    public UnityEngine.Events.UnityEvent shock;
    public GameObject particle_blood;
    public AudioClip scream1, scream2, scream3, slash;
    public AudioSource audio_source, audio_source2;
    public GameObject atk_collider, atk_collider2, atk_collider3,bra;
    public GameObject knife_light1,knife_light2,knife_point;
    float blood_count;
    public GameObject player, trigger_collider, limb1, limb2;
    /// <summary>
    /// Counters advanced once per physics step: trigger_timer times the wake-up, and atk_timer,
    /// atk_timer2 and atk_timer3 each script one attack by the value they reach, going back to 0
    /// when that attack ends.
    /// </summary>
    float trigger_timer, atk_timer, atk_timer2, atk_timer3;
    bool is_atk, is_atk2, is_atk3, player_dead, is_dead;
    GameObject temp_limb1, temp_limb2;
    bool is_spawn;
    float blood_timer;

    public float hp = 30;
    float speed = 5;
    string monster_idle = "enemy3 idle";
    string monster_run = "enemy3 run";
    string monster_trigger = "enemy3 trigger";
    string monster_atk = "enemy3 atk1";
    string monster_atk2 = "enemy3 atk2";
    string monster_atk3 = "enemy3 atk3";
    string monster_die = "enemy3 die1";
    /// <summary>
    /// Shared cooldown in physics steps, set to 30 or 20 after an attack; an attack can start only
    /// once it is at or below 0, so the first one waits 40 steps.
    /// </summary>
    float atk_cd = 40;

    // Start is called before the first frame update
    void Start()
    {
        weapon.SetActive(false);
        weapon2.SetActive(false);
        scale = transform.localScale;
        status = "idle";
        rb = gameObject.GetComponent<Rigidbody2D>();
        rb.AddForce(transform.right * start_pos);
    }
    void ChangeAnimationState(string new_state)
    {
        // Skipping a repeat request keeps animator.Play from restarting the clip already playing,
        // which lets FixedUpdate ask for a state every step.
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

        // Decremented on every step, including during attacks and after death, so the value keeps
        // falling below zero until an attack sets it again.
        atk_cd--;
        if (hp <= 5)
        {
            bra.SetActive(false);
        }
        if (!is_dead)
        {
            // When the player's HP is gone and neither attack 1 nor attack 2 is mid-swing, the
            // trigger and first two attack colliders are disabled and the enemy drops back to
            // idle; attack 3 is not part of this check.
            if(player.GetComponent<新血姬player>().HP<=0&& atk_timer==0 && atk_timer2 == 0)
            {
                trigger_collider.SetActive( false);
                atk_collider.SetActive(false);
                atk_collider2.SetActive(false);
                trigger_timer = 0;
                status = "idle";
            }
            if (status=="idle")
            {
                rb.velocity = new Vector2(0, rb.velocity.y);
                ChangeAnimationState(monster_idle);

            }

            // While the cooldown is positive the idle clip is requested unless the enemy is
            // running; blocks later in this same step can still request another clip.
            if(atk_cd>0 && current_state != monster_run)
            {
                ChangeAnimationState(monster_idle);
            }
            // Wakes on player contact or on any change of hp from 30, that is the first hit. The
            // trigger_timer <= 5 guard limits this to the wake-up window, so an enemy that is
            // already chasing is never set back to triggered.
            if (trigger_collider.GetComponent<trigger_collider_ctrl>().is_collide || hp!=30)
            {
                if(trigger_timer <= 5)
                {
                    status = "triggered";
                    gameObject.tag = "monster";
                }

            }
            if (status == "triggered")
            {
                ChangeAnimationState(monster_trigger);
                trigger_timer++;
            }
            // trigger_timer reaches 6 on the sixth triggered step, and the status becomes move in
            // that same step.
            if (trigger_timer > 5)
            {
                status = "move";
            }
            if (status == "move" && !is_atk && !is_atk2 && !is_atk3)
            {
                ChangeAnimationState(monster_run);
                // Inside the 0.5 unit band around the player's x neither branch runs, so the
                // current horizontal velocity is left as it is.
                if (gameObject.transform.position.x > player.transform.position.x + 0.5f)
                {
                    rb.velocity = new Vector2(-speed, rb.velocity.y);
                }
                if (gameObject.transform.position.x < player.transform.position.x -0.5f)
                {
                    rb.velocity = new Vector2(speed, rb.velocity.y);
                }
            }
            // The attacks are checked in the order 1, 2, 3 within a step, and each needs the other
            // two flags false, so when several attack colliders report the player at once attack 1
            // wins, then attack 2.
            if (status == "move" && atk_collider.GetComponent<trigger_collider_ctrl>().is_collide && !is_atk2 && !is_atk3 && atk_cd<=0)
            {
                is_atk = true;

            }
            if (is_atk)
            {
                atk_timer++;
            }
            // Attack 1 in physics steps: at 1 the clip starts and the enemy stops, at 30 the slash
            // sound plays, at 50 it lunges at 130 × localScale.x with the hitbox on, at 60 the
            // hitbox goes off and it slows to localScale.x, and at 85 it ends with a 30-step
            // cooldown. Chasing is suspended throughout because is_atk is set.
            if (atk_timer == 1)
            {
                ChangeAnimationState(monster_atk);
                rb.velocity = new Vector2(0, rb.velocity.y);
            }
            
            if (atk_timer == 30)
            {
                audio_source2.PlayOneShot(slash);
            }
            if (atk_timer == 50)
            {
                rb.velocity = new Vector2(transform.localScale.x * 130,rb.velocity.y);
                weapon.SetActive(true);
                if (transform.localScale.x > 0)
                {
                    Instantiate(knife_light2, knife_point.transform.position, Quaternion.identity);
                }
                if (transform.localScale.x < 0)
                {
                    Instantiate(knife_light1, knife_point.transform.position, Quaternion.identity);
                }
            }
            if (atk_timer == 60)
            {
                weapon.SetActive(false);
                rb.velocity = new Vector2(transform.localScale.x * 1, rb.velocity.y);
            }
            if (atk_timer == 85)
            {
                is_atk = false;
                atk_timer = 0;
                atk_cd = 30;
            }
            //atk2
            if (status == "move" && atk_collider2.GetComponent<trigger_collider_ctrl>().is_collide && !is_atk && !is_atk3 && atk_cd <= 0)
            {
                is_atk2 = true;

            }
            if (is_atk2)
            {
                atk_timer2++;
            }
            // Attack 2 is a leap: it stops at 1 and is pushed up with force 700 at 45. From 49 to
            // 69 it steers toward the player at 9 units, with x velocity zeroed inside the 0.5
            // band. The slash sound plays at 55. At 75 weapon2 comes on, shock is raised and the
            // enemy slams down with force -2500. weapon2 goes off at 85, and the attack ends at
            // 110 with a 20-step cooldown.
            if (atk_timer2 == 1)
            {
                ChangeAnimationState(monster_atk2);
                rb.velocity = new Vector2(0, rb.velocity.y);
            }
            if (atk_timer2 == 45)
            {
                rb.AddForce(transform.up * 700);
            }
            if(atk_timer2>48 && atk_timer2 < 70)
            {
                if (gameObject.transform.position.x > player.transform.position.x + 0.5f)
                {
                    rb.velocity = new Vector2(-9f, rb.velocity.y);
                }
                if (gameObject.transform.position.x < player.transform.position.x - 0.5f)
                {
                    rb.velocity = new Vector2(9f, rb.velocity.y);
                }
                if (gameObject.transform.position.x > player.transform.position.x - 0.5f && gameObject.transform.position.x < player.transform.position.x + 0.5f)
                {
                    rb.velocity = new Vector2(0, rb.velocity.y);
                }
            }
            if (atk_timer2 == 55)
            {
                audio_source2.PlayOneShot(slash);
            }
            if (atk_timer2 == 75)
            {
                if (transform.localScale.x > 0)
                {
                    Instantiate(knife_light2, knife_point.transform.position, Quaternion.identity);
                }
                if (transform.localScale.x < 0)
                {
                    Instantiate(knife_light1, knife_point.transform.position, Quaternion.identity);
                }
                weapon2.SetActive(true);
                shock.Invoke();
                rb.velocity = new Vector2(transform.localScale.x * 5, rb.velocity.y);
                rb.AddForce(transform.up * -2500);
            }
            if (atk_timer2 == 80)
            {
                rb.velocity = new Vector2(transform.localScale.x * 1, rb.velocity.y);
            }
            if (atk_timer2 == 85)
            {
                weapon2.SetActive(false);
            }
            if (atk_timer2 == 110)
            {
                is_atk2 = false;
                atk_timer2 = 0;
                atk_cd = 20;
            }

            //atk3
            if (status == "move" && atk_collider3.GetComponent<trigger_collider_ctrl>().is_collide && !is_atk && !is_atk2 && atk_cd <= 0)
            {
                is_atk3 = true;

            }
            if (is_atk3)
            {
                atk_timer3++;
            }
            // Attack 3 is the short one: the clip starts and the enemy stops at 1, the slash sound
            // plays at 2, the hitbox is live only for steps 22 to 24, and the attack ends at 45
            // with a 20-step cooldown.
            if (atk_timer3 == 1)
            {
                ChangeAnimationState(monster_atk3);
                rb.velocity = new Vector2(0, rb.velocity.y);
            }
            if (atk_timer3 == 2)
            {
                audio_source2.PlayOneShot(slash);
            }
            if (atk_timer3 == 22)
            {
                weapon.SetActive(true);
                if (transform.localScale.x > 0)
                {
                    Instantiate(knife_light2, knife_point.transform.position, Quaternion.identity);
                }
                if (transform.localScale.x < 0)
                {
                    Instantiate(knife_light1, knife_point.transform.position, Quaternion.identity);
                }
            }
            
            if (atk_timer3 == 25)
            {
                weapon.SetActive(false);
            }
            if (atk_timer3 == 45)
            {
                is_atk3 = false;
                atk_timer3 = 0;
                atk_cd = 20;
            }


            // Facing follows the sign of horizontal velocity, with a 0.01 margin so small drift
            // doesn't flip the sprite; at near-zero speed the previous facing is kept.
            Vector3 theScale = transform.localScale;
            if (rb.velocity.x < -0.01)
            {
                theScale.x = scale.x;
            }
            if (rb.velocity.x > 0.01)
            {
                theScale.x = -scale.x;
            }
            transform.localScale = theScale;
        }

    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
    }
    /// <summary>
    /// Each entry of a collider tagged player_weapon costs exactly 1 hp, so an enemy at 30 hp needs
    /// 30 separate hits; hits after death are ignored.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "player_weapon" && !is_dead)
        {
            float temp = UnityEngine.Random.Range(0f, 10f);
            hp -=1;
            Instantiate(particle_blood, blood_pos.transform.position, Quaternion.identity);
            
            audio_source.PlayOneShot(scream1);
        }
    }

    /// <summary>
    /// Death is handled per rendered frame. The is_dead check lets the die clip and scream play
    /// once, and setting is_dead stops all FixedUpdate behaviour except the cooldown and bra
    /// checks.
    /// </summary>
    private void Update()
    {
        if (hp <= 0)
        {
            if (!is_dead)
            {
                
                ChangeAnimationState(monster_die);
                audio_source.PlayOneShot(scream2);
            }

            is_dead = true;
            // The two limbs are spawned once, with fixed velocities (-5, 4) and (-2, 4) that don't
            // depend on facing.
            if (!is_spawn)
            {
                temp_limb1=Instantiate(limb1, blood_pos.transform.position, Quaternion.identity);
                temp_limb2=Instantiate(limb2, blood_pos.transform.position, Quaternion.identity);
                temp_limb1.GetComponent<Rigidbody2D>().velocity = new Vector2(-5,4);
                temp_limb2.GetComponent<Rigidbody2D>().velocity = new Vector2(-2, 4);
                is_spawn = true;
            }
            blood_timer++;

            // Blood spawns on frames 1, 6, 11 and so on while blood_timer is below 500, which
            // gives 100 particles in all; the spacing is counted in frames, not seconds.
            if(blood_timer%5==1 && blood_timer < 500)
            {
                Instantiate(particle_blood, blood_pos.transform.position, Quaternion.identity);
            }
            // These lines run every frame after death, keeping both weapon hitboxes off and the
            // body on the "dead enemy" layer.
            weapon.SetActive(false);
            weapon2.SetActive(false);
            gameObject.layer = LayerMask.NameToLayer("dead enemy");


        }
    }

}
