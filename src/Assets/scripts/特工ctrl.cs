/*
 * Runs an enemy on physics-step counters. It stays in status idle until its trigger collider
 * reports contact or hp drops below its starting value, plays a trigger animation for about 40
 * steps, then chases the object named 新玩家. Once atk_cd has run down, it starts the shooting attack
 * or the lunge, depending on which attack collider reports contact. Weapon hits in
 * OnTriggerEnter2D set is_hit, which FixedUpdate turns into a 36-step stagger that cancels
 * attacks. Update handles death once hp reaches zero and spawns blood, gold and flung pieces a
 * single time.
 */
using UnityEngine;

public class 特工ctrl : MonoBehaviour
{
    public Vector2 scale;
    string status = "idle";
    Rigidbody2D rb;
    public float hp = 8;
    /// <summary>
    /// Captured in Start so that any damage at all, not only trigger contact, wakes the enemy.
    /// </summary>
    float start_hp;
    private float speed = 4;
    public GameObject dead;
    public GameObject head;
    public GameObject gun;
    public string current_state;
    public Animator animator;

    private string monster_idle = "enemy_idle";
    private string mnother_sitting = "enemy_idle";
    private string monster_run = "enemy_walk";
    private string monster_trigger = "enemy_trigger";
    private string monster_atk = "enemy_atk";
    private string monster_atk2 = "enemy_atk2";
    private string monster_die = "enemy_disappear";
    private string monster_finish = "enemy_idle";
    private string monster_fall = "enemy_fall";

    public float start_pos;
    /// <summary>
    /// Steps left before an attack may start: it falls by one every physics step, starts at 40, is
    /// set to 15 after each attack and to 0 during stagger.
    /// </summary>
    private float atk_cd = 40;
    GameObject limb1;
    GameObject limb2;

    public GameObject blood_pos;
    
    public GameObject head_pos;

    public GameObject gold;

    public GameObject pic_blood1;
    public GameObject pic_blood2;
    public GameObject pic_blood3;
    public GameObject pic_blood4;
    public GameObject Big_BLOOD;
    bool is_hit = false;

    public AudioClip scream1;
    public AudioClip scream2;
    public AudioClip slash;
    public AudioClip roar;
    public AudioClip gore;
    public AudioSource audio_source;
    public AudioSource audio_source2;
    public AudioSource audio_source3;

    public GameObject atk_collider;
    public GameObject atk_collider2;
    public GameObject bullet;

    GameObject no_blood;
    float blood_count;
    GameObject player;
    public GameObject trigger_collider;

    public GameObject knifepos;
    float trigger_timer;
    float atk_timer = 0;
    float atk_timer2 = 0;
    bool is_atk = false;
    bool is_atk2 = false;
    bool is_atk3 = false;
    bool is_atk4 = false;
    bool player_dead = false;
    bool is_dead = false;
    // Start is called before the first frame update
    void Start()
    {
        scale = gameObject.transform.localScale;
        rb = gameObject.GetComponent<Rigidbody2D>();
        // start_pos is used as a force magnitude along the right axis, applied once at spawn.
        rb.AddForce(transform.right * start_pos);
        player = GameObject.Find("新玩家");
        no_blood = GameObject.Find("no blood");
        start_hp = hp;
    }
    void ChangeAnimationState(string new_state)
    {
        // Skipping a repeated request keeps animator.Play from restarting the state that is
        // already playing.
        if(current_state == new_state)
        {
            return;
        }
        animator.Play(new_state);
        current_state = new_state;
    }
    float hit_timer;
    void FixedUpdate()
    {
        // While staggered, both attacks are cancelled and their timers cleared. atk_cd is forced
        // to 0, so the enemy may attack as soon as the 36-step stagger ends.
        if (is_hit && !is_dead)
        {
            hit_timer += 1;
            ChangeAnimationState(monster_fall);
            is_atk = false;
            atk_timer = 0;
            atk_cd = 0;
            atk_timer2 = 0;
            is_atk2 = false;
            audio_source3.Stop();
        }
        if(hit_timer >= 36)
        {
            hit_timer = 0;
            is_hit = false;
        }
        if(hp <= 0)
        {
            blood_timer += 1;
        }
        
        // Once the player reports is_dead, player_dead stays true and freezes all behaviour below.
        if (player.GetComponent<新玩家ctrl>().is_dead)
        {
            player_dead = true;
        }
        atk_cd -= 1;
        if (!is_dead && !player_dead)
        {
            if (status == "idle")
            {
                rb.velocity = new Vector2(0, rb.velocity.y);
                ChangeAnimationState(mnother_sitting);
            }
            if (atk_cd > 0 && current_state != monster_run && status != "idle" && is_hit == false && status != "move")
            {
                ChangeAnimationState(monster_idle);
            }
            // Contact or lost hp can set triggered only while trigger_timer is 5 or less, so a
            // later move status is never reset; the tag switches to monster at the same moment.
            if (trigger_collider.GetComponent<trigger_collider_ctrl>().is_collide == true || hp != start_hp)
            {
                if(trigger_timer <= 5)
                {
                    status = "triggered";
                    gameObject.tag = "monster";
                }
            }
            if(status == "triggered" && !is_hit)
            {
                ChangeAnimationState(monster_trigger);
                trigger_timer += 1;
            }
            // trigger_timer stops counting once status is move, so it stays above 40 and this
            // switch holds.
            if(trigger_timer > 40)
            {
                
                status = "move";
                
            }
            if(status == "move" && is_atk == false && is_atk2 == false && is_atk3 == false && is_atk4 == false && !is_hit)
            {
                ChangeAnimationState(monster_run);
                // There is a 2-unit dead zone on each side of the player. Outside it the enemy
                // runs at speed 4 toward the player; inside it horizontal velocity halves each
                // step (4, 2, 1, 0.5), so the enemy slides to a stop.
                if(gameObject.transform.position.x > player.transform.position.x + 2)
                {
                    rb.velocity = new Vector2(-speed, rb.velocity.y);
                }
                else if(gameObject.transform.position.x < player.transform.position.x - 2)
                {
                    rb.velocity = new Vector2(speed, rb.velocity.y);
                }
                else
                {
                    rb.velocity = new Vector2(0.5f * rb.velocity.x, rb.velocity.y);
                }
            }
            
            // The shooting attack needs atk_collider contact, no other attack running, a spent
            // atk_cd and no stagger.
            if (status == "move" && atk_collider.GetComponent<trigger_collider_ctrl>().is_collide == true && is_atk2 == false && is_atk3 == false && is_atk4 == false && atk_cd <= 0 && !is_hit)
            {
                is_atk = true;
                
            }
            if (is_atk == true)
            {
                atk_timer += 1;
            }
            // Step 1 starts the animation and stops sideways movement. Shots follow at steps 35,
            // 50, 65, 80 and 95, and the attack ends at step 115.
            if (atk_timer == 1)
            {
                ChangeAnimationState(monster_atk);
                rb.velocity = new Vector2(0, rb.velocity.y);
            }

            if (atk_timer == 35 || atk_timer == 50 || atk_timer == 65 || atk_timer == 80 || atk_timer == 95)
            {
                audio_source3.Play();
                
                var new_bullet = (Instantiate(bullet, knifepos.transform.position, Quaternion.identity)).GetComponent<Rigidbody2D>();
                if (transform.localScale.x > 0)
                {
                    // Rotating Vector2.up by −90° about z gives (1, 0), and by +90° gives (−1, 0).
                    // The impulse of 35 therefore points along +x for a positive x scale and along
                    // −x for a negative one; a zero x scale fires none.
                    Vector2 direction = Quaternion.Euler(0, 0, -90) * Vector2.up;
                    new_bullet.AddForce(direction * 35, ForceMode2D.Impulse);
                }
                if (transform.localScale.x < 0)
                {
                    Vector2 direction = Quaternion.Euler(0, 0, 90) * Vector2.up;
                    new_bullet.AddForce(direction * 35, ForceMode2D.Impulse);
                }
            }
            // Ending sets a 15-step cooldown before either attack can start again.
            if (atk_timer == 115)
            {
                is_atk = false;
                atk_timer = 0;
                atk_cd = 15;
            }
            
            // The lunge needs atk_collider2 contact and the same gates, with the shooting attack
            // idle.
            if (status == "move" && atk_collider2.GetComponent<trigger_collider_ctrl>().is_collide == true && is_atk == false && is_atk3 == false && is_atk4 == false && atk_cd <= 0 && !is_hit)
            {
                is_atk2 = true;
                
            }
            if (is_atk2 == true)
            {
                atk_timer2 += 1;
            }
            if (atk_timer2 == 1)
            {
                ChangeAnimationState(monster_atk2);
            }
            if(atk_timer2 >= 5 && atk_timer2 <= 10)
            {
                // For steps 5 to 10, six steps in all, a force of 2800 pushes along the right axis
                // against the sign of the x scale. The lunge ends at step 30 with the same 15-step
                // cooldown.
                rb.AddForce(transform.right * -gameObject.transform.localScale.x * 2800);
            }
            if (atk_timer2 == 30)
            {
                is_atk2 = false;
                atk_timer2 = 0;
                atk_cd = 15;
            }
            Vector3 theScale = transform.localScale;
            // Facing updates only when no attack or stagger runs, so an attack keeps its
            // direction; the 0.1 band avoids flipping when level with the player. The x scale
            // captured in Start is kept while the enemy is right of the player.
            if(is_atk2 == false && is_atk4 == false && is_atk == false && status != "idle" && is_hit == false)
            {
                if(gameObject.transform.position.x > player.transform.position.x + 0.1f)
                {
                    theScale.x = scale.x;
                }
                if (gameObject.transform.position.x < player.transform.position.x - 0.1f)
                {
                    theScale.x = -scale.x;
                }
                
            }
            transform.localScale = theScale;
        }
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        
    }
    bool is_spawn = false;
    private void OnTriggerEnter2D(Collider2D collision)
    {
       
        // Each hit from a player_weapon object while alive draws x in [0, 10) to pick a blood
        // image. 8 or more gives pic_blood1, under 3 gives pic_blood2, 3 to 5 gives pic_blood3,
        // and above 5 up to 8 gives pic_blood4, roughly 20/30/20/30 percent. Images are skipped
        // when the 没血 flag is set.
        if(collision.gameObject.tag == "player_weapon" && !is_dead)
        {
            float x;
            x = Random.Range(0f, 10f);
            if(no_blood.GetComponent<没血>().no_blood == false)
            {
                if(x >= 8)
                {
                    Instantiate(pic_blood1, blood_pos.transform.position, Quaternion.identity);
                }
                else if(x < 3)
                {
                    Instantiate(pic_blood2, blood_pos.transform.position, Quaternion.identity);
                }
                else if(x >= 3 && x <= 5)
                {
                    Instantiate(pic_blood3, blood_pos.transform.position, Quaternion.identity);
                }
                else if(x > 5 && x < 8)
                {
                    Instantiate(pic_blood4, blood_pos.transform.position, Quaternion.identity);
                }
            }
            is_hit = true;
            // Knockback pushes against the x-scale sign. Damage is the player's current
            // atk_damage, which 玩家升级.Add_atk raises.
            rb.AddForce(transform.right * gameObject.transform.localScale.x * -5000);
            hp -= player.GetComponent<新玩家ctrl>().atk_damage;
            audio_source.PlayOneShot(scream1);
        }
        
        
    }
    float blood_timer = 0;
    // Update is called once per frame
    void Update()
    {
        if(player_dead && !is_dead)
        {
            ChangeAnimationState(monster_finish);
            rb.velocity = new Vector2(0, rb.velocity.y);
        }
        // This block runs every frame while hp is at or below zero. is_dead and is_spawn guard the
        // one-time effects, while the animation, layer change, downward force and zeroed sideways
        // velocity repeat each frame.
        if(hp <= 0)
        {
            if(!is_dead)
            {
                audio_source.PlayOneShot(scream2);
                if(no_blood.GetComponent<没血>().no_blood == false)
                {
                    Instantiate(Big_BLOOD, blood_pos.transform.position, Quaternion.identity);
                }
                Instantiate(gold, blood_pos.transform.position, Quaternion.identity);
                is_dead = true;
                audio_source3.Stop();
            }
            if(!is_spawn)
            {
                float x;
                x = Random.Range(0f, 10f);
                audio_source2.PlayOneShot(gore);
                // Head and gun fly in opposite horizontal directions scaled by the x scale, the
                // head at 15 upward and the gun at 10, each with a spin impulse.
                limb1 = Instantiate(head, head_pos.transform.position, Quaternion.identity);
                limb1.GetComponent<Rigidbody2D>().velocity = new Vector2(gameObject.transform.localScale.x * 8, 15);
                limb1.GetComponent<Rigidbody2D>().AddTorque(gameObject.transform.localScale.x * 5, ForceMode2D.Impulse);
                limb2 = Instantiate(gun, head_pos.transform.position, Quaternion.identity);
                limb2.GetComponent<Rigidbody2D>().velocity = new Vector2(gameObject.transform.localScale.x * -8, 10);
                limb2.GetComponent<Rigidbody2D>().AddTorque(gameObject.transform.localScale.x * 12, ForceMode2D.Impulse);
                is_spawn = true;
            }
            
            ChangeAnimationState(monster_die);
            dead.SetActive(true);
            gameObject.layer = LayerMask.NameToLayer("dead enemy");
            rb.AddForce(transform.up * -4000);
            rb.velocity = new Vector2(0, rb.velocity.y);
        }
    }
}
