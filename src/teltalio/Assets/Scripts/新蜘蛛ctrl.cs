/*
 * Drives one spider enemy. FixedUpdate is a frame-counted state machine that takes it from sitting
 * idle, through a triggered roar, to chasing the player and running two timed melee attacks.
 * OnTriggerEnter2D applies player hits, spawns blood sprites and sets is_hit, which cancels
 * attacks for a stagger. Update handles the player's death and the spider's own death. The status
 * strings, the is_* flags and the step counters are shared by all three methods.
 */
using UnityEngine;

public class 新蜘蛛ctrl : MonoBehaviour
{
    private string monster_idle = "spider_idle";
    private string mnother_sitting= "spider_idle";
    private string monster_run = "spider_run";
    private string monster_trigger = "spider_trigger";
    private string monster_atk = "spider_atk";
    private string monster_atk2 = "spider_atk2";
    private string monster_die = "spider_die";
    private string monster_finish = "monster1_finish";
    private string monster_sprint = "spider_run2";
    private string monster_fall = "spider_fall";
    public Vector2 scale;

    public float hp = 30;
    private float speed = 6;
    /// <summary>
    /// Decremented once per physics step. A new attack may start only at 0 or below. Finishing an
    /// attack resets it to 5, and a hit resets it to 0.
    /// </summary>
    private float atk_cd = 40;

    private string status;
    private Rigidbody2D rb;
    public Animator animator;
    public GameObject cloth;
    public string current_state;
    public float start_pos;

    public GameObject weapon;
    public GameObject weapon2;
    public GameObject blood_pos;
    public GameObject head_pos;
    public GameObject gold;
    public GameObject pic_blood1;
    public GameObject pic_blood2;
    public GameObject pic_blood3;
    public GameObject pic_blood4;
    public GameObject Big_BLOOD;

    private bool is_hit;

    //音效
    public AudioClip scream1;
    public AudioClip scream2;
    public AudioClip slash;
    public AudioClip roar;
    public AudioClip gore;
    public AudioSource audio_source;//发出音效1｜受击声
    public AudioSource audio_source2;//发出音效1｜死亡
    public AudioSource audio_source3;//发出音效1｜

    public GameObject atk_collider;
    public GameObject atk_collider2;
    private GameObject no_blood;
    private float blood_count;
    private GameObject player;
    public GameObject trigger_collider;

    public GameObject knife1;
    public GameObject knife2;
    public GameObject knifepos;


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

    private float hit_timer;
    private float foot_timer;

    private bool is_spawn;
    private float blood_timer;
    // Start is called before the first frame update
    void Start()
    {
        weapon.SetActive(false);
        weapon2.SetActive(false);

        cloth.SetActive(true);
        // The editor scale is kept so that facing can later be flipped by negating this stored x
        // without changing its size.
        scale = transform.localScale;
        status = "idle";
        rb = gameObject.GetComponent<Rigidbody2D>();
        // A single push along local right at spawn; a start_pos of 0 gives no push.
        rb.AddForce(transform.right * start_pos);
        player = GameObject.Find("新玩家");
        // Found by name; its 没血 flag decides whether blood sprites are spawned.
        no_blood = GameObject.Find("no blood");

    }

    /// <summary>
    /// Play is skipped when the requested state is already current, so the per-step calls below do
    /// not reissue it.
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
        // Stagger. Each physics step while hit and alive, the fall animation is forced, both
        // attacks and their hitboxes are cancelled, the swing sound stops and the cooldown is
        // cleared, so an attack can begin as soon as the stagger ends.
        if (is_hit == true && is_dead == false)
        {
            hit_timer++;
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
        // hit_timer is not reset by a new hit, so the stagger ends 68 steps after it began, even
        // if more hits land during it.
        if (hit_timer >= 68)
        {
            hit_timer = 0;
            is_hit = false;
        }

        // Starting from 30, the cloth comes off once total damage reaches 16; for example, two
        // hits of 8 leave hp at 14.
        if (hp <= 14)
        {
            cloth.SetActive(false);
        }
        if (hp <= 0)
        {
            blood_timer++;
        }
        // Latched: nothing here clears player_dead, so chasing and attacking stop for good once
        // the player dies.
        if (player.GetComponent<新玩家ctrl>().is_dead)
        {
            player_dead = true;
        }

        atk_cd--;

        if (is_dead == false && player_dead == false)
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
            // Contact with the trigger zone, or any damage (hp no longer 30), wakes the spider.
            // The trigger_timer ≤ 5 gate stops this from later overwriting the "move" status.
            if (trigger_collider.GetComponent<trigger_collider_ctrl>().is_collide == true || hp != 30)
            {
                if (trigger_timer <= 5)
                {
                    status = "triggered";
                    gameObject.tag = "monster";
                }
            }
            // The trigger countdown pauses while staggered.
            if (status == "triggered" && is_hit == false)
            {
                ChangeAnimationState(monster_trigger);
                trigger_timer++;
            }
            if (trigger_timer == 30)
            {
                audio_source.PlayOneShot(roar);
            }
            // After 61 counted steps of the trigger animation, the spider starts chasing.
            if (trigger_timer > 60)
            {
                status = "move"; 
            }
            if (status == "move" && is_atk == false && is_atk2 == false && is_atk3 == false && is_atk4 == false && is_hit == false)
            {
                ChangeAnimationState(monster_run);
                // It runs at speed 6 toward the player while more than 2 units away horizontally.
                // Inside that band the x velocity halves each step, for example 6 → 3 → 1.5, so it
                // eases to a stop.
                if (gameObject.transform.position.x > (player.transform.position.x + 2))
                {
                    rb.velocity = new Vector2(-speed, rb.velocity.y);
                }
                else if (gameObject.transform.position.x < (player.transform.position.x - 2))
                {
                    rb.velocity = new Vector2(speed, rb.velocity.y);
                }
                else
                {
                    rb.velocity = new Vector2(0.5f * rb.velocity.x, rb.velocity.y);
                }
            }

            // Attack 1 begins when atk_collider reports contact, no other attack is running and
            // the cooldown has expired.
            if (status == "move" && atk_collider.GetComponent<trigger_collider_ctrl>().is_collide == true && is_atk2 == false && is_atk3 == false && is_atk4 == false && atk_cd <= 0 && is_hit == false)
            {
                is_atk = true;
            }
            if (is_atk == true)
            {
                atk_timer++;
            }
            // Attack 1 runs on atk_timer: animation at step 1, swing sound at 35, hitbox on and a
            // knife spawned at 42, hitbox off at 44 (two active steps), and the attack ends at 74
            // with a cooldown of 5.
            if (atk_timer == 1)
            {
                ChangeAnimationState(monster_atk);
            }
            if (atk_timer == 35)
            {
                audio_source3.Play();
            }
            if (atk_timer == 42)
            {
                weapon.SetActive(true);
                // The knife prefab is chosen by the sign of the x scale, which the facing code
                // below sets. A scale x of exactly 0 spawns no knife.
                if (gameObject.transform.localScale.x > 0)
                {
                    Instantiate(knife2, knifepos.transform.position, Quaternion.identity);
                }
                if (gameObject.transform.localScale.x < 0)
                {
                    Instantiate(knife1, knifepos.transform.position, Quaternion.identity);
                }

            }
            if (atk_timer == 44)
            {
                weapon.SetActive(false);
            }
            if (atk_timer == 74)
            {
                is_atk = false;
                atk_timer = 0;
                atk_cd = 5;
            }


            // Attack 2 follows the same pattern through atk_collider2: hitbox on at 46, off at 48,
            // and the attack ends at 67.
            if (status == "move" && atk_collider2.GetComponent<trigger_collider_ctrl>().is_collide == true && is_atk == false && is_atk3 == false && is_atk4 == false && atk_cd <= 0 && is_hit == false)
            {
                is_atk2 = true;
            }
            if (is_atk2 == true)
            {
                atk_timer2++;
            }
            if (atk_timer2 == 1)
            {
                ChangeAnimationState(monster_atk2);
            }
            if (atk_timer2 == 35)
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
            if (atk_timer2 == 67)
            {
                is_atk2 = false;
                atk_timer2 = 0;
                atk_cd = 5;
            }

            Vector3 localscale = transform.localScale;
        

            // Facing updates only outside attacks and stagger, so the direction is locked
            // mid-swing. The 0.1 dead zone stops the sprite from flipping back and forth when the
            // spider is level with the player.
            if (is_atk2 == false && is_atk4 == false && is_atk==false && status != "idle" && is_hit == false)
            {
                if (gameObject.transform.position.x > (player.transform.position.x + 0.1f))
                {

                    localscale.x = scale.x;
                }
                if (gameObject.transform.position.x < (player.transform.position.x - 0.1f))
                {

                    localscale.x = -scale.x;
                }
            }

            transform.localScale = localscale;
        }
    }
    void OnCollisionEnter2D(Collision2D collision)
    {
    }
    void OnTriggerEnter2D(Collider2D collision)
    {
        // Only objects tagged "player_weapon" count, and only while alive. A random float in
        // [0,10) picks the blood sprite: 8 or more gives sprite 1, below 3 gives 2, 3–5 gives 3,
        // and above 5 up to 8 gives 4.
        if (collision.gameObject.tag == "player_weapon" && is_dead == false)
        {
            float blood_random = Random.Range(0f, 10f);
            if (no_blood.GetComponent<没血>().no_blood == false)
            {
                if (blood_random >= 8)
                {
                    Instantiate(pic_blood1, blood_pos.transform.position, Quaternion.identity);
                }
                else if (blood_random < 3)
                {
                    Instantiate(pic_blood2, blood_pos.transform.position, Quaternion.identity);
                }
                else if (blood_random >= 3 && blood_random <= 5)
                {
                    Instantiate(pic_blood3, blood_pos.transform.position, Quaternion.identity);
                }
                else if (blood_random > 5 && blood_random < 8)
                {
                    Instantiate(pic_blood4, blood_pos.transform.position, Quaternion.identity);
                }
              


            }
            is_hit = true;
            
            // transform.right does not flip with scale, so the x scale sets both the direction and
            // the size of the knockback. With a scale of +1 the push is 2600 toward +x.
            rb.AddForce(transform.right * gameObject.transform.localScale.x * 2600);
            // Damage is read from the player at the moment of the hit, and hp may fall below 0.
            hp = hp - player.GetComponent<新玩家ctrl>().atk_damage;

        }
    }
    void Update()
    {
        // While the player is dead, the finish animation plays and horizontal motion is zeroed
        // every frame.
        if (player_dead == true && is_dead == false)
        {
            ChangeAnimationState(monster_finish);
            rb.velocity = new Vector2(0, rb.velocity.y);
        }
        if (hp <= 0)
        {
            // The is_dead guard makes the scream, the large blood, the gold drop and the
            // swing-sound stop happen once. Setting is_dead also stops FixedUpdate's behaviour
            // logic.
            if (is_dead == false)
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
            // A separate guard plays the gore sound once.
            if (is_spawn == false)
            {
                audio_source2.PlayOneShot(gore);
                is_spawn = true;
            }
            // The steps from here run every frame while hp ≤ 0: they keep the death animation and
            // disabled hitboxes, move the object to the "dead enemy" layer and add a downward
            // force with zero x velocity, holding the body in place.
            ChangeAnimationState(monster_die);
            weapon.SetActive(false);
            weapon2.SetActive(false);
            gameObject.layer = LayerMask.NameToLayer("dead enemy");
            rb.AddForce(transform.up * -4000);
            rb.velocity = new Vector2(0, rb.velocity.y);
        }
    }

}
