/*
 * Drives one enemy through idle, a short wake-up, chasing the player and a timed melee swing,
 * counting every delay in FixedUpdate steps. It wakes when the linked trigger collider reports
 * contact or once hp falls below its starting 80. Bullet collisions and player weapon triggers
 * both lower hp, knock the body back and cycle through three blood decals using a shared counter.
 * The first time Update sees hp at or below zero, it plays the death clip and drops an ammo case.
 * is_dead then stops the AI and all further damage.
 */
using UnityEngine;

public class 蘑菇怪 : MonoBehaviour
{
    [SerializeField]
    string monster_run = "mushroom run";
    [SerializeField]
    string monster_atk = "mushroom atk";
    [SerializeField]
    string monster_die = "mushroom die";


    public Vector2 scale;
    string status;
    Rigidbody2D rb;
    public Animator animator;
    public string monster_idle;
    public string current_state = null;
    public float start_pos;
    public GameObject weapon;
    public GameObject blood_pos;
    public GameObject particle_blood;
    public GameObject blood;
    public GameObject blood2;
    public GameObject blood3;
    public GameObject big_blood;
    public GameObject ammo_case;
    public GameObject atk_collider;

   
    public AudioClip roar;
    public AudioClip splash;




    float blood_count;
    public GameObject player;
    public GameObject trigger_collider;

    
    
    float trigger_timer = 0;
    float atk_timer = 0;

    
    bool is_atk = false;
    bool player_dead = false;
    bool is_dead = false;
    GameObject temp;
    float hp = 80;
    /// <summary>
    /// Caches the authored scale so later flips mirror it rather than compound it, then pushes the
    /// body along its right axis by start_pos.
    /// </summary>
    void Start()
    {
        weapon.SetActive(false);
        scale = this.transform.localScale;
        status = "idle";
        rb = this.gameObject.GetComponent<Rigidbody2D>();
        rb.AddForce(this.transform.right * start_pos);
    }

    /// <summary>
    /// Skips Animator.Play when the requested clip is already current, because FixedUpdate requests
    /// a clip on every step.
    /// </summary>
    void ChangeAnimationState(string new_state)
    {
        if (current_state == new_state) return;
        animator.Play(new_state);
        current_state = new_state;
    }
    private void FixedUpdate()
    {

        if (!is_dead)
        {
            
            if (status == "idle")
            {
                rb.velocity = new Vector2(0, rb.velocity.y);
                ChangeAnimationState(monster_idle);
            }
            // Re-entry into "triggered" is allowed while trigger_timer is at most 75. For timer
            // values 6 to 75, each step sets triggered, the timer grows, and the check below sets
            // move again. At 76 this stops and the timer stays frozen there.
            if (trigger_collider.GetComponent<trigger_collider_red>().triggered || hp!=80)
            {
                if (trigger_timer <= 75)
                {

                    status = "triggered";
                    this.gameObject.tag = "monster";
                }

            }
            if (status == "triggered") { trigger_timer += 1; }
            // Traced: after waking, steps 1 to 5 bring the timer to 5. Step 6 makes it 6, so
            // status becomes move and the chase starts in that same step.
            if (trigger_timer > 5) { status = "move"; }

            if (status == "move" && !is_atk)
            {
                ChangeAnimationState(monster_run);
                // Chases at a fixed x speed of 1, with a 0.5 unit dead zone on each side where the
                // x velocity is left unchanged.
                if (this.gameObject.transform.position.x > player.transform.position.x + 0.5f) { rb.velocity = new Vector2(-1f, rb.velocity.y); }
                if (this.gameObject.transform.position.x < player.transform.position.x - 0.5f) { rb.velocity = new Vector2(1f, rb.velocity.y); }


            }
            if (status == "move" && atk_collider.GetComponent<trigger_collider_red>().triggered) { is_atk = true; }

            // While is_atk is set, the chase block is skipped and x velocity is held at zero.
            if (is_atk)
            {
                rb.velocity = new Vector2(0, rb.velocity.y);
                ChangeAnimationState(monster_atk);
                atk_timer += 1;
                
                
            }
            // atk_timer grows by exactly 1 per step, so these equality checks are reached. The
            // weapon is live for steps 53 to 57, and the swing ends at 75.
            if (atk_timer == 53) { weapon.SetActive(true); }
            if (atk_timer == 58) { weapon.SetActive(false); }
            if (atk_timer == 75)
            {
                is_atk = false;
                atk_timer = 0;
            }

            Vector3 new_scale = this.transform.localScale;

            // Moving left keeps the authored scale and moving right mirrors it. At zero x velocity
            // the current facing is kept.
            if (rb.velocity.x < 0) { new_scale.x = scale.x; }
            if (rb.velocity.x > 0) { new_scale.x = -scale.x; }
            this.transform.localScale = new_scale;
        }
       

       

       


      




      


    }



    /// <summary>
    /// Each bullet costs 1 hp, so 80 bullets kill. The first one also wakes the enemy through the
    /// hp check in FixedUpdate.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "bullet")
        {
            if (!is_dead)
            {
                hp -= 1;
                GetComponent<AudioSource>().PlayOneShot(roar);
                rb.AddForce(this.transform.right * (this.transform.localScale.x * 100f));

                // A particle burst spawns at every contact, but a decal only when blood_count is
                // 0, 2 or 4. Over five hits the counter runs 0 to 4, so hits one, three and five
                // get blood, blood2 and blood3.
                foreach (ContactPoint2D hit in collision.contacts)
                {

                    Vector2 collisionpoint = hit.point;
                    Instantiate(particle_blood, new Vector3(collisionpoint.x, collisionpoint.y, 0), Quaternion.identity);

                    if (blood_count == 0)
                    {
                        temp = Instantiate(blood, new Vector3(collisionpoint.x, collisionpoint.y, 0), Quaternion.identity);
                    }
                    if (blood_count == 2)
                    {
                        temp = Instantiate(blood2, new Vector3(collisionpoint.x, collisionpoint.y, 0), Quaternion.identity);
                    }
                    if (blood_count == 4)
                    {
                        temp = Instantiate(blood3, new Vector3(collisionpoint.x, collisionpoint.y, 0), Quaternion.identity);
                    }
                }
                // Even counts are exactly the ones that just spawned a decal, so this mirrors the
                // new decal to match a mirrored enemy.
                if (this.transform.localScale.x < 0 && blood_count % 2 == 0)
                {
                    temp.transform.localScale = new Vector3(-temp.transform.localScale.x, temp.transform.localScale.y, temp.transform.localScale.z);
                }
                blood_count++;
                if (blood_count >= 5) { blood_count = 0; }
            }

        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // Melee hits count only in the move state and cost 5 hp, so 16 of them kill. They share
        // blood_count with bullets, so the decal sequence continues across both damage sources.
        if (collision.gameObject.tag == "player_weapon" && status == "move" && !is_dead)
        {
            hp -= 5;
            GetComponent<AudioSource>().PlayOneShot(splash);
            rb.AddForce(this.transform.right * (this.transform.localScale.x * 100f));

            if (blood_count == 0)
            {
                temp=Instantiate(blood, blood_pos.transform.position, Quaternion.identity);
            }
            if (blood_count == 2)
            {
                temp=Instantiate(blood2, blood_pos.transform.position, Quaternion.identity);
            }
            if (blood_count == 4)
            {
                temp=Instantiate(blood3, blood_pos.transform.position, Quaternion.identity);
            }
            if (this.transform.localScale.x < 0 && blood_count % 2 == 0)
            {
                temp.transform.localScale = new Vector3(-temp.transform.localScale.x, temp.transform.localScale.y, temp.transform.localScale.z);
            }
            blood_count++;
            if (blood_count >= 5) { blood_count = 0; }


        }
    }

   

    private void Update()
    {
        if (hp <= 0)
        {
            // The guard makes the death clip and ammo case happen once. The weapon and layer
            // changes repeat every frame while hp stays at or below zero.
            if (!is_dead) { ChangeAnimationState(monster_die); Instantiate(ammo_case, blood_pos.transform.position, Quaternion.identity); }
            is_dead = true;
            weapon.SetActive(false);
           
            this.gameObject.layer = LayerMask.NameToLayer("dead enemy");

        }
    }
}
