/*
 * Runs an enemy as a state machine in FixedUpdate. It stays idle until its trigger collider is
 * flagged or it takes damage, then plays a trigger animation for 36 physics steps. After that it
 * chases the player horizontally and attacks on a fixed step timeline when its attack collider is
 * flagged. The hit handlers lower hp and spawn blood. Update turns hp at or below 0 into the dead
 * state, which stops all other behaviour through is_dead.
 */
using UnityEngine;

public class zombie_ctrl : MonoBehaviour //怪物移动
{

    public Vector2 scale;
    

    string status;
    Rigidbody2D rb;
    //变量


    public Animator animator;
    //声明
    public string monster_idle;
    string monster_run = "zombie_run";
    string monster_trigger = "zombie_trigger";
    string monster_atk = "zombie_atk";
    string monster_die = "zombie_die";
    string monster_pause = "zombie_pause";
    //绑定
    public string current_state;

    /// <summary>
    /// Starting hp; FixedUpdate treats any value other than 17 as "was hit" and triggers the enemy,
    /// so changing this start value needs the same change there. A bullet costs 1 and a player
    /// weapon costs 5, so melee kills in four hits: 17, 12, 7, 2, -3.
    /// </summary>
    float hp = 17;
    
    /// <summary>
    /// Magnitude of the single push along transform.right applied in Start.
    /// </summary>
    public float start_pos;

    public GameObject weapon;
    public GameObject blood_pos;
    public GameObject blood;
    public GameObject blood2;
    public GameObject blood3;
    public GameObject particle_blood;
    public GameObject big_blood;
    public GameObject ammo_case;
    //组件
    public GameObject atk_collider;
    public AudioClip roar;
    public AudioClip splash;
    private float blood_count;
    public GameObject player;
    //绑定

    public GameObject trigger_collider;


    /// <summary>
    /// Counts the physics steps spent in the triggered state. It only increments, so once it passes
    /// 35 the enemy can never be set back to triggered or idle.
    /// </summary>
    float trigger_timer;
    float atk_timer;
    bool is_atk;
    bool player_dead;
    bool is_dead;
    bool atk_cd;
    float atk_cd_timer;
    //计时器

    GameObject temp;
    //生成怪物的部位


    void Start()
    {
        weapon.SetActive(false);
        scale = transform.localScale;
        status = "idle";
        rb = gameObject.GetComponent<Rigidbody2D>();
        rb.AddForce(transform.right * start_pos);
    }
    /// <summary>
    /// Skips animator.Play when the state is unchanged, so clips called every step are not
    /// restarted each frame.
    /// </summary>
    void ChangeAnimationState(string new_state)
    {
        if (current_state == new_state) return;
        animator.Play(new_state);
        current_state = new_state;
    }
    private void FixedUpdate()
    {

        if (is_dead == false)
        {
            if (status == "idle") { rb.velocity = new Vector2(0, rb.velocity.y);  ChangeAnimationState(monster_idle); }

            // Damage alone also wakes the enemy, even if the player never entered the trigger
            // collider.
            if ((trigger_collider.GetComponent<trigger_collider_red>().triggered == true) || hp != 17)
            {
                if (trigger_timer <= 35)
                {
                    status = "triggered";
                    gameObject.tag = "monster";
                }
            }

            if (status == "triggered")
            {
                ChangeAnimationState(monster_trigger);
                // Starting at 0, the 36th increment makes the timer 36, so the check below
                // switches to move in that same step.
                trigger_timer++;
            }
            if (trigger_timer > 35) status = "move";
            //触发情况

            if (status == "move" && is_atk == false && atk_cd == false)
            {

                ChangeAnimationState(monster_run);
                // Within 0.5 units of the player neither branch runs, so the previous horizontal
                // velocity is left in place.
                if (gameObject.transform.position.x > player.transform.position.x + 0.5) { rb.velocity = new Vector2(-1.8f, rb.velocity.y); }
                if (gameObject.transform.position.x < player.transform.position.x - 0.5) { rb.velocity = new Vector2(1.8f, rb.velocity.y); }
            }
            if (status == "move" && atk_collider.GetComponent<trigger_collider_red>().triggered == true) { is_atk = true; }
            


            // Attack timeline in physics steps: the weapon hitbox is on from 28 to 34, and at 50
            // the attack ends and a 10-step pause with its own animation follows. The float timers
            // are stepped by 1, so the == checks hit exactly.
            if (is_atk) { rb.velocity = new Vector2(0, rb.velocity.y); ChangeAnimationState(monster_atk); atk_timer++; }
            if (atk_timer == 28) { weapon.SetActive(true); }
            if (atk_timer == 35) { weapon.SetActive(false); }
            if (atk_timer == 50) { is_atk = false; atk_cd = true; atk_timer = 0; }
            if (atk_cd) { atk_cd_timer++; ChangeAnimationState(monster_pause); }
            if (atk_cd_timer == 10) { atk_cd = false; atk_cd_timer = 0; }


            // Faces by velocity sign: moving left keeps the stored scale, moving right mirrors it,
            // and zero velocity keeps the current facing.
            Vector3 temp_scale = transform.localScale;
            if (rb.velocity.x < 0) { temp_scale.x = scale.x; }
            if (rb.velocity.x > 0) { temp_scale.x = -scale.x; }
            transform.localScale = temp_scale;

        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "bullet" && is_dead == false)
        {
            hp--;
            GetComponent<AudioSource>().PlayOneShot(roar);
            // Knockback is scaled by localScale.x, so its direction flips with the enemy's facing.
            rb.AddForce(transform.right * (transform.localScale.x * 100));
            foreach (ContactPoint2D contact in collision.contacts)
            {
                Vector2 temp_pos = contact.point;
                Instantiate(particle_blood, new Vector3(temp_pos.x, temp_pos.y, 0), Quaternion.identity);

                // Blood decals appear only at counts 0, 2 and 4 of a 0–4 cycle, so three of every
                // five hits leave one, while particles spawn on every contact.
                if(blood_count == 0) { temp = Instantiate(blood, new Vector3(temp_pos.x, temp_pos.y, 0), Quaternion.identity); }
                if(blood_count == 2) { temp = Instantiate(blood2, new Vector3(temp_pos.x, temp_pos.y, 0), Quaternion.identity); }
                if(blood_count == 4) { temp = Instantiate(blood3, new Vector3(temp_pos.x, temp_pos.y, 0), Quaternion.identity); }
                
            }
            // The %2 test matches the counts that just created a decal, so temp is the new decal
            // and is mirrored to match the enemy's facing.
            if(transform.localScale.x < 0 && blood_count % 2 == 0) { temp.transform.localScale = new Vector3(-temp.transform.localScale.x, temp.transform.localScale.y, temp.transform.localScale.z); }
            
            blood_count++;
            if (blood_count >= 5) { blood_count = 0; }
            
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "player_weapon" && is_dead == false)
        {
            hp = hp - 5;
            GetComponent<AudioSource>().PlayOneShot(splash);
            rb.AddForce(transform.right * (transform.localScale.x * 100));
            // Melee hits place the decal at blood_pos rather than at a contact point.
            if (blood_count == 0) { temp = Instantiate(blood, blood_pos.transform.position, Quaternion.identity); }
            if (blood_count == 2) { temp = Instantiate(blood2, blood_pos.transform.position, Quaternion.identity); }
            if (blood_count == 4) { temp = Instantiate(blood3, blood_pos.transform.position, Quaternion.identity); }
            if (transform.localScale.x < 0 && blood_count % 2 == 0) { temp.transform.localScale = new Vector3(-temp.transform.localScale.x, temp.transform.localScale.y, temp.transform.localScale.z); }

            blood_count++;
            if (blood_count >= 5) { blood_count = 0; }
        }
    }
    private void Update()
    {
        if (hp <= 0)
        {
            // This guard makes the death animation and the ammo_case drop happen once, although
            // this block keeps running every frame after death.
            if (is_dead == false)
            {
                ChangeAnimationState(monster_die);
                Instantiate(ammo_case, blood_pos.transform.position , Quaternion.identity);
            }
            is_dead = true;
            weapon.SetActive(false);
            gameObject.layer = LayerMask.NameToLayer("dead enemy");
        }
       
        //死亡时的情况
    }
}
