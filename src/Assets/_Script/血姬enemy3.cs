/*
 * Runs a ranged enemy that patrols on a looping timer until its trigger collider reports the
 * player, plays a trigger clip, then chases. When the attack collider reports contact it runs a
 * timed attack that fires a star projectile and then pauses. The exit trigger resets it to patrol
 * if the player leaves during the chase, and the player's death removes the trigger collider and
 * returns it to idle. Update marks it dead at zero hp, and FixedUpdate then throws a body part and
 * sprays blood.
 */
using UnityEngine;

public class 血姬enemy3 : MonoBehaviour
{
    public Vector2 scale;
    string status;
    Rigidbody2D rb;
    public Animator animator;
    public string current_state;
    public float start_pos;
    public GameObject star,blood_pos,blood,blood2,blood3;
    public GameObject particle_blood,big_blood;
    public GameObject atk_collider,body_part;
    public AudioSource audio_source;
    public AudioClip slash, scream1;
    float blood_count;
    public GameObject player,trigger_collider,exit_trigger_collider;
    float trigger_timer,atk_timer;

    bool is_atk;
    bool player_dead,is_dead;
    /// <summary>
    /// Amount taken from hp per player hit. It is rewritten to 10 on each idle step and to 3 while
    /// chasing, so with 9 hp one hit kills an idle enemy while a chasing one dies on the third hit.
    /// </summary>
    int damage = 5;
    float hp = 9;
    string monster_idle = "enemy2_idle";
    string monster_walk = "enemy2_walk";
    string monster_run = "enemy2_run";
    string monster_trigger = "enemy2_trigger";
    string monster_atk = "enemy2_atk";
    string monster_die = "enemy2_die";
    string monster_pause = "enemy2_pause";
    public float walk_offset;
    bool atk_cd;
    float atk_cd_timer;
    float idle_timer;
    float blood_timer;
    float player_death_trigger_timer;

    GameObject temp;
    // Start is called before the first frame update
    void Start()
    {
        scale = transform.localScale;
        status = "idle";
        rb = gameObject.GetComponent<Rigidbody2D>();
        rb.AddForce(transform.right * start_pos);
        // walk_offset seeds the patrol clock; a value of 300, for example, starts the enemy
        // part-way through its rightward walk.
        idle_timer = walk_offset;
    }
    void ChangeAnimationState(string new_state)
    {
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
        // Death effects run before the alive checks. On the first dead step a body part is
        // launched up and sideways along localScale.x, then blood spawns every 5 steps below 200,
        // which gives 40 particles.
        if (is_dead)
        {
            blood_timer++;
            if(blood_timer == 1)
            {
                
                GameObject temp= Instantiate(body_part, blood_pos.transform.position, Quaternion.identity);
                temp.GetComponent<Rigidbody2D>().AddForce(transform.up * 2000);
                temp.GetComponent<Rigidbody2D>().AddForce(transform.right * transform.localScale.x * 4000);
            }
            if (blood_timer % 5 == 1 && blood_timer < 200)
            {
                Instantiate(particle_blood, blood_pos.transform.position, Quaternion.identity);
            }

        }
        // If the player is outside the exit trigger while the enemy chases, every chase and attack
        // counter is cleared and patrol restarts at idle_timer 0.
        if (!exit_trigger_collider.GetComponent<trigger_collider_red>().triggered && status == "move")
        {
            trigger_timer = 0;
            is_atk = false;
            atk_timer = 0;
            atk_cd = false;
            atk_cd_timer = 0;
            status = "idle";
            idle_timer = 0;
        }
        // Once the player is dead the trigger collider is destroyed, which is why the wake-up
        // check below tests it for null. After 20 steps the enemy goes idle, and zeroing
        // idle_timer each step keeps it in the standing phase of its patrol.
        if (player.GetComponent<新血姬player>().is_dead)
        {
            Destroy(trigger_collider);
            player_death_trigger_timer++;
            if(player_death_trigger_timer == 20)
            {
                status = "idle";
            }

            idle_timer = 0;
        }
        
        if (!is_dead)
        {

            
            if (status == "idle")
            {
            damage = 10;
                idle_timer++;
                // Patrol cycle of 1100 steps: it stands until 100, walks at +1 until 500, stands
                // until 700, walks at -1 until 1100, then wraps to 0.
                if (idle_timer >= 0 && idle_timer <= 100)
                {
                    rb.velocity = new Vector2(0, rb.velocity.y);
                    ChangeAnimationState(monster_idle);


                }
                if (idle_timer > 100 && idle_timer <= 500)
                {
                    rb.velocity = new Vector2(1, rb.velocity.y);
                    ChangeAnimationState(monster_walk);

                }
                if (idle_timer > 500 && idle_timer <= 700)
                {
                    rb.velocity = new Vector2(0, rb.velocity.y);
                    ChangeAnimationState(monster_idle);
                }
                if (idle_timer > 700 && idle_timer <= 1100)
                {
                    rb.velocity = new Vector2(-1, rb.velocity.y);
                    ChangeAnimationState(monster_walk);

                }
                if (idle_timer > 1100)
                {
                    idle_timer = 0;
                }
            }
            if (trigger_collider != null && trigger_collider.GetComponent<trigger_collider_red>().triggered && trigger_timer<=15)
            {
                status = "triggered";
                gameObject.tag = "monster";
            }
            if (status == "triggered")
            {
                ChangeAnimationState(monster_trigger);
                trigger_timer++;
            }
            // After 16 triggered steps trigger_timer passes 15 and the chase begins.
            if (trigger_timer > 15)
            {
                status = "move";
            }
            if (status == "move" && !is_atk && !atk_cd)
            {
                ChangeAnimationState(monster_run);
                damage = 3;

                if (gameObject.transform.position.x > player.transform.position.x + 0.5f)
                {
                    rb.velocity = new Vector2(-3f, rb.velocity.y);
                }
                if (gameObject.transform.position.x < player.transform.position.x - 0.5f)
                {
                    rb.velocity = new Vector2(3f, rb.velocity.y);
                }
            }
            // is_atk stays set until the attack ends; while atk_cd is true the attack timer
            // doesn't advance, so a new attack can only run after the 40-step pause.
            if(status=="move" && atk_collider.GetComponent<trigger_collider_red>().triggered)
            {
                is_atk = true;
            }
            if (is_atk && !atk_cd)
            {
                ChangeAnimationState(monster_atk);
                atk_timer++;
            }
            // Attack in physics steps: it stops at 10, fires the star at 60 with x velocity -50 ×
            // localScale.x, then ends at 90 and enters the pause.
            if(atk_timer==10)
            {
                rb.velocity = new Vector2(0, rb.velocity.y);
            }
            if(atk_timer==60)
            {
                GameObject temp = Instantiate(star, blood_pos.transform.position, Quaternion.identity);
                temp.GetComponent<Rigidbody2D>().velocity = new Vector2(-transform.localScale.x*50, 0);

            }
            if (atk_timer == 90)
            {
                is_atk = false;
                atk_cd = true;
                atk_timer = 0;
            }
            if (atk_cd)
            {
                atk_cd_timer++;
                ChangeAnimationState(monster_pause);
            }
            if(atk_cd_timer==40)
            {
                atk_cd = false;
                atk_cd_timer = 0;
            }
            Vector3 theScale = transform.localScale;
            // Facing flips on any nonzero horizontal velocity and stays as it was when the
            // velocity is exactly 0.
            if (rb.velocity.x < 0)
            {
                theScale.x = scale.x;
            }
            if (rb.velocity.x > 0 )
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
    /// Hits cycle blood_count through five values: counts 0, 2 and 4 spawn blood, blood2 and
    /// blood3, and counts 1 and 3 spawn nothing. Only the hits that spawn a decal mirror it when
    /// localScale.x is negative, since temp then holds the decal just made.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "player_weapon" && !is_dead)
        {
            hp -= damage;
            Instantiate(particle_blood, blood_pos.transform.position, Quaternion.identity);
            audio_source.PlayOneShot(slash);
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
                temp = Instantiate(blood3, blood_pos.transform.position, Quaternion.identity);
            }
            if(transform.localScale.x < 0 && blood_count % 2 == 0)
            {
                temp.transform.localScale = new Vector3(-temp.transform.localScale.x, temp.transform.localScale.y, temp.transform.localScale.z);
            }
            blood_count++;
            // Wraps after the fifth hit, so the sixth hit starts again with blood.
            if (blood_count >= 5)
            {
                blood_count = 0;
            }
        }
    }

    /// <summary>
    /// When hp first reaches 0 or below, the die clip and scream play once; from then on every
    /// frame keeps the enemy still and on the "dead enemy" layer.
    /// </summary>
    private void Update()
    {
        if (hp <= 0)
        {
            if (!is_dead)
            {

                ChangeAnimationState(monster_die);
                audio_source.PlayOneShot(scream1);
            }
            rb.velocity = new Vector2(0, rb.velocity.y);
            is_dead = true;
            gameObject.layer = LayerMask.NameToLayer("dead enemy");


        }
    }

}
