/*
 * Controls the player. Update reads input and picks animations: horizontal axis, mouse position
 * for facing and aiming, a right-button knife stance that halts walking, a left-click dash toward
 * the cursor, Space or W to jump, and P to reload the scene. FixedUpdate applies the extra
 * downward force and horizontal velocity, faces the cursor, runs the invincibility and dash
 * timers, and spawns a death object once hp reaches zero. Collision handlers grant pickups and
 * apply damage by tag, recording the cause in 死法 for 死亡ctrl.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public class 玩家控制 : MonoBehaviour
{
    float speed = 3;
    public Rigidbody2D rb;
    public float hp = 5;
    public string level;
    public Vector2 scale;
    public Camera cam;
    public GameObject upperbody1;
    public GameObject upperbody2;
    public GameObject knife_light;
    public GameObject charge_from;
    public GameObject gun_arm;
    public AudioClip cut;
    public AudioClip pick_up;
    public AudioClip moan;
    public GameObject blood;
    public GameObject blood_pos;
    /// <summary>
    /// Holds the last damage source; on death it is passed to the spawned object's 死亡ctrl, and 蜘蛛怪物
    /// or 大嘴怪 choose death2 over death.
    /// </summary>
    public string 死法 = "坠落";

    /// <summary>
    /// Counts physics steps after a hit; at 80 the player can be damaged again.
    /// </summary>
    private float invincible_timer;
    bool is_hit = false;
    public GameObject death;
    public GameObject death2;
    public bool unlock = false;
    void Start()
    {
        collider = GetComponent<CircleCollider2D>();
        scale = gameObject.transform.localScale;
        upperbody2.SetActive(false);
        knife_light.SetActive(false);
        // The scene name decides the start. room resets hp, position and unlock; the listed scenes
        // reset hp and position but leave unlock unchanged; any other scene restores HP, position
        // and unlock from save_system.load_player.
        if(SceneManager.GetActiveScene().name == "room")
        {
            hp = 5;
            transform.position = new Vector2(-45, 0.8f);
            unlock = false;
        }
        else if (SceneManager.GetActiveScene().name == "异界1" || SceneManager.GetActiveScene().name == "异界正常化" || SceneManager.GetActiveScene().name == "lab2" || SceneManager.GetActiveScene().name == "lab5" || SceneManager.GetActiveScene().name == "lab7" || SceneManager.GetActiveScene().name == "void1" || SceneManager.GetActiveScene().name == "final")
        {
            hp = 5;
            transform.position = new Vector2(-5, 0.5f);
        }
        else
        {
            player_data data = save_system.load_player();
            hp = data.HP;
            transform.position = new Vector2(data.position[0], data.position[1]);
            unlock = data.unlock;
        }
    }

    private string player_idel = "idle_anim";
    private string player_run = "walk_anim";
    private string player_run2 = "walk_back_anim";
    private string player_jump = "jump_anim";
    private string player_knife = "拔刀_anim";
    public string current_state;
    public Animator animator;

    /// <summary>
    /// Skipping a repeated request keeps the playing clip from restarting every frame.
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
    float move_hori;
    Vector2 mousePos;
    bool is_jump = false;
    CircleCollider2D collider;
    bool is_stopped = false;
    public float charge_timer = 0;
    bool is_charged = false;
    // Update is called once per frame
    void Update()
    {
        level = SceneManager.GetActiveScene().name;
        // The stance animation starts on the press only when grounded.
        if (Input.GetMouseButtonDown(1) && !is_jump)
        {
            ChangeAnimationState(player_knife);
        }
        // Holding the right button enters the knife stance unless recently hit. is_stopped zeroes
        // horizontal velocity once per hold, and only on the ground.
        if (Input.GetMouseButton(1) && !is_hit)
        {
            is_knife = true;
            if (is_stopped == false && !is_jump)
            {
                rb.velocity = new Vector2(0, rb.velocity.y);
                is_stopped = true;
            }
            upperbody1.SetActive(false);
            upperbody2.SetActive(true);
            // A left click in stance dashes at 100 units per second from charge_from toward
            // mousePos, which is refreshed further down, so it holds last frame's cursor.
            // is_charged blocks another dash until FixedUpdate clears it.
            if (Input.GetMouseButtonDown(0) && is_charged == false)
            {
                GetComponent<AudioSource>().PlayOneShot(cut);
                Vector2 dir = new Vector2(mousePos.x - charge_from.transform.position.x, mousePos.y - charge_from.transform.position.y);
                rb.velocity = 1 * 100 * dir.normalized;
                is_charged = true;
            }
        }
        else
        {
            is_knife = false;
            is_stopped = false;
            upperbody1.SetActive(true);
            upperbody2.SetActive(false);
        }
        // Any vertical speed, up or down, counts as airborne.
        if(rb.velocity.y != 0)
        {
            is_jump = true;
            ChangeAnimationState(player_jump);
        }
        if (rb.velocity.y == 0 && is_knife == false)
        {
            is_jump = false;
            // Because && binds tighter than ||, this reads as (moving left with a positive x
            // scale) or (moving right with a negative one), so moving against the facing plays the
            // backward walk; the else below belongs only to the next if.
            if ((move_hori != 0) && (transform.localScale.x > 0) && (move_hori < 0) || ((transform.localScale.x < 0) && (move_hori > 0)))
            {
                ChangeAnimationState(player_run2);
            }
            if ((move_hori != 0) && (transform.localScale.x < 0) && (move_hori < 0) || ((transform.localScale.x > 0) && (move_hori > 0)))
            {
                ChangeAnimationState(player_run);
            }
            else if (move_hori == 0)
            {
                ChangeAnimationState(player_idel);
            }
        }
        if (rb.velocity.y == 0 && is_knife == true)
        {
            ChangeAnimationState(player_knife);
        }
        if(is_knife == false)
        {
            // move_hori freezes during stance, and FixedUpdate does not apply it there either.
            move_hori = Input.GetAxisRaw("Horizontal");
        }
        mousePos = cam.ScreenToWorldPoint(Input.mousePosition);
        // Jumping needs the ground, no stance and a time scale of exactly 1, so it is blocked
        // while time is paused or slowed.
        if ((Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.W)) && is_jump == false && is_knife == false && Time.timeScale == 1)
        {
            {
                rb.AddForce(transform.up * 800);
                ChangeAnimationState(player_jump);
                is_jump = true;
            }
        }
        if(Input.GetKeyDown(KeyCode.P))
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // An ammo pickup adds 14 to total_ammo and 2 to total_ammo2 on gun_arm's shooting
        // component.
        if(collision.gameObject.tag == "弹夹")
        {
            gun_arm.GetComponent<shooting>().total_ammo += 14;
            gun_arm.GetComponent<shooting>().total_ammo2 += 2;
            GetComponent<AudioSource>().PlayOneShot(pick_up);
        }
        if(collision.gameObject.tag == "血包")
        {
            // Health pickups cap hp at 5 but still play the pickup sound when full.
            if(hp < 5)
            {
                hp++;
            }
            GetComponent<AudioSource>().PlayOneShot(pick_up);
        }
    }
    /// <summary>
    /// Each damaging tag sets 死法, plays a moan, subtracts hp (2 for monster2, 1.5 for 蜘蛛怪物, 1 for
    /// the rest) and spawns blood. Every branch requires is_hit to be false, so one entry hurts
    /// once and the 80-step window blocks further hits.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "monster1" && is_hit == false)
        {
            死法 = "咬";
            GetComponent<AudioSource>().PlayOneShot(moan);
            hp -= 1;
            is_hit = true;
            Instantiate(blood, blood_pos.transform.position, Quaternion.identity);
        }
        if (collision.gameObject.tag == "monster2" && is_hit == false)
        {
            死法 = "倒吊";
            hp -= 2;
            GetComponent<AudioSource>().PlayOneShot(moan);
            is_hit = true;
            Instantiate(blood, blood_pos.transform.position, Quaternion.identity);
        }
        if (collision.gameObject.tag == "monster1weapon" && is_hit == false)
        {
            死法 = "枪";
            GetComponent<AudioSource>().PlayOneShot(moan);
            hp -= 1;
            is_hit = true;
            Instantiate(blood, blood_pos.transform.position, Quaternion.identity);
        }
        if (collision.gameObject.tag == "蘑菇怪物" && is_hit == false)
        {
            死法 = "蘑菇";
            GetComponent<AudioSource>().PlayOneShot(moan);
            hp -= 1;
            is_hit = true;
            Instantiate(blood, blood_pos.transform.position, Quaternion.identity);
        }
        if (collision.gameObject.tag == "蘑菇boss" && is_hit == false)
        {
            死法 = "蘑菇boss";
            GetComponent<AudioSource>().PlayOneShot(moan);
            hp -= 1;
            is_hit = true;
            Instantiate(blood, blood_pos.transform.position, Quaternion.identity);
        }
        if (collision.gameObject.tag == "蜘蛛怪物" && is_hit == false)
        {
            死法 = "蜘蛛怪物";
            GetComponent<AudioSource>().PlayOneShot(moan);
            hp -= 1.5f;
            is_hit = true;
            Instantiate(blood, blood_pos.transform.position, Quaternion.identity);
        }
        if (collision.gameObject.tag == "大嘴怪" && is_hit == false)
        {
            死法 = "大嘴怪";
            GetComponent<AudioSource>().PlayOneShot(moan);
            hp -= 1;
            is_hit = true;
            Instantiate(blood, blood_pos.transform.position, Quaternion.identity);
        }
        if (collision.gameObject.tag == "boss2" && is_hit == false)
        {
            死法 = "boss2";
            GetComponent<AudioSource>().PlayOneShot(moan);
            hp -= 1;
            is_hit = true;
            Instantiate(blood, blood_pos.transform.position, Quaternion.identity);
        }
        if (collision.gameObject.tag == "dog monster" && is_hit == false)
        {
            死法 = "dog monster";
            GetComponent<AudioSource>().PlayOneShot(moan);
            hp -= 1;
            is_hit = true;
            Instantiate(blood, blood_pos.transform.position, Quaternion.identity);
        }
        if (collision.gameObject.tag == "zombie" && is_hit == false)
        {
            死法 = "zombie";
            GetComponent<AudioSource>().PlayOneShot(moan);
            hp -= 1;
            is_hit = true;
            Instantiate(blood, blood_pos.transform.position, Quaternion.identity);
        }
        if (collision.gameObject.tag == "boss3" && is_hit == false)
        {
            死法 = "boss3";
            GetComponent<AudioSource>().PlayOneShot(moan);
            hp -= 1;
            is_hit = true;
            Instantiate(blood, blood_pos.transform.position, Quaternion.identity);
        }
        if (collision.gameObject.tag == "red ball" && is_hit == false)
        {
            死法 = "red ball";
            GetComponent<AudioSource>().PlayOneShot(moan);
            hp -= 1;
            is_hit = true;
            Instantiate(blood, blood_pos.transform.position, Quaternion.identity);
        }
        if (collision.gameObject.tag == "dog monster2" && is_hit == false)
        {
            死法 = "dog monster2";
            GetComponent<AudioSource>().PlayOneShot(moan);
            hp -= 1;
            is_hit = true;
            Instantiate(blood, blood_pos.transform.position, Quaternion.identity);
        }
        if (collision.gameObject.tag == "final boss" && is_hit == false)
        {
            死法 = "final boss";
            GetComponent<AudioSource>().PlayOneShot(moan);
            hp -= 1;
            is_hit = true;
            Instantiate(blood, blood_pos.transform.position, Quaternion.identity);
        }
    }
    private void OnCollisionStay2D(Collision2D collision)
    {
        // This is checked on every step of contact, so staying on this trap deals damage again
        // each time invincibility ends.
        if (collision.gameObject.tag == "眼球陷阱" && is_hit == false)
        {
            死法 = "眼球陷阱";
            GetComponent<AudioSource>().PlayOneShot(moan);
            hp -= 1;
            is_hit = true;
            Instantiate(blood, blood_pos.transform.position, Quaternion.identity);
        }
    }
    bool is_knife;
    void FixedUpdate()
    {
        // Invincibility lasts 80 physics steps after a hit, which is 1.6 s at Unity's default 0.02
        // s step.
        if(is_hit)
        {
            invincible_timer++;
        }
        if(invincible_timer == 80)
        {
            is_hit = false;
            invincible_timer = 0;
        }
        if (is_charged == true)
        {
            charge_timer += 1;
        }
        // In the dash timeline, step 1 shows the knife light, and step 6 stops the player and
        // hides it, so the dash lasts about five steps; step 130 ends the cooldown.
        if (charge_timer == 1)
        {
            knife_light.SetActive(true);
        }
        if (charge_timer == 6)
        {
            rb.velocity = new Vector2(0, 0);
            knife_light.SetActive(false);
        }
        if (charge_timer == 130)
        {
            is_charged = false;
            charge_timer = 0;
        }
        // An extra downward push is added each step, 30 normally and 20 in stance.
        if (is_knife == false)
        {
            rb.AddForce(transform.up * -30);
        }
        else if (is_knife == true)
        {
            rb.AddForce(transform.up * -20);
        }
        if(is_knife == false)
        {
            // Velocity is set, not added: speed 3 × input 1 × 0.02 s × 80 gives 4.8 units per
            // second. Skipping it in stance keeps the dash velocity from being overwritten.
            rb.velocity = new Vector2(speed * move_hori * Time.fixedDeltaTime * 80, rb.velocity.y);
        }
        Vector3 theScale = transform.localScale;

        // Faces the cursor; when exactly level with it, the scale is left alone.
        if (transform.position.x > mousePos.x)
        {
            theScale.x = -scale.x;
        }
        if (transform.position.x < mousePos.x)
        {
            theScale.x = scale.x;
        }

        transform.localScale = theScale;
        // At zero hp a death object is spawned and given the cause, and the player is deactivated,
        // which stops further updates so this runs once.
        if(hp <= 0)
        {
            if(死法 == "蜘蛛怪物" || 死法 == "大嘴怪")
            {
                Instantiate(death2, transform.position, Quaternion.identity).GetComponent<死亡ctrl>().death = 死法;
            }
            else
            {
                Instantiate(death, transform.position, Quaternion.identity).GetComponent<死亡ctrl>().death = 死法;
            }
            
            gameObject.SetActive(false);
        }
    }
}
