/*
 * Drives one crow enemy through frame-counted phases. It sits idle until its trigger collider
 * reports contact or its hp differs from 20, plays a trigger animation and a roar, then walks
 * toward the player. When the matching attack collider reports contact, it launches one of two
 * timed attacks. FixedUpdate advances every counter once per physics step, so all timing numbers
 * below are physics steps, not seconds. OnTriggerEnter2D applies weapon hits, knockback and
 * stagger, and Update handles the player-dead freeze and the one-time death burst once hp is zero
 * or below. The is_hit, is_dead and player_dead flags set in one method gate behaviour in the
 * others.
 */
using System;
using UnityEngine;

public class crow_ctrl : MonoBehaviour
{
    /// <summary>
    /// Local scale captured in Start; facing flips reuse its x magnitude, so the sprite keeps its
    /// size on either side.
    /// </summary>
    public Vector2 scale;
    /// <summary>
    /// Behaviour phase, compared by string: "idle", then "triggered", then "move".
    /// </summary>
    string status;
    Rigidbody2D rb;
    public Animator animator;
    public GameObject dead;
    public string current_state;
    /// <summary>
    /// Magnitude of the single push along transform.right applied in Start.
    /// </summary>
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
    public GameObject blood1;
    public GameObject blood2;
    public GameObject blood3;
    /// <summary>
    /// Stagger flag, set on the third weapon hit. While true, attacks are cancelled each step and
    /// each hit deals double damage.
    /// </summary>
    bool is_hit;
    private GameObject temp_gold1;
    private GameObject temp_gold2;
    private GameObject temp_gold3;
    private GameObject temp_gold4;
    private GameObject temp_gold5;
    private GameObject temp_gold6;
    private GameObject temp_gold7;
    private GameObject temp_gold8;
    private GameObject temp_dead;
    public AudioClip scream1;
    public AudioClip scream2;
    public AudioClip slash;
    public AudioClip bite;
    public AudioClip gore;
    public AudioSource audio_source;
    public AudioSource audio_source2;
    public AudioSource audio_source3;
    public AudioSource audio_source4;
    public GameObject weapon;
    public GameObject atk_collider;
    public GameObject atk_collider2;
    /// <summary>
    /// Weapon hits since the last stagger ended; reset when the stagger expires or the player dies.
    /// </summary>
    float hit_counter;
    private GameObject no_blood;
    float blood_count;
    private GameObject player;
    public GameObject trigger_collider;
    public GameObject knifepos;
    SpriteRenderer spriteRenderer;
    /// <summary>
    /// Animator state names passed to ChangeAnimationState; mnother_sitting and monster_finish
    /// reuse the idle clip.
    /// </summary>
    string monster_idle = "crow_idle";
    string mnother_sitting = "crow_idle";
    string monster_run = "crow_walk";
    string monster_trigger = "crow_trigger";
    string monster_atk = "crow_atk1";
    string monster_atk2 = "crow_atk2";
    string monster_die = "crow_die";
    string monster_finish = "crow_idle";
    string monster_fall = "crow_hit";
    /// <summary>
    /// The starting value 20 also serves as the untouched check: any other hp triggers the crow.
    /// </summary>
    public float hp = 20;
    float speed = 3 ;
    /// <summary>
    /// Attack cooldown in steps, decremented every FixedUpdate; an attack starts only at 0 or
    /// below, so the first one waits at least 40 steps.
    /// </summary>
    float atk_cd = 40;
    float trigger_timer;
    float atk_timer;
    float atk_timer2;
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

    /// <summary>
    /// Caches components and looks up the player, hides the weapon hitbox, and gives the body one
    /// initial push.
    /// </summary>
    void Start()
    {
        weapon.SetActive(false);
        scale = gameObject.transform.localScale;
        status = "idle";
        rb = gameObject.GetComponent<Rigidbody2D>();
        rb.AddForce(transform.right * start_pos);
        // Both name lookups run once, and FixedUpdate and the hit handler dereference these
        // objects, so both must exist when the crow starts.
        player = GameObject.Find("新玩家");
        no_blood = GameObject.Find("no blood");

    }
    /// <summary>
    /// Skips animator.Play when the state is already current, so calling this every step does not
    /// restart the clip from its first frame.
    /// </summary>
    void ChangeAnimationState(string new_state)
    {
        if (current_state == new_state) { return; }
        animator.Play(new_state);
        current_state = new_state;
    }
    private void FixedUpdate()
    {
        // While staggered, every step forces the hit clip and cancels both attacks: it resets
        // their timers, hides the weapon and stops the attack sounds. atk_cd drops to 0, so an
        // attack may start as soon as the stagger ends.
        if (is_hit && !is_dead)
        {
            hit_timer++;
            ChangeAnimationState(monster_fall);
            is_atk = false;
            atk_timer = 0;
            atk_cd = 0;
            weapon.SetActive(false);
            atk_timer2 = 0;
            is_atk2 = false;
            audio_source3.Stop();
            audio_source4.Stop();
        }
        // A stagger lasts 260 steps; clearing hit_counter means three fresh hits are needed for
        // the next one.
        if (hit_timer >= 260)
        {
            hit_counter = 0;
            hit_timer = 0;
            is_hit = false;

        }
        if (hp <= 0)
        {
            blood_timer++;
        }
        
        // player_dead latches true and is never cleared here, which stops the whole behaviour
        // block below.
        if(player.GetComponent<新玩家ctrl>().is_dead)
        {
            player_dead = true;
        }
        atk_cd--;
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
        // Contact or any hp change sets the trigger phase and retags the crow "monster". The
        // trigger_timer <= 5 guard stops later contact from pulling status back from "move" to
        // "triggered".
        if (trigger_collider.GetComponent<trigger_collider_ctrl>().is_collide || hp != 20)
        {
            if (trigger_timer <= 5)
            {
                status = "triggered";
                gameObject.tag = "monster";
            }
        }
        // trigger_timer advances only while triggered and not staggered, so it stops at 51 once
        // status becomes "move" and the roar at 20 plays only once.
        if (status == "triggered" && !is_hit)
        {
            ChangeAnimationState(monster_trigger);
            trigger_timer++;
        }
        if (trigger_timer == 20)
        {
            audio_source.PlayOneShot(roar);
        }
        if (trigger_timer > 50)
        {
            status = "move";
        }
        // Chases at speed 3. Within 1 unit of the player's x it halves x velocity each step
        // instead, so the crow eases to a stop.
        if (status == "move" && !is_atk&& !is_atk2&&!is_atk3&&!is_atk4 && !is_hit)
        {
            ChangeAnimationState(monster_run);
            if (gameObject.transform.position.x > 
                player.transform.position.x + 1f)
            {
                rb.velocity = new Vector2(-speed, rb.velocity.y);
            }
            else if (gameObject.transform.position.x <
                player.transform.position.x - 1f)
            {
                rb.velocity = new Vector2(speed, rb.velocity.y);
            }
            else
            {
                rb.velocity = new Vector2(0.5f * rb.velocity.x, rb.velocity.y);
            }

        }
        // Attack 1 needs contact on the first attack collider, no other attack running, an expired
        // cooldown and no stagger.
        if (status == "move"&&
            atk_collider.GetComponent<trigger_collider_ctrl>().is_collide&&
            !is_atk2&&!is_atk3&&!is_atk4&&atk_cd<=0&&!is_hit)
        {
            is_atk = true;
        }
        if(is_atk)
        {
            atk_timer++;
        }
        // Attack 1 timeline in steps: at 1 the clip plays and the crow halts, at 10 the sound
        // starts, from 26 to 110 it lunges, from 30 to 110 the weapon is live, and at 125 it ends
        // with a 55-step cooldown.
        if (atk_timer == 1)
        {
            ChangeAnimationState(monster_atk);
            rb.velocity = new Vector2(0, rb.velocity.y);

        }
        if (atk_timer == 10)
        {
            audio_source3.Play();
        }
        if (atk_timer>=26 && atk_timer <=110)
        {
            // A positive localScale.x means the crow faces left (see the facing block), so the
            // lunge goes forward; localScale.x 1 gives x velocity -24.
            rb.velocity = new Vector2(-gameObject.transform.localScale.x*speed*8, rb.velocity.y);
        }
        if (atk_timer == 30)
        {
            weapon.SetActive(true);
        }
        if (atk_timer == 110)
        {
            weapon.SetActive(false);
        }
        if (atk_timer == 125)
        {
            is_atk = false;
            atk_timer = 0;
            atk_cd = 55;
        }
        // Attack 2 uses the second collider: the clip at 1, the sound at 41, the weapon live from
        // 60 to 64, and the end at 130 with a 25-step cooldown. It sets no velocity, and the chase
        // block stays off meanwhile.
        if (status == "move" &&
            atk_collider2.GetComponent<trigger_collider_ctrl>().is_collide &&
            !is_atk && !is_atk3 && !is_atk4 && atk_cd <= 0 && !is_hit)
        {
            is_atk2 = true;
        }
        if (is_atk2)
        {
            atk_timer2++;
        }
        if (atk_timer2 == 1)
        {
            ChangeAnimationState(monster_atk2);
        }
        if (atk_timer2 == 41)
        {
            audio_source4.Play();
        }
            if (atk_timer2 == 60)
        {
            weapon.SetActive(true);
        }
        if (atk_timer2 == 64)
        {
            weapon.SetActive(false);
        }
        if (atk_timer2 == 130)
        {
            is_atk2 = false;
            atk_timer2 = 0;
            atk_cd = 25;
        }
        // Faces the player by the sign of localScale x: positive when the player is more than 0.1
        // to the left, negative when more than 0.1 to the right, and unchanged in between. Facing
        // holds during attack 1, so the lunge keeps its direction, but attack 2 can turn.
        Vector3 sc = transform.localScale;

        if (!is_atk4 && !is_atk && status != "idle" && !is_hit)
        {
           if (gameObject.transform.position.x >
               player.transform.position.x + 0.1f)
                {sc.x = scale.x;}
        if (gameObject.transform.position.x <
                player.transform.position.x - 0.1f)
                { sc.x = -scale.x;}
        }
        transform.localScale = sc;
        }
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
       
    }

    /// <summary>
    /// Each player_weapon entry spawns a blood particle. Unless the no-blood flag is set, a roll in
    /// [0,10) picks one of four blood sprites: below 3, 3 to 5, above 5 and below 8, or 8 and up.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "player_weapon" && !is_dead)
        {
            Instantiate(particle_blood, blood_pos.transform.position, Quaternion.identity);
            float random;
            random = UnityEngine.Random.Range(0f, 10f);
            if(!no_blood.GetComponent<没血>().no_blood)
            {
                if (random >= 8)
                {
                    Instantiate(pic_blood1, blood_pos.transform.position, Quaternion.identity);
                }
                if (random < 3)
                {
                    Instantiate(pic_blood2, blood_pos.transform.position, Quaternion.identity);
                }
                if (random >= 3&&random <=5)
                {
                    Instantiate(pic_blood3, blood_pos.transform.position, Quaternion.identity);
                }
                if (random > 5 && random< 8)
                {
                    Instantiate(pic_blood4, blood_pos.transform.position, Quaternion.identity);
                }
            }
            // The third hit sets is_hit before damage is computed, so it already counts double.
            // With atk_damage 5, hp goes 20, 15, 10, then 0.
            hit_counter++;
            if (hit_counter >= 3) { is_hit = true;}
            // Knockback along transform.right times localScale.x pushes the crow opposite the way
            // it faces.
            rb.AddForce(transform.right * gameObject.transform.localScale.x * 6000f);
            if (is_hit)
            {
                hp -= player.GetComponent<新玩家ctrl>().atk_damage*2;
            }
            else
            {
                hp -= player.GetComponent<新玩家ctrl>().atk_damage;
            }
            audio_source.PlayOneShot(scream1);
        }
    }
    /// <summary>
    /// Runs each frame beside FixedUpdate; once the player is dead it clears the stagger and holds
    /// the crow still in the finish pose.
    /// </summary>
    void Update()
    {
        if (player_dead&!is_dead)
        {
            hit_counter = 0;

            hit_timer = 0;
            is_hit = false;
            ChangeAnimationState(monster_finish);
            rb.velocity = new Vector2(0, rb.velocity.y);
        }
        // The death burst runs once, guarded by is_dead. It spawns nine gold drops: one at rest
        // and eight thrown sideways, with speeds scaled by localScale.x and upward speed 2. It
        // also launches and spins a corpse and shows three blood objects.
        if (hp <= 0)
        {
            if (!is_dead)
            {
                audio_source.PlayOneShot(scream2);
                if (!no_blood.GetComponent<没血>().no_blood)
                {
                    Instantiate(Big_BLOOD, blood_pos.transform.position, Quaternion.identity);
                }
                Instantiate(gold, blood_pos.transform.position, Quaternion.identity);
                temp_gold1 = Instantiate(gold, blood_pos.transform.position, Quaternion.identity);
                temp_gold2 = Instantiate(gold, blood_pos.transform.position, Quaternion.identity);
                temp_gold3 = Instantiate(gold, blood_pos.transform.position, Quaternion.identity);
                temp_gold4 = Instantiate(gold, blood_pos.transform.position, Quaternion.identity);
                temp_gold5 = Instantiate(gold, blood_pos.transform.position, Quaternion.identity);
                temp_gold6 = Instantiate(gold, blood_pos.transform.position, Quaternion.identity);
                temp_gold7 = Instantiate(gold, blood_pos.transform.position, Quaternion.identity);
                temp_gold8 = Instantiate(gold, blood_pos.transform.position, Quaternion.identity);
                temp_gold1.GetComponent<Rigidbody2D>().velocity = new Vector2(gameObject.transform.localScale.x * -5 * 2, 2);
                temp_gold2.GetComponent<Rigidbody2D>().velocity = new Vector2(gameObject.transform.localScale.x * 5 * 2, 2);
                temp_gold3.GetComponent<Rigidbody2D>().velocity = new Vector2(gameObject.transform.localScale.x * -3f, 2);
                temp_gold4.GetComponent<Rigidbody2D>().velocity = new Vector2(gameObject.transform.localScale.x * -4f, 2);
                temp_gold5.GetComponent<Rigidbody2D>().velocity = new Vector2(gameObject.transform.localScale.x * -5f, 2);
                temp_gold6.GetComponent<Rigidbody2D>().velocity = new Vector2(gameObject.transform.localScale.x * 4f, 2);
                temp_gold7.GetComponent<Rigidbody2D>().velocity = new Vector2(gameObject.transform.localScale.x * 5f, 2);
                temp_gold8.GetComponent<Rigidbody2D>().velocity = new Vector2(gameObject.transform.localScale.x * 6f, 2);
                temp_dead = Instantiate(dead, blood_pos.transform.position, Quaternion.identity);
                temp_dead.GetComponent<Rigidbody2D>().velocity = new Vector2(gameObject.transform.localScale.x * -5, 9);
                temp_dead.GetComponent<Rigidbody2D>().AddTorque(gameObject.transform.localScale.x * 8, ForceMode2D.Impulse);
                blood1.SetActive(true);
                blood2.SetActive(true);
                blood3.SetActive(true);
                is_dead = true;
                audio_source3.Stop();

            }
            // is_spawn makes the gore sound play only once.
            if (!is_spawn)
            {
                float random;
                random = UnityEngine.Random.Range(0f, 10f);
                audio_source2.PlayOneShot(gore);
                is_spawn = true;

            }
            // These steps repeat every frame after death: the die clip, the weapon kept off, the
            // "dead enemy" layer, a downward force and zero x velocity.
            ChangeAnimationState(monster_die);
            weapon.SetActive(false);
            gameObject.layer = LayerMask.NameToLayer("dead enemy");
            rb.AddForce(transform.up * -4000f);
            rb.velocity = new Vector2(0, rb.velocity.y);
            
        }
    }
}
