/*
 * Drives one melee enemy through a fixed sequence each physics tick: it waits in idle, becomes
 * triggered when the player enters its trigger collider or it takes damage, roars, then chases and
 * attacks. The attack is a frame-counted sequence of a stop, a jump, a lunge with the weapon
 * collider on, and a second slide. Hits from a "player_weapon" trigger set is_hit, which staggers
 * the enemy for 45 ticks and cancels any attack in progress. Update handles death, and it also
 * handles the player's death, which it learns from the player object that FixedUpdate polls.
 */
using UnityEngine;

public class 蜥蜴ctrl : MonoBehaviour
{
    /// <summary>
    /// Facing scale captured in Start; its x sign is flipped to turn the sprite, so a positive
    /// scale.x here means the sprite faces left, toward negative x.
    /// </summary>
    public Vector2 scale;

    private string status;

    private Rigidbody2D rb;

    public Animator animator;
    string monster_idle = "lissard_idle";

    string mnother_sitting = "lissard_idle";
    string monster_run = "lissard_walk";
    string monster_trigger = "lissasrd_trigger";
    string monster_atk = "lissard_atk";
    string monster_fall = "lissard_fall";
    string monster_die = "lissard_death";
    string monster_finish = "lissard_idle";


    public string current_state;
    public float start_pos;
    public float hp = 25;

    float speed = 4.5f;
    public GameObject weapon;
    public GameObject blood_pos;
    public GameObject gold;


    public GameObject pic_blood1;
    public GameObject pic_blood2;
    public GameObject pic_blood3;
    public GameObject pic_blood4;

    public GameObject Big_BLOOD;

    bool is_hit;

    public AudioClip scream1;
    public AudioClip scream2;
    public AudioClip slash;
    public AudioClip roar;
    public AudioClip gore;

    public AudioSource audio_source;
    public AudioSource audio_source2;

    public AudioSource audio_source3;

    public GameObject atk_collider;


    public GameObject weapon1;
    public GameObject weapon2;

    int step_counter;
    GameObject no_blood;

    float blood_count;

    /// <summary>
    /// Attack cooldown in physics ticks. It is decremented every tick without a floor, and an
    /// attack may start once it reaches 0 or below.
    /// </summary>
    float atk_cd = 40;

    GameObject player;


    public GameObject trigger_collider;

    public GameObject knife1;
    public GameObject knife2;

    public GameObject knifepos;

    
    /// <summary>
    /// Counts the ticks spent in the triggered animation: the roar plays at 5, and the chase starts
    /// after 40.
    /// </summary>
    float trigger_timer;

    float atk_timer;

    bool is_atk;
    bool is_atk2;
    bool is_atk3;
    bool is_atk4;
    bool player_dead;
    bool is_dead;

    float hit_timer;

    float foot_timer;

    bool is_spawn;

    float blood_timer;
    void Start()
    {
        scale = transform.localScale;
        status = "idle";
        rb = gameObject.GetComponent<Rigidbody2D>();
        // Gives the enemy an initial push along its right axis, scaled by the per-instance
        // start_pos.
        rb.AddForce(transform.right * start_pos);
        // The player and the no-blood setting are looked up by object name, so both objects must
        // exist in the scene when Start runs.
        player = GameObject.Find("新玩家");
        no_blood=GameObject.Find("no blood");
        weapon1.SetActive(false);
    }
    /// <summary>
    /// Plays a state only when it differs from the current one, so calling this every tick does not
    /// restart the animation from frame 0.
    /// </summary>
    void ChangeAnimationState(string new_state)
    {
        if (current_state == new_state) return;
        animator.Play(new_state);
        current_state = new_state;
    }

    void FixedUpdate()
    {
        // Hit stagger: while is_hit is set, this block aborts the attack, hides the weapon, stops
        // audio_source3 and zeroes the cooldown, so the enemy can counter-attack as soon as the
        // stagger ends.
        if (is_hit == true&&is_dead==false)
        {
            hit_timer++;
            ChangeAnimationState(monster_fall);
            is_atk = false;
            atk_timer = 0;
            weapon.SetActive(false);
            atk_cd = 0;
            audio_source3.Stop();
        }
        // The stagger lasts 45 physics ticks from the hit, then control returns to the state
        // logic.
        if(hit_timer>=45)
        {
            hit_timer = 0;
            is_hit = false;
        }
        if(hp <= 0)
        {
            blood_timer++;
        }
        if(player.GetComponent<新玩家ctrl>().is_dead==true)
        {
            player_dead = true;
        }
        atk_cd--;

        if (is_dead == false&&player_dead==false)
        {
            if (status == "idle")
            {
                rb.velocity = new Vector2(0f, rb.velocity.y);
                ChangeAnimationState(mnother_sitting);

            }
            if (atk_cd > 0 && current_state != monster_run && status != "idle"&& is_hit==false&&status!="move")
            {
                ChangeAnimationState(monster_idle);
            }
            // Losing any hp from the starting 25 counts as being provoked. The trigger_timer <= 5
            // gate stops this from re-arming the triggered state after the roar.
            if ((trigger_collider.GetComponent<trigger_collider_ctrl>().is_collide||hp!=25) && trigger_timer <= 5)
            {
                status = "triggered";
                gameObject.tag = "monster";
            }
            if (status == "triggered" && is_hit == false)
            {
                ChangeAnimationState(monster_trigger);
                trigger_timer++;
            }
            // The roar fires exactly once, on the 5th triggered tick.
            if (trigger_timer == 5)
            {
                audio_source.PlayOneShot(roar);
            }
            if (trigger_timer > 40)
            {
                status = "move";
            }

            if (status == "move" && is_atk == false && is_atk2 == false && is_atk3 == false && is_atk4 == false && is_hit == false)
            {
                ChangeAnimationState(monster_run);
                // There is a 1-unit dead zone around the player. Inside it the enemy keeps running
                // the way it faces: with localScale.x = 1 the velocity is -4.5, to the left.
                if (gameObject.transform.position.x > player.transform.position.x + 1f)
                {
                    rb.velocity = new Vector2(-speed, rb.velocity.y);
                }
                else if (gameObject.transform.position.x < player.transform.position.x - 1f)
                {
                    rb.velocity = new Vector2(speed, rb.velocity.y);
                }
                else
                {
                    rb.velocity = new Vector2(-speed * transform.localScale.x, rb.velocity.y);
                }
            }
            // An attack may start only while chasing, with the player inside atk_collider, the
            // cooldown expired, and the enemy not staggered.
            if (status == "move" && atk_collider.GetComponent<trigger_collider_ctrl>().is_collide && is_atk2 == false && is_atk3 == false && is_atk4 == false && atk_cd <= 0 && is_hit == false)
            {
                is_atk = true;
            }
            if (is_atk)
            {
                atk_timer++;
            }
            // Attack timeline in ticks: animation at 1, stop at 5, attack sound at 25, jump force
            // at 37, and a lunge from 36 to 75.
            if (atk_timer == 1)
            {
                ChangeAnimationState(monster_atk);
            }
            if (atk_timer == 5)
            {
                rb.velocity = new Vector2(0f, rb.velocity.y);
            }
            if (atk_timer == 25)
            {
                audio_source3.Play();
            }
            if (atk_timer == 37)
            {
                rb.AddForce(transform.up * 2900);
            }
            // Lunge speed is ten times the run speed in the facing direction. With localScale.x =
            // 1 that is 1 × 4.5 × -10 = -45.
            if (atk_timer >= 36 && atk_timer <= 75)
            {
                rb.velocity = new Vector2(gameObject.transform.localScale.x * speed * -10, rb.velocity.y);
            }
            // The weapon collider is live for ticks 51 to 68 of the lunge.
            if (atk_timer == 51)
            {
                weapon.SetActive(true);
            }
            if (atk_timer == 69)
            {
                weapon.SetActive(false);
            }
            if (atk_timer == 76)
            {
                rb.velocity = new Vector2(0f, rb.velocity.y);
            }
            // A second slide runs from tick 120 to 153 at twelve times the run speed, -54 for a
            // scale of 1.
            if (atk_timer >= 120 && atk_timer <= 153)
            {
                rb.velocity = new Vector2(gameObject.transform.localScale.x * speed * -12, rb.velocity.y);
            }
            // Ends the attack at tick 155 and sets a 45-tick cooldown before the next one.
            if (atk_timer == 155)
            {
                is_atk = false;
                atk_timer = 0;
                atk_cd = 45;
            }
            Vector3 temp = transform.localScale;

            // Turning is frozen during attacks and stagger so the lunge keeps its direction. The
            // same 1-unit dead zone as the chase stops the sprite from flickering when the enemy
            // is level with the player.
            if (is_atk2 == false && is_atk4 == false && is_atk == false&&status!="idle"&&is_hit==false)
            {
                if (gameObject.transform.position.x > player.transform.position.x+1)
                {
                    temp.x = scale.x;
                }
                if (gameObject.transform.position.x < player.transform.position.x-1)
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
        if (collision.gameObject.tag == "player_weapon" && is_dead == false)
        {
            float temp = Random.Range(0f, 10f);
            // The random value in 0 to 10 picks a splatter: below 3 gives pic_blood2, 3 to 5 gives
            // pic_blood3, above 5 and below 8 gives pic_blood4, and 8 or more gives pic_blood1.
            if(no_blood.GetComponent<没血>().no_blood==false)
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

            // Knockback along the facing sign. With positive localScale.x, meaning the enemy faces
            // left, the push goes to the right, away from the facing direction.
            rb.AddForce(transform.right * gameObject.transform.localScale.x * 2600);
            // Damage comes from the player's current atk_damage. Any nonzero loss from 25 also
            // makes the trigger check fire on the next tick.
            hp -= player.GetComponent<新玩家ctrl>().atk_damage;

            audio_source.PlayOneShot(scream1);

        }
    }
    void Update()
    {
        // After the player dies, the enemy stops moving horizontally and plays the finish
        // animation, unless it is already dead.
        if (player_dead==true&&is_dead==false)
        {
            ChangeAnimationState(monster_finish);
            rb.velocity = new Vector2(0f, rb.velocity.y);
        }
        if (hp <= 0)
        {
            // The scream, the optional large blood effect, the gold drop and stopping
            // audio_source3 happen only on the first frame hp reaches 0 or below.
            if (is_dead==false)
            {
                audio_source.PlayOneShot(scream2);
                if (no_blood.GetComponent<没血>().no_blood == false)
                {
                    Instantiate(Big_BLOOD, blood_pos.transform.position, Quaternion.identity);
                }
                Instantiate(gold, blood_pos.transform.position, Quaternion.identity);
                is_dead = true;
                audio_source3.Stop();
            }
            // is_spawn makes the gore sound play only once.
            if (is_spawn == false)
            {
                audio_source2.PlayOneShot(gore);
                is_spawn = true;

            }
            // These run every frame while hp is 0 or below: the death animation, moving to the
            // "dead enemy" layer, a downward force, and zero horizontal velocity.
            ChangeAnimationState(monster_die);
            gameObject.layer = LayerMask.NameToLayer("dead enemy");
            rb.AddForce(transform.up * -4000);
            rb.velocity = new Vector2(0, rb.velocity.y);
        }
    }
}
