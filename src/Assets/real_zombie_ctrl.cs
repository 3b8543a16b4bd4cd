/*
 * Drives a zombie enemy on physics steps. It stays idle until its trigger collider reports contact
 * or its hp is no longer 1, roars during a short triggered phase, then walks toward the player.
 * When the attack collider touches, it runs an 87-step lunge that spawns a knife. Hits from
 * player_weapon objects spawn blood, knock it back and subtract the player's atk_damage. Update
 * handles death once hp is at or below zero, and most timing uses float counters compared for
 * exact values.
 */
using UnityEngine;

public class real_zombie_ctrl : MonoBehaviour
{
    /// <summary>
    /// Start stores the starting scale here, and facing is later set to scale.x or to its negative.
    /// </summary>
    public Vector2 scale;
    string status;
    Rigidbody2D rb;
    public Animator animator;
    public GameObject dead;
    public GameObject head;

    public string current_state;
    public float start_pos;
    public GameObject weapon;
    public GameObject blood_pos;
    public GameObject head_pos;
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
    GameObject no_blood;
    string monster_idle = "zombie_idle";
    string mnother_sitting = "zombie_idle";
    string monster_run = "zombie_walk";
    string monster_trigger = "zombie_idle";
    string monster_atk = "zombie_atk";
    string monster_die = "zombie_death";
    string monster_finish = "zombie_idle";
    float blood_count;
    GameObject player;
    public GameObject trigger_collider;
    public float hp = 1;
    float speed = 1.8f;
    public GameObject knife1;
    public GameObject knife2;
    public GameObject knifepos;
    /// <summary>
    /// Falls by one every physics step. An attack can start only at zero or below. A finished
    /// attack sets it to 45 and a hit sets it to 0.
    /// </summary>
    float atk_cd = 40;
    float trigger_timer, atk_timer, atk_timer2, atk_timer3, atk_timer4;
    bool is_atk, is_atk2, is_atk3, is_atk4;
    bool player_dead;
    bool is_dead;
    float hit_timer;
    public GameObject limb1;
    GameObject temp_limb1;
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
        // start_pos is the size of an initial push along the object's right axis.
        rb.AddForce(transform.right * start_pos);
        player = GameObject.Find("新玩家");
        no_blood = GameObject.Find("no blood");

    }

    void ChangeAnimationState(string new_state)
    {
        if (current_state == new_state) return;
        animator.Play(new_state);
        current_state = new_state;
    }
    private void FixedUpdate()
    {
        // While it is hit and alive, every step cancels any attack in progress, hides the weapon
        // and stops the attack sound. The cooldown is cleared so it can attack as soon as it
        // recovers.
        if(is_hit == true &&  !is_dead)
        {
            hit_timer++;
            is_atk = false;
            atk_timer = 0;
            weapon.SetActive(false);
            atk_cd = 0;
            audio_source3.Stop();
            
        }
        // Recovery comes 105 steps after the first hit. A second hit during recovery sets is_hit
        // again but does not restart hit_timer.
        if(hit_timer >= 105)
        {
            hit_timer = 0;
            is_hit = false;
        }
        if(hp <= 0)
        {
            blood_timer ++;
        }
        // player_dead is never cleared here, so after the player dies the AI block below stays off
        // for good.
        if(player.GetComponent<新玩家ctrl>().is_dead == true)
        {
            player_dead = true;
        }
        atk_cd--;
        if(is_dead == false && player_dead == false)
        {
            if (status == "idle")
            {
                rb.velocity = new Vector2(0, rb.velocity.y);
                ChangeAnimationState(mnother_sitting);
            }

            if (atk_cd > 0 && current_state != this.monster_run && status!="idle" && is_hit ==false && status != "move")
            {
                ChangeAnimationState(this.monster_idle);
            }
            // Taking any damage wakes it even if the trigger never fired. The trigger_timer check
            // stops it from going back to triggered once the counter has passed 5.
            if (trigger_collider.GetComponent<trigger_collider_ctrl>().is_collide == true || hp != 1)
            {
                if(trigger_timer <= 5)
                {
                    status = "triggered";
                    gameObject.tag = "monster";
                }
                
            }
            if (status == "triggered" && is_hit == false)
            {
                ChangeAnimationState(this.monster_trigger);
                trigger_timer++;
            }
            // trigger_timer rises only while triggered and not hit. The roar plays when it reaches
            // 5, and at 11 the status switches to move, so the triggered phase lasts 11 steps.
            if (trigger_timer == 5)
            {
                audio_source.PlayOneShot(roar);
            }
            if (trigger_timer > 10)
            {
                status = "move";
            }
            if (status == "move" && is_atk == false && is_atk2 == false && is_atk3 == false && is_atk4 == false && is_hit == false)
            {
                foot_timer++;
                ChangeAnimationState(monster_run);
                // Walks at 1.8 toward the player until it is within 2 units horizontally. Inside
                // that band it halves its x velocity each step to brake.
                if (gameObject.transform.position.x > player.transform.position.x+2)
                {

                    rb.velocity = new Vector2(-speed, rb.velocity.y);
                }
                else if (gameObject.transform.position.x < player.transform.position.x-2)
                {
                    rb.velocity = new Vector2(speed, rb.velocity.y);
                }
                else
                {
                    rb.velocity = new Vector2(0.5f*rb.velocity.x, rb.velocity.y);
                }

            }
            // An attack starts only while moving, with the attack collider touching, the cooldown
            // spent and no hit in progress.
            if (status == "move" && atk_collider.GetComponent<trigger_collider_ctrl>().is_collide == true && is_atk2 == false && is_atk3 == false && is_atk4 == false && atk_cd <= 0 && is_hit == false)
            {
                is_atk = true;
            }
            if (is_atk == true)
            {
                atk_timer++;
            }
            if (atk_timer == 1)
            {
                
               ChangeAnimationState(monster_atk);
            }
            // Facing is frozen while attacking, so the lunge keeps the direction it had at the
            // start. Both outer branches give localScale.x times -30; for example, with
            // localScale.x equal to 1 that is -30. Within 0.4 units it creeps at -2 instead.
            if(atk_timer > 1 && atk_timer < 80)
            {
                if (gameObject.transform.position.x > player.transform.position.x + 0.4f)
                {
                    rb.velocity = new Vector2((gameObject.transform.localScale.x)*-30f, rb.velocity.y);
                }
                else if (gameObject.transform.position.x < player.transform.position.x - 0.4f)
                {
                    rb.velocity = new Vector2((gameObject.transform.localScale.x) * -30f, rb.velocity.y);
                }
                else
                {
                    rb.velocity = new Vector2((gameObject.transform.localScale.x) * -2f, rb.velocity.y);
                }
            }
            if (atk_timer == 20)
            {
                audio_source3.Play();
            }
            // On step 52 it stops, enables the weapon for steps 52 and 53, and spawns knife1 or
            // knife2 at knifepos depending on the sign of its facing.
            if (atk_timer == 52)
            {
                rb.velocity = new Vector2(0, rb.velocity.y);
                weapon.SetActive(true);
                if(transform.localScale.x > 0)
                {
                    Instantiate(knife1, knifepos.transform.position, Quaternion.identity);
                }
                if (transform.localScale.x < 0)
                {
                    Instantiate(knife2, knifepos.transform.position, Quaternion.identity);
                }
                
            }
            if (atk_timer == 54)
            {
                weapon.SetActive(false);
            }
            // After step 87 the 45-step cooldown must run out before the next attack can start.
            if(atk_timer == 87)
            {
                is_atk = false;
                atk_timer = 0;
                atk_cd = 45;
            }
            Vector3 local_scale = transform.localScale;
            // Facing changes only when it is not attacking, idle or hit. The 0.1-unit dead zone
            // stops it flipping when its x position matches the player's.
            if(is_atk2 == false && is_atk4 == false && is_atk == false && status != "idle" && is_hit == false)
            {
                if (gameObject.transform.position.x > player.transform.position.x + 0.1f)
                {
                    local_scale.x = scale.x;
                }
                if (gameObject.transform.position.x < player.transform.position.x - 0.1f)
                {
                    local_scale.x = -scale.x;
                }
            }
           
            transform.localScale = local_scale;
        }
        
        



    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
  
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {

        if (collision.gameObject.tag == "player_weapon" && is_dead == false)
        {
            // Random.Range with floats returns a value from 0 to 10, and that value picks one
            // blood prefab. Below 3 gives pic_blood2, 3 to 5 gives pic_blood3, above 5 and below 8
            // gives pic_blood4, and 8 or more gives pic_blood1. For example, 4.2 picks pic_blood3.
            float rando = Random.Range(0f, 10f);
            // When the "no blood" object's flag is set, no blood is spawned, but damage and
            // knockback still apply.
            if(no_blood.GetComponent<没血>().no_blood == false)
            {
                if(rando >= 8)
                {
                    Instantiate(pic_blood1, blood_pos.transform.position, Quaternion.identity);
                }
                else if(rando < 3)
                {
                    Instantiate(pic_blood2, blood_pos.transform.position, Quaternion.identity);
                }
                else if(rando >= 3 && rando <= 5)
                {
                    Instantiate(pic_blood3, blood_pos.transform.position, Quaternion.identity);
                }
                else if(rando > 5 && rando < 8)
                {
                    Instantiate(pic_blood4, blood_pos.transform.position, Quaternion.identity);
                }
            }
            
            is_hit = true;
            // The knockback is 2600 times localScale.x along the right axis.
            rb.AddForce(transform.right * (gameObject.transform.localScale.x)*2600f );
            hp -= player.GetComponent<新玩家ctrl>().atk_damage;
            audio_source.PlayOneShot(scream1);
        }
    }
    // Update is called once per frame
    void Update()
    {
        // Once the player is dead and it is still alive, it holds the finish animation with no
        // horizontal motion.
        if(player_dead == true && is_dead == false)
        {
            ChangeAnimationState(monster_finish);
            rb.velocity = new Vector2(0,rb.velocity.y);
        }
        if (hp <= 0)
        {
            // The is_dead guard makes the scream, big blood and gold run only on the first frame
            // hp reaches zero.
            if(is_dead ==false)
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
            // is_spawn keeps the limb to a single spawn. The limb is thrown at 8 times
            // localScale.x sideways and 5 upward, with a matching spin impulse.
            if(is_spawn == false)
            {
                float head_random = Random.Range(0f, 10f);
                audio_source2.PlayOneShot(gore);
                temp_limb1 = Instantiate(limb1, head_pos.transform.position, Quaternion.identity);
                temp_limb1.GetComponent<Rigidbody2D>().velocity = new Vector2((gameObject.transform.localScale.x) *8f, 5);
                temp_limb1.GetComponent<Rigidbody2D>().AddTorque((gameObject.transform.localScale.x) * 5, ForceMode2D.Impulse);
                is_spawn = true;

            }
            // These lines run every frame after death. They keep the death animation, move it to
            // the "dead enemy" layer, press it down and stop its horizontal motion.
            ChangeAnimationState(monster_die);
            dead.SetActive(true);
            weapon.SetActive(false);
            gameObject.layer = LayerMask.NameToLayer("dead enemy");
            rb.AddForce(transform.up * -4000);
            rb.velocity = new Vector2(0, rb.velocity.y);

        }
    }
}
