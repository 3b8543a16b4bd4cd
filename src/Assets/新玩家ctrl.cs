/*
 * Controls a scene-persistent 2D player. Update reads keys and sets action flags for jumps,
 * attacks, dashes, blocks, an area slash, items and helper spawns. FixedUpdate counts physics
 * steps to time, move and end each action, and applies gravity by hand. Trigger hits subtract a
 * per-tag multiple of receive_damage and record enemy_number, which later picks the death
 * animation, the debris and the cutscene scene loaded by loadafterdelay. ChangeAnimationState
 * shows one object of the state array at a time. Start loads stats from PlayerPrefs; touching a
 * "篝火" object saves them with a respawn point that the R key returns to after death.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using Cinemachine;
/// <summary>
/// Every timer in this class counts FixedUpdate steps rather than seconds, so durations such as 65
/// for hit stun or 30 for a block change with the physics timestep; at 0.02 s per step, 50 steps
/// make one second.
/// </summary>
public class 新玩家ctrl : MonoBehaviour
{
    /// <summary>
    /// HP runs on a scale where 6 is full: the medkit key and the R revive both set it back to
    /// exactly 6, and FixedUpdate hides the cloth objects once it drops below 3. The damage
    /// branches in OnTriggerEnter2D lower it, and Update turns 0 or less into death.
    /// </summary>
    public float HP = 6;
    /// <summary>
    /// Overwritten in Start from the "max_energy" PlayerPrefs key, so the inspector value only
    /// lasts until then; a missing key reads as 0, and with a cap of 0 the energy &lt; max_energy
    /// test fails and energy never regenerates.
    /// </summary>
    public float max_energy = 100;//最大能量值
    /// <summary>
    /// Used only by the walk velocity in FixedUpdate, where it is scaled by the raw axis value,
    /// fixedDeltaTime and 36.
    /// </summary>
    private float speed = 9f;//速度
    /// <summary>
    /// Spent 25 per released J attack and 30 per dash; both actions also require at least 30 on
    /// hand, so a release needs 30 even though it costs only 25.
    /// </summary>
    public float energy = 100;//初始能量
    /// <summary>
    /// Loaded from PlayerPrefs in Start and added once per physics step while energy is below
    /// max_energy; the last addition can overshoot the cap, for example 99.8 + 0.5 = 100.3 with a
    /// cap of 100.
    /// </summary>
    public float energy_regen = 0.5f;//能量回复值
    /// <summary>
    /// Not a contact test: Update sets it from vertical speed alone, so any vertical speed under 7
    /// in size counts as grounded, including the top of a jump.
    /// </summary>
    private bool is_grounded = true;//是否落地
    /// <summary>
    /// Captured once in Start; FixedUpdate turns the player by writing plus or minus scale.x into
    /// localScale, so the size set in the scene is kept while turning.
    /// </summary>
    public Vector2 scale;//主角的缩放
    public Rigidbody2D rb;//刚体组件
    /// <summary>
    /// Holds only the absolute horizontal input, so Update can tell running from standing but not
    /// which way the player is heading.
    /// </summary>
    private float direction;//方向
    /// <summary>
    /// Multiplier on every hit in OnTriggerEnter2D, loaded from the "def" key; with 1.5 here, a
    /// "tall" hit of 2.5 removes 3.75 HP, and with 0 (a missing key) hits remove nothing.
    /// </summary>
    public float receive_damage;//受伤值
    /// <summary>
    /// Starts at 31 so the dash check flash_cdr &gt; 30 passes from the first frame; each dash
    /// resets it to 0 and FixedUpdate adds 1 per step.
    /// </summary>
    private float flash_cdr = 31;//闪现冷却值
    /// <summary>
    /// Applied by hand in FixedUpdate: 25 × 0.02 = 0.5 is taken off the vertical speed on each
    /// step.
    /// </summary>
    private float gravity = 25f;//重力
    /// <summary>
    /// Index of the state object last activated; since it starts at 0, a first request for state 0
    /// is skipped and the scene's initial activation is left as it is.
    /// </summary>
    private int current_state = 0;                                                  //指示当前的动画状态
    /// <summary>
    /// Indexes requested in this class go up to 27, so the array needs at least 28 entries;
    /// ChangeAnimationState does not check the index.
    /// </summary>
    public GameObject[] state;                                                      //用数组来储存所有的状态
    public float atk_damage;//造成伤害值
    public GameObject[] cloth;
    public GameObject blood_pos;//血液冒出位置
    /// <summary>
    /// Written by the last hit taken; Update maps it to a death animation, loadafterdelay to a
    /// cutscene scene, and FixedUpdate to extra debris for 6 and 9. Hits are ignored once dead, so
    /// it stays fixed for the whole death.
    /// </summary>
    public float enemy_number = 0;//记录与自己接触的敌人的种类
    /// <summary>
    /// Invoked on blocked hits and at the hitbox step of each attack to shake the camera; its
    /// listeners are assigned outside this script.
    /// </summary>
    public UnityEvent shock;//震动镜头
    public GameObject pic_blood;//滤镜
    public GameObject weapon;//武器
    public GameObject weapon2;//重击刀光
    /// <summary>
    /// Set true when reviving with R; it is separate from the private death_timer, which gates the
    /// cutscene coroutine.
    /// </summary>
    public bool death_CG_timer;//触发死亡cg
    public AudioClip scream;//受伤惨叫
    public AudioClip slash;//刀砍声1
    public AudioClip woosh;//闪现声
    public AudioClip SLASH;//刀砍声2
    public AudioClip slash2;//刀砍声3
    public AudioClip footstep;//脚步声
    public AudioClip Ding;//格挡
    public AudioClip death;//死亡声
    public AudioClip resonence;//格挡声
    public AudioSource audio_source1;//声源1
    public AudioSource audio_source2;//声源2
    public AudioSource audio_source3footstep;//声源脚步声
    public AudioSource audio_source4;//声源4
    public AudioSource audio_source5high;//声源5
    public GameObject sword;
    public GameObject sword_thing;
    private GameObject temp_limb1;//死亡时生成的残骸1
    private GameObject temp_limb2;//死亡时生成的残骸2
    private GameObject temp_arm;
    private GameObject temp_leg;
    private GameObject temp_head;
    private string death_method;//死亡方式
    /// <summary>
    /// Latched true by FixedUpdate as soon as the cutscene coroutine starts, so loadafterdelay runs
    /// once per death; R clears it for the next death.
    /// </summary>
    private bool death_timer;//触发死亡cg
    /// <summary>
    /// True from a J release until the attack timeline in FixedUpdate clears it at step 44, 32 or
    /// 80 depending on the branch; a block, an area slash or a hit clears it earlier.
    /// </summary>
    private bool is_atk;//是否给出攻击
    private bool is_flash;//是否闪现
    /// <summary>
    /// Raised only while dashing; every damaging trigger branch checks it, so a dash passes through
    /// hits without damage.
    /// </summary>
    private bool is_invincible;//是否无敌
    private bool is_charging;//是否在蓄力
    /// <summary>
    /// Set once charge_timer reaches 50 and kept until the charged attack ends at step 80, or a
    /// block, area slash or hit clears it.
    /// </summary>
    private bool is_charged;//是否蓄力完毕
    private float charge_timer;//蓄力时间
    public bool is_dead;//是否死亡
    private bool is_hit;//是否受击
    /// <summary>
    /// Not changed in this class; it is only loaded from and saved back to the "level" key.
    /// </summary>
    public int level;//关卡数字储存
    public GameObject blood1, atk_spot, atk_spot2;//血液锯齿，攻击特效位置
    public GameObject knife_light1, knife_light2;//刀光，方向相反
    public GameObject purple_npc, yellow_npc;
    /// <summary>
    /// Counts steps since the last detected scene change or revive; while it is 20 or less,
    /// FixedUpdate holds vertical speed near zero.
    /// </summary>
    private float level_change_timer;//切换关卡计时器
    private float footstep_timer;//脚步声计时器
    /// <summary>
    /// Respawn point: the starting position until a checkpoint replaces it with the position of the
    /// object named "FIRE".
    /// </summary>
    private Vector2 pos;//暂存位置
    /// <summary>
    /// Scene reloaded by the R revive; checkpoint saves copy it from thisscene.
    /// </summary>
    private string scene;//场景信息
    private float camera_size;//镜头大小
    public GameObject sword_gas;//气刃
    private GameObject temp_gas;//临时气刃
    public float stick_number;//剩余子弹
    /// <summary>
    /// Item counts as of the last checkpoint; the revive restores stick_number and med_number from
    /// these, so items used since then come back and items picked up since then are lost.
    /// </summary>
    private float save_stick_number;//剩余子弹暂存
    private GameObject temp_stick;
    private GameObject temp_npc1;
    public float med_number;//剩余医疗包
    private float save_med_number;//暂存剩余医疗包
    public float gold;//金币数量
    private GameObject no_blood;
    public GameObject stick, arm, leg, head;//子弹和尸体
    private bool is_on_board;//是否在平台
    private bool is_cdr;//能量恢复条
    /// <summary>
    /// Set by the second K press; it and is_jump are cleared together once the player is vertically
    /// still after more than 15 jump steps.
    /// </summary>
    private bool is_double_jujmp;//二段跳
    private bool is_jump;//跳跃
    /// <summary>
    /// Counts steps while either jump flag is set: step 2 applies the jump velocity, from step 7 a
    /// second jump is allowed, and after step 15 landing can clear the flags.
    /// </summary>
    private float jump_timer;//计算跳跃的时间
    private float atk_cdr;//攻击冷却
    private bool is_block;//是否格挡
    /// <summary>
    /// Counts block steps up to 30; blocked "enemy1" and "enemy2" hits add 5 and a blocked "bullet"
    /// sets it to 28, which shortens the block.
    /// </summary>
    private float block_timer;//格挡冷却
    /// <summary>
    /// Combo position raised by each J release; poses 2 and 3 pick the faster timeline in
    /// FixedUpdate, and the value drops back to 0 after 78 steps unless atk_pose_timer is reset.
    /// </summary>
    private float atk_pose;//攻击姿势
    /// <summary>
    /// Grows by 1 per step and by 60 per blocked hit (20 for a blocked bullet); the area slash
    /// needs 340 and resets it to 0. For example, four blocks add 240, so the slash is ready after
    /// only 100 more steps.
    /// </summary>
    public float range_cd;//范围攻击冷却
    private float atk_pose_timer;//连续攻击的计时器
    private float camera_timer;//镜头拉伸时间
    private bool iscamera;//是否开启镜头
    private bool is_range;//是否开启范围攻击
    private float range_timer;//范围攻击计时器
    /// <summary>
    /// Step counters for the two helper spawns, which need 400 and 600 steps (8 s and 12 s at 0.02
    /// s per step).
    /// </summary>
    public float yellow_cd, purple_cd;//黄色步枪紫色炸药枪的冷却时间
    private Scene thisscene;
    private float atk_timer;
    private float flash_timer;
    private float hit_timer;
    private float blood_timer;
    private string current_level;
    /// <summary>
    /// stored_level is refreshed from current_level only once every 40 steps, so after a scene
    /// change the two differ for up to 40 steps, and level_change_timer is reset on each of those
    /// steps.
    /// </summary>
    private string stored_level;
    /// <summary>
    /// Step counter that only drives the 40-step refresh of stored_level; nothing resets it.
    /// </summary>
    private float level_chahe_timer;
    void Start()
    {

        // Taken before any turn, so turning can reuse the size of the scale set in the scene.
        scale = transform.localScale;
        rb = gameObject.GetComponent<Rigidbody2D>();
        // 赋值操作的主体是GameObject
        weapon.SetActive(false);//普通攻击的刀光
        weapon2.SetActive(false);//重击的刀光
        // Looked up by name once; every unblocked hit reads the 没血 component on this object to
        // decide whether to spawn the blood overlay, so the object must exist when Start runs.
        no_blood = GameObject.Find("no blood");
        
        // Reads the same keys the checkpoint handlers write; on a first run every key is missing
        // and reads as 0, including atk, def and max_energy.
        gold = PlayerPrefs.GetFloat("money");
        med_number = PlayerPrefs.GetFloat("med");
        stick_number = PlayerPrefs.GetFloat("stick");
        atk_damage=PlayerPrefs.GetFloat("atk");
        receive_damage=PlayerPrefs.GetFloat("def");
        max_energy=PlayerPrefs.GetFloat("max_energy");
        energy_regen=PlayerPrefs.GetFloat("energy_regen");
        level=PlayerPrefs.GetInt("level");
        // Repeats the placement done in Awake, which runs before Start, so both put the player on
        // the same point in "base2".
        if (SceneManager.GetActiveScene().name == "base2")
        {
            gameObject.transform.position = new Vector2(-123.7f, 32.2f);
        }
        // The starting position and scene act as the respawn target until the first checkpoint.
        pos = transform.position;
        scene = SceneManager.GetActiveScene().name;
        // Snapshot used by the R revive to undo item use since the last checkpoint.
        save_med_number = med_number;
        save_stick_number = stick_number;
    }
    /// <summary>
    /// 播放动画
    /// </summary>
    /// <param name="new_state"></param>
    private void ChangeAnimationState(int new_state)
    {
        //防止同一状态的播放，例如我播放动画01的时候，设定指定为1，动画结束之前我又执行了一次100方法，由于两次方法相同，会重复执行
        if (current_state == new_state)
        {
            return;
        }
        //初始化所有的状态为关
        for (int i = 0; i < state.Length; i++)
        {
            //将所有动画都关闭
            state[i].SetActive(false);
        }
        //开启指定状态
        state[new_state].SetActive(true);                                       //指定播放的动画
        current_state = new_state;                                         //播放当前指定的状态
    }
    private void Awake()
    {

        // Places the player at a fixed point when the scene active at load is "base2".
        if (SceneManager.GetActiveScene().name == "base2")
        {
            gameObject.transform.position = new Vector2(-123.7f, 32.2f);
        }
        // Keeps this object alive across SceneManager.LoadScene calls, which is why pos, scene and
        // the saved item counts survive the revive and the cutscene loads; Awake runs only once
        // for this instance.
        DontDestroyOnLoad(gameObject);
    }

    void Update()
    {
        // Revive, only while dead. The scene load takes effect after this frame, while position
        // and stats reset at once; because this object survives the load, the restored values
        // carry into the reloaded scene.
        if (Input.GetKeyDown(KeyCode.R) && is_dead)
        {
            death_CG_timer = true;
            
            SceneManager.LoadScene(scene);
            gameObject.transform.position = pos;
            HP = 6;
            is_dead = false;
            atk_timer = 0;
            is_atk = false;
            // Restoring from the checkpoint snapshot gives back items spent since then.
            med_number=save_med_number;
            stick_number=save_stick_number;
            // Clearing death_timer lets the next death start the cutscene coroutine again, and
            // zeroing level_change_timer makes FixedUpdate hold vertical speed for 20 steps after
            // the reload.
            death_timer=false;
            blood_timer=0;
            level_change_timer=0;
        }
        // Runs every frame while HP is 0 or less; the inner block plays the death sound and
        // animation only on the first such frame, because is_dead is set right after it.
        if (HP <= 0)
        {
            if (!is_dead)//不为死亡时的前置条件
            {
                audio_source4.PlayOneShot(death);
                // Picks the death animation from the last enemy_number; several numbers share
                // index 18, and a value with no branch, such as 0, leaves the current animation
                // playing.
                if (enemy_number == 1)
                {
                    ChangeAnimationState(9);
                }
                if (enemy_number == 2)
                {
                    ChangeAnimationState(13);
                }
                if (enemy_number == 3)
                {
                    ChangeAnimationState(15);
                }
                if (enemy_number == 4)
                {
                    ChangeAnimationState(17);
                }
                
                if (enemy_number == 5)
                {
                    ChangeAnimationState(14);
                }
                if (enemy_number == 6)
                {
                    ChangeAnimationState(16);
                }
                if (enemy_number == 7)
                {
                    ChangeAnimationState(18);//coffin boss
                }
                if (enemy_number == 8)
                {
                    ChangeAnimationState(18);//boss3
                }
                if (enemy_number == 9)
                {
                    ChangeAnimationState(9);//abnormal 2
                }
                if (enemy_number == 10)
                {
                    ChangeAnimationState(18);//poison
                }
                if (enemy_number == 11)
                {
                    ChangeAnimationState(22);//slime
                }
                if (enemy_number == 12)
                {
                    ChangeAnimationState(23);//snail
                }
                if (enemy_number == 13)
                {
                    ChangeAnimationState(23);//marble
                }
                if (enemy_number == 14)
                {
                    ChangeAnimationState(24);//zombie
                }
                if (enemy_number == 15)
                {
                    ChangeAnimationState(18);//zombie boss
                }
                if (enemy_number == 16)
                {
                    ChangeAnimationState(25);//giant
                }
                if (enemy_number == 17)
                {
                    ChangeAnimationState(26);//final boss
                }
                if (enemy_number == 18)
                {
                    ChangeAnimationState(27);//split
                }
                if (enemy_number == 19)
                {
                    ChangeAnimationState(18);//crow
                }
                if (enemy_number == 20)
                {
                    ChangeAnimationState(18);//tall
                }
                if (enemy_number == 21)
                {
                    ChangeAnimationState(18);//hanging dickmen
                }
                if (enemy_number == 22)
                {
                    ChangeAnimationState(18);//purple boss
                }


            }
            is_dead = true;
            // Horizontal motion is stopped on every dead frame except after a number-3 hit, so the
            // knockback from "自爆" or "新恐夜症boss1" keeps sliding the body.
            if (enemy_number != 3)
            {
                rb.velocity = new Vector2(0f, rb.velocity.y);
            }

        }
        // Grounded is judged from vertical speed: with a threshold of 7, a fall at -5 still counts
        // as grounded, while the jump speed of 13 counts as airborne.
        if (Mathf.Abs(rb.velocity.y) < 7f) is_grounded = true;
        if (Mathf.Abs(rb.velocity.y) >= 7f) is_grounded = false;
        if (!is_dead)
        {
            // These animation checks run in order each frame and the last match wins; the 落地 check
            // below has no direction test, so any airborne frame without an action ends on state 5
            // even when the 起跳 check also matched.
            if (direction > 0 && !is_jump && !is_double_jujmp && !is_atk && is_grounded && !is_flash && !is_block && !is_hit && !is_range && !is_charging)
            {
                ChangeAnimationState(1);//跑步
                // footstep_timer advances once per physics step, so the sound plays when a running
                // frame falls on a multiple of 25 steps.
                if (footstep_timer % 25 == 0) audio_source3footstep.PlayOneShot(footstep);
            }
            if (direction == 0 && !is_jump && !is_double_jujmp && !is_atk && !is_flash && is_grounded && !is_block && !is_hit && !is_range && !is_charging)
            {
                ChangeAnimationState(0);//站立
            }
            if (direction == 0 && !is_jump && !is_double_jujmp && !is_atk && !is_flash && !is_grounded && !is_block && !is_hit && !is_range && !is_charging && !is_charged)
            {
                ChangeAnimationState(2);//起跳
            }
            if (!is_jump && !is_double_jujmp && !is_atk && !is_flash && !is_grounded && !is_block && !is_hit && !is_range && !is_charging && ! is_charged)
            {
                ChangeAnimationState(5);//落地
            }
            if (Input.GetKeyDown(KeyCode.Alpha1) && stick_number>0)
            {
                stick_number--;//一根子弹会消耗一只子弹
                temp_stick = Instantiate(stick, blood_pos.transform.position, Quaternion.identity);
                // The stick's speed and spin take the sign and size of localScale.x, so at a scale
                // of -1 it leaves at (-8, 2) and spins the other way.
                temp_stick.GetComponent<Rigidbody2D>().velocity = new Vector2(gameObject.transform.localScale.x * 8f, 2f);
                temp_stick.GetComponent<Rigidbody2D>().AddTorque(gameObject.transform.localScale.x * 0.5f, ForceMode2D.Impulse);
            }
            // Refused at full HP; a medkit sets HP to 6 rather than adding to it.
            if(Input.GetKeyDown(KeyCode.Alpha2)&&med_number>0&&HP<6)
            {
                med_number--;//一个医疗包回满血量
                HP=6;
            }
            if(Input.GetKeyDown(KeyCode.Alpha4)&& purple_cd >=600)
            {
                temp_npc1 = Instantiate(purple_npc, blood_pos.transform.position, Quaternion.identity);
                // The helper faces the player's way because its x scale takes the sign of the
                // player's and keeps the prefab's own size; 600 steps must pass between uses.
                temp_npc1.transform.localScale = new Vector2(Mathf.Sign(gameObject.transform.localScale.x) * temp_npc1.transform.localScale.x, temp_npc1.transform.localScale.y);
                purple_cd = 0;
            }
            if (Input.GetKeyDown(KeyCode.Alpha3) && yellow_cd >= 400)
            {
                temp_npc1 = Instantiate(yellow_npc, blood_pos.transform.position, Quaternion.identity);
                // Same spawn as the one above, with a 400-step wait.
                temp_npc1.transform.localScale = new Vector2(Mathf.Sign(gameObject.transform.localScale.x) * temp_npc1.transform.localScale.x, temp_npc1.transform.localScale.y);
                yellow_cd = 0;
            }

            if (Input.GetKeyDown(KeyCode.K) && !is_atk && !is_flash && !is_jump && !is_double_jujmp)
            {
                // First jump: allowed only when vertical speed is exactly 0 or a platform contact
                // is active; it only sets the flag, and FixedUpdate applies the upward speed of 13
                // at jump step 2.
                if (rb.velocity.y == 0 || is_on_board)
                {
                    if (!is_hit && !is_range && !is_charging)
                    {
                        atk_pose = 0;
                        is_jump = true;
                        ChangeAnimationState(2);//起跳
                    }
                }

            }
            if (Input.GetKeyDown(KeyCode.K) && !is_atk && !is_flash && is_jump && !is_double_jujmp && jump_timer >= 7 && !is_hit && !is_range && !is_charging)
            {
                atk_pose =0;
                // Second jump: keeping only 10% of the current vertical speed before the 800 push
                // makes its height depend little on whether the player was rising or falling.
                rb.velocity = new Vector2(rb.velocity.x, 0.1f*rb.velocity.y);
                rb.AddForce(transform.up * 800);
                is_double_jujmp = true;
                ChangeAnimationState(2);//起跳
            }
            // Charging starts on press only outside a jump, with 30 energy and no attack running;
            // horizontal speed drops to 4% while J is held.
            if (Input.GetKeyDown(KeyCode.J) && !is_atk && !is_hit && atk_timer == 0 && !is_range && energy >= 30 && !is_jump)
            {
                ChangeAnimationState(20);//蓄力攻击
                is_charging = true;
                rb.velocity = new Vector2(0.04f * rb.velocity.x, rb.velocity.y);
            }
            // The attack fires on release, not on press, and still requires 30 energy though it
            // costs 25. A release without a charge, for example after J was pressed mid-jump,
            // still attacks here.
            if (Input.GetKeyUp(KeyCode.J)&&!is_atk && !is_hit && atk_timer == 0 && !is_range && energy >= 30)
            {
                is_charging = false;
                charge_timer = 0;
                energy -= 25f;
                // The pose is raised before the checks below, so the first release after a reset
                // plays pose 1; the third release in a row reaches 3, plays the 大招 state and sets
                // the counter back to 0.
                atk_pose += 1;
                is_atk = true;
                atk_cdr = 0;
                if (!is_jump && !is_double_jujmp)
                {


                    // Ground attacks lunge forward along the facing sign; in the air, the branch
                    // further down adds an upward push instead.
                    rb.AddForce(transform.right * 100 * transform.localScale.x);
                    if (!is_flash)
                    {
                        
                        if (!is_charged)
                        {
                            if (atk_pose == 0)
                            {
                                ChangeAnimationState(6);//第一式
                                atk_pose_timer = 0;
                            }
                            if (atk_pose == 1)
                            {
                                ChangeAnimationState(6);//第二式
                                atk_pose_timer = 0;

                            }
                            if (atk_pose == 2)
                            {
                                ChangeAnimationState(11);//第三式
                                atk_pose_timer = 0;

                            }
                            if (atk_pose == 3)
                            {
                                ChangeAnimationState(12);//大招
                                atk_pose = 0;
                            }
                        }
                        else if(is_charged)
                        {
                            // A charged release resets the combo and uses state 21; FixedUpdate
                            // then runs the charged timeline because is_charged is still true.
                            atk_pose = 0;
                            ChangeAnimationState(21);
                        }
                    }
                    else if (is_flash && !is_charged)
                    {
                        // Releasing during a dash adds a large forward push on top of the dash
                        // speed.
                        rb.AddForce(transform.right * 900 * transform.localScale.x);
                        ChangeAnimationState(19);//瞬闪起手
                    }
                    else if (is_flash && is_charged)
                    {
                        rb.AddForce(transform.right * 900 * transform.localScale.x);
                        ChangeAnimationState(21);
                    }
                    
                }
                else if (is_jump || is_double_jujmp)
                {
                    ChangeAnimationState(7);//跳跃攻击
                    rb.AddForce(transform.right * 100 * transform.localScale.x);
                    rb.AddForce(transform.up * 400);

                }
            }



            // Dash: costs 30 energy and needs more than 30 steps since the last one; the animation
            // changes to 3 only when not attacking or charging, so a dash can carry an attack.
            if (Input.GetKeyDown(KeyCode.L) && !is_flash && flash_cdr > 30 && !is_hit && !is_range && energy >= 30)
            {
                energy -= 30;
                is_flash = true;
                is_cdr = false;
                flash_cdr = 0;
                if (!is_atk && !is_charging)
                {
                    ChangeAnimationState(3);//闪现
                }

            }
            if (Input.GetKeyDown(KeyCode.U) && !is_flash && !is_block && !is_hit && !is_range)
            {
                // Blocking cancels any running or charged attack and hides both blade hitboxes, so
                // an attack cut short here leaves no hitbox active.
                is_block = true;//格挡
                ChangeAnimationState(4);
                audio_source5high.PlayOneShot(resonence);
                is_atk = false;
                atk_timer = 0;
                weapon.SetActive(false);
                weapon2.SetActive(false);
                is_charged = false;
            }
            if (Input.GetKeyDown(KeyCode.I) && !is_flash && !is_block && !is_hit && !is_range && range_cd >= 340)
            {

                // Area slash: cancels the attack the same way; FixedUpdate plays its sound at step
                // 25, fires the sword_gas at step 30 and ends it at step 45.
                is_range = true;//范围攻击
                ChangeAnimationState(14);
                is_atk = false;
                atk_timer = 0;
                range_cd = 0;
                weapon.SetActive(false);
                weapon2.SetActive(false);
                is_charged = false;

            }
        }


    }
    private void OnCollisionExit2D(Collision2D collision)
    {

        if (collision.gameObject.tag == "平台")
        {

            // Leaving a platform clears the contact flag that lets the first jump start without
            // zero vertical speed.
            is_on_board = false;
        }
        if (collision.gameObject.tag == "篝火")
        {
            // Checkpoint save, repeated in each enter and exit callback, so it runs for a solid or
            // a trigger 篝火 collider, both when touching it and when leaving it. The respawn point
            // is the object named "FIRE", not the collider touched, and the keys written are the
            // ones Start reads.
            pos = GameObject.Find("FIRE").transform.position;
            scene = thisscene.name;
            save_med_number = med_number;
            save_stick_number = stick_number;
            PlayerPrefs.SetFloat("money", gold);
            PlayerPrefs.SetFloat("med", med_number);
            PlayerPrefs.SetFloat("stick", stick_number);
            PlayerPrefs.SetFloat("atk", atk_damage);
            PlayerPrefs.SetFloat("def", receive_damage);
            PlayerPrefs.SetFloat("max_energy", max_energy);
            PlayerPrefs.SetFloat("energy_regen", energy_regen);
            PlayerPrefs.SetInt("level", level);
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "篝火")
        {
            // Same checkpoint save as in the collision callbacks, for trigger colliders.
            pos = GameObject.Find("FIRE").transform.position;
            scene = thisscene.name;
            save_med_number = med_number;
            save_stick_number = stick_number;
            PlayerPrefs.SetFloat("money", gold);
            PlayerPrefs.SetFloat("med", med_number);
            PlayerPrefs.SetFloat("stick", stick_number);
            PlayerPrefs.SetFloat("atk", atk_damage);
            PlayerPrefs.SetFloat("def", receive_damage);
            PlayerPrefs.SetFloat("max_energy", max_energy);
            PlayerPrefs.SetFloat("energy_regen", energy_regen);
            PlayerPrefs.SetInt("level", level);
        }
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "平台")
        {
            is_on_board = true;
        }
        if (collision.gameObject.tag == "篝火")
        {
            pos = GameObject.Find("FIRE").transform.position;
            scene = thisscene.name;
            save_med_number = med_number;
            save_stick_number = stick_number;
            PlayerPrefs.SetFloat("money", gold);
            PlayerPrefs.SetFloat("med", med_number);
            PlayerPrefs.SetFloat("stick", stick_number);
            PlayerPrefs.SetFloat("atk", atk_damage);
            PlayerPrefs.SetFloat("def", receive_damage);
            PlayerPrefs.SetFloat("max_energy", max_energy);
            PlayerPrefs.SetFloat("energy_regen", energy_regen);
            PlayerPrefs.SetInt("level", level);
        }
        if (collision.gameObject.tag == "弹夹")
        {
            // Pickups only change the counts here; this class does not destroy the touched object.
            stick_number += 10;
        }
        if (collision.gameObject.tag == "血包")
        {
            med_number++;
        }
        if (collision.gameObject.tag == "Money")
        {
            gold += 25;
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Damage handler. Each tag follows one pattern: skip when dead or dashing; if unblocked,
        // subtract multiplier × receive_damage, scream only if HP stays above a threshold, start
        // hit stun only if HP stays above 0, push back and set enemy_number; if blocked, push
        // back, shake, play Ding and add to range_cd.
        if (collision.gameObject.tag == "篝火")
        {
            pos = GameObject.Find("FIRE").transform.position;
            scene = thisscene.name;
            save_med_number = med_number;//储存当前生命包数据
            save_stick_number = stick_number;//储存子弹数据
            PlayerPrefs.SetFloat("money", gold);//永久储存金钱
            PlayerPrefs.SetFloat("med", med_number);//永久储存生命包数据
            PlayerPrefs.SetFloat("stick", stick_number);//永久储存子弹数据
            PlayerPrefs.SetFloat("atk", atk_damage);
            PlayerPrefs.SetFloat("def", receive_damage);
            PlayerPrefs.SetFloat("max_energy", max_energy);
            PlayerPrefs.SetFloat("energy_regen", energy_regen);
            PlayerPrefs.SetInt("level", level);
        }
        if (collision.gameObject.tag == "弹夹")
        {
            // Ammo also counts when it is touched as a trigger.
            stick_number += 10;
        }
        if (collision.gameObject.tag == "enemy1" && !is_dead && !is_invincible)
        {
            if (!is_block)
            {
                death_method = "normal";
                // With receive_damage 1 and HP 6, six of these hits bring HP to 0; the last one
                // sets no hit stun, so Update goes straight to the death animation.
                HP -= 1f * receive_damage;
                if (HP > 2)
                {
                    audio_source4.PlayOneShot(scream);
                }
                if (HP > 0)
                {
                    is_hit = true;
                }
                // Multiplying by the x scale pushes away from the facing direction: at scale 1 the
                // push is -300 along transform.right, at scale -1 it is +300.
                rb.AddForce(transform.right * gameObject.transform.localScale.x * -300);
                enemy_number = 1;
                // The blood overlay is skipped whenever the 没血 component's no_blood flag is true.
                if (!no_blood.GetComponent<没血>().no_blood)
                {
                    Instantiate(pic_blood, blood_pos.transform.position, Quaternion.identity);
                }
            }
            else if (is_block)
            {
                rb.AddForce(transform.right * gameObject.transform.localScale.x * -450);
                shock.Invoke();
                audio_source1.PlayOneShot(Ding);
                // Blocking these basic hits shortens the block by 5 steps each, so repeated
                // blocked hits end it sooner.
                block_timer += 5;
                range_cd += 60;


            }

        }
        if (collision.gameObject.tag == "enemy2" && !is_dead && !is_invincible)
        {
            if (!is_block)
            {
                death_method = "normal";
                HP -= 1f * receive_damage;
                if (HP > 2)
                {
                    audio_source4.PlayOneShot(scream);
                }
                if (HP > 0)
                {
                    is_hit = true;
                }
                rb.AddForce(transform.right * gameObject.transform.localScale.x * -300);
                enemy_number = 2;
                if (!no_blood.GetComponent<没血>().no_blood)
                {
                    Instantiate(pic_blood, blood_pos.transform.position, Quaternion.identity);
                }
            }
            else if (is_block)
            {
                rb.AddForce(transform.right * gameObject.transform.localScale.x * -450);
                shock.Invoke();
                audio_source1.PlayOneShot(Ding);
                block_timer += 5;
                range_cd += 60;

            }

        }
        if (collision.gameObject.tag == "自爆" && !is_dead && !is_invincible)//abnormal boss2 自爆
        {
            if (!is_block)
            {
                death_method = "normal";//死法
                // Twice the basic multiplier with a larger push; this tag shares number 3 with the
                // next one, so the body keeps its horizontal slide after death in both cases.
                HP -= 2f * receive_damage;//伤害判定
                if (HP > 2)
                {
                    audio_source4.PlayOneShot(scream);//音效设定
                }
                if (HP > 0)
                {
                    is_hit = true;
                }
                rb.AddForce(transform.right * gameObject.transform.localScale.x * -800);//冲量倍数
                enemy_number = 3;//enermy number数字导致不同死法，后面设置到死法的动画种类
                if (!no_blood.GetComponent<没血>().no_blood)
                {
                    Instantiate(pic_blood, blood_pos.transform.position, Quaternion.identity);//滤镜
                }
            }
            else if (is_block)
            {
                rb.AddForce(transform.right * gameObject.transform.localScale.x * -600);//格挡冲量设置
                shock.Invoke();//震动
                audio_source1.PlayOneShot(Ding);//格挡声音播放
                range_cd += 60;//格挡能增加范围攻击冷却
            }

        }
        // Here the push ignores the facing sign and always goes along -transform.right, both when
        // hit and when blocking.
        if (collision.gameObject.tag == "新恐夜症boss1" && !is_dead && !is_invincible)
        {
            if (!is_block)
            {
                death_method = "normal";
                HP -= 1f * receive_damage;
                if (HP > 2)
                {
                    audio_source4.PlayOneShot(scream);
                }
                if (HP > 0)
                {
                    is_hit = true;
                }
                rb.AddForce(transform.right * -1200);//无视主角朝向
                enemy_number = 3;
                if (!no_blood.GetComponent<没血>().no_blood)
                {
                    Instantiate(pic_blood, blood_pos.transform.position, Quaternion.identity);
                }
            }
            else if (is_block)
            {
                rb.AddForce(transform.right *  -1300);
                shock.Invoke();
                audio_source1.PlayOneShot(Ding);
                
                range_cd += 60;


            }

        }
        if (collision.gameObject.tag == "laser" && !is_dead && !is_invincible)
        {
            if (!is_block)
            {
                death_method = "normal";
                HP -= 1f * receive_damage;
                if (HP > 2)
                {
                    audio_source4.PlayOneShot(scream);
                }
                if (HP > 0)
                {
                    is_hit = true;
                }
                // Also pushes along -transform.right whatever the facing.
                rb.AddForce(transform.right  * -700);
                enemy_number = 4;
                if (!no_blood.GetComponent<没血>().no_blood)
                {
                    Instantiate(pic_blood, blood_pos.transform.position, Quaternion.identity);
                }
            }
            else if (is_block)
            {
                rb.AddForce(transform.right * -400);
                shock.Invoke();
                audio_source1.PlayOneShot(Ding);
                range_cd += 60;


            }

        }
        if (collision.gameObject.tag == "tentacle" && !is_dead && !is_invincible)
        {
            if (!is_block)
            {
                death_method = "normal";
                HP -= 1.2f * receive_damage;
                if (HP > 2)
                {
                    audio_source4.PlayOneShot(scream);
                }
                if (HP > 0)
                {
                    is_hit = true;
                }
                rb.AddForce(transform.right * gameObject.transform.localScale.x * -400);
                // Number 6 gives death state 16 and makes FixedUpdate throw arm, leg and head
                // debris.
                enemy_number = 6;
                if (!no_blood.GetComponent<没血>().no_blood)
                {
                    Instantiate(pic_blood, blood_pos.transform.position, Quaternion.identity);
                }
            }
            else if (is_block)
            {
                rb.AddForce(transform.right * gameObject.transform.localScale.x * -300);
                shock.Invoke();
                audio_source1.PlayOneShot(Ding);
                range_cd += 60;


            }

        }
        if (collision.gameObject.tag == "普通" && !is_dead && !is_invincible)
        {
            if (!is_block)
            {
                death_method = "normal";
                HP -= 1.8f * receive_damage;
                if (HP > 2)
                {
                    audio_source4.PlayOneShot(scream);
                }
                if (HP > 0)
                {
                    is_hit = true;
                }
                rb.AddForce(transform.right * gameObject.transform.localScale.x * -600);
                enemy_number = 7;
                if (!no_blood.GetComponent<没血>().no_blood)
                {
                    Instantiate(pic_blood, blood_pos.transform.position, Quaternion.identity);
                }
            }
            else if (is_block)
            {
                rb.AddForce(transform.right * gameObject.transform.localScale.x * -500);
                shock.Invoke();
                audio_source1.PlayOneShot(Ding);
                range_cd += 60;


            }

        }
        if (collision.gameObject.tag == "boss3" && !is_dead && !is_invincible)//boss3 伤害值调低
        {
            if (!is_block)
            {
                death_method = "normal";
                HP -= 0.5f * receive_damage;
                if (HP > 2)
                {
                    audio_source4.PlayOneShot(scream);
                }
                if (HP > 0)
                {
                    is_hit = true;
                }
                rb.AddForce(transform.right * gameObject.transform.localScale.x * -400);
                // Number 8 loads the "boss3 CG" scene after the delay passed to the coroutine.
                enemy_number = 8;
                if (!no_blood.GetComponent<没血>().no_blood)
                {
                    Instantiate(pic_blood, blood_pos.transform.position, Quaternion.identity);
                }
            }
            else if (is_block)
            {
                rb.AddForce(transform.right * gameObject.transform.localScale.x * -300);
                shock.Invoke();
                audio_source1.PlayOneShot(Ding);
                range_cd += 60;


            }

        }
        if (collision.gameObject.tag == "spooder" && !is_dead && !is_invincible)
        {
            if (!is_block)
            {
                death_method = "normal";
                HP -= 1.6f * receive_damage;
                if (HP > 2)
                {
                    audio_source4.PlayOneShot(scream);
                }
                if (HP > 0)
                {
                    is_hit = true;
                }
                rb.AddForce(transform.right * gameObject.transform.localScale.x * -400);
                enemy_number = 9;
                if (!no_blood.GetComponent<没血>().no_blood)
                {
                    Instantiate(pic_blood, blood_pos.transform.position, Quaternion.identity);
                }
            }
            else if (is_block)
            {
                rb.AddForce(transform.right * gameObject.transform.localScale.x * -500);
                shock.Invoke();
                audio_source1.PlayOneShot(Ding);
                range_cd += 60;


            }

        }
        if (collision.gameObject.tag == "poison" && !is_dead && !is_invincible)
        {
            // Poison has no block branch, knockback or hit stun: it damages even while blocking,
            // and the scream plays only above HP 1.
            death_method = "normal";
            HP -= 0.5f * receive_damage;
            if (HP > 1)
            {
                audio_source4.PlayOneShot(scream);
            }

            enemy_number = 10;
        }
        if (collision.gameObject.tag == "slime" && !is_dead && !is_invincible)
        {
            if (!is_block)
            {
                death_method = "normal";
                HP -= 0.6f * receive_damage;
                if (HP > 1)
                {
                    audio_source4.PlayOneShot(scream);
                }
                if (HP > 0)
                {
                    is_hit = true;
                }
                rb.AddForce(transform.right * gameObject.transform.localScale.x * -100);
                enemy_number = 11;
                if (!no_blood.GetComponent<没血>().no_blood)
                {
                    Instantiate(pic_blood, blood_pos.transform.position, Quaternion.identity);
                }
            }
            else if (is_block)
            {
                rb.AddForce(transform.right * gameObject.transform.localScale.x * -100);
                shock.Invoke();
                audio_source1.PlayOneShot(Ding);
                range_cd += 60;


            }

        }
        if (collision.gameObject.tag == "snail" && !is_dead && !is_invincible)
        {
            if (!is_block)
            {
                death_method = "normal";
                HP -= 1.8f * receive_damage;
                if (HP > 1)
                {
                    audio_source4.PlayOneShot(scream);
                }
                if (HP > 0)
                {
                    is_hit = true;
                }
                rb.AddForce(transform.right * gameObject.transform.localScale.x * -400);
                enemy_number = 12;
                if (!no_blood.GetComponent<没血>().no_blood)
                {
                    Instantiate(pic_blood, blood_pos.transform.position, Quaternion.identity);
                }
            }
            else if (is_block)
            {
                rb.AddForce(transform.right * gameObject.transform.localScale.x * -400);
                shock.Invoke();
                audio_source1.PlayOneShot(Ding);
                range_cd += 60;


            }
        }
        // Bullets are also ignored during hit stun, so a burst cannot stack damage within the 65
        // stun steps.
        if (collision.gameObject.tag == "bullet" && !is_dead && !is_invincible && !is_hit)
        {
            if (!is_block)
            {
                death_method = "normal";
                HP -= 1.4f * receive_damage;
                if (HP > 1)
                {
                    audio_source4.PlayOneShot(scream);
                }
                if (HP > 0)
                {
                    is_hit = true;
                }
                rb.AddForce(transform.right * gameObject.transform.localScale.x * -100);
                // Number 13 leads to the "lab CG" scene 11 seconds after death.
                enemy_number = 13;
                if (!no_blood.GetComponent<没血>().no_blood)
                {
                    Instantiate(pic_blood, blood_pos.transform.position, Quaternion.identity);
                }
            }
            else if (is_block)
            {
                rb.AddForce(transform.right * gameObject.transform.localScale.x * -150);
                shock.Invoke();
                audio_source1.PlayOneShot(Ding);
                range_cd += 20;//防止激光子弹永久格挡，所以冷却较小
                block_timer = 28;//同上，强制停止格挡计时器
            }

        }
        if (collision.gameObject.tag == "axe" && !is_dead && !is_invincible)
        {
            if (!is_block)
            {
                death_method = "normal";
                HP -= 2f * receive_damage;
                if (HP > 1)
                {
                    audio_source4.PlayOneShot(scream);
                }
                if (HP > 0)
                {
                    is_hit = true;
                }
                rb.AddForce(transform.right * gameObject.transform.localScale.x * -450);
                enemy_number = 14;
                if (!no_blood.GetComponent<没血>().no_blood)
                {
                    Instantiate(pic_blood, blood_pos.transform.position, Quaternion.identity);
                }
            }
            else if (is_block)
            {
                rb.AddForce(transform.right * gameObject.transform.localScale.x * -500);
                shock.Invoke();
                audio_source1.PlayOneShot(Ding);
                range_cd += 60;


            }

        }
        if (collision.gameObject.tag == "zombie" && !is_dead && !is_invincible)
        {
            if (!is_block)
            {
                death_method = "normal";
                HP -= 0.8f * receive_damage;
                if (HP > 1)
                {
                    audio_source4.PlayOneShot(scream);
                }
                if (HP > 0)
                {
                    is_hit = true;
                }
                rb.AddForce(transform.right * gameObject.transform.localScale.x * -150);
                enemy_number = 15;
                if (!no_blood.GetComponent<没血>().no_blood)
                {
                    Instantiate(pic_blood, blood_pos.transform.position, Quaternion.identity);
                }
            }
            else if (is_block)
            {
                rb.AddForce(transform.right * gameObject.transform.localScale.x * -200);
                shock.Invoke();
                audio_source1.PlayOneShot(Ding);
                range_cd += 60;


            }

        }
        if (collision.gameObject.tag == "giant" && !is_dead && !is_invincible)
        {
            if (!is_block)
            {
                death_method = "normal";
                HP -= 1f * receive_damage;
                if (HP > 1)
                {
                    audio_source4.PlayOneShot(scream);
                }
                if (HP > 0)
                {
                    is_hit = true;
                }
                rb.AddForce(transform.right * gameObject.transform.localScale.x * -150);
                enemy_number = 16;
                if (!no_blood.GetComponent<没血>().no_blood)
                {
                    Instantiate(pic_blood, blood_pos.transform.position, Quaternion.identity);
                }
            }
            else if (is_block)
            {
                rb.AddForce(transform.right * gameObject.transform.localScale.x * -500);
                shock.Invoke();
                audio_source1.PlayOneShot(Ding);
                range_cd += 60;


            }

        }
        if (collision.gameObject.tag == "laser bullet" && !is_dead && !is_invincible)
        {
            if (!is_block)
            {
                death_method = "normal";
                HP -= 1.8f * receive_damage;
                if (HP > 1)
                {
                    audio_source4.PlayOneShot(scream);
                }
                if (HP > 0)
                {
                    is_hit = true;
                }
                rb.AddForce(transform.right * gameObject.transform.localScale.x * -300);
                enemy_number = 17;
                if (!no_blood.GetComponent<没血>().no_blood)
                {
                    Instantiate(pic_blood, blood_pos.transform.position, Quaternion.identity);
                }
            }
            else if (is_block)
            {
                rb.AddForce(transform.right * gameObject.transform.localScale.x * -300);
                shock.Invoke();
                audio_source1.PlayOneShot(Ding);
                range_cd += 60;


            }

        }
        if (collision.gameObject.tag == "split" && !is_dead && !is_invincible)
        {
            if (!is_block)
            {
                death_method = "normal";
                HP -= 2f * receive_damage;
                if (HP > 1)
                {
                    audio_source4.PlayOneShot(scream);
                }
                if (HP > 0)
                {
                    is_hit = true;
                }
                rb.AddForce(transform.right * gameObject.transform.localScale.x * -900);
                enemy_number = 18;
                if (!no_blood.GetComponent<没血>().no_blood)
                {
                    Instantiate(pic_blood, blood_pos.transform.position, Quaternion.identity);
                }
            }
            else if (is_block)
            {
                rb.AddForce(transform.right * gameObject.transform.localScale.x * -800);
                shock.Invoke();
                audio_source1.PlayOneShot(Ding);
                range_cd += 60;


            }

        }
        if (collision.gameObject.tag == "crow" && !is_dead && !is_invincible)
        {
            if (!is_block)
            {
                death_method = "normal";
                HP -= 1.2f * receive_damage;
                if (HP > 1)
                {
                    audio_source4.PlayOneShot(scream);
                }
                if (HP > 0)
                {
                    is_hit = true;
                }
                rb.AddForce(transform.right * gameObject.transform.localScale.x * -200);
                enemy_number = 19;
                if (!no_blood.GetComponent<没血>().no_blood)
                {
                    Instantiate(pic_blood, blood_pos.transform.position, Quaternion.identity);
                }
            }
            else if (is_block)
            {
                rb.AddForce(transform.right * gameObject.transform.localScale.x * -200);
                shock.Invoke();
                audio_source1.PlayOneShot(Ding);
                range_cd += 60;


            }
        }
        if (collision.gameObject.tag == "tall" && !is_dead && !is_invincible)
        {
            if (!is_block)
            {
                death_method = "normal";
                // Largest multiplier here: with receive_damage 1, one hit takes HP 6 to 3.5 and a
                // second to 1, below the cloth threshold of 3.
                HP -= 2.5f * receive_damage;
                if (HP > 1)
                {
                    audio_source4.PlayOneShot(scream);
                }
                if (HP > 0)
                {
                    is_hit = true;
                }
                rb.AddForce(transform.right * gameObject.transform.localScale.x * -100);
                enemy_number = 20;
                if (!no_blood.GetComponent<没血>().no_blood)
                {
                    Instantiate(pic_blood, blood_pos.transform.position, Quaternion.identity);
                }
            }
            else if (is_block)
            {
                rb.AddForce(transform.right * gameObject.transform.localScale.x * -200);
                shock.Invoke();
                audio_source1.PlayOneShot(Ding);
                range_cd += 60;


            }
        }
        if (collision.gameObject.tag == "dickman" && !is_dead && !is_invincible)
        {
            if (!is_block)
            {
                death_method = "normal";
                HP -= 2.1f * receive_damage;
                if (HP > 1)
                {
                    audio_source4.PlayOneShot(scream);
                }
                if (HP > 0)
                {
                    is_hit = true;
                }
                rb.AddForce(transform.right * gameObject.transform.localScale.x * -200);
                enemy_number = 21;
                if (!no_blood.GetComponent<没血>().no_blood)
                {
                    Instantiate(pic_blood, blood_pos.transform.position, Quaternion.identity);
                }
            }
            else if (is_block)
            {
                rb.AddForce(transform.right * gameObject.transform.localScale.x * -300);
                shock.Invoke();
                audio_source1.PlayOneShot(Ding);
                range_cd += 60;


            }
        }
        if (collision.gameObject.tag == "final" && !is_dead && !is_invincible)
        {
            if (!is_block)
            {
                death_method = "normal";
                HP -= 1f * receive_damage;
                if (HP > 1)
                {
                    audio_source4.PlayOneShot(scream);
                }
                if (HP > 0)
                {
                    is_hit = true;
                }
                rb.AddForce(transform.right * gameObject.transform.localScale.x * -200);
                // Number 22 selects death state 18 and the "purple_CG" scene.
                enemy_number = 22;
                if (!no_blood.GetComponent<没血>().no_blood)
                {
                    Instantiate(pic_blood, blood_pos.transform.position, Quaternion.identity);
                }
            }
            else if (is_block)
            {
                rb.AddForce(transform.right * gameObject.transform.localScale.x * -200);
                shock.Invoke();
                audio_source1.PlayOneShot(Ding);
                range_cd += 60;


            }
        }

        
    }
    /// <summary>
    /// Waits, then loads the cutscene scene for the killer's number, but only if the player is
    /// still dead, so reviving with R during the wait cancels the load. Only numbers 7 and 8 use
    /// the delay argument, which FixedUpdate passes as 8; the others have their own waits, and a
    /// number with no block here loads nothing, so the player stays dead until R.
    /// </summary>
    IEnumerator loadafterdelay(float delay)// abnormal boss1
    {
        if (enemy_number == 7 && is_dead)
        {
            yield return new WaitForSeconds(delay);
            if (is_dead)
            {
                SceneManager.LoadScene("CG1");
                
            }

        }
        if (enemy_number == 8 && is_dead)
        {
            yield return new WaitForSeconds(delay);
            if (is_dead)
            {
                SceneManager.LoadScene("boss3 CG");

            }

        }
        if(enemy_number==9&&is_dead)
        {
            yield return new WaitForSeconds(12);
            if(is_dead)
            {
                SceneManager.LoadScene("CG2");

            }
        }
        if (enemy_number == 12 && is_dead)
        {
            yield return new WaitForSeconds(12);
            if (is_dead)
            {
                SceneManager.LoadScene("snail_CG");

            }
        }
        if (enemy_number == 13 && is_dead)
        {
            yield return new WaitForSeconds(11);
            if (is_dead)
            {
                SceneManager.LoadScene("lab CG");

            }
        }
        if (enemy_number == 15 && is_dead)
        {
            yield return new WaitForSeconds(10);
            if (is_dead)
            {
                SceneManager.LoadScene("CG_zombie");

            }
        }
        if (enemy_number == 18 && is_dead)
        {
            yield return new WaitForSeconds(9);
            if (is_dead)
            {
                SceneManager.LoadScene("CG_bisect");

            }
        }
        if (enemy_number == 19 && is_dead)
        {
            yield return new WaitForSeconds(9);
            if (is_dead)
            {
                SceneManager.LoadScene("CG_Crow");

            }
        }
        if (enemy_number == 20 && is_dead)
        {
            yield return new WaitForSeconds(8);
            if (is_dead)
            {
                SceneManager.LoadScene("CG_Hang");

            }
        }
        if (enemy_number == 21 && is_dead)
        {
            yield return new WaitForSeconds(8);
            if (is_dead)
            {
                SceneManager.LoadScene("CG_hang_chain");

            }
        }
        if (enemy_number == 22 && is_dead)
        {
            yield return new WaitForSeconds(8);
            if (is_dead)
            {
                SceneManager.LoadScene("purple_CG");

            }
        }
    }


    void FixedUpdate()
    {
        // On the steps right after a scene change or revive, vertical speed is zeroed here and
        // then lowered by one gravity step further down, so the body falls at only 0.5 units per
        // second for 20 steps.
        level_change_timer += 1;//计时，切换关卡也被计时
        level_chahe_timer += 1;
        if (level_change_timer <= 20)
        {
            rb.velocity = new Vector2(rb.velocity.x, 0);//制造延迟切换的现象
        }
        // Example: after a scene change at step 45, stored_level catches up at step 79, so
        // level_change_timer is reset until then and the hold lasts about 20 steps more. At start
        // stored_level is null, so the same happens through step 39.
        if (level_chahe_timer % 40 == 39)
        {
            stored_level = current_level;//每40次计时将前值变为后值
        }
        current_level = SceneManager.GetActiveScene().name;//实时储存自己在哪个场景里
        
        if(stored_level!=current_level)//如果切换场景了
        {
            level_change_timer = 0;//延迟计时器归零
        }
        // Rechecked every step rather than on damage: cloth shows at HP 3 or more and hides below.
        if (HP >= 3)
        {
            for (int i = 0; i < cloth.Length; i++)
            {
                cloth[i].SetActive(true);
            }
        }
        else if (HP < 3)
        {
            for (int i = 0; i < cloth.Length; i++)
            {
                cloth[i].SetActive(false);
            }
        }
        if (is_charging)
        {
            charge_timer += 1;
        }
        // Holding J for 50 steps (1 s at 0.02 s) makes the release a charged attack; charge_timer
        // is cleared on release, on a hit, or when the charged attack ends.
        if (charge_timer >= 50)
        {
            is_charged = true;
        }
        //当角色死亡的时候，执行加载场景变量，注意条件，我给了一个变量值为真才执行，并在执行一次以后关掉该变量避免再次执行。
        if (is_dead && !death_timer)
        {

            // The delay of 8 is used only by the number-7 and number-8 branches of loadafterdelay.
            StartCoroutine(loadafterdelay(8));
            death_timer = true;

        }

        if (energy < max_energy)
        {
            energy += energy_regen;//每0.02s回复一次
        }
        // Refreshing the active scene each step lets the checkpoint handlers save the current
        // scene name.
        thisscene = SceneManager.GetActiveScene();
        footstep_timer += 1;
        // These counters grow without limit; their checks use >=, so any value past the threshold
        // keeps the action ready.
        range_cd += 1;//范围攻击计时
        purple_cd += 1;
        yellow_cd += 1;
        if (is_range)
        {
            // range_timer advances only while is_range is set, and each == check below fires on a
            // single step.
            range_timer += 1;
        }
        if (range_timer == 25)
        {
            audio_source1.PlayOneShot(SLASH);
        }
        if (range_timer == 30)
        {
            temp_gas = Instantiate(sword_gas, blood_pos.transform.position, blood_pos.transform.rotation);
            // The gas wave takes 1.4 × the player's x scale, so it faces the same way, and its
            // speed is 30 × that scale: 30 to the right at scale 1, -30 at scale -1.
            temp_gas.GetComponent<Rigidbody2D>().transform.localScale = new Vector3(gameObject.transform.localScale.x*1.4f, temp_gas.transform.localScale.y, temp_gas.transform.localScale.z);
            temp_gas.GetComponent<Rigidbody2D>().velocity = new Vector3(gameObject.transform.localScale.x * 30, 0, 0);
        }
        if (range_timer == 45)
        {
            is_range = false;
            range_timer = 0;
        }
        if (atk_pose != 0)
        {
            atk_pose_timer += 1;
        }
        // Combo window: once a pose is set, 78 steps without atk_pose_timer being reset drop the
        // combo back to 0.
        if (atk_pose_timer >= 78)
        {
            atk_pose = 0;
            atk_pose_timer = 0;
        }
        // Hit stun is reapplied every step: it cancels attack and charge and keeps state 8 for 65
        // steps, after which is_hit clears.
        if (is_hit && !is_dead)
        {
            hit_timer += 1;
            atk_timer = 0;
            is_atk = false;
            is_charging = false;
            is_charged = false;
            charge_timer = 0;
            atk_cdr = 45;
            ChangeAnimationState(8);
        }
        if (hit_timer >= 65)
        {
            is_hit = false;
            hit_timer = 0;
        }
        flash_cdr++;
        if (is_dead)
        {
            // Debris spawns once per death, on the first dead step, because blood_timer is reset
            // only by R; adding rb.velocity.x lets the pieces carry the body's motion.
            blood_timer++;
            if (blood_timer == 1)
            {
                temp_limb1=Instantiate(sword, blood_pos.transform.position, Quaternion.identity);
                temp_limb1.GetComponent<Rigidbody2D>().velocity=new Vector2(gameObject.transform.localScale.x * -4 + rb.velocity.x,12);
                temp_limb1.GetComponent<Rigidbody2D>().AddTorque(gameObject.transform.localScale.x * 8, ForceMode2D.Impulse);
                temp_limb2 = Instantiate(sword_thing, blood_pos.transform.position, Quaternion.identity);
                temp_limb2.GetComponent<Rigidbody2D>().velocity = new Vector2(gameObject.transform.localScale.x * 3 + rb.velocity.x, 4);
                temp_limb2.GetComponent<Rigidbody2D>().AddTorque(gameObject.transform.localScale.x * 2, ForceMode2D.Impulse);
                // Numbers 6 and 9 add body-part debris to the two sword pieces.
                if (enemy_number == 6)
                {
                    temp_arm = Instantiate(arm, blood_pos.transform.position, Quaternion.identity);
                    temp_arm.GetComponent<Rigidbody2D>().velocity = new Vector2(gameObject.transform.localScale.x * -1 + rb.velocity.x, 3);
                    temp_arm.GetComponent<Rigidbody2D>().AddTorque(gameObject.transform.localScale.x * 2, ForceMode2D.Impulse);
                    temp_leg = Instantiate(leg, blood_pos.transform.position, Quaternion.identity);
                    temp_leg.GetComponent<Rigidbody2D>().velocity = new Vector2(gameObject.transform.localScale.x * 2 + rb.velocity.x, 3);
                    temp_leg.GetComponent<Rigidbody2D>().AddTorque(gameObject.transform.localScale.x * 4, ForceMode2D.Impulse);
                    temp_head = Instantiate(head, blood_pos.transform.position, Quaternion.identity);
                    temp_head.GetComponent<Rigidbody2D>().velocity = new Vector2(gameObject.transform.localScale.x * -1 + rb.velocity.x, 4);
                    temp_head.GetComponent<Rigidbody2D>().AddTorque(gameObject.transform.localScale.x * 1, ForceMode2D.Impulse);
                }
                if (enemy_number == 9)
                {
                    temp_head = Instantiate(head, blood_pos.transform.position, Quaternion.identity);
                    temp_head.GetComponent<Rigidbody2D>().velocity = new Vector2(gameObject.transform.localScale.x * -1 + rb.velocity.x, 4);
                    temp_head.GetComponent<Rigidbody2D>().AddTorque(gameObject.transform.localScale.x * 1, ForceMode2D.Impulse);
                }
            }
            
        }
        // The jump flags clear only after more than 15 jump steps with near-zero vertical speed or
        // platform contact, so they stay set during the first steps of the rise.
        if (Mathf.Abs(rb.velocity.y) < 0.01f || is_on_board)
        {
            if (jump_timer > 15)
            {
                is_jump = false;
                is_double_jujmp = false;
                jump_timer = 0;
            }

        }
        // Gravity is applied here even while dead, since this line sits outside the alive check.
        rb.velocity = new Vector2(rb.velocity.x, rb.velocity.y - gravity * Time.fixedDeltaTime);//自由落体
        if (!is_dead)
        {
            float raw_direction = 0;//方向计算器初始化
            atk_cdr += 1;
            raw_direction = Input.GetAxisRaw("Horizontal");//GetAxisRaw即使输入AD直接输出1和-1，适合数字-像素游戏
            direction = Mathf.Abs(raw_direction);
            Vector3 dir = transform.localScale;//储存缩放值用的
            // Input moves and turns the player only when none of the action flags is set, so the
            // facing stays fixed while attacking, blocking, dashing or charging.
            if (atk_timer == 0 || atk_timer >= 13 || is_jump || is_double_jujmp)
            {
                if (!is_flash && !is_block && !is_atk && !is_hit && !is_range && !is_charging)
                {
                    // At a 0.02 s step, full input gives 9 × 0.02 × 36 = 6.48 units per second.
                    rb.velocity = new Vector2(speed * raw_direction * Time.fixedDeltaTime * 36f, rb.velocity.y);//左右键输入储存值（1，-1，0）*速度*0.02*36
                    if (raw_direction < 0)
                    {
                        dir.x = -scale.x;
                    }
                    if (raw_direction > 0)
                    {
                        dir.x = scale.x;
                    }//往前走
                }
            }
            
            if (is_jump || is_double_jujmp)
            {
                jump_timer += 1;
            }
            // Jump step 2 replaces the whole velocity, so horizontal speed is zero on that step
            // until walking input sets it again.
            if (jump_timer == 2)
            {
                rb.velocity = Vector2.up * 13;
            }
            if (is_block)
            {
                block_timer += 1;
            }
            // Block timeline: horizontal speed is cut to 30% on step 1, and the block ends on step
            // 30.
            if (block_timer == 1)
            {
                rb.velocity = new Vector2(0.3f * rb.velocity.x, rb.velocity.y);//格挡减速至30%
            }
            if (block_timer == 30)
            {
                is_block = false;
            }
            if (block_timer >= 30)
            {
                block_timer = 0;
            }
            // localScale is written every step, so a turn takes effect here rather than where
            // input is read.
            transform.localScale = dir;//确认变换状态
            if (is_atk)
            {
                atk_timer += 1;
                // Ground attacks lose 6% of horizontal speed per step for their first 50 steps: 6
                // units per second becomes 5.64 after one step.
                if (!is_flash && !is_jump && !is_double_jujmp && atk_timer<50)
                {
                    rb.velocity = new Vector2(0.94f * rb.velocity.x, rb.velocity.y);
                }
            }
            // Normal combo timeline for uncharged poses 0 and 1: sounds at steps 12 and 20, blade
            // hitbox on at 23 and off at 25, end at 44.
            if (atk_pose != 2 && atk_pose != 3 && !is_charged)
            {
                if (atk_timer == 11 && atk_pose == 3)
                {
                    rb.AddForce(transform.up * 600);//大招攻击上跳
                }

                if (atk_timer == 12)
                {
                    audio_source2.PlayOneShot(slash);
                }//小刀砍击声
                if (atk_timer == 20)
                {
                    // On step 20 an airborne attack is driven down with a -4000 force.
                    if (atk_pose == 3 || is_jump || is_double_jujmp)
                    {
                        rb.AddForce(transform.up * -4000);//跳起攻击和大招落地
                        audio_source1.PlayOneShot(SLASH);
                    }
                    else if (atk_pose == 1)//第二式
                    {
                        audio_source1.PlayOneShot(SLASH);
                    }
                    else
                    {
                        audio_source1.PlayOneShot(SLASH);//增加打击声
                    }

                }
                if (atk_timer == 23)
                {
                    weapon.SetActive(true);//开启攻击判定
                    // The slash effect is chosen by facing sign; with dir.x exactly 0 none spawns.
                    if (dir.x > 0)
                    {
                        Instantiate(knife_light1, atk_spot.transform.position, Quaternion.identity);//根据方向决定
                    }
                    else if (dir.x < 0)
                    {
                        Instantiate(knife_light2, atk_spot.transform.position, Quaternion.identity);
                    }
                    
                }
                if (atk_timer == 25)
                {
                    shock.Invoke();//震动镜头
                    weapon.SetActive(false);//关闭攻击判定
                }
                if (atk_timer == 44)
                {
                    is_atk = false;//结束动画
                }
                
                if (atk_timer >= 44)
                {
                    atk_timer = 0;//重置攻击计数
                }
            }
            else
            {
                // Poses 2 and 3 run a faster timeline: hitbox on at step 14, off at 16, end at 32.
                if (atk_pose == 2 || atk_pose == 3)
                {
                    if (!is_charged)
                    {
                        if (atk_timer == 8)
                        {
                            audio_source2.PlayOneShot(slash);
                        }//小刀砍击声
                        if (atk_timer == 12)
                        {
                            audio_source1.PlayOneShot(SLASH);
                        }
                        if (atk_timer == 14)
                        {
                            shock.Invoke();//震动镜头
                            weapon.SetActive(true);//开启攻击判定
                            if (dir.x > 0)
                            {
                                Instantiate(knife_light1, atk_spot.transform.position, Quaternion.identity);
                            }
                            else if (dir.x < 0)
                            {
                                Instantiate(knife_light2, atk_spot.transform.position, Quaternion.identity);
                            }
                        }
                        if (atk_timer == 16)
                        {
                            weapon.SetActive(false);//关闭攻击判定
                        }
                        if (atk_timer == 32)
                        {
                            is_atk = false;//结束动画
                        }
                        if (atk_timer >= 32)
                        {
                            atk_timer = 0;//重置攻击计数
                        }
                    }
                }
                // Charged timeline using weapon2 and atk_spot2: hitbox on at step 10, off at 15,
                // end at 80, which also clears the charge.
                if (is_charged)
                {
                    if (atk_timer == 2)
                    {
                        audio_source2.PlayOneShot(slash);
                    }//小刀砍击声
                    if(atk_timer == 5)
                    {
                        audio_source1.PlayOneShot(SLASH);
                    }
                    if (atk_timer == 10)
                    {
                        weapon2.SetActive(true);//开启攻击判定
                        if (dir.x > 0)
                        {
                            Instantiate(knife_light1, atk_spot2.transform.position, Quaternion.identity);
                        }
                        else if (dir.x < 0)
                        {
                            Instantiate(knife_light2, atk_spot2.transform.position, Quaternion.identity);
                        }
                    }
                    if(atk_timer==15)
                    {
                        shock.Invoke();//震动镜头
                        weapon2.SetActive(false);//关闭攻击判定
                    }
                    if(atk_timer==80)
                    {
                        is_atk = false;//结束动画
                        is_charged = false;
                        charge_timer = 0;
                    }
                    if(atk_timer>=80)
                    {
                        atk_timer = 0;//重置攻击计数
                    }
                }
            }
            // Dash timeline: invincible while dashing; on steps 1 to 6 horizontal speed is set to
            // 50 × the facing scale, about 6 units in all at 0.02 s per step and scale 1; step 7
            // stops it and step 8 ends the dash.
            if (is_flash)
            {
                flash_timer += 1;
                is_invincible = true;
            }
            if (flash_timer == 1)
            {
                audio_source1.PlayOneShot(woosh);
            }//闪现时的音效
            if (flash_timer >= 1 && flash_timer <= 6)//滑行冲刺
            {
                if (is_atk)
                {
                    rb.velocity = new Vector2(50f * dir.x, rb.velocity.y);
                }
                else
                {
                    // Without an attack, the dash also cuts vertical speed to 10% each step, which
                    // keeps it nearly level.
                    rb.velocity = new Vector2(50f * dir.x, rb.velocity.y*0.1f);
                }
            }
            
            if (flash_timer == 7)
            {
                rb.velocity = new Vector2(0, rb.velocity.y);//冲刺急刹
            }
            if (flash_timer == 8)
            {
                is_flash = false;//关闭闪现判定
                is_invincible = false;
                // The animation switches only if the dash state is still active, so an attack
                // started during the dash keeps its state.
                if (current_state == 3 && !is_charging && !is_charged)
                {
                    ChangeAnimationState(5);//动画状态改变
                }
            }
            if (flash_timer > 8)
            {
                flash_timer = 0;
            }
        }
    }
    
}
