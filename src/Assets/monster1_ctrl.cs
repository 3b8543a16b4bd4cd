/*
 * Melee enemy that waits until its trigger collider's triggered flag is set or it loses any hp,
 * plays a trigger animation for 75 physics steps, then chases the player horizontally and swings
 * its weapon when its attack collider's triggered flag is set. Bullets and player weapons lower
 * hp, push it back and leave blood decals on a repeating five-hit cycle. Update watches hp and, at
 * zero, scatters body pieces, blood and an ammo case before destroying the enemy. current_state
 * remembers the playing clip so the animator is only restarted on a real change.
 */
using UnityEngine;

public class monster1_ctrl : MonoBehaviour
{
    public Vector2 scale;
    string status;
    Rigidbody2D rb;
    public Animator animator;
    public string monster_idle;
    string monster_run = "monster1_run";
    string monster_trigger = "monster1_trigger";
    string monster_atk = "monster1_atk";
    public string current_state;
    public float start_pos;
    public GameObject weapon;
    public GameObject blood_pos;
    public GameObject ammo_case;
    public GameObject blood;
    public GameObject blood2;
    public GameObject blood3;
    public GameObject particle_blood;
    public GameObject big_blood;
    public GameObject body1;
    public GameObject body2;
    public GameObject body3;
    public GameObject body4;
    public GameObject atk_collider;
    public AudioClip roar;
    public AudioClip splash;
    float blood_count;
    /// <summary>
    /// Starting hp of 60: 60 bullet hits or 12 weapon hits kill it; the hp&lt;60 test in
    /// FixedUpdate relies on this exact value.
    /// </summary>
    float hp = 60;
    public GameObject player;
    public GameObject trigger_collider;
    float trigger_timer,atk_timer;
    bool is_atk;
    bool player_dead;
    GameObject temp;
    // Start is called before the first frame update
    void Start()
    {
        weapon.SetActive(false);
        scale = transform.localScale;
        status = "idle";
        rb = gameObject.GetComponent<Rigidbody2D>();
        rb.AddForce(transform.right * start_pos);
        
    }

    /// <summary>
    /// Skipping animator.Play when the clip is already playing keeps looping animations from
    /// restarting every physics step.
    /// </summary>
    void ChangeAnimationState(string new_state)
    {
        if (current_state == new_state) return;
        animator.Play(new_state);
        current_state = new_state;
    }
    private void FixedUpdate()
    {

        if (status == "idle")
        {
            rb.velocity = new Vector2(0, rb.velocity.y);
            ChangeAnimationState(monster_idle);
        }
        // Any damage counts as a trigger because hp starts at 60; the timer guard stops status
        // from falling back to triggered once the chase has started.
        if (trigger_collider.GetComponent<trigger_collider_red>().triggered == true ||hp<60)
        {
            if(trigger_timer <= 75)
            {
                status = "triggered";
            }
            
        }
        if (status == "triggered")
        {
            ChangeAnimationState(monster_trigger);
            // trigger_timer counts physics steps; it is never reset, so after passing 75 the
            // status stays at move for good.
            trigger_timer++;
        }
        if (trigger_timer > 75)
        {
            status = "move";
        }
        if (status == "move" && is_atk == false)
        {
            ChangeAnimationState(monster_run);
            // A 0.5 unit dead zone around the player's x: inside it no new velocity is assigned,
            // which keeps the enemy from jittering back and forth.
            if(gameObject.transform.position.x > player.transform.position.x + 0.5f)
            {
                rb.velocity = new Vector2(-3, rb.velocity.y);
            }
            if (gameObject.transform.position.x < player.transform.position.x - 0.5f)
            {
                rb.velocity = new Vector2(3, rb.velocity.y);
            }
        }
        // Attacks only begin after the trigger phase, and is_atk then holds until atk_timer
        // reaches 60 even if the player leaves the attack collider.
        if (status == "move" && atk_collider.GetComponent<trigger_collider_red>().triggered == true)
        {
            is_atk = true;
        }
        if (is_atk == true)
        {
            rb.velocity = new Vector2(0, rb.velocity.y);
            ChangeAnimationState(monster_atk);
            // atk_timer is a float but only ever gains 1, so the exact comparisons below work:
            // weapon on at 35, off at 45 (active for 10 steps), attack finished at 60.
            atk_timer++;
        }
        if (atk_timer == 35)
        {
            weapon.SetActive(true);
        }
        if (atk_timer == 45)
        {
            weapon.SetActive(false);
        }
        if (atk_timer == 60)
        {
            is_atk = false;
            atk_timer = 0;
        }
        // The sprite keeps its original scale when moving left and is mirrored when moving right;
        // zero x velocity leaves the facing as it was.
        Vector3 local_scale = transform.localScale;
        if (rb.velocity.x < 0)
        {
            local_scale.x = scale.x;
        }
        if (rb.velocity.x > 0)
        {
            local_scale.x = -scale.x;
        }
        transform.localScale = local_scale;

    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.tag =="bullet"  )
        {
            hp --;
            GetComponent<AudioSource>().PlayOneShot(roar);
            // Knockback force is 100 times localScale.x along transform.right, so its sign follows
            // the current facing.
            rb.AddForce(transform.right * (transform.localScale.x)*100);
            foreach (ContactPoint2D contact in collision.contacts)
            {
                Vector2 pos = contact.point;
                GameObject particle_temp = Instantiate(particle_blood, new Vector3(pos.x, pos.y, 0), Quaternion.identity);
                
                // blood_count does not change inside the loop, so on a decal hit every contact
                // point gets the same decal type.
                if(blood_count == 0)
                {
                    temp = Instantiate(blood, new Vector3(pos.x, pos.y, 0), Quaternion.identity);
                }
                if (blood_count == 2)
                {
                    temp = Instantiate(blood2, new Vector3(pos.x, pos.y, 0), Quaternion.identity);
                }
                if (blood_count == 4)
                {
                    temp = Instantiate(blood3, new Vector3(pos.x, pos.y, 0), Quaternion.identity);
                }
            }
            // Only even counts just created a decal; it is mirrored when the enemy faces right
            // (negative x scale).
            if (transform.localScale.x < 0 && blood_count % 2 == 0)
            {
                temp.transform.localScale = new Vector3(-temp.transform.localScale.x, temp.transform.localScale.y, temp.transform.localScale.z) ;
            }
            // Cycle of five hits: counts 0, 2, 4 spawn blood, blood2, blood3; counts 1 and 3 spawn
            // only particles.
            blood_count++;
            if (blood_count >= 5)
            {
                blood_count = 0;
            }
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "player_weapon")
        {
            hp-=5;
            GetComponent<AudioSource>().PlayOneShot(splash);
            rb.AddForce(transform.right * (transform.localScale.x) * 100);
            if (blood_count == 0)
            {
                temp = Instantiate(blood, blood_pos.transform.position, Quaternion.identity);
            }
            if (blood_count == 2)
            {
                temp = Instantiate(blood2, blood_pos.transform.position, Quaternion.identity);
            }
            if (blood_count == 4)
            {
                temp = Instantiate(blood3, blood_pos.transform.position, Quaternion.identity);
            }
            if (transform.localScale.x < 0 && blood_count % 2 == 0)
            {
                temp.transform.localScale = new Vector3(-temp.transform.localScale.x, temp.transform.localScale.y, temp.transform.localScale.z);
            }
            blood_count++;
            if (blood_count >= 5)
            {
                blood_count = 0;
            }
        }
    }
    // Update is called once per frame
    void Update()
    {
        if(hp <= 0)
        {
            // Pieces fly in the facing direction with shrinking speed, e.g. localScale.x of 1
            // gives x velocities 16, 12, 8 and 4.
            Instantiate(blood3, blood_pos.transform.position, Quaternion.identity);
            GameObject body_clone = Instantiate(body1, blood_pos.transform.position, Quaternion.identity);
            GameObject body_clone2 = Instantiate(body2, blood_pos.transform.position, Quaternion.identity);
            GameObject body_clone3 = Instantiate(body3, blood_pos.transform.position, Quaternion.identity);
            GameObject body_clone4 = Instantiate(body4, blood_pos.transform.position, Quaternion.identity);
            Instantiate(big_blood, blood_pos.transform.position, Quaternion.identity);
            body_clone.GetComponent<Rigidbody2D>().velocity = new Vector2((transform.localScale.x) * 16f, 3);
            body_clone2.GetComponent<Rigidbody2D>().velocity = new Vector2((transform.localScale.x) * 12f, 4);
            body_clone3.GetComponent<Rigidbody2D>().velocity = new Vector2((transform.localScale.x) * 8f, 3);
            body_clone4.GetComponent<Rigidbody2D>().velocity = new Vector2((transform.localScale.x) * 4f, 1);
            Instantiate(ammo_case, blood_pos.transform.position, Quaternion.identity );  
            Destroy(gameObject);
            
        }
    }
}
