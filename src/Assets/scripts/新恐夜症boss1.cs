/*
 * Boss controller run as frame counters in FixedUpdate. It sits until its trigger collider is
 * touched or it takes damage, then plays an intro, shows the HP bar and switches to "move". In
 * "move" it starts one of four attacks when the player is in that attack's range collider. Nine
 * weapon hits knock it down for 160 steps and cancel any attack. Update handles the player's
 * death, and on its own death it drops gold, stops music and moves to the "dead enemy" layer.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class 新恐夜症boss1 : MonoBehaviour
{
    /// <summary>
    /// Captured in Start; turning flips the sign of this x instead of the current one.
    /// </summary>
    public Vector2 scale;
    /// <summary>
    /// Goes "idle" → "triggered" → "move" and never returns.
    /// </summary>
    private string status;
    private Rigidbody2D rb;

    private string monster_idle = "monster3_idle";
    private string mnother_sitting = "boss5 sitting";
    public Animator animator;

    public GameObject laser;//攻击3

    private string monster_trigger = "monster3_trigger";
    private string monster_atk = "monster3_atk1";
    private string monster_atk2 = "monster3_atk2";
    private string monster_atk3 = "monster3_atk3";
    private string monster_atk4 = "boss5 atk4";
    private string monster_atk5 = "boss3_atk5";
    private string monster_atk6 = "boss5 atk3";
    private string monster_die = "monster3_die";
    private string monster_finish = "monster1_finish";
    private string monster_fall = "monster3_fall";
    private string monster_cd = "monster3_cd";

    /// <summary>
    /// Last animation passed to ChangeAnimationState, used to skip repeat requests.
    /// </summary>
    public string current_state;
    /// <summary>
    /// Used as a force magnitude along transform.right, applied once in Start.
    /// </summary>
    public float start_pos;
    public GameObject weapon;
    public GameObject weapon2;
    public GameObject weapon3;
    public GameObject blood_pos;

    public UnityEvent shock;
    /*受击的帧画面*/
    public GameObject gold;
    private GameObject temp_gold1;
    private GameObject temp_gold2;
    private GameObject temp_gold3;
    private GameObject temp_gold4;
    private GameObject temp_gold5;
    private GameObject temp_gold6;
    private GameObject temp_gold7;
    private GameObject temp_gold8;
    public GameObject pic_blood1;
    public GameObject pic_blood2;
    public GameObject pic_blood3;
    public GameObject pic_blood4;
    public GameObject Big_BLOOD;
    private bool is_hit;

    public AudioClip scream1;
    public AudioClip scream2;
    public AudioClip slash;
    public AudioClip roar;
    public AudioClip gore;//被切开身体，血溅的声音
    public AudioClip Laser;//激光声

    public AudioSource audio_source;
    public AudioSource audio_source2;
    public AudioSource audio_source3;


    public GameObject atk_collider;
    public GameObject atk_collider2;
    public GameObject atk_collider3;
    public GameObject atk_collider4;
    private GameObject hp_bar;//gameover血条ui
    /// <summary>
    /// Counts weapon hits toward a knockdown and resets at 9.
    /// </summary>
    private float hit_counter;
    private float blood_count;
    private GameObject player;
    public GameObject trigger_collider;
    public AudioSource BGM;

    private GameObject BGM2;
    private float trigger_timer;

    private float atk_timer;
    private bool is_atk;

    private float atk_timer2;
    private bool is_atk2;

    private float atk_timer3;
    private bool is_atk3;

    private float atk_timer4;
    private bool is_atk4;

    private bool player_dead;

    public float hp = 100f;
    private bool is_dead;
    private float hit_timer;

    private float foot_timer;

    /// <summary>
    /// Counts down by one every physics step; attacks need it at 0 or below, and any positive value
    /// plays the cooldown pose.
    /// </summary>
    private float atk_cd=40f;
    private bool is_spawn;
    private float blood_timer;

    // Start is called before the first frame update
    void Start()
    {
        laser.SetActive(false);
        weapon.SetActive(false);
        weapon2.SetActive(false);
        weapon3.SetActive(false);
        scale = transform.localScale;

        status = "idle";
        rb = gameObject.GetComponent<Rigidbody2D>();
        rb.AddForce(transform.right * start_pos);

        player = GameObject.Find("新玩家");

        BGM2 = GameObject.Find("BGM");

        // Found by name and hidden at once; it is shown at intro step 30.
        hp_bar = GameObject.Find("HP_bar");
        hp_bar.SetActive(false);


    }

    private void ChangeAnimationState(string new_state)
    {
        // Animator.Play is called only when the state changes, so the per-step calls below are
        // no-ops while the same clip is requested.
        if (current_state == new_state)//如果当前的状态 = 要改变的动画
        {
            return;//直接返回，不运行下面的代码
        }
        animator.Play(new_state);

        current_state = new_state;//把“要改变的动画”赋值给“当前的状态”

    }

    private void FixedUpdate()
    {

        // During the knockdown every attack is cancelled, its weapons and laser are switched off,
        // and atk_cd drops to 0, so an attack can start as soon as the knockdown ends.
        if (is_hit && !is_dead)
        {
            hit_timer++;
            ChangeAnimationState(monster_fall);
            /*重置攻击状态*/
            is_atk = false;
            atk_timer = 0;
            weapon.SetActive(false);

            atk_cd = 0;
            atk_timer2 = 0f;
            weapon2.SetActive(false);
            weapon3.SetActive(false);
            is_atk2 = false;
            is_atk3 = false;
            atk_timer3 = 0;
            laser.SetActive(false);
            is_atk4 = false;
            atk_timer4 = 0;

            audio_source3.Stop();
        }
        // The knockdown lasts 160 physics steps.
        if (hit_timer >= 160)
        {
            hit_timer = 0;
            is_hit = false;
        }

        /*已死亡*/
        if (hp <= 0)
        {
            blood_timer++;
        }
         /*结束条件*/
         if(player.GetComponent<新玩家ctrl>().is_dead)
        {
            // This flag is never cleared, so after the player dies the boss stops acting until the
            // scene changes.
            player_dead = true;
        }

        /*即使死亡，也等待倒计时*/
        atk_cd--;
        // The whole behaviour block is skipped once either side is dead, but atk_cd and the
        // knockdown keep ticking.
        if (!is_dead && !player_dead)
        { 
            if (status == "idle")
            {
                rb.velocity = new Vector2(0, rb.velocity.y);
                ChangeAnimationState(mnother_sitting);
            }

            // The cooldown pose is requested before the trigger pose, so during the intro the
            // later trigger call wins.
            if (atk_cd > 0 && status != "idle" && !is_hit)
            {
                ChangeAnimationState(monster_cd);
            }


            /*播放trigger动作*/
            if (trigger_collider.GetComponent<trigger_collider_ctrl>().is_collide|| hp !=100)
            {
                // Losing any HP also wakes the boss. The ≤5 guard stops this from pulling status
                // back to "triggered" once the intro is under way.
                if (trigger_timer <= 5)
                {
                    status = "triggered";
                    gameObject.tag = "monster";
                }
            }

            if (status == "triggered" && !is_hit)
            {
                ChangeAnimationState(monster_trigger);
                // Counts only in "triggered" and outside a knockdown; it stops once status becomes
                // "move".
                trigger_timer++;
            }
            if (trigger_timer == 30)
            {
                audio_source.PlayOneShot(roar);
                BGM.Play();
                hp_bar.SetActive(true);
            }


            if (trigger_timer > 100)
            {
                // The intro lasts just over 100 counted steps before attacks are possible.
                status = "move";
            }



            /*正常状态***/
            if (status == "move" && !is_atk && !is_atk2 && !is_atk3 && !is_atk4 && !is_hit && atk_cd <= 0)
            {
                // Idle motion plays only when no attack runs, there is no knockdown and the
                // cooldown has expired.
                ChangeAnimationState(monster_idle);
            }

            /*攻击***/
            /*攻击1*/
            
            if (status == "move" && atk_collider.GetComponent<trigger_collider_ctrl>().is_collide && !is_atk2 && !is_atk3 && !is_atk4 && atk_cd <= 0&&!is_hit)
            {
                // The four start checks run in order in the same step, and each one excludes the
                // others. So when several range colliders touch the player, attack 1 wins over 2,
                // 2 over 3, and 3 over 4.
                is_atk = true;

            }


            if (is_atk)
            {
                atk_timer++;

            }
            // Every attack requests its clip only on its first step. atk_cd is already negative
            // then, so the cooldown pose does not override it.
            if (atk_timer == 1)
            {
                ChangeAnimationState(monster_atk);
            }
            if (atk_timer == 80)
            {
                audio_source3.Play();
            }
            if (atk_timer == 90)
            {
                // The hitbox is live for 2 steps, 90 and 91.
                weapon.SetActive(true);
                shock.Invoke();

            }
            if (atk_timer == 92)
            {
                weapon.SetActive(false);

            }
            if (atk_timer == 170)
            {
                is_atk = false;
                atk_timer = 0;
                // 40 steps of cooldown pose follow before another attack.
                atk_cd = 40.0f;
            }

            /*攻击2*/
           
            if (status == "move" && atk_collider2.GetComponent<trigger_collider_ctrl>().is_collide
                && !is_atk && !is_atk3 && !is_atk4 && atk_cd <=0 && !is_hit)
            {
                // Attack 2 has two hit windows: weapon2 at steps 110–111 and weapon3 at 185–186.
                is_atk2 = true;

            }

            if (is_atk2)
            {
                atk_timer2++;

            }
            if (atk_timer2 == 1)
            {
                ChangeAnimationState(monster_atk2);
            }
            if (atk_timer2 == 100)
            {
                audio_source3.Play();
            }

            if (atk_timer2 == 110)
            {
                weapon2.SetActive(true);
                shock.Invoke();

            }
            if (atk_timer2 == 112)
            {
                weapon2.SetActive(false);

            }
            if (atk_timer2 == 175)
            {
                audio_source3.Play();
            }
            if (atk_timer2 == 185)
            {
                weapon3.SetActive(true);
                shock.Invoke();

            }
            if (atk_timer2 == 187)
            {
                weapon3.SetActive(false);

            }

            if (atk_timer2 == 250)
            {
                is_atk2 = false;
                atk_timer2 = 0;
                atk_cd = 40.0f;
            }

            /*攻击3*/
            
            if (status == "move" && atk_collider3.GetComponent<trigger_collider_ctrl>().is_collide
                && !is_atk && !is_atk2 && !is_atk4 && atk_cd <= 0 && !is_hit)
            {
                is_atk3 = true;

            }

            if (is_atk3)
            {
                atk_timer3++;

            }
            if (atk_timer3 == 1)
            {
                ChangeAnimationState(monster_atk3);
            }
            if (atk_timer3 == 105)
            {
                audio_source2.PlayOneShot(Laser);
            }
            // The laser stays on from step 110 through step 259.
            if (atk_timer3 == 110)
            {
                laser.SetActive(true);
               

            }
            if (atk_timer3 == 260)
            {
            
                laser.SetActive(false);

            }

            if (atk_timer3 == 280)
            {
                is_atk3 = false;
                atk_timer3 = 0;
                atk_cd = 40.0f;
            }


            /*攻击4*/
            if (status == "move" && atk_collider4.GetComponent<trigger_collider_ctrl>().is_collide
       && !is_atk && !is_atk2 && !is_atk3 && atk_cd <= 0 && !is_hit)
            {
                // Attack 4 is a leap: rise at 22, teleport above the player at 40, slam down at 51
                // while dashing toward the player, stop at 68, end at 80.
                is_atk4 = true;

            }


            if (is_atk4)
            {
                atk_timer4++;

            }
            if (atk_timer4 == 1)
            {
                ChangeAnimationState(monster_atk6);
            }

            if(atk_timer4==22)
            {
                rb.AddForce(transform.up * 2000f);
            }

            if (atk_timer4 == 40)
            {
                // Places the boss 10 units times localScale.x from the player, on the side it is
                // facing away from, and 3.2 above.
                float x = player.transform.position.x + transform.localScale.x * 10;
                float y = player.transform.position.y + 3.2f;
                gameObject.transform.position = new Vector2(x, y);
                audio_source2.PlayOneShot(slash);

            }
            if (atk_timer4 == 41)
            {
                rb.AddForce(transform.up * 10f);

            }
            if (atk_timer4 == 51)
            {
                rb.AddForce(transform.up * -6000f);
                // The 0.1 dead zone keeps horizontal velocity unchanged when the boss is almost
                // directly above the player.
                if (gameObject.transform.position.x > player.transform.position.x + 0.1f)
                {
                    rb.velocity = new Vector2(transform.localScale.x * -30, rb.velocity.y);
                }
                if (gameObject.transform.position.x < player.transform.position.x - 0.1f)
                {
                    rb.velocity = new Vector2(transform.localScale.x * 30, rb.velocity.y);
                }
            }

            if (atk_timer4 == 68)
            {
                // Leaves a small drift equal to localScale.x instead of stopping completely.
                rb.velocity = new Vector2(transform.localScale.x, rb.velocity.y);

            }




            if (atk_timer4 == 80)
            {
                is_atk4 = false;
                atk_timer4 = 0;
                // Shorter cooldown than the other attacks: 2 steps instead of 40.
                atk_cd=2f;
            }

            /*转身*/
            Vector3 tmpScale = transform.localScale;

            // Faces the player unless attack 1, 2 or 4 is running. The laser attack is not listed,
            // so the boss keeps turning while firing. A positive scale.x faces the side used when
            // the boss is to the right of the player.
            if (!is_atk2 && !is_atk4 && !is_atk && status != "idle")
            {
                if (gameObject.transform.position.x > player.transform.position.x + 0.1f)
                {
                    tmpScale.x = scale.x;
                }
                if (gameObject.transform.position.x < player.transform.position.x - 0.1f)
                {
                    tmpScale.x = -scale.x;
                }
            }
            

            transform.localScale = tmpScale;
        }
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "player_weapon"&&!is_dead)
        {
            /*血溅*/
            float rn = UnityEngine.Random.Range(0f, 10f);
            // rn is in [0,10): about 20% use pic_blood1, 30% pic_blood2, 20% pic_blood3, and 30%
            // pic_blood4.
            if (rn >= 8)
            {
                Instantiate(pic_blood1, blood_pos.transform.position, Quaternion.identity);
            }
            else if (rn < 3)
            {
                Instantiate(pic_blood2, blood_pos.transform.position, Quaternion.identity);
            }
            else if (rn >= 3 && rn <= 5)
            {
                Instantiate(pic_blood3, blood_pos.transform.position, Quaternion.identity);
            }
            else if (rn > 5 && rn < 8)
            {
                Instantiate(pic_blood4, blood_pos.transform.position, Quaternion.identity);
            }

            hit_counter++;
            // Damage comes from the player's current atk_damage at the moment of each hit.
            hp = hp-player.GetComponent<新玩家ctrl>().atk_damage;
            audio_source.PlayOneShot(scream1);

        }
    }
    private void Update()
    {
     
        // Once the player is dead, plays the finish clip, halts horizontal motion and keeps every
        // hitbox off each frame.
        if(player_dead&&!is_dead)
        {
            ChangeAnimationState(monster_finish);
            rb.velocity = new Vector2(0, rb.velocity.y);
            weapon.SetActive(false);
            weapon2.SetActive(false);
            weapon3.SetActive(false);
            laser.SetActive(false);
        }
        if (hit_counter >= 9)
        {
            // The knockdown starts here in Update, and FixedUpdate carries it out.
            is_hit = true;
            hit_counter = 0;
        }
        /*被击杀的死亡动画*/
        if (hp <= 0)
        {
            
            // Everything below runs every frame while hp ≤ 0, not just once.
            BGM.Stop();

            // is_dead makes the scream, the blood, the gold drop and the stop of audio_source3
            // happen once.
            if (!is_dead)
            {
                audio_source.PlayOneShot(scream2);
                Instantiate(Big_BLOOD, blood_pos.transform.position, Quaternion.identity);

                temp_gold1 = Instantiate(gold, blood_pos.transform.position, Quaternion.identity);
                temp_gold2 = Instantiate(gold, blood_pos.transform.position, Quaternion.identity);
                temp_gold3 = Instantiate(gold, blood_pos.transform.position, Quaternion.identity);
                temp_gold4 = Instantiate(gold, blood_pos.transform.position, Quaternion.identity);
                temp_gold5 = Instantiate(gold, blood_pos.transform.position, Quaternion.identity);
                temp_gold6 = Instantiate(gold, blood_pos.transform.position, Quaternion.identity);
                temp_gold7 = Instantiate(gold, blood_pos.transform.position, Quaternion.identity);
                temp_gold8 = Instantiate(gold, blood_pos.transform.position, Quaternion.identity);

                // All eight coins launch upward at 2. Their sideways speeds are −10, 10, −3, −4,
                // −5, 4, 5 and 6 times localScale.x, so the spread mirrors the way the boss faces.
                temp_gold1.GetComponent<Rigidbody2D>().velocity = new Vector2(
                     gameObject.transform.localScale.x * -10,
                     2f
                    );
                temp_gold2.GetComponent<Rigidbody2D>().velocity = new Vector2(
                     gameObject.transform.localScale.x * 10,
                     2f
                    );
                temp_gold3.GetComponent<Rigidbody2D>().velocity = new Vector2(
                     gameObject.transform.localScale.x * -3,
                     2f
                    );
                temp_gold4.GetComponent<Rigidbody2D>().velocity = new Vector2(
                     gameObject.transform.localScale.x * -4,
                     2f
                    );
                temp_gold5.GetComponent<Rigidbody2D>().velocity = new Vector2(
                     gameObject.transform.localScale.x * -5,
                     2f
                    );
                temp_gold6.GetComponent<Rigidbody2D>().velocity = new Vector2(
                     gameObject.transform.localScale.x * 4,
                     2f
                    );
                temp_gold7.GetComponent<Rigidbody2D>().velocity = new Vector2(
                     gameObject.transform.localScale.x * 5,
                     2f
                    );
                temp_gold8.GetComponent<Rigidbody2D>().velocity = new Vector2(
                     gameObject.transform.localScale.x * 6,
                     2f
                    );


                is_dead = true;
                audio_source3.Stop();
            }

            // The gore sound plays once, guarded separately from is_dead.
            if (!is_spawn)
            {
                float rn = UnityEngine.Random.Range(0f, 10f);
               

                audio_source2.PlayOneShot(gore);

                is_spawn = true;
               

            }
            ChangeAnimationState(monster_die);
            weapon.SetActive(false);
            weapon2.SetActive(false);
            weapon3.SetActive(false);
            laser.SetActive(false);
            Destroy(BGM2);


            // The layer must be named "dead enemy" in the project; NameToLayer returns −1 for an
            // unknown name.
            gameObject.layer = LayerMask.NameToLayer("dead enemy");
            rb.velocity = new Vector2(0, rb.velocity.y);

        }
    }
}
