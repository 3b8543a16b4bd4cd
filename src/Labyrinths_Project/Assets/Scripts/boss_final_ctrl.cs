/*
 * Runs a final boss fight: the boss waits briefly, then chases the player, cycles through four
 * attack patterns, takes damage from bullets and weapon hits, and on death unlocks and saves the
 * player and shows the end-game box. FixedUpdate drives all movement and attacks as counters that
 * advance once per physics step, shared through is_atk, atk_cd, atk_timer, atk_cd_timer and
 * atk_count. The two hit handlers lower hp and spawn blood only while status is "move" and the
 * boss is alive. Update watches hp and performs the death sequence. After is_dead is set, the
 * fight logic in FixedUpdate and both hit handlers stop responding.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;
using Cinemachine;

public class boss_final_ctrl : MonoBehaviour
{
    /// <summary>
    /// Copy of the starting localScale; the facing flip at the end of FixedUpdate sets the sign of
    /// x from this, so its magnitude is kept.
    /// </summary>
    public Vector2 scale;
    /// <summary>
    /// One of "triggered", "move" or "idle"; only "move" lets the boss chase and lets hits
    /// register.
    /// </summary>
    private string status;
    private Rigidbody2D rb;
    public Animator animator;
    public string current_state;
    public float start_pos;
    //攻击状态
    public GameObject bullet_pre;
    public GameObject blood_pos;
    public GameObject self_hole_point;
    public Transform firepoint;public Transform firepoint1;
    public Transform firepoint2;public Transform firepoint3;
    public Transform firepoint4;public Transform firepoint5;
    public GameObject tp_point1;
    public GameObject tp_point2;
    public GameObject tp_point3;
    public GameObject particle_blood;
    /// <summary>
    /// Bullet collisions remove 1 and weapon triggers remove 5, so 300 hp takes 300 bullets, 60
    /// weapon hits, or any mix.
    /// </summary>
    public float hp = 300f; //boss血量
    /// <summary>
    /// Cycles 0 to 4 across hits; a blood decal is spawned only on 0, 2 and 4, so three hits in
    /// every five leave a mark.
    /// </summary>
    private float blood_count = 0;
    public GameObject player;
    public GameObject blood;
    public GameObject blood2;
    public GameObject blood3;
    public GameObject big_blood;
    public GameObject black_hole;
    /// <summary>
    /// Counts teleports 1, 2, 3; FixedUpdate resets 3 to 0 at the start of the next step, which the
    /// teleport move reads as the third destination.
    /// </summary>
    private float tp_count = 0;
    public GameObject spawn_point;
    public GameObject spawn_point2;
    public GameObject spawn_point3;
    public GameObject loliboss_corpse;
    //精灵图动画
    private string monster_idle = "loli boss idle";
    /// <summary>
    /// Same state name as monster_idle, so switching between idle and run is skipped by
    /// ChangeAnimationState and the clip keeps playing; monster_atk2 likewise equals monster_atk.
    /// </summary>
    private string monster_run = "loli boss idle";
    private string monster_hide = "loli boss hide";
    private string monster_atk = "loli boss atk";
    private string monster_atk2 = "loli boss atk";
    private string monster_die = "loli boss die";
    /// <summary>
    /// Counted in FixedUpdate steps, not seconds, like every timer in this class.
    /// </summary>
    private float trigger_timer = 0;
    private float atk_timer = 0;
    private bool is_atk = false;
    private bool player_dead = false;
    private bool is_dead = false;
    /// <summary>
    /// Selects the attack pattern: 0 bullets, 1 and 3 spikes, 2 and 4 black holes, 5 teleport; it
    /// wraps from 6 back to 0.
    /// </summary>
    private float atk_count = 0;
    //重载攻击
    private bool atk_cd = false;
    private float atk_cd_timer = 0;
    //子弹
    private float bullet_force = 20f;
    //AOE
    public GameObject spike;
    public GameObject spike2;
    public GameObject spike3;
    public GameObject spike4;
    public GameObject spike5;
    public GameObject spike6;
    public GameObject spike7;
    //计算向量
    private Vector2 player_vector;
    //射击子弹角度
    private Vector2 temp_vector;
    public GameObject endgame_textbox;
    public GameObject endgame_box;
    public GameObject atk_collider;
    private GameObject Sythe;
    private Rigidbody2D sythe_rb;
    private GameObject temp;
    //血量ui
    public GameObject hp_bg;
    public GameObject hp_bar;
    private float death_timer = 0;
    //音效

    public AudioClip roar;
    public AudioClip splash;

    void Start()
    {
        // Taken before anything can flip the sprite, so scale holds the unflipped orientation.
        scale = transform.localScale;
        rb = this.gameObject.GetComponent<Rigidbody2D>();
        // A one-time push along the boss's right axis, sized by the inspector value start_pos.
        rb.AddForce(transform.right * start_pos);
        hp_bg.SetActive(false);
        hp_bar.SetActive(false);
        status = "triggered";
        // The fight starts in "triggered" with the health bar hidden; FixedUpdate switches to
        // "move" and shows the bar after the wait.
        this.gameObject.tag = "monster";
    }
    //给角色动画切换加上条件
    void ChangeAnimationState(string new_state)
    {
        // Skips replaying a state that is already current, so calling this every physics step
        // doesn't restart the clip from its first frame.
        if (current_state == new_state) return;
        animator.Play(new_state);

        current_state = new_state;
    }
    void FixedUpdate()
    {
        // Code below this if runs every physics step; all attack timings are step counts, and the
        // order of the blocks matters because later velocity writes override earlier ones in the
        // same step.
        if (is_dead)
        {
            death_timer +=1;
        }
        player_vector = new Vector2(this.gameObject.transform.position.x - player.transform.position.x,
                        this.gameObject.transform.position.y - player.transform.position.y);
        // Resets the teleport cycle here so the teleport's move at atk_timer 80 sees 0 after the
        // third teleport; for example tp_count 2 becomes 3 at tick 30, becomes 0 on the next step,
        // and the tick-80 move then picks tp_point2.
        if (tp_count == 3)
        {
            tp_count = 0;
        }
        if (!is_dead)
        {
            if (status == "idle")
            {
                rb.velocity = new Vector2(0, rb.velocity.y);
                ChangeAnimationState(monster_idle);
            }
            if (status == "triggered")
            {
                trigger_timer += 1;
            }
            // trigger_timer stops growing once status leaves "triggered", but stays above 25, so
            // this sets "move" again on every later step; the wait lasts 26 steps.
            if (trigger_timer > 25)
            {
                status = "move";
                hp_bg.SetActive(true);
                hp_bar.SetActive(true);
            }
            // Chases only horizontally at 2.5 units/s with a 0.5-unit dead zone on each side, so
            // inside that band the last x velocity is kept.
            if (status == "move" && !atk_cd)
            {
                if (!is_atk)
                {
                    ChangeAnimationState(monster_run);
                }
                if (this.gameObject.transform.position.x > player.transform.position.x + 0.5f)
                {
                    rb.velocity = new Vector2(-2.5f, rb.velocity.y);
                }
                if (this.gameObject.transform.position.x < player.transform.position.x - 0.5f)
                {
                    rb.velocity = new Vector2(2.5f, rb.velocity.y);
                }
            }

            // trigger_collider_red is read from atk_collider each step; once triggered is true in
            // "move", is_atk stays set until the current pattern finishes.
            if (status == "move" && atk_collider.GetComponent<trigger_collider_red>().triggered)
            {
                is_atk = true;
            }
            // Wraps after the teleport pattern has advanced atk_count to 6, before any pattern
            // block checks it.
            if (atk_count == 6)
            {
                atk_count = 0;
            }
            // Spike pattern; the attack block zeroes x velocity after the chase block has run, so
            // the boss stands still while attacking.
            if (atk_count == 1 || atk_count == 3)
            {
                if (is_atk && !atk_cd)
                {
                    rb.velocity = new Vector2(0, rb.velocity.y);
                    ChangeAnimationState(monster_atk);
                    hp_bg.SetActive(true);
                    hp_bar.SetActive(true);
                    atk_timer += 1;
                }
                // Each spike is pushed up at 30 for 15 steps, down at -30 for 15 steps, then
                // stopped, so it ends about where it began; starts are staggered 5 steps apart,
                // e.g. spike3 rises at 50, falls at 65, stops at 80.
                if (atk_timer == 40)
                {
                    spike.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 30);
                }
                if (atk_timer == 55)
                {
                    spike.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -30);
                }
                if (atk_timer == 70)
                {
                    spike.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
                }
                if (atk_timer == 45)
                {
                    spike2.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 30);
                }
                if (atk_timer == 60)
                {
                    spike2.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -30);
                }
                if (atk_timer == 75)
                {
                    spike2.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
                }
                if (atk_timer == 50)
                {
                    spike3.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 30);
                }
                if (atk_timer == 65)
                {
                    spike3.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -30);
                }
                if (atk_timer == 80)
                {
                    spike3.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
                }
                if (atk_timer == 55)
                {
                    spike4.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 30);
                }
                if (atk_timer == 70)
                {
                    spike4.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -30);
                }
                if (atk_timer == 85)
                {
                    spike4.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
                }
                // spike4 also receives the same up, down and stop settings 5 steps after its first
                // set; each of these repeats the velocity it already has, so its path still
                // follows 55, 70 and 85.
                if (atk_timer == 60)
                {
                    spike4.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 30);
                }
                if (atk_timer == 75)
                {
                    spike4.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -30);
                }
                if (atk_timer == 90)
                {
                    spike4.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
                }
                if (atk_timer == 65)
                {
                    spike5.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 30);
                }
                if (atk_timer == 80)
                {
                    spike5.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -30);
                }
                if (atk_timer == 95)
                {
                    spike5.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
                }
                if (atk_timer == 70)
                {
                    spike6.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 30);
                }
                if (atk_timer == 85)
                {
                    spike6.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -30);
                }
                if (atk_timer == 100)
                {
                    spike6.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
                }
                if (atk_timer == 75)
                {
                    spike7.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 30);
                }
                if (atk_timer == 90)
                {
                    spike7.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -30);
                }
                if (atk_timer == 105)
                {
                    spike7.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
                }
                // The last spike stops at 105; the pattern ends at 130, clears is_atk and starts
                // the cooldown with atk_timer reset.
                if (atk_timer == 130)
                {
                    is_atk = false;
                    atk_cd = true;
                    atk_timer = 0;
                }
                // While cooling down the boss shows idle; chasing is blocked by atk_cd and the x
                // velocity stays at the 0 the attack left.
                if (atk_cd)
                {
                    atk_cd_timer += 1;
                    ChangeAnimationState(monster_idle);
                }
                // The spike pattern's cooldown is 40 steps, longer than the 10 used by the other
                // patterns; advancing atk_count here hands control to the next pattern's block.
                if (atk_cd_timer == 40)
                {
                    atk_cd = false;
                    atk_cd_timer = 0;
                    atk_count += 1;
                }
            }
            //攻击
            if (atk_count == 0)
            {
                // Bullet pattern; it runs only while is_atk is set and the boss isn't cooling
                // down, and each step it advances atk_timer by one.
                if (is_atk && !atk_cd)
                {
                    rb.velocity = new Vector2(0, rb.velocity.y);
                    ChangeAnimationState(monster_atk2);
                    atk_timer += 1;
                }
                // Fires on steps 24, 28, ... 80, which is 15 volleys of 18 bullets each, 270 in
                // all.
                if (atk_timer >= 24 && atk_timer <=81 && atk_timer % 4 == 0)
                {
                    // Every bullet spawns at firepoint's position and rotation; only the direction
                    // of the push differs per bullet.
                    GameObject wobby = Instantiate(bullet_pre, firepoint.position, firepoint.rotation);
                    GameObject wobby0 = Instantiate(bullet_pre, firepoint.position, firepoint.rotation);
                    GameObject wobby1 = Instantiate(bullet_pre, firepoint.position, firepoint.rotation);
                    GameObject wobby2 = Instantiate(bullet_pre, firepoint.position, firepoint.rotation);
                    GameObject wobby3 = Instantiate(bullet_pre, firepoint.position, firepoint.rotation);
                    GameObject wobby4 = Instantiate(bullet_pre, firepoint.position, firepoint.rotation);
                    GameObject wobby5 = Instantiate(bullet_pre, firepoint.position, firepoint.rotation);
                    GameObject wobby6 = Instantiate(bullet_pre, firepoint.position, firepoint.rotation);
                    GameObject wobby7 = Instantiate(bullet_pre, firepoint.position, firepoint.rotation);
                    GameObject wobby8 = Instantiate(bullet_pre, firepoint.position, firepoint.rotation);
                    GameObject wobby9 = Instantiate(bullet_pre, firepoint.position, firepoint.rotation);
                    GameObject wobby10 = Instantiate(bullet_pre, firepoint.position, firepoint.rotation);
                    GameObject wobby11 = Instantiate(bullet_pre, firepoint.position, firepoint.rotation);
                    GameObject wobby12 = Instantiate(bullet_pre, firepoint.position, firepoint.rotation);
                    GameObject wobby13 = Instantiate(bullet_pre, firepoint.position, firepoint.rotation);
                    GameObject wobby14 = Instantiate(bullet_pre, firepoint.position, firepoint.rotation);
                    GameObject wobby15 = Instantiate(bullet_pre, firepoint.position, firepoint.rotation);
                    GameObject wobby16 = Instantiate(bullet_pre, firepoint.position, firepoint.rotation);
                    Rigidbody2D wobby_rb = wobby.GetComponent<Rigidbody2D>();
                    Rigidbody2D wobby0_rb = wobby0.GetComponent<Rigidbody2D>();
                    Rigidbody2D wobby1_rb = wobby1.GetComponent<Rigidbody2D>();
                    Rigidbody2D wobby2_rb = wobby2.GetComponent<Rigidbody2D>();
                    Rigidbody2D wobby3_rb = wobby3.GetComponent<Rigidbody2D>();
                    Rigidbody2D wobby4_rb = wobby4.GetComponent<Rigidbody2D>();
                    Rigidbody2D wobby5_rb = wobby5.GetComponent<Rigidbody2D>();
                    Rigidbody2D wobby6_rb = wobby6.GetComponent<Rigidbody2D>();
                    Rigidbody2D wobby7_rb = wobby7.GetComponent<Rigidbody2D>();
                    Rigidbody2D wobby8_rb = wobby8.GetComponent<Rigidbody2D>();
                    Rigidbody2D wobby9_rb = wobby9.GetComponent<Rigidbody2D>();
                    Rigidbody2D wobby10_rb = wobby10.GetComponent<Rigidbody2D>();
                    Rigidbody2D wobby11_rb = wobby11.GetComponent<Rigidbody2D>();
                    Rigidbody2D wobby12_rb = wobby12.GetComponent<Rigidbody2D>();
                    Rigidbody2D wobby13_rb = wobby13.GetComponent<Rigidbody2D>();
                    Rigidbody2D wobby14_rb = wobby14.GetComponent<Rigidbody2D>();
                    Rigidbody2D wobby15_rb = wobby15.GetComponent<Rigidbody2D>();
                    Rigidbody2D wobby16_rb = wobby16.GetComponent<Rigidbody2D>();
                    // Each push is an impulse of 20 × 1.5 = 30 along a firepoint's up axis; six
                    // bullets use firepoint and three each use firepoint2 to firepoint5, so
                    // several bullets in a volley share a direction.
                    wobby_rb.AddForce(firepoint.up * bullet_force * 1.5f, ForceMode2D.Impulse);
                    wobby0_rb.AddForce(firepoint2.up * bullet_force * 1.5f, ForceMode2D.Impulse);
                    wobby1_rb.AddForce(firepoint3.up * bullet_force * 1.5f, ForceMode2D.Impulse);
                    wobby2_rb.AddForce(firepoint4.up * bullet_force * 1.5f, ForceMode2D.Impulse);
                    wobby3_rb.AddForce(firepoint5.up * bullet_force * 1.5f, ForceMode2D.Impulse);
                    wobby4_rb.AddForce(firepoint.up * bullet_force * 1.5f, ForceMode2D.Impulse);
                    wobby5_rb.AddForce(firepoint.up * bullet_force * 1.5f, ForceMode2D.Impulse);
                    wobby6_rb.AddForce(firepoint5.up * bullet_force * 1.5f, ForceMode2D.Impulse);
                    wobby7_rb.AddForce(firepoint4.up * bullet_force * 1.5f, ForceMode2D.Impulse);
                    wobby8_rb.AddForce(firepoint3.up * bullet_force * 1.5f, ForceMode2D.Impulse);
                    wobby9_rb.AddForce(firepoint.up * bullet_force * 1.5f, ForceMode2D.Impulse);
                    wobby10_rb.AddForce(firepoint2.up * bullet_force * 1.5f, ForceMode2D.Impulse);
                    wobby11_rb.AddForce(firepoint2.up * bullet_force * 1.5f, ForceMode2D.Impulse);
                    wobby12_rb.AddForce(firepoint3.up * bullet_force * 1.5f, ForceMode2D.Impulse);
                    wobby13_rb.AddForce(firepoint4.up * bullet_force * 1.5f, ForceMode2D.Impulse);
                    wobby14_rb.AddForce(firepoint5.up * bullet_force * 1.5f, ForceMode2D.Impulse);
                    wobby15_rb.AddForce(firepoint.up * bullet_force * 1.5f, ForceMode2D.Impulse);
                    wobby16_rb.AddForce(firepoint.up * bullet_force * 1.5f, ForceMode2D.Impulse);
                    // Each bullet is scheduled for removal 4 seconds after it spawns, whether or
                    // not it hits anything.
                    Destroy(wobby, 4f);
                    Destroy(wobby0, 4f);
                    Destroy(wobby1, 4f);
                    Destroy(wobby2, 4f);
                    Destroy(wobby3, 4f);
                    Destroy(wobby4, 4f);
                    Destroy(wobby5, 4f);
                    Destroy(wobby6, 4f);
                    Destroy(wobby7, 4f);
                    Destroy(wobby8, 4f);
                    Destroy(wobby9, 4f);
                    Destroy(wobby10, 4f);
                    Destroy(wobby11, 4f);
                    Destroy(wobby12, 4f);
                    Destroy(wobby13, 4f);
                    Destroy(wobby14, 4f);
                    Destroy(wobby15, 4f);
                    Destroy(wobby16, 4f);
                }
                // The last volley is at 80; the pattern still holds until step 120 before the
                // 10-step cooldown.
                if (atk_timer == 120)
                {
                    is_atk = false;
                    atk_cd = true;
                    atk_timer = 0;
                }
                if (atk_cd)
                {
                    atk_cd_timer += 1;
                    ChangeAnimationState(monster_idle);
                }
                if (atk_cd_timer == 10)
                {
                    atk_cd = false;
                    atk_cd_timer = 0;
                    atk_count += 1;
                }
            }
            // Black hole pattern: three black holes, one per spawn point, at steps 30, 50 and 70,
            // nine in total, ending at 75.
            if (atk_count == 2 || atk_count == 4)
            {
                if (is_atk && !atk_cd)
                {
                    rb.velocity = new Vector2(0, rb.velocity.y);
                    ChangeAnimationState(monster_atk2);
                    atk_timer += 1;
                }
                if (atk_timer == 30 || atk_timer == 50 || atk_timer == 70)
                {
                    Instantiate(black_hole, spawn_point.transform.position, Quaternion.identity);
                    Instantiate(black_hole, spawn_point2.transform.position, Quaternion.identity);
                    Instantiate(black_hole, spawn_point3.transform.position, Quaternion.identity);

                }
                if (atk_timer == 75)
                {
                    is_atk = false;
                    atk_cd = true;
                    atk_timer = 0;
                }
                if (atk_cd)
                {
                    atk_cd_timer += 1;
                    ChangeAnimationState(monster_idle);
                }
                if (atk_cd_timer == 10)
                {
                    atk_cd = false;
                    atk_cd_timer = 0;
                    atk_count += 1;
                }
            }
            // Teleport pattern using the hide animation; a black hole appears at the destination
            // and at self_hole_point at step 30, and the boss moves there at step 80.
            if (atk_count == 5)
            {
                if (is_atk && !atk_cd)
                {
                    rb.velocity = new Vector2(0, rb.velocity.y);
                    ChangeAnimationState(monster_hide);
                    atk_timer += 1;
                }
                // Destinations cycle tp_point1, tp_point3, tp_point2 as tp_count goes 1, 2, 3.
                if (atk_timer == 30)
                {
                    tp_count += 1;
                    if (tp_count == 1)
                    {
                        Instantiate(black_hole, tp_point1.transform.position, Quaternion.identity);
                    }
                    if (tp_count == 2)
                    {
                        Instantiate(black_hole, tp_point3.transform.position, Quaternion.identity);
                    }
                    if (tp_count == 3)
                    {
                        Instantiate(black_hole, tp_point2.transform.position, Quaternion.identity);
                    }
                    Instantiate(black_hole, self_hole_point.transform.position, Quaternion.identity);

                }
                // Checks tp_count 0 rather than 3 because the reset at the top of FixedUpdate has
                // already run by step 80.
                if (atk_timer == 80)
                {
                    if (tp_count == 1)
                    {
                        gameObject.transform.position = tp_point1.transform.position;
                    }
                    if (tp_count == 2)
                    {
                        gameObject.transform.position = tp_point3.transform.position;
                    }
                    if (tp_count == 0)
                    {
                        gameObject.transform.position = tp_point2.transform.position;
                    }

                }
                // Holds the boss hidden until step 140 before the cooldown.
                if (atk_timer == 140)
                {
                    is_atk = false;
                    atk_cd = true;
                    atk_timer = 0;
                }
                if (atk_cd)
                {
                    atk_cd_timer += 1;
                    ChangeAnimationState(monster_idle);
                }
                if (atk_cd_timer == 10)
                {
                    atk_cd = false;
                    atk_cd_timer = 0;
                    atk_count += 1;
                }
            }
            // Faces the sprite by velocity sign: moving left uses the original x scale and moving
            // right mirrors it; at exactly 0 the current facing is kept.
            Vector3 temp = transform.localScale;
            if (rb.velocity.x < 0)
                temp.x = scale.x;
            if (rb.velocity.x > 0)
                temp.x = -scale.x;
            transform.localScale = temp;
        }
    }
    /// <summary>
    /// Bullet hits count only in "move" and while alive; hits during the opening wait or after
    /// death are ignored.
    /// </summary>
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "bullet" && (status == "move") && !is_dead)
        {
            hp--;
            GetComponent<AudioSource>().PlayOneShot(roar);
            // Pushes along the right axis scaled by the signed x scale times 100, so the direction
            // of the knockback follows the sprite's current facing.
            rb.AddForce(transform.right * (transform.localScale.x * 100));
            foreach (ContactPoint2D point in collision.contacts)
            {
                Vector2 hitpoint = point.point;
                Instantiate(particle_blood, new Vector3(hitpoint.x, hitpoint.y, 0), Quaternion.identity);
                // A particle spawns at every contact point, but a decal only on even blood_count
                // values 0, 2 and 4; with several contacts, temp keeps the last decal.
                if (blood_count == 0)
                {
                    temp = Instantiate(blood, new Vector3(hitpoint.x, hitpoint.y, 0), Quaternion.identity);
                }
                if (blood_count == 2)
                {
                    temp = Instantiate(blood2, new Vector3(hitpoint.x, hitpoint.y, 0), Quaternion.identity);
                }
                if (blood_count == 4)
                {
                    temp = Instantiate(blood3, new Vector3(hitpoint.x, hitpoint.y, 0), Quaternion.identity);
                }
            }
            // The even test matches exactly the counts that just made a decal, so the decal in
            // temp is mirrored only right after it spawned and only when the boss is flipped.
            if (transform.localScale.x < 0 && blood_count % 2 == 0)
            {
                temp.transform.localScale = new Vector3(-temp.transform.localScale.x, temp.transform.localScale.y, temp.transform.localScale.z);
            }
            // Sequence per hit: 0 blood, 1 none, 2 blood2, 3 none, 4 blood3, then back to 0.
            blood_count += 1;
            if (blood_count >= 5)
            {
                blood_count = 0;
            }
        }
    }
    /// <summary>
    /// Weapon hits use the same rules as bullet hits but deal 5 damage and place the decal at
    /// blood_pos instead of the contact point.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "player_weapon" && (status == "move") && !is_dead)
        {
            hp -= 5;
            GetComponent<AudioSource>().PlayOneShot(splash);
            rb.AddForce(transform.right * (transform.localScale.x * 100));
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
            blood_count += 1;
            if (blood_count >= 5)
            {
                blood_count = 0;
            }
        }
    }
    /// <summary>
    /// Runs every frame: applies a small downward force and, once hp is at or below 0, the death
    /// sequence.
    /// </summary>
    void Update()
    {
        // The force is -15 times fixedDeltaTime along the boss's up axis, added once per rendered
        // frame.
        rb.AddForce(transform.up * -15f * Time.fixedDeltaTime);
        if (hp <= 0)
        {
            rb.velocity = new Vector2(0, 0);
            // Corpse spawning, the unlock flag and the save_system.save_player call happen only on
            // the first frame hp reaches 0, because is_dead is set right after.
            if (!is_dead)
            {
                ChangeAnimationState(monster_die);
                GameObject temp = Instantiate(loliboss_corpse, self_hole_point.transform.position, Quaternion.identity);
                temp.GetComponent<Rigidbody2D>().AddForce(transform.up * 500f);
                temp.GetComponent<Rigidbody2D>().AddForce(transform.right * 100f);
                //解除墙壁封印
                player.GetComponent<玩家控制>().unlock = true;
                save_system.save_player(player.GetComponent<玩家控制>());

            }
            // The lines from here on run on every frame while hp stays at or below 0; velocity is
            // zeroed, the spikes are removed and the UI is switched each frame.
            is_dead = true;
            Destroy(Sythe);
            Destroy(spike);
            Destroy(spike2);
            Destroy(spike3);
            Destroy(spike4);
            Destroy(spike5);
            Destroy(spike6);
            Destroy(spike7);
            ChangeAnimationState(monster_die);
            // The layer change to "dead enemy" applies to this object only, not to its children.
            this.gameObject.layer = LayerMask.NameToLayer("dead enemy");
            hp_bg.SetActive(false);
            hp_bar.SetActive(false);
            endgame_box.SetActive(true);
        }
    }
}
