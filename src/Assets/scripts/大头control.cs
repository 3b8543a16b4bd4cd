/*
 * Enemy that sits until provoked, roars, then chases the player and picks one of four attacks
 * according to which attack sensor reports contact. FixedUpdate runs a string status plus
 * per-attack step counters, with one shared cooldown, atk_cd, gating every new attack.
 * OnTriggerEnter2D applies player weapon hits, which set is_hit for a 105-step stagger. Update
 * holds a finishing pose once the player is dead and, at 0 hp, spawns gold, blood and limbs and
 * moves the body to the "dead enemy" layer. It reads is_dead and atk_damage from the player's
 * 新玩家ctrl.
 */
using UnityEngine;

public class 大头control : MonoBehaviour
{
    //animation changing
    public Vector2 scale;
    /// <summary>
    /// Holds "idle", "triggered" or "move"; Start sets "idle".
    /// </summary>
    string status;
    Rigidbody2D rb;
    public Animator animator;
    public GameObject dead;
    public GameObject head;
    public string current_state;
    //states and actions
    //states
    string monster_idle = "monster1_idle";
    string mnother_sitting = "boss5 sitting";
    string monster_run = "monster1_run";
    string monster_trigger = "monster1_trigger";
    string monster_atk = "monster1_atk";
    string monster_atk2 = "monster1_atk2";
    string monster_dash = "boss5 dash";
    string monster_atk3 = "boss5 atk2";
    string monster_atk4 = "boss5 atk4";
    string monster_atk5 = "boss3_atk5";
    string monster_atk6 = "boss5 atk3";
    string monster_die = "monster1_die";
    string monster_finish = "monster1_finish";
    string monster_sprint = "monster_sprint";
    string monster_fall = "monster1_fall";
    //actions
    public float start_pos;
    public GameObject weapon;
    public GameObject weapon2;
    public GameObject weapon3;
    public GameObject blood_pos;
    public GameObject head_pos;
    public GameObject gold;
    //PICTURE STUFF
    public GameObject pic_blood1;
    public GameObject pic_blood2;
    public GameObject pic_blood3;
    public GameObject pic_blood4;
    public GameObject particle_blood;
    public GameObject Big_BLOOD;
    //attributes
    public float hp = 8;
    /// <summary>
    /// Kept from Start so that any damage, seen as hp no longer equal to this, provokes the enemy
    /// even without the sensor.
    /// </summary>
    float start_hp;
    float speed = 2;
    /// <summary>
    /// Shared cooldown for all four attacks, lowered by one each physics step; an attack can start
    /// only at 0 or below. Attacks 1 and 2 reset it to 5, the dash and the leap to 2, and a stagger
    /// sets it to 0.
    /// </summary>
    float atk_cd = 40;
    bool is_hit;
    //SFX
    public AudioClip scream1;
    public AudioClip scream2;
    public AudioClip slash;
    public AudioClip roar;
    public AudioClip step;
    public AudioClip gore;
    public AudioSource audio_source;
    public AudioSource audio_source2;
    public AudioSource audio_source3;
    //setup
    public GameObject atk_collider;
    public GameObject atk_collider2;
    public GameObject atk_collider3;
    public GameObject atk_collider4;
    /// <summary>
    /// Object named "no blood" whose 没血 component's no_blood flag suppresses the blood decals and
    /// the large death splash.
    /// </summary>
    GameObject no_blood;
    float blood_count;
    GameObject player;
    public GameObject trigger_collider;
    public GameObject knife1;
    public GameObject knife2;
    public GameObject knifepos;
    /// <summary>
    /// Counts steps spent in "triggered"; it stops at 101 once status becomes "move".
    /// </summary>
    float trigger_timer;
    float atk_timer;
    float atk_timer2;
    float atk_timer3;
    float atk_timer4;
    bool is_atk;
    bool is_atk2;
    bool is_atk3;
    bool is_atk4;
    bool player_dead;
    bool is_dead;
    /// <summary>
    /// Steps of the current stagger; a new hit during a stagger does not restart the count.
    /// </summary>
    float hit_timer;
    //LIMBS
    public GameObject limb1;
    public GameObject limb2;
    public GameObject limb3;
    public GameObject limb4;
    public GameObject limb5;
    public GameObject limb6;
    public GameObject limb7;
    GameObject temp_limb1;
    GameObject temp_limb2;
    GameObject temp_limb3;
    GameObject temp_limb4;
    GameObject temp_limb5;
    GameObject temp_limb6;
    GameObject temp_limb7;
    /// <summary>
    /// Drives footsteps: one every 42 steps while hp is above 4, one every 15 steps at 4 or below.
    /// </summary>
    float foot_timer;
    bool is_spawn;
    float blood_timer;
    // Start is called before the first frame update
    void Start()
    {
        weapon.SetActive(false);
        weapon2.SetActive(false);
        weapon3.SetActive(false);
        // The starting scale is kept so turning only flips the sign of x.
        scale = transform.localScale;
        status = "idle";
        rb = gameObject.GetComponent<Rigidbody2D>();
        // A one-off push along the object's right axis, sized by start_pos.
        rb.AddForce(transform.right * start_pos);
        player = GameObject.Find("新玩家");
        no_blood = GameObject.Find("no blood");
        start_hp = hp;
    }
    void ChangeAnimationState(string new_state)
    {
        if (current_state == new_state) return;
        animator.Play(new_state);
        current_state = new_state;
    }
    void FixedUpdate()
    {
        
        // While staggered, attacks 1 and 2 are cancelled every step: flags and timers are cleared,
        // weapons hidden, and audio_source3, which plays their wind-up, stopped. atk_cd becomes 0
        // so an attack can start as soon as the stagger ends. The dash and the leap are not
        // cleared here.
        if (is_hit && !is_dead)
        {
            hit_timer += 1;
            ChangeAnimationState(monster_fall);
            is_atk = false;
            atk_timer = 0;
            weapon.SetActive(false);
            atk_cd = 0;
            atk_timer2 = 0;
            weapon2.SetActive(false);
            is_atk2 = false;
            audio_source3.Stop();
        }
        // A stagger lasts 105 physics steps counted from the first hit, then ends in the step the
        // count reaches 105.
        if (hit_timer >= 105)
        {
            hit_timer = 0;
            is_hit = false;
        }
        if (hp <= 0)
        {
            blood_timer += 1;
        }
        // player_dead is never cleared once set, so the enemy stays out of the behaviour block and
        // Update keeps the finishing animation.
        if (player.GetComponent<新玩家ctrl>().is_dead)
        {
            player_dead = true;
        }
        // The cooldown keeps running down while idle, staggered or dead.
        atk_cd -= 1;
        if (!is_dead && !player_dead)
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
            // Provoked by the sensor or by any damage. The trigger_timer guard lets this assign
            // "triggered" only in the first few steps, so later contact cannot throw a moving
            // enemy back into the roar. The "monster" tag is what 塔防小人melee counts as a damaging
            // hit.
            if (trigger_collider.GetComponent<trigger_collider_ctrl>().is_collide || hp != start_hp)
            {
                if (trigger_timer <= 5)
                {
                    status = "triggered";
                    gameObject.tag = "monster";
                }
            }
            // trigger_timer advances only while not staggered, so hits during the roar delay the
            // chase: the roar sound plays at step 30 and the chase starts after step 100.
            if (status == "triggered" && !is_hit)
            {
                ChangeAnimationState(monster_trigger);
                trigger_timer += 1;
            }
            if (trigger_timer == 30)
            {
                //reaction sound
                audio_source.PlayOneShot(roar);
            }
            if (trigger_timer > 100)
            {
                status = "move";
            }
            // Chase: moves at speed toward the player while more than 2 units away on x; inside
            // that band x velocity halves each step, e.g. 6, 3, 1.5. At 4 hp or less it switches
            // to the sprint animation and speed stays 6 for the rest of the fight.
            if (status == "move" && !is_atk && !is_atk2 && !is_atk3 && !is_atk4 && !is_hit)
            {
                foot_timer += 1;
                if (foot_timer % 42 == 0 && hp > 4)
                {
                    //foot sounds
                    audio_source2.PlayOneShot(step);
                }
                else if (foot_timer % 15 == 0 && hp <= 4)
                {
                    //foot sounds
                    audio_source2.PlayOneShot(step);
                }
                if (hp > 4)
                {
                    ChangeAnimationState(monster_run);
                }
                else if (hp <= 4)
                {
                    ChangeAnimationState(monster_sprint);
                    speed = 6;
                }
                if (gameObject.transform.position.x > player.transform.position.x + 2)
                {
                    rb.velocity = new Vector2(-speed, rb.velocity.y);
                }
                else if (gameObject.transform.position.x < player.transform.position.x - 2)
                {
                    rb.velocity = new Vector2(speed, rb.velocity.y);
                }
                else
                {
                    rb.velocity = new Vector2(0.5f * rb.velocity.x, rb.velocity.y);
                }
            }
            // Attacks are checked in order 1 to 4 within one step, and each start sets its flag
            // before the next check. When several sensors report contact, the lowest-numbered
            // attack wins.
            if (status == "move" && atk_collider.GetComponent<trigger_collider_ctrl>().is_collide && !is_atk2 && !is_atk3 && !is_atk4 && atk_cd <= 0 && !is_hit)
            {
                is_atk = true;
            }
            if (is_atk)
            {
                atk_timer += 1;
            }
            // Attack 1 timeline: animation at step 1, wind-up sound at 5, weapon on and a knife
            // thrown at 46, weapon off at 48, and the end at 74 with atk_cd 5.
            if (atk_timer == 1)
            {
                ChangeAnimationState(monster_atk);
            }
            if (atk_timer == 5)
            {

                audio_source3.Play();
            }
            if (atk_timer == 46)
            {
                weapon.SetActive(true);
                //attack sound

                if (transform.localScale.x > 0)
                {
                    // knife2 when localScale.x is positive and knife1 when it is negative,
                    // matching the facing set by the turning code below.
                    Instantiate(knife2, knifepos.transform.position, Quaternion.identity);
                }
                if (transform.localScale.x < 0)
                {
                    Instantiate(knife1, knifepos.transform.position, Quaternion.identity);
                }
            }
            if (atk_timer == 48)
            {
                weapon.SetActive(false);
            }
            if (atk_timer == 74)
            {

                is_atk = false;
                atk_timer = 0;
                atk_cd = 5;
            }
            if (status == "move" && atk_collider2.GetComponent<trigger_collider_ctrl>().is_collide && !is_atk && !is_atk3 && !is_atk4 && atk_cd <= 0 && !is_hit)
            {
                is_atk2 = true;

            }
            if (is_atk2)
            {
                atk_timer2 += 1;
            }
            // Attack 2 follows the same 74-step timeline with its own animation and the sound at
            // step 15; weapon2 is active only for steps 46 and 47, and no knife is thrown.
            if (atk_timer2 == 1)
            {
                ChangeAnimationState(monster_atk2);
            }
            if (atk_timer2 == 15)
            {

                audio_source3.Play();
            }
            if (atk_timer2 == 46)
            {
                weapon2.SetActive(true);
            }
            if (atk_timer2 == 48)
            {
                weapon2.SetActive(false);
            }
            if (atk_timer2 == 74)
            {

                is_atk2 = false;
                atk_timer2 = 0;
                atk_cd = 5;
            }
            // Unlike attacks 1 and 2, the dash has no is_hit check, so it can start during a
            // stagger.
            if (status == "move" && atk_collider3.GetComponent<trigger_collider_ctrl>().is_collide && !is_atk && !is_atk2 && !is_atk4 && atk_cd <= 0)
            {
                is_atk3 = true;
            }
            if (is_atk3)
            {
                atk_timer3 += 1;
            }
            // Dash: animation and slash sound at step 1, a burst at step 3, a slow-down at 12, and
            // the end at 14 with atk_cd 2. For example, with localScale.x of 1 the x velocity is
            // -100 for steps 3–11, then -1.
            if (atk_timer3 == 1)
            {
                ChangeAnimationState(monster_dash);
                audio_source2.PlayOneShot(slash);
            }
            if (atk_timer3 == 3)
            {
                rb.velocity = new Vector2(transform.localScale.x * (-100), rb.velocity.y);
            }
            if (atk_timer3 == 12)
            {
                rb.velocity = new Vector2(transform.localScale.x * (-1), rb.velocity.y);
            }
            if (atk_timer3 == 14)
            {
                is_atk3 = false;
                atk_timer3 = 0;
                atk_cd = 2;

            }
            if (status == "move" && atk_collider4.GetComponent<trigger_collider_ctrl>().is_collide && !is_atk && !is_atk2 && !is_atk3 && atk_cd <= 0)
            {
                is_atk4 = true;
            }
            if (is_atk4)
            {
                atk_timer4 += 1;
            }
            // Leap: a push along +localScale.x at step 5, slowed at 15, and an upward force at 22.
            // At step 40 it is placed 10 units times localScale.x beside the player and 3.2 above.
            if (atk_timer4 == 1)
            {
                ChangeAnimationState(monster_atk6);
            }
            if (atk_timer4 == 5)
            {

                rb.velocity = new Vector2(transform.localScale.x * 30f, rb.velocity.y);
            }
            if (atk_timer4 == 15)
            {

                rb.velocity = new Vector2(transform.localScale.x * 1f, rb.velocity.y);
            }
            if (atk_timer4 == 22)
            {
                rb.AddForce(transform.up * 2000f);
            }
            if(atk_timer4 == 40)
            {
                // Turning is skipped for this whole attack, so localScale.x is still the facing
                // from before it began; e.g. a player at x 4 with localScale.x of 1 puts the enemy
                // at x 14.
                float pos_x = player.transform.position.x+transform.localScale.x*10;
                float pos_y = player.transform.position.y+3.2f;
                gameObject.transform.position = new Vector2(pos_x, pos_y);
                audio_source2.PlayOneShot(slash);
            }
            if (atk_timer4 == 41)
            {
                rb.AddForce(transform.up * 10f);
            }
            if (atk_timer4 == 51)
            {

                // Slam: a large downward force plus an x velocity of 30 times localScale.x, signed
                // by which side of the player the enemy is on. Within 0.1 units of the player's x,
                // the velocity is left unchanged.
                rb.AddForce(transform.up * -6000f);
                if (gameObject.transform.position.x > player.transform.position.x + 0.1f)
                {
                    rb.velocity = new Vector2(transform.localScale.x * -30, rb.velocity.y);
                }
                if (gameObject.transform.position.x < player.transform.position.x - 0.1f)
                {
                    rb.velocity = new Vector2(transform.localScale.x * 30, rb.velocity.y);
                }
            }
            // weapon3 is active for steps 55–67, a knife is thrown at 63, and the attack ends at
            // 80 with atk_cd 2.
            if (atk_timer4 == 55)
            {
                //attack sound
                weapon3.SetActive(true);
            }
            if (atk_timer4 == 63)
            {

                if (transform.localScale.x > 0)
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
                rb.velocity = new Vector2(transform.localScale.x, rb.velocity.y);
            }
            if (atk_timer4 == 80)
            {
                is_atk4 = false;
                atk_timer4 = 0;
                atk_cd = 2;

            }
            //转向
            Vector3 localScale = transform.localScale;
            // Faces the player unless idle, staggered, or in attack 1, 2 or 4; the 0.1-unit band
            // avoids flipping when directly above or below. The dash is not in this list, so
            // facing can change during it.
            if (!is_atk2 && !is_atk4 && !is_atk && status!="idle"&&!is_hit)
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
            // Written back every step, unchanged when the branch above was skipped.
            transform.localScale = localScale;
        }
    }
    void OnCollisionEnter2D(Collision2D collision)
    {

    }
    void OnTriggerEnter2D(Collider2D collision)
    {
        // Weapon hits count only while alive, and each one also staggers the enemy and pushes it
        // back.
        if (collision.gameObject.tag == "player_weapon" && !is_dead)
        {
            Instantiate(particle_blood, blood_pos.transform.position, Quaternion.identity);
            // temp is a float from 0 to 10: 8 and up gives pic_blood1, below 3 pic_blood2, 3 to 5
            // pic_blood3, and between 5 and 8 pic_blood4.
            float temp = Random.Range(0f, 10f);
            if (!no_blood.GetComponent<没血>().no_blood)
            {
                if (temp >= 8)
                {
                    Instantiate(pic_blood1, blood_pos.transform.position, Quaternion.identity);
                }
                else if (temp < 3)
                {
                    Instantiate(pic_blood2, blood_pos.transform.position, Quaternion.identity);
                }
                else if (temp >= 3 && temp <= 5)
                {
                        Instantiate(pic_blood3, blood_pos.transform.position, Quaternion.identity);
                    }
                else if (temp > 5 && temp < 8)
                {
                        Instantiate(pic_blood4, blood_pos.transform.position, Quaternion.identity);
                    }
            }
            is_hit = true;
            // The push runs along the right axis scaled by this object's own localScale.x, so its
            // sign follows the facing.
            rb.AddForce(transform.right * base.gameObject.transform.localScale.x * 2600f);
            // Damage is the player's current atk_damage; e.g. 8 hp with atk_damage 2 lasts four
            // hits.
            hp -= player.GetComponent<新玩家ctrl>().atk_damage;
            audio_source.PlayOneShot(scream1);
        }
    }
    // Update is called once per frame
    void Update()
    {
        // Runs every frame once the player has died, holding the finishing animation with no x
        // movement.
        if (player_dead && !is_dead)
        {
            ChangeAnimationState(monster_finish);
            rb.velocity = new Vector2(0, rb.velocity.y);
        }
        if (hp <= 0)
        {
            
            // Runs once: is_dead set here also ends the FixedUpdate behaviour and blocks further
            // weapon hits.
            if (!is_dead)
            {
                audio_source.PlayOneShot(scream2);
                if (!no_blood.GetComponent<没血>().no_blood)
                {
                    Instantiate(Big_BLOOD, blood_pos.transform.position, Quaternion.identity);
                }
                Instantiate(gold, blood_pos.transform.position, Quaternion.identity);
                is_dead = true;
                audio_source3.Stop();
            }
            // Limbs spawn once from head_pos: temp of 6 or more throws limb1 alone, otherwise
            // limbs 2 to 7. Each velocity and spin is multiplied by localScale.x, so they fly and
            // turn according to the facing at death.
            if (!is_spawn)
            {
                float temp = Random.Range(0f, 10f);
                audio_source2.PlayOneShot(gore);
                if (temp >= 6)
                {
                    temp_limb1 = Instantiate(limb1, head_pos.transform.position, Quaternion.identity);
                    temp_limb1.GetComponent<Rigidbody2D>().velocity = new Vector2(base.gameObject.transform.localScale.x*18, 25);
                    temp_limb1.GetComponent<Rigidbody2D>().AddTorque(base.gameObject.transform.localScale.x*5f,ForceMode2D.Impulse);
                }
                else
                {
                    temp_limb2 = Instantiate(limb2, head_pos.transform.position, Quaternion.identity);
                    temp_limb2.GetComponent<Rigidbody2D>().velocity = new Vector2(base.gameObject.transform.localScale.x*25, 14);
                    temp_limb2.GetComponent<Rigidbody2D>().AddTorque(base.gameObject.transform.localScale.x*8f, ForceMode2D.Impulse);
                    temp_limb3 = Instantiate(limb3, head_pos.transform.position, Quaternion.identity);
                    temp_limb3.GetComponent<Rigidbody2D>().velocity = new Vector2(base.gameObject.transform.localScale.x*10, 6);
                    temp_limb3.GetComponent<Rigidbody2D>().AddTorque(base.gameObject.transform.localScale.x*2f, ForceMode2D.Impulse);
                    temp_limb4 = Instantiate(limb4, head_pos.transform.position, Quaternion.identity);
                    temp_limb4.GetComponent<Rigidbody2D>().velocity = new Vector2(base.gameObject.transform.localScale.x*16, 8);
                    temp_limb4.GetComponent<Rigidbody2D>().AddTorque(base.gameObject.transform.localScale.x * (-2), ForceMode2D.Impulse);
                    temp_limb5 = Instantiate(limb5, head_pos.transform.position, Quaternion.identity);
                    temp_limb5.GetComponent<Rigidbody2D>().velocity = new Vector2(base.gameObject.transform.localScale.x*21, 2);
                    temp_limb5.GetComponent<Rigidbody2D>().AddTorque(base.gameObject.transform.localScale.x*8f, ForceMode2D.Impulse);
                    temp_limb6 = Instantiate(limb6, head_pos.transform.position, Quaternion.identity);
                    temp_limb6.GetComponent<Rigidbody2D>().velocity = new Vector2(base.gameObject.transform.localScale.x*7, 2);
                    temp_limb6.GetComponent<Rigidbody2D>().AddTorque(base.gameObject.transform.localScale.x*2f, ForceMode2D.Impulse);
                    temp_limb7 = Instantiate(limb7, head_pos.transform.position, Quaternion.identity);
                    temp_limb7.GetComponent<Rigidbody2D>().velocity = new Vector2(base.gameObject.transform.localScale.x*19, 14);
                    temp_limb7.GetComponent<Rigidbody2D>().AddTorque(base.gameObject.transform.localScale.x*8f, ForceMode2D.Impulse);
                }
                is_spawn = true;
            }
            // Everything from here repeats every frame while hp is 0 or below, so the downward
            // force is added each frame and x velocity stays 0.
            ChangeAnimationState(monster_die);
            dead.SetActive(true);
            weapon.SetActive(false);
            weapon2.SetActive(false);
            weapon3.SetActive(false);
            gameObject.layer = LayerMask.NameToLayer("dead enemy");
            rb.AddForce(transform.up * -4000f);
            rb.velocity = new Vector2(0, rb.velocity.y);
        }
    }
}
