/*
 * Drives a boss enemy through a fixed-step state machine. After a short wake-up delay it chases
 * the player horizontally. Each time its attack trigger reports contact, it runs the next move in
 * a six-step cycle of scythe throws, bullet bursts, black-hole spawns and a teleport. Every move
 * is timed by counting FixedUpdate steps in atk_timer, followed by a cooldown counted in
 * atk_cd_timer, after which atk_count advances; is_atk and atk_cd decide which counter runs. The
 * collision and trigger callbacks subtract hp and leave blood decals, Update turns hp at or below
 * zero into the dead state, and death_timer then schedules a final black hole and the object's
 * removal.
 */
using Cinemachine;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class boss3ctrl : MonoBehaviour
{
    /// <summary>
    /// Animation state names passed to Animator.Play; idle and run hold the same clip name, so
    /// switching between them plays nothing new because ChangeAnimationState skips equal names.
    /// </summary>
    string monster_idle = "boss3 idle2", monster_run="boss3 idle2", monster_atk="boss3 atk", monster_atk2="boss3 atk2", monster_die = "boss3 die";
    public Vector2 scale;
    /// <summary>
    /// Behavior phase as a string: Start sets "triggered", FixedUpdate promotes it to "move", and
    /// both hit callbacks only take damage while it equals "move".
    /// </summary>
    string status;

    Rigidbody2D rb;
    public Animator animator;
    public string current_state;
    /// <summary>
    /// Force applied once in Start along transform.right; the sign of this value picks the
    /// direction of the initial push.
    /// </summary>
    public float start_pos;
    public GameObject bullet_pre;
    /// <summary>
    /// Base impulse for burst bullets; each bullet is pushed with 1.5 times this, so 30.
    /// </summary>
    float bullet_force = 20;

    /// <summary>
    /// Bullet collisions remove 1 and player weapon triggers remove 5, so the default 300 takes 300
    /// bullet hits or 60 weapon hits; Update starts the death sequence once it is 0 or below.
    /// </summary>
    public float hp=300;
    public GameObject blood_pos;
    public GameObject self_hole_point;
    public Transform firepoint, firepoint1,firepoint2,firepoint3,firepoint4,firepoint5;
    public GameObject tp_point1, tp_point2, tp_point3;
    public GameObject particle_blood;
    public GameObject black_hole;
    public GameObject spawn_point,spawn_point2,spawn_point3;
    public GameObject blood, blood2, blood3;
    public GameObject big_blood;
    public GameObject sythe;
    public GameObject atk_collider;
    public GameObject hp_bg;
    public GameObject hp_bar;
    public AudioClip roar;
    public AudioClip splash;

    /// <summary>
    /// Hit counter cycling 0 to 4; hits landing on 0, 2 and 4 spawn blood, blood2 and blood3, so
    /// three of every five hits leave a decal.
    /// </summary>
    float blood_count;
    public GameObject player;

    /// <summary>
    /// Teleport cycle counter: the teleport move raises it to 1, 2 or 3, and FixedUpdate sets 3
    /// back to 0 at the start of the next step.
    /// </summary>
    float tp_count=0;
    float trigger_timer=0;
    float atk_timer=0;
    bool is_atk=false;
    bool player_dead = false;
    bool is_dead = false;
    /// <summary>
    /// Index into the six-move cycle: 0 bullet burst, 1 and 3 scythe throw, 2 and 4 black holes, 5
    /// teleport; it advances after each cooldown and wraps from 6 to 0.
    /// </summary>
    float atk_count=0;
    bool atk_cd = false;
    float atk_cd_timer=0;

    /// <summary>
    /// Boss position minus player position, rebuilt every physics step, so it points from the
    /// player toward the boss.
    /// </summary>
    Vector2 player_vector;
    Vector2 temp_vector;
    /// <summary>
    /// The scythe thrown by the current move, kept so its second impulse and its removal reach the
    /// same object; Update also destroys it on death.
    /// </summary>
    GameObject Sythe;
    Rigidbody2D sythe_rb;

    GameObject temp;
    /// <summary>
    /// Counts physics steps after death; both the final black hole at 98 to 102 and the removal at
    /// 200 in Update read it.
    /// </summary>
    float death_timer=0;
    // Start is called before the first frame update
    void Start()
    {
        // Cache the authored scale so facing can flip the x sign later without the magnitude
        // drifting.
        scale = transform.localScale;
        rb = gameObject.GetComponent<Rigidbody2D>();
        rb.AddForce(transform.right * start_pos);
        // The health bar stays hidden until the wake-up delay ends.
        hp_bg.SetActive(false);
        hp_bar.SetActive(false);
        status = "triggered";
        gameObject.tag = "monster";
    }
    /// <summary>
    /// Requests for the state already playing return early, so callers can ask for a state every
    /// step without restarting its clip.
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
        if(is_dead)
        {
            death_timer += 1;
        }
        // Matches on each step from 98 through 102, so five black holes appear at self_hole_point
        // roughly 100 steps after death.
        if(death_timer>=98&&death_timer<=102)
        {
            Instantiate(black_hole, self_hole_point.transform.position, Quaternion.identity);
        }
        
        player_vector=new Vector2(gameObject.transform.position.x - player.transform.position.x,gameObject.transform.position.y - player.transform.position.y);
        // The teleport move leaves tp_count at 3 after its third use; resetting it here, long
        // before atk_timer reaches 130, is why the teleport branch maps 0 to tp_point2.
        if(tp_count==3)
        {
            tp_count = 0;
        }
        if(!is_dead)
        {
            if (status == "idle")
            {
                rb.velocity = new Vector2(0, rb.velocity.y);
                ChangeAnimationState(monster_idle);
            }
            if(status=="triggered")
            {
                trigger_timer++;
            }
            // trigger_timer stops growing once status changes, so this first fires on the 26th
            // step and then keeps reasserting "move" and showing the bars every step.
            if(trigger_timer>25)
            {
                status = "move";
                hp_bg.SetActive(true);
                hp_bar.SetActive(true);
            }
            // Chase only outside cooldown; inside the 0.5 band on either side of the player no
            // velocity is written, so the previous x velocity carries over.
            if (status == "move"&&!atk_cd)
            {
                if(!is_atk)
                {
                    ChangeAnimationState(monster_run);
                }
                if (gameObject.transform.position.x > player.transform.position.x + 0.5f)
                {
                    rb.velocity = new Vector2(-2.5f, rb.velocity.y);
                }
                if (gameObject.transform.position.x < player.transform.position.x - 0.5f)
                {
                    rb.velocity = new Vector2(2.5f, rb.velocity.y);
                }
            }
            // Contact with the attack trigger arms the next move; is_atk stays true until that
            // move's timer finishes, even if contact ends.
            if( status=="move"&& atk_collider.GetComponent<trigger_collider_red>().triggered)
            {
                is_atk = true;
            }
            // The teleport move pushes atk_count to 6 at the end of its cooldown; this reset
            // restarts the cycle at the bullet burst.
            if(atk_count==6)
            {
                atk_count = 0;
            }
            
            // Scythe move timeline in steps: throw at 40, reverse at 80, remove at 180, end at
            // 200, then 70 cooldown steps.
            if(atk_count==1||atk_count==3)
            {
                if (is_atk&&!atk_cd)
                {
                    rb.velocity = new Vector2(0, rb.velocity.y);
                    ChangeAnimationState(monster_atk);
                    hp_bg.SetActive(true);
                    hp_bar.SetActive(true);
                    atk_timer +=1;
                }
                if(atk_timer==40)
                {
                    
                    Sythe=Instantiate(sythe, gameObject.transform.position, Quaternion.identity);
                    sythe_rb = Sythe.GetComponent<Rigidbody2D>();
                    // player_vector runs from the player to the boss, so its negation throws the
                    // scythe toward the player with impulse 90 regardless of distance.
                    sythe_rb.AddForce(-(player_vector).normalized * 90,ForceMode2D.Impulse);
                    // The unnormalized offset is kept, so the return impulse scales with distance:
                    // with the boss 4 units right of the player, the throw is (-90, 0) and the
                    // push at 80 is (360, 0).
                    temp_vector = player_vector;
                }
                if(atk_timer==80)
                {
                    // Second impulse points along the boss-minus-player offset captured at the
                    // throw, opposite to the throw direction.
                    sythe_rb.AddForce((temp_vector) * 90, ForceMode2D.Impulse);
                }
                if (atk_timer == 180)
                {
                    Destroy(Sythe);
                }
                
                if (atk_timer==200)
                {
                    is_atk = false;
                    atk_cd = true;
                    atk_timer = 0;
                }
                // Cooldown holds the boss in idle and counts steps; chasing is paused too because
                // the move branch requires !atk_cd.
                if(atk_cd)
                {
                    atk_cd_timer++;
                    ChangeAnimationState(monster_idle);
                }
                if(atk_cd_timer==70)
                {
                    atk_cd = false;
                    atk_cd_timer = 0;
                    // Advancing from 1 or 3 makes the black-hole branch below match in the same
                    // step, but it does nothing until the attack trigger sets is_atk again.
                    atk_count++;
                }
            }
            // Bullet-burst move: volleys from step 24 to 80 every 4 steps, end at 160, then 80
            // cooldown steps.
            if (atk_count == 0)
            {
                if (is_atk&&!atk_cd)
                {
                    rb.velocity = new Vector2(0, rb.velocity.y);
                    ChangeAnimationState(monster_atk2);
                    atk_timer += 1;
                }
                // Matches steps 24, 28 and so on through 80, giving 15 volleys of 18 bullets each.
                if (atk_timer >= 24&&atk_timer <=81&& atk_timer%4==0)
                {
                    GameObject bullet;
                    // All 18 bullets spawn at firepoint; only their impulse direction differs.
                    bullet = Instantiate(bullet_pre, firepoint.position, firepoint.rotation);

                    GameObject bullet1;
                    GameObject bullet2;
                    GameObject bullet3;
                    GameObject bullet4;
                    GameObject bullet5;
                    GameObject bullet6;
                    GameObject bullet7;
                    GameObject bullet8;
                    GameObject bullet9;
                    GameObject bullet10;
                    GameObject bullet11;
                    GameObject bullet12;
                    GameObject bullet13;
                    GameObject bullet14;
                    GameObject bullet15;
                    GameObject bullet16;
                    GameObject bullet17;
                    bullet1 = Instantiate(bullet_pre, firepoint.position, firepoint.rotation);
                    bullet2 = Instantiate(bullet_pre, firepoint.position, firepoint.rotation);
                    bullet3 = Instantiate(bullet_pre, firepoint.position, firepoint.rotation);
                    bullet4 = Instantiate(bullet_pre, firepoint.position, firepoint.rotation);
                    bullet5 = Instantiate(bullet_pre, firepoint.position, firepoint.rotation);
                    bullet6= Instantiate(bullet_pre, firepoint.position, firepoint.rotation);
                    bullet7= Instantiate(bullet_pre, firepoint.position, firepoint.rotation);
                    bullet8= Instantiate(bullet_pre, firepoint.position, firepoint.rotation);
                    bullet9= Instantiate(bullet_pre, firepoint.position, firepoint.rotation);
                    bullet10= Instantiate(bullet_pre, firepoint.position, firepoint.rotation);
                    bullet11= Instantiate(bullet_pre, firepoint.position, firepoint.rotation);
                    bullet12= Instantiate(bullet_pre, firepoint.position, firepoint.rotation);
                    bullet13= Instantiate(bullet_pre, firepoint.position, firepoint.rotation);
                    bullet14= Instantiate(bullet_pre, firepoint.position, firepoint.rotation);
                    bullet15= Instantiate(bullet_pre, firepoint.position, firepoint.rotation);
                    bullet16= Instantiate(bullet_pre, firepoint.position, firepoint.rotation);
                    bullet17= Instantiate(bullet_pre, firepoint.position, firepoint.rotation);

                    Rigidbody2D bullet_rb = bullet.GetComponent<Rigidbody2D>();
                    Rigidbody2D bullet1_rb = bullet1.GetComponent<Rigidbody2D>();
                    Rigidbody2D bullet2_rb = bullet2.GetComponent<Rigidbody2D>();
                    Rigidbody2D bullet3_rb = bullet3.GetComponent<Rigidbody2D>();
                    Rigidbody2D bullet4_rb = bullet4.GetComponent<Rigidbody2D>();
                    Rigidbody2D bullet5_rb = bullet5.GetComponent<Rigidbody2D>();
                    Rigidbody2D bullet6_rb = bullet6.GetComponent<Rigidbody2D>();
                    Rigidbody2D bullet7_rb = bullet7.GetComponent<Rigidbody2D>();
                    Rigidbody2D bullet8_rb = bullet8.GetComponent<Rigidbody2D>();
                    Rigidbody2D bullet9_rb = bullet9.GetComponent<Rigidbody2D>();
                    Rigidbody2D bullet10_rb = bullet10.GetComponent<Rigidbody2D>();
                    Rigidbody2D bullet11_rb = bullet11.GetComponent<Rigidbody2D>();
                    Rigidbody2D bullet12_rb = bullet12.GetComponent<Rigidbody2D>();
                    Rigidbody2D bullet13_rb = bullet13.GetComponent<Rigidbody2D>();
                    Rigidbody2D bullet14_rb = bullet14.GetComponent<Rigidbody2D>();
                    Rigidbody2D bullet15_rb = bullet15.GetComponent<Rigidbody2D>();
                    Rigidbody2D bullet16_rb = bullet16.GetComponent<Rigidbody2D>();
                    Rigidbody2D bullet17_rb = bullet17.GetComponent<Rigidbody2D>();
                    // Each bullet gets an impulse of 30 along one fire point's up vector: six use
                    // firepoint, and three each use firepoint2, firepoint3, firepoint4 and
                    // firepoint5.
                    bullet_rb.AddForce(firepoint.up * bullet_force*1.5f, ForceMode2D.Impulse);
                    bullet1_rb.AddForce(firepoint2.up * bullet_force * 1.5f, ForceMode2D.Impulse);
                    bullet2_rb.AddForce(firepoint3.up * bullet_force * 1.5f, ForceMode2D.Impulse);
                    bullet3_rb.AddForce(firepoint4.up * bullet_force * 1.5f, ForceMode2D.Impulse);
                    bullet4_rb.AddForce(firepoint5.up * bullet_force * 1.5f, ForceMode2D.Impulse);
                    bullet5_rb.AddForce(firepoint.up * bullet_force * 1.5f, ForceMode2D.Impulse);
                    bullet6_rb.AddForce(firepoint.up * bullet_force * 1.5f, ForceMode2D.Impulse);
                    bullet7_rb.AddForce(firepoint5.up * bullet_force * 1.5f, ForceMode2D.Impulse);
                    bullet8_rb.AddForce(firepoint4.up * bullet_force * 1.5f, ForceMode2D.Impulse);
                    bullet9_rb.AddForce(firepoint3.up * bullet_force * 1.5f, ForceMode2D.Impulse);
                    bullet10_rb.AddForce(firepoint.up * bullet_force * 1.5f, ForceMode2D.Impulse);
                    bullet11_rb.AddForce(firepoint2.up * bullet_force * 1.5f, ForceMode2D.Impulse);
                    bullet12_rb.AddForce(firepoint2.up * bullet_force * 1.5f, ForceMode2D.Impulse);
                    bullet13_rb.AddForce(firepoint3.up * bullet_force * 1.5f, ForceMode2D.Impulse);
                    bullet14_rb.AddForce(firepoint4.up * bullet_force * 1.5f, ForceMode2D.Impulse);
                    bullet15_rb.AddForce(firepoint5.up * bullet_force * 1.5f, ForceMode2D.Impulse);
                    bullet16_rb.AddForce(firepoint.up * bullet_force * 1.5f, ForceMode2D.Impulse);
                    bullet17_rb.AddForce(firepoint.up * bullet_force * 1.5f, ForceMode2D.Impulse);
                    // Each bullet is given a 4-second lifetime here.
                    Destroy(bullet, 4);
                    Destroy(bullet1, 4);
                    Destroy(bullet2, 4);
                    Destroy(bullet3, 4);
                    Destroy(bullet4, 4);
                    Destroy(bullet5, 4);
                    Destroy(bullet6, 4);
                    Destroy(bullet7, 4);
                    Destroy(bullet8, 4);
                    Destroy(bullet9, 4);
                    Destroy(bullet10, 4);
                    Destroy(bullet11, 4);
                    Destroy(bullet12, 4);
                    Destroy(bullet13, 4);
                    Destroy(bullet14, 4);
                    Destroy(bullet15, 4);
                    Destroy(bullet16, 4);
                    Destroy(bullet17, 4);
                }
                if (atk_timer == 160)
                {
                    is_atk = false;
                    atk_cd = true;
                    atk_timer = 0;
                }
                if (atk_cd)
                {
                    atk_cd_timer++;
                    ChangeAnimationState(monster_idle);
                }
                if (atk_cd_timer == 80)
                {
                    atk_cd = false;
                    atk_cd_timer = 0;
                    atk_count++;
                }
            }
            // Black-hole move: three black holes at each of steps 30, 50 and 70, nine in all, end
            // at 80, then 90 cooldown steps.
            if(atk_count==2||atk_count==4)
            {
                if (is_atk && !atk_cd)
                {
                    rb.velocity = new Vector2(0, rb.velocity.y);
                    ChangeAnimationState(monster_atk2);
                    atk_timer += 1;
                }
                if(atk_timer==30||atk_timer==50||atk_timer==70)
                {
                    Instantiate(black_hole, spawn_point.transform.position, Quaternion.identity);
                    Instantiate(black_hole, spawn_point2.transform.position, Quaternion.identity);
                    Instantiate(black_hole, spawn_point3.transform.position, Quaternion.identity);
                }
                if (atk_timer == 80)
                {
                    is_atk = false;
                    atk_cd = true;
                    atk_timer = 0;
                }
                if (atk_cd)
                {
                    atk_cd_timer++;
                    ChangeAnimationState(monster_idle);
                }
                if (atk_cd_timer == 90)
                {
                    atk_cd = false;
                    atk_cd_timer = 0;
                    atk_count++;
                }
            }
            // Teleport move: mark the destination at 30, move there at 130, end at 140, then 50
            // cooldown steps before atk_count reaches 6.
            if(atk_count==5)
            {
                if (is_atk && !atk_cd)
                {
                    rb.velocity = new Vector2(0, rb.velocity.y);
                    ChangeAnimationState(monster_atk2);
                    atk_timer += 1;
                }
                if(atk_timer==30)
                {
                    // Successive teleports go to tp_point1, tp_point3, then tp_point2; one black
                    // hole marks the destination and another the boss's current spot.
                    tp_count += 1;
                    if (tp_count == 1)
                        Instantiate(black_hole, tp_point1.transform.position, Quaternion.identity);
                    if (tp_count == 2)
                        Instantiate(black_hole, tp_point3.transform.position, Quaternion.identity);
                    if (tp_count == 3)
                        Instantiate(black_hole, tp_point2.transform.position, Quaternion.identity);
                    Instantiate(black_hole, self_hole_point.transform.position, Quaternion.identity);
                }
                // By this step a tp_count of 3 has already been reset to 0 at the top of
                // FixedUpdate, so 0 here means the third teleport.
                if (atk_timer == 130)
                {
                    if (tp_count == 1)
                        gameObject.transform.position = tp_point1.transform.position;
                    if (tp_count == 2)
                        gameObject.transform.position = tp_point3.transform.position;
                    if (tp_count == 0)
                        gameObject.transform.position = tp_point2.transform.position;
                }
                if(atk_timer==140)
                {
                    is_atk = false;
                    atk_cd = true;
                    atk_timer = 0;
                }
                if(atk_cd)
                {
                    atk_cd_timer++;
                    ChangeAnimationState(monster_idle);
                }
                if(atk_cd_timer==50)
                {
                    atk_cd = false;
                    atk_cd_timer = 0;
                    atk_count++;
                }
            }
            // Face the direction of horizontal travel: moving left keeps the cached x scale,
            // moving right negates it, and zero velocity leaves facing unchanged.
            Vector3 Scaler = transform.localScale;
            if (rb.velocity.x < 0)
            {
                Scaler.x = scale.x;
            }
            if (rb.velocity.x > 0)
            {
                Scaler.x = -scale.x;
            }

            transform.localScale = Scaler;
        }
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Damage is ignored during the wake-up delay and after death.
        if (collision.gameObject.tag == "bullet" && status == "move"&&!is_dead)
        {
            hp--;
            GetComponent<AudioSource>().PlayOneShot(roar);
            // Knockback along transform.right is scaled by the signed x scale, so its direction
            // follows the current facing.
            rb.AddForce(transform.right * (transform.localScale.x * 100));
            // Every contact point gets a blood particle; on decal hits each contact also spawns a
            // decal, and temp ends up holding the last one.
            foreach (ContactPoint2D hit in collision.contacts)
            {
                Vector2 contactPoint = hit.point;
                Instantiate(particle_blood, new Vector3(contactPoint.x, contactPoint.y, 0), Quaternion.identity);
                if (blood_count == 0)
                    temp=Instantiate(blood,new Vector3(contactPoint.x,contactPoint.y,0), Quaternion.identity);
                if (blood_count == 2)
                    temp=Instantiate(blood2, new Vector3(contactPoint.x, contactPoint.y, 0), Quaternion.identity);
                if (blood_count == 4)
                    temp=Instantiate(blood3, new Vector3(contactPoint.x, contactPoint.y, 0), Quaternion.identity);
            }
            // An even blood_count means a decal was spawned on this hit; when the boss is flipped,
            // it is mirrored to match.
            if (transform.localScale.x < 0 && blood_count % 2 == 0)
            {
                temp.transform.localScale = new Vector3(-temp.transform.localScale.x, temp.transform.localScale.y, temp.transform.localScale.z);
            }
            // Advance and wrap at 5 so the decal pattern repeats every five hits.
            blood_count += 1;
            if (blood_count >= 5)
            {
                blood_count = 0;
            }
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "player_weapon" && status == "move"&&!is_dead)
        {
            // Weapon hits cost 5 hp and spawn a single decal at blood_pos rather than at contact
            // points.
            hp-=5;
            GetComponent<AudioSource>().PlayOneShot(splash);
            rb.AddForce(transform.right * (transform.localScale.x * 100));
            if (blood_count == 0)
                temp = Instantiate(blood, blood_pos.transform.position, Quaternion.identity);
            if (blood_count == 2)
                temp = Instantiate(blood2, blood_pos.transform.position, Quaternion.identity);
            if (blood_count == 4)
                temp = Instantiate(blood3, blood_pos.transform.position, Quaternion.identity);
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
    // Update is called once per frame
    void Update()
    {
        // Adds a small downward force each rendered frame, scaled by Time.fixedDeltaTime.
        rb.AddForce(transform.up * -15* Time.fixedDeltaTime);
        // Runs every frame while hp is at or below zero: velocity is pinned to zero, the die clip
        // is requested without restarting, the layer switches to "dead enemy" and the bars are
        // hidden.
        if(hp<=0)
        {
            rb.velocity = new Vector2(0, 0);
            if(!is_dead)
            {
                ChangeAnimationState(monster_die);
            }
            // Setting is_dead stops the FixedUpdate behavior block and starts death_timer
            // counting.
            is_dead = true;
            Destroy(Sythe);
            ChangeAnimationState(monster_die);
            gameObject.layer = LayerMask.NameToLayer("dead enemy");
            hp_bg.SetActive(false);
            hp_bar.SetActive(false);
        }
        // death_timer counts physics steps, so removal comes about 200 steps after death, after
        // the final black hole at 98 to 102.
        if (death_timer >= 200)
        {
            Destroy(gameObject);
        }    
    }
}
