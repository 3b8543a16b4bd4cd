/*
 * Runs one melee enemy in a 2D scene. It sits until a trigger zone reports contact or its hp drops
 * below 260, plays a trigger animation, then chases the player and uses one of two timed attacks
 * that briefly switch on a weapon object. FixedUpdate drives all behaviour with per-step counters
 * (hit_timer, trigger_timer, atk_timer, atk_timer2, atk_cd), so every timing is counted in physics
 * steps, not seconds. OnTriggerEnter2D applies damage, knockback and blood from player weapon
 * hits, while Update handles death and the finishing animation once the player is dead.
 */
using UnityEngine;
using System;


public class butcher_ctrl : MonoBehaviour
{
    /// <summary>
    /// These strings go to Animator.Play through ChangeAnimationState, so they must match state
    /// names in the animator controller.
    /// </summary>
    private string monster_idle = "knife_idle";
    private string mnother_sitting = "knife_sitting";
    private string monster_run = "knife_walk";
    private string monster_trigger = "knife_trigger";
    private string monster_atk = "knife_atk1";
    private string monster_atk2 = "knife_atk2";
    private string monster_die = "knife_death";
    private string monster_finish = "knife_finish";
    private string monster_fall = "knife_hit";
    /// <summary>
    /// Taken from localScale in Start; facing is flipped by setting x to +scale.x or -scale.x,
    /// which keeps the original size.
    /// </summary>
    public Vector2 scale;
    /// <summary>
    /// Takes the values "idle", "triggered" or "move" and selects which branch of FixedUpdate acts.
    /// </summary>
    private string status;
    /// <summary>
    /// FixedUpdate compares hp against 260 to detect first damage, so changing this default without
    /// that check makes the enemy trigger at once.
    /// </summary>
    public float hp = 260f;
    private float speed = 2;
    private Rigidbody2D rb;
    public Animator animator;
    public GameObject dead;
    public string current_state;
    public float start_pos;
    private GameObject limb1;
    private GameObject limb2;
    public GameObject blood_pos;
    public GameObject head_pos;
    public GameObject gold;

    public GameObject pic_blood1;
    public GameObject pic_blood2;
    public GameObject pic_blood3;
    public GameObject pic_blood4;
    public GameObject particle_blood;
    public GameObject Big_BLOOD;
    /// <summary>
    /// Set on the sixth weapon hit; while true, attacks are cancelled and the hit animation plays
    /// until hit_timer reaches 40.
    /// </summary>
    bool is_hit;
    GameObject temp_gold1;
    GameObject temp_gold2;
    GameObject temp_gold3;
    GameObject temp_gold4;
    GameObject temp_gold5;
    GameObject temp_gold6;
    GameObject temp_gold7;
    GameObject temp_gold8;
    public AudioClip scream1;
    public AudioClip scream2;
    public AudioClip slash;
    public AudioClip gore;
    public AudioSource audio_source;
    public AudioSource audio_source2;
    public AudioSource audio_source3;
    public GameObject weapon;
    public GameObject atk_collider;
    public GameObject atk_collider2;
    float hit_counter = 0;
    GameObject no_blood;
    float blood_count = 0;
    GameObject player;
    public GameObject trigger_collider;
    public GameObject knifepos;

    SpriteRenderer spriteRenderer;
    float trigger_timer;
    float atk_timer;
    float atk_timer2;
    /// <summary>
    /// Counts down by one each physics step, and an attack can begin only at zero or below; the
    /// initial 40 delays the first attack.
    /// </summary>
    float atk_cd = 40;
    bool is_atk;
    bool is_atk2;
    bool is_atk3;
    bool is_atk4;
    bool player_dead;
    bool is_dead;
    float hit_timer;
    public AudioClip roar;
    bool is_spawn;
    float blood_timer;
    void Start()
    {
        weapon.SetActive(false);
        scale = transform.localScale;
        status = "idle";
        rb = gameObject.GetComponent<Rigidbody2D>();
        // Gives an initial push along the object's right axis whose strength is start_pos.
        rb.AddForce(transform.right * start_pos);
        // FixedUpdate and OnTriggerEnter2D read 新玩家ctrl from this object for its death flag and
        // attack damage.
        player = GameObject.Find("新玩家");
        no_blood = GameObject.Find("no blood");




    }

    /// <summary>
    /// Returns early when the state is already playing, because FixedUpdate requests states every
    /// step and Play would otherwise restart the animation from its first frame.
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
        // The stagger cancels both attacks, resets their timers and hides the weapon. Zeroing
        // atk_cd lets an attack start as soon as the stagger ends.
        if (is_hit&&!is_dead)
        {
            hit_timer += 1;
            ChangeAnimationState(monster_fall);
            is_atk = false;
            atk_timer = 0f;
            atk_cd = 0f;
            atk_timer2 = 0;
            is_atk2 = false;
            weapon.SetActive(false);
            audio_source3.Stop();
        }
        // After 40 steps the stagger ends and hit_counter resets, so six more hits are needed for
        // the next stagger.
        if (hit_timer >= 40)
        {
            hit_counter = 0;
            hit_timer = 0f;
            is_hit = false;
        }
        if (hp <= 0)
        {
            blood_timer += 1;

        }
        // Latches once the player is dead; from then on FixedUpdate stops all behaviour and Update
        // plays the finishing animation.
        if (player.GetComponent<新玩家ctrl>().is_dead == true)
        {
            player_dead = true;
        }
        atk_cd -= 1;
        if (!is_dead&&!player_dead)
        {
            if (status == "idle")
            {
                rb.velocity = new Vector2(0, rb.velocity.y);
                ChangeAnimationState(mnother_sitting);
            }

            if (atk_cd > 0 && current_state != monster_run && status != "idle" && (!is_hit) && (status != "move"))
            {
                ChangeAnimationState(monster_idle);
            }
            // The trigger_timer <= 5 guard keeps this from setting status back to "triggered"
            // after it has become "move".
            if (trigger_collider.GetComponent<trigger_collider_ctrl>().is_collide == true || hp != 260)
            {
                if (trigger_timer <= 5)
                {
                    status = "triggered";
                    gameObject.tag = "monster";
                }


            }
            // trigger_timer counts steps of the trigger animation: the roar plays at step 20 and
            // chasing begins after step 170, when the counter stops rising.
            if (status == "triggered" && !is_hit)
            {
                ChangeAnimationState(monster_trigger);
                trigger_timer += 1;
            }
            if (trigger_timer == 20)
            {
                audio_source.PlayOneShot(roar);
            }
            if (trigger_timer > 170)
            {
                status = "move";
            }
            // Chases with a one-unit dead zone around the player's x; inside it the horizontal
            // velocity halves each step, so the enemy slides to a stop.
            if (status == "move" && !is_atk && !is_atk2 && !is_atk3 && !is_atk4 && !is_hit)
            {
                ChangeAnimationState(monster_run);
                if (gameObject.transform.position.x > player.transform.position.x + 1)
                {
                    rb.velocity = new Vector2(-speed, rb.velocity.y);
                }
                else if (gameObject.transform.position.x < player.transform.position.x - 1)
                {
                    rb.velocity = new Vector2(speed, rb.velocity.y);
                }
                else { rb.velocity = new Vector2((float)0.5 * rb.velocity.x, rb.velocity.y); }
            }
            // The first attack starts when the inner attack collider reports contact, no other
            // attack runs and the cooldown has expired.
            if (status == "move" && atk_collider.GetComponent<trigger_collider_ctrl>().is_collide == true && !is_atk2 && !is_atk3 && !is_atk4 && atk_cd <= 0 && !is_hit) { is_atk = true; }
            if (is_atk)
            {
                atk_timer += 1;
            }
            // Exact comparisons on float counters work because they rise by 1 from 0 and stay
            // whole numbers. Attack 1 timeline: animation and stop at step 1, sound at 55, weapon
            // active for steps 65 to 67, finished at 140 with a 25-step cooldown.
            if (atk_timer == 1)
            {
                ChangeAnimationState(monster_atk);
                rb.velocity = new Vector2(0, rb.velocity.y);
            }
            if (atk_timer == 55)
            {
                audio_source3.Play();
            }
            if (atk_timer == 65)
            {
                weapon.SetActive(true);
            }
            if (atk_timer == 68)
            {
                weapon.SetActive(false);
            }
            if (atk_timer == 140)
            {
                is_atk = false;
                atk_timer = 0;
                atk_cd = 25;
            }
            // The second attack starts from the outer collider and lunges at double speed,
            // steering toward the player within 0.1 units every step it runs.
            if (status == "move" && atk_collider2.GetComponent<trigger_collider_ctrl>().is_collide == true && !is_atk && !is_atk3 && !is_atk4 && atk_cd <= 0 && !is_hit) { is_atk2 = true; }
            if (is_atk2)
            {
                if (gameObject.transform.position.x > player.transform.position.x + 0.1f)
                {
                    rb.velocity = new Vector2(-2 * speed, rb.velocity.y);
                }
                else if (gameObject.transform.position.x < player.transform.position.x - 0.1f)
                {
                    rb.velocity = new Vector2(2 * speed, rb.velocity.y);
                }


                atk_timer2 += 1;
            }
            // Attack 2 strikes four times: sounds at 25, 85, 165 and 235, and weapon windows at
            // 36–37, 95–96, 175–176 and 250–251. It ends at 290 with a 175-step cooldown.
            if (atk_timer2 == 1)
            {
                ChangeAnimationState(monster_atk2);
            }

            if (atk_timer2 == 25)
            {
                audio_source3.Play();
            }
            if (atk_timer2 == 36)
            {
                weapon.SetActive(true);
            }
            if (atk_timer2 == 38)
            {
                weapon.SetActive(false);
            }
            if (atk_timer2 == 85)
            {
                audio_source3.Play();
            }
            if (atk_timer2 == 95)
            {
                weapon.SetActive(true);
            }
            if (atk_timer2 == 97)
            {
                weapon.SetActive(false);
            }
            if (atk_timer2 == 165)
            {
                audio_source3.Play();
            }
            if (atk_timer2 == 175)
            {
                weapon.SetActive(true);
            }
            if (atk_timer2 == 177)
            {
                weapon.SetActive(false);
            }

            if (atk_timer2 == 235)
            {
                audio_source3.Play();
            }
            if (atk_timer2 == 250)
            {
                weapon.SetActive(true);
            }
            if (atk_timer2 == 252)
            {
                weapon.SetActive(false);
            }
            if (atk_timer2 == 290)
            {

                is_atk2 = false;
                atk_timer2 = 0;
                atk_cd = 175;
            }

            // Faces the player with a 0.1-unit dead zone. Facing is frozen during attack 1 and
            // staggers so the swing keeps its direction, but attack 2 keeps turning as it lunges.
            Vector3 temp = transform.localScale;
            if (!is_atk4 && !is_atk && status != "idle" && !is_hit)
            {
                if (gameObject.transform.position.x > player.transform.position.x + 0.1f)
                {
                    temp.x = scale.x;
                }
                if (gameObject.transform.position.x < player.transform.position.x - 0.1f)
                {
                    temp.x = -scale.x;
                }
            }
            transform.localScale = temp;
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {


    }

    void OnTriggerEnter2D(Collider2D collision)
    {

        // Hits count only while the enemy is alive; hits after death still spawn nothing and deal
        // no damage.
        if (collision.gameObject.tag == "player_weapon" && !is_dead)
        {
            Instantiate(particle_blood, blood_pos.transform.position, Quaternion.identity);
            // The roll selects one blood sprite. For example, 4.2 falls in 3–5 and spawns
            // pic_blood3, 9.1 spawns pic_blood1 and 1.5 spawns pic_blood2.
            float random = UnityEngine.Random.Range(0.0f, 10.0f);
            // The "no blood" scene object controls blood sprites; the particle effect above is
            // spawned either way.
            if (!no_blood.GetComponent<没血>().no_blood)
            {
                if (random >= 8)
                {
                    Instantiate(pic_blood1, blood_pos.transform.position, Quaternion.identity);
                }
                else if (random < 3)
                {
                    Instantiate(pic_blood2, blood_pos.transform.position, Quaternion.identity);
                }
                else if (random >= 3 && random <= 5)
                {
                    Instantiate(pic_blood3, blood_pos.transform.position, Quaternion.identity);
                }
                else if (random > 5 && random < 8)
                {
                    Instantiate(pic_blood4, blood_pos.transform.position, Quaternion.identity);
                }
            }

            hit_counter += 1;

            if (hit_counter >= 6)
            {

                is_hit = true;
            }
            // Knockback is scaled by localScale.x, so its direction flips with the enemy's facing.
            rb.AddForce(transform.right * gameObject.transform.localScale.x * 6000);
            // Damage is read from the player at the time of each hit.
            hp -= player.GetComponent<新玩家ctrl>().atk_damage;
            audio_source.PlayOneShot(scream1);
        }
    }

    // Update is called once per frame
    void Update()
    {

        // Stops movement and plays the finishing animation once FixedUpdate has latched the
        // player's death.
        if (player_dead && !is_dead)
        {
            ChangeAnimationState(monster_finish);
            rb.velocity = new Vector2(0, rb.velocity.y);
        }
        // Runs every frame while hp is at or below zero. is_dead limits the scream, blood, gold
        // and weapon shutdown to the first frame.
        if (hp <= 0)
        {
            if (!is_dead)
            {

                audio_source.PlayOneShot(scream2);
                if (!no_blood.GetComponent<没血>().no_blood)
                {
                    Instantiate(Big_BLOOD, blood_pos.transform.position, Quaternion.identity);
                }

                // Spawns nine coins: one keeps its prefab velocity and eight are thrown. With
                // localScale.x = 1 their x velocities are -10, 10, -3, -4, -5, 4, 5 and 6, each
                // with upward speed 2.
                Instantiate(gold, blood_pos.transform.position, Quaternion.identity);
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
                weapon.SetActive(false);
                audio_source3.Stop();

            }
            // is_spawn separately limits the gore sound to a single play.
            if (!is_spawn)
            {
                float random = UnityEngine.Random.Range(0.0f, 10.0f);
                audio_source2.PlayOneShot(gore);
                is_spawn = true;

            }
            ChangeAnimationState(monster_die);
            // Moves the body to the "dead enemy" layer, whose collisions are set in the project's
            // physics settings.
            gameObject.layer = LayerMask.NameToLayer("dead enemy");
            // Pushes the body down and cancels horizontal motion each frame, so the corpse stays
            // where it fell.
            rb.AddForce(transform.up * -4000f);


            rb.velocity = new Vector2(0, rb.velocity.y);
        }

    }
}
