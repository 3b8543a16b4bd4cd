/*
 * Controls a 2D side-scrolling player character. Update reads keys and starts actions by setting
 * flags. FixedUpdate advances per-step counters that drive jumping, attack combos, dashing,
 * blocking, a ranged slash and death effects. Each animation is a child object in the state array,
 * and ChangeAnimationState keeps one of them active. Health items, stats and the respawn point
 * load from PlayerPrefs in Start and are saved whenever the player touches a "篝火"-tagged object;
 * pressing R after death reloads that scene. Trigger contacts with enemy tags cost HP or, while
 * blocking, give knockback and charge the ranged cooldown. enemy_number records the last damage
 * source.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using Cinemachine;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Events;
/// <summary>
/// Needs a Rigidbody2D on the same GameObject, fetched in Start. Most timers count FixedUpdate
/// steps rather than seconds, so their durations follow the physics step length.
/// </summary>
public class 新恐夜症player : MonoBehaviour
{
    /// <summary>
    /// Full health is 6: a medicine resets HP to 6, and so does a respawn. HP at or below 0
    /// triggers death in Update.
    /// </summary>
    public float HP = 6f;
    /// <summary>
    /// Unflipped localScale captured in Start; facing is set by copying scale.x with or without a
    /// minus sign.
    /// </summary>
    public Vector2 scale;
    private Rigidbody2D rb;
    /// <summary>
    /// Absolute horizontal input (0 to 1), written in FixedUpdate and read in Update to choose
    /// between the idle and moving animations.
    /// </summary>
    private float direction;
    /// <summary>
    /// Base damage taken per hit, loaded from the "def" key; each enemy tag multiplies it (0.5x to
    /// 2x).
    /// </summary>
    public float receive_damage;

    //animation
    private int current_state;
    /// <summary>
    /// One object per animation; indices up to 19 are used, so the array needs at least 20 entries.
    /// </summary>
    public GameObject[] state;

    //attackk
    public float atk_damage;
    /// <summary>
    /// Spawn point for blood pictures, thrown sticks, sword gas and death debris.
    /// </summary>
    public GameObject blood_pos;
    /// <summary>
    /// Code of the last damage source, 1 to 8, set in OnTriggerEnter2D. It selects the death
    /// animation, keeps sliding for code 3, adds limb debris for 6 and loads "CG1" for 7.
    /// </summary>
    public float enemy_number;
    /// <summary>
    /// Invoked on every blocked hit and once per attack at the strike frame.
    /// </summary>
    public UnityEvent shock;
    public GameObject pic_blood;
    /// <summary>
    /// Hit object, enabled only during the short strike window of an attack.
    /// </summary>
    public GameObject weapon;


    //audio
    public AudioClip scream;
    public AudioClip slash;
    public AudioClip woosh;
    public AudioClip SLASH;
    public AudioClip slash2;
    public AudioClip footstep;
    public AudioClip Ding;
    public AudioClip death;
    public AudioClip resonence;
    /// <summary>
    /// Sources are split so one-shot sounds on different channels can overlap without cutting each
    /// other off.
    /// </summary>
    public AudioSource audio_source1;
    public AudioSource audio_source2;
    public AudioSource audio_source3footstep;
    public AudioSource audio_source4;
    public AudioSource audio_source5high;

    //limb
    public GameObject sword;
    public GameObject sword_thing;
    private GameObject temp_limb1;
    private GameObject temp_limb2;
    private GameObject temp_arm;
    private GameObject temp_leg;
    private GameObject temp_head;
    public GameObject blood1;
    private string death_method;
    /// <summary>
    /// Set once the delayed death coroutine has started, so FixedUpdate starts it only once per
    /// death; R clears it.
    /// </summary>
    private bool death_timer;
    //state
    private bool is_atk;
    private bool is_flash;
    /// <summary>
    /// True only while a dash is running; every damage branch checks it, so dashes pass through
    /// hits.
    /// </summary>
    private bool is_invincible;
    public bool is_dead;
    private bool is_hit;

    /// <summary>
    /// Spawn point for the slash light: knife_light1 when facing right (localScale.x &gt; 0),
    /// knife_light2 when facing left.
    /// </summary>
    public GameObject atk_spot;
    public GameObject knife_light1;
    public GameObject knife_light2;

    //footstep
    float footstep_timer = 0;
    /// <summary>
    /// Respawn position, initialised in Start and replaced by the "FIRE" object's position at
    /// checkpoints.
    /// </summary>
    Vector2 pos;
    /// <summary>
    /// Scene reloaded on respawn; it changes only in Start and at checkpoints.
    /// </summary>
    string scene;
    float camera_size;

    //sword_gas
    public GameObject sword_gas;
    private GameObject temp_gas;
    /// <summary>
    /// Throwable count. Its save_ copy is the value restored on respawn, so items picked up since
    /// the last checkpoint are lost on death.
    /// </summary>
    public float stick_number;
    float save_stick_number;
    GameObject temp_stick;
    public float med_number;
    float save_med_number;
    public float gold;
    /// <summary>
    /// Found by the name "no blood" in Start; its 没血 component's no_blood flag suppresses the blood
    /// picture on hits.
    /// </summary>
    GameObject no_blood;
    public GameObject stick;
    public GameObject arm;
    public GameObject leg;
    public GameObject head;
    /// <summary>
    /// True while touching a "平台" collider. It lets a jump start and a landing be detected even
    /// when vertical velocity is not zero.
    /// </summary>
    bool is_on_board;

    private bool is_cdr;
    private bool is_double_jujmp;
    private bool is_jump;
    /// <summary>
    /// Steps since a jump began. At step 2 the jump impulse is applied, a double jump needs at
    /// least 7, and it resets on landing once past 15.
    /// </summary>
    private float jump_timer;
    private float atk_cdr;
    private bool is_block;
    /// <summary>
    /// A block lasts until this reaches 30; blocked enemy1 and enemy2 hits add 5 to it.
    /// </summary>
    private float block_timer;
    /// <summary>
    /// Combo step 1 to 3, raised on each attack; it returns to 0 after the third hit or after 78
    /// steps.
    /// </summary>
    private float atk_pose;
    private float atk_pose_timer;
    private float camera_timer;
    private bool iscamera;
    private bool is_range;
    private float range_timer;
    /// <summary>
    /// Grows by 1 every FixedUpdate and by 60 for each blocked hit; the ranged slash needs 340. Two
    /// blocked hits cut the wait from 340 to 220 steps.
    /// </summary>
    public float range_cd;
    /// <summary>
    /// Refreshed every FixedUpdate so checkpoints store the current scene's name.
    /// </summary>
    private Scene thisscene;
    /// <summary>
    /// Steps since the attack began; 0 means no attack is running, which is required for a new one.
    /// </summary>
    private float atk_timer;
    private float flash_timer;
    /// <summary>
    /// Hit-stun lasts 65 steps.
    /// </summary>
    private float hit_timer;
    /// <summary>
    /// Counts steps after death; debris is spawned only when it equals 1.
    /// </summary>
    private float blood_timer;

    //energy
    public float max_energy = 100f;
    /// <summary>
    /// Attacks and dashes need at least 30. An attack costs 25 and a dash 30. Regeneration is added
    /// whole while below max, so energy can end slightly above it (99.8 + 0.5 = 100.3).
    /// </summary>
    public float energy = 100f;
    public float energy_regen = 0.5f;
    /// <summary>
    /// Starts at 31 so a dash is available at once; it must exceed 30, so dashes are at least 31
    /// steps apart.
    /// </summary>
    private float flash_cdr = 31f;
    /// <summary>
    /// Manual extra gravity: each step subtracts gravity * fixedDeltaTime from vertical velocity,
    /// 0.5 per step with a 0.02 s step.
    /// </summary>
    private float gravity = 25f;

    /// <summary>
    /// Restores saved progress and fixes the respawn snapshot. Awake runs first, so the base2
    /// placement below is applied twice.
    /// </summary>
    private void Start()
    {

        scale = transform.localScale;
        rb = gameObject.GetComponent<Rigidbody2D>();
        weapon.SetActive(false);
        // GameObject.Find returns null when no object has this name; the hit handlers then fail
        // when they read its component.
        no_blood = GameObject.Find("no blood");
        // PlayerPrefs.GetFloat returns 0 for a key never saved, so on a first run stats such as
        // max_energy and energy_regen become 0 rather than their field initialisers.
        gold = PlayerPrefs.GetFloat("money");
        med_number = PlayerPrefs.GetFloat("med");
        stick_number = PlayerPrefs.GetFloat("stick");
        atk_damage = PlayerPrefs.GetFloat("atk");
        receive_damage = PlayerPrefs.GetFloat("def");
        max_energy = PlayerPrefs.GetFloat("max_energy");
        energy_regen = PlayerPrefs.GetFloat("energy_regen");
        if (SceneManager.GetActiveScene().name == "base2")
        {
            gameObject.transform.position = new Vector2(-123.7f, 32.2f);
        }
        // The start position is the respawn point until a checkpoint replaces it.
        pos = transform.position;
        scene = SceneManager.GetActiveScene().name;
        // Snapshot restored by R; checkpoints refresh it.
        save_med_number = med_number;
        save_stick_number = stick_number;

    }
    /// <summary>
    /// Shows one animation object: it deactivates every entry, then activates the requested one.
    /// Repeating the current state returns early, so the animation is not restarted each frame. An
    /// index at or past state.Length throws.
    /// </summary>
    private void ChangeAnimationState(int new_state)
    {
        if (current_state == new_state)
        {
            return;
        }
        for (int i = 0; i < state.Length; ++i)
        {
            state[i].SetActive(false);
        }
        state[new_state].SetActive(true);
        current_state = new_state;
    }
    /// <summary>
    /// DontDestroyOnLoad keeps this player, with its counters, alive through the LoadScene call
    /// used for respawn.
    /// </summary>
    private void Awake()
    {
        if (SceneManager.GetActiveScene().name == "base2")
        {
            gameObject.transform.position = new Vector2(-123.7f, 32.2f);
        }
        DontDestroyOnLoad(gameObject);
        
    }
    //move handling//
    private float speed = 6.8f;
    /// <summary>
    /// Based only on vertical speed: anything slower than 7 units/s up or down counts as grounded,
    /// including the top of a jump arc.
    /// </summary>
    bool is_grounded = true;
    /// <summary>
    /// Key presses are read here because GetKeyDown is per rendered frame; the actions they start
    /// are advanced by FixedUpdate.
    /// </summary>
    void Update()
    {
        // Respawn. LoadScene takes effect on a later frame, and this object survives it, so the
        // position and stats set just after the call carry into the reloaded scene.
        if (Input.GetKeyDown(KeyCode.R)&& is_dead)
        {
            SceneManager.LoadScene(scene);
            gameObject.transform.position = pos;
            HP = 6;
            is_dead = false;
            atk_timer = 0;
            is_atk = false;
            med_number = save_med_number;
            stick_number = save_stick_number;
            death_timer = false;
        }
        // Runs every frame while HP is non-positive; the is_dead guard makes the death sound and
        // animation fire only on the first such frame.
        if (HP <= 0)
        {
            if (!is_dead)
            {
                audio_source4.PlayOneShot(death);
                // Maps the last damage source to a death animation; for example, a "普通" hit sets 7
                // and a "boss3" hit sets 8, and both show state 18.
                if (enemy_number == 1)//normal
                {
                    ChangeAnimationState(9);
                }
                if (enemy_number == 2)//block1
                {
                    ChangeAnimationState(13);
                }
                if (enemy_number == 3)//然
                {
                    ChangeAnimationState(15);
                }
                if (enemy_number == 4)//truth
                {
                    ChangeAnimationState(17);
                }
                if (enemy_number == 5)//严
                {
                    ChangeAnimationState(14);
                }
                if (enemy_number == 6)//隧道
                {
                    ChangeAnimationState(16);
                }
                if (enemy_number == 7)//墙
                {
                    ChangeAnimationState(18);
                }
                if (enemy_number == 8)//雨
                {
                    ChangeAnimationState(18);
                }    
            }      
            is_dead = true;
            // Horizontal motion is stopped every frame after death, except for source 3, whose
            // strong knockback keeps sliding the body.
            if (enemy_number != 3)
            {
                rb.velocity = new Vector2(0, rb.velocity.y);
            }
        }
        if (Mathf.Abs(rb.velocity.y) < 7f)
        {
            is_grounded = true;
        
        }
        if (Mathf.Abs(rb.velocity.y)>=7f)
        {
            is_grounded = false;
        }
        if (!is_dead)
        {
            // These checks run in order, and a later match replaces an earlier one in the same
            // frame. The moving animation only plays when the player is grounded and no action
            // flag is set.
            if (direction > 0 && !is_jump && !is_double_jujmp && !is_atk && is_grounded && !is_flash && !is_block && !is_hit && !is_range)
            {
                ChangeAnimationState(1);
                // footstep_timer advances in FixedUpdate, so this frame-based check can match on
                // several frames in a row or on none, depending on frame rate.
                if (footstep_timer%22==0)
                {
                    audio_source3footstep.PlayOneShot(footstep);
                }
            }
            if (direction == 0 && !is_jump && !is_double_jujmp && !is_atk && !is_flash&& is_grounded && !is_block && !is_hit && !is_range)
            {
                ChangeAnimationState(0);
            }
            if (direction == 0 && !is_jump && !is_double_jujmp && !is_atk && !is_flash&& !is_grounded && !is_block && !is_hit && !is_range)
            {
                ChangeAnimationState(2);
            }
            // Covers any airborne frame with no action, including the case just above, so that
            // case always ends on state 5.
            if (!is_jump && !is_double_jujmp && !is_atk && !is_flash && !is_grounded && !is_block && !is_hit && !is_range)
            {
                ChangeAnimationState(5);
            }
            // Throws a stick forward. localScale.x carries the facing sign, and its size also
            // scales the throw speed and spin.
            if (Input.GetKeyDown(KeyCode.Alpha1)&&stick_number>0)
            {
                stick_number--;
                temp_stick = Instantiate(stick, blood_pos.transform.position, Quaternion.identity);
                temp_stick.GetComponent<Rigidbody2D>().velocity = new Vector2(gameObject.transform.localScale.x * 8, 2);
                temp_stick.GetComponent<Rigidbody2D>().AddTorque(gameObject.transform.localScale.x*0.5f, ForceMode2D.Impulse);
            }
            // A medicine restores full health, and is only used when HP is below 6.
            if (Input.GetKeyDown(KeyCode.Alpha2)&&med_number>0&&HP<6)
            {
                med_number--;
                HP = 6;
            }
            // First jump: it needs vertical velocity of exactly 0 or platform contact. It only
            // sets the flag; the upward velocity is applied by FixedUpdate at jump_timer 2.
            if (Input.GetKeyDown(KeyCode.K) && !is_atk && !is_flash && !is_jump && !is_double_jujmp)
            {
                if (rb.velocity.y == 0 || is_on_board)
                {
                    if (!is_hit && !is_range)
                    {
                        atk_pose = 0;
                        is_jump = true;
                        ChangeAnimationState(2);
                    }
                }
            }
            // Double jump: allowed from 7 steps into a jump. It keeps 10% of vertical speed so the
            // 800 force is not cancelled by a fall.
            if (Input.GetKeyDown(KeyCode.K) && !is_atk && !is_flash && is_jump && !is_double_jujmp && jump_timer >= 7&&!is_hit && !is_range)
            {
                atk_pose = 0;
                rb.velocity = new Vector2(rb.velocity.x, 0.1f * rb.velocity.y);
                rb.AddForce(transform.up * 800f);
                is_double_jujmp = true;
                ChangeAnimationState(2);
            }
            // Needs 30 energy but costs 25. atk_pose is raised before the branches, so presses in
            // one combo show 6, 11, then 12; the third press resets atk_pose to 0.
            if (Input.GetKeyDown(KeyCode.J) && !is_atk && !is_hit && atk_timer == 0 && !is_range&&energy>=30)
            {
                energy-=25;
                atk_pose++;
                is_atk = true;
                atk_cdr = 0f;
                if (!is_jump && !is_double_jujmp)
                {
                    // Ground attacks lunge forward along the facing; during a dash the lunge gets
                    // a further 900 force and state 19.
                    rb.AddForce(transform.right * 300 * transform.localScale.x);
                    if (!is_flash)
                    {
                        if (atk_pose == 0)
                        {
                            ChangeAnimationState(6);
                            atk_pose_timer = 0;
                        }
                        if (atk_pose == 1)
                        {
                            ChangeAnimationState(6);
                            atk_pose_timer = 0;
                        }
                        if (atk_pose == 2)
                        {
                            ChangeAnimationState(11);
                            atk_pose_timer = 0;
                        }
                        if (atk_pose == 3)
                        {
                            ChangeAnimationState(12);
                            atk_pose = 0;
                        }
                    }
                    else if (is_flash)
                    {
                        rb.AddForce(transform.right * 900 * transform.localScale.x);
                        ChangeAnimationState(19);
                    }
                }
                else if (is_jump || is_double_jujmp)
                {
                    // Air attack: small forward push plus an upward hop.
                    ChangeAnimationState(7);
                    rb.AddForce(transform.right * 100 * transform.localScale.x);
                    rb.AddForce(transform.up * 400f);
                }
            }
            // Starts a dash; it keeps the current animation when an attack is already running.
            if (Input.GetKeyDown(KeyCode.L) && !is_flash && flash_cdr > 30 && !is_hit && !is_range&&energy>=30)
            {
                energy -= 30;
                is_flash = true;
                is_cdr = false;
                flash_cdr = 0;
                if (!is_atk)
                {
                    ChangeAnimationState(3);
                }
            }
            // Blocking cancels any attack in progress and hides the hit object so the block cannot
            // also strike.
            if (Input.GetKeyDown(KeyCode.U) && !is_flash && !is_block && !is_hit && !is_range)
            {
                is_block = true;
                ChangeAnimationState(4);
                audio_source5high.PlayOneShot(resonence);
                is_atk = false;
                atk_timer = 0;
                weapon.SetActive(false);
            }
            // The ranged slash cancels an attack like a block does and resets its cooldown; the
            // projectile appears 30 steps later in FixedUpdate.
            if (Input.GetKeyDown(KeyCode.I) && !is_flash && !is_block && !is_hit && !is_range&&range_cd>=340)
            {
                is_range = true;
                ChangeAnimationState(14);
                is_atk = false;
                atk_timer = 0;
                range_cd = 0;
                weapon.SetActive(false);
            }
        }        
    }
    /// <summary>
    /// Leaving a "平台" clears the platform flag. The checkpoint save below is repeated in all four
    /// contact handlers, so touching or leaving a "篝火" object by trigger or collision saves.
    /// </summary>
    private void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "平台")
        {
            is_on_board = false;
        }
        if (collision.gameObject.tag == "篝火")
        {
            // Requires an object named "FIRE" in the scene; the respawn point is that object, not
            // the one touched.
            pos = GameObject.Find("FIRE").transform.position;
            scene = thisscene.name;
            save_med_number = med_number;
            save_stick_number = stick_number;
            // Saves the current inventory and stats to PlayerPrefs and refreshes the snapshot that
            // R restores.
            PlayerPrefs.SetFloat("money", gold);
            PlayerPrefs.SetFloat("med", med_number);
            PlayerPrefs.SetFloat("stick", stick_number);
            PlayerPrefs.SetFloat("atk", atk_damage);
            PlayerPrefs.SetFloat("def", receive_damage);
            PlayerPrefs.SetFloat("max_energy", max_energy);
            PlayerPrefs.SetFloat("energy_regen", energy_regen);
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag=="篝火")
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
        }
    }
    /// <summary>
    /// Collision contacts: platform flag, checkpoint save, and pickups. Pickups change only the
    /// in-memory counts until the next checkpoint saves them.
    /// </summary>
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
        }
        // A "弹夹" contact gives 10 sticks, a "血包" 1 medicine, "Money" 50 gold; the touched object
        // itself is not removed here.
        if (collision.gameObject.tag == "弹夹")
        {
            stick_number += 10;
        }
        if (collision.gameObject.tag == "血包")
        {
            med_number += 1;
        }
        if (collision.gameObject.tag == "Money")
        {
            gold += 50;
        }
    }
    /// <summary>
    /// Trigger contacts: checkpoint and stick pickup, then one branch per damaging tag. Every
    /// damage branch is skipped while dead or dashing.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collision)
    {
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
        }
        if (collision.gameObject.tag == "弹夹")
        {
            stick_number += 10;
        }
        if (collision.gameObject.tag == "enemy1" && !is_dead && !is_invincible)
        {
            // Unblocked hit. HP drops by receive_damage times the tag's factor, knockback pushes
            // opposite the facing, and enemy_number records the source. With receive_damage 1 and
            // HP 6, a "tentacle" hit leaves 4.5.
            if (!is_block)
            {
                death_method = "normal";
                HP -= receive_damage;
                // The scream plays only while HP stays above 2, and hit-stun starts only if the
                // player survives.
                if (HP > 2)
                {
                    audio_source4.PlayOneShot(scream);
                }
                if (HP > 0)
                {
                    is_hit = true;
                }
                rb.AddForce(transform.right * gameObject.transform.localScale.x * -300f);
                enemy_number = 1;
                if (!no_blood.GetComponent<没血>().no_blood)
                {
                    GameObject temp = Instantiate(pic_blood, blood_pos.transform.position, Quaternion.identity);
                }
            }
            else if (is_block)
            {
                rb.AddForce(transform.right * gameObject.transform.localScale.x * -450f);
                shock.Invoke();
                audio_source1.PlayOneShot(Ding);
                block_timer += 5;
                range_cd += 60;
            }
        }
        if (collision.gameObject.tag == "enemy2" && !is_dead && !is_invincible)
        {
            if (!is_block)
            {
                death_method = "normal";
                HP -= receive_damage;
                if (HP > 2)
                {
                    audio_source4.PlayOneShot(scream);
                }
                if (HP > 0)
                {
                    is_hit = true;
                }
                rb.AddForce(transform.right * gameObject.transform.localScale.x * -300f);
                enemy_number = 2;
                if (!no_blood.GetComponent<没血>().no_blood)
                {
                    GameObject temp = Instantiate(pic_blood, blood_pos.transform.position, Quaternion.identity);
                }
            }
            else if (is_block)
            {
                rb.AddForce(transform.right * gameObject.transform.localScale.x * -450f);
                shock.Invoke();
                audio_source1.PlayOneShot(Ding);
                block_timer += 5f;
                range_cd += 60;
            }
        }
        if (collision.gameObject.tag == "自爆" && !is_dead && !is_invincible)
        {
            if (!is_block)
            {
                death_method = "normal";
                // This tag deals double damage and sets source 3, whose knockback keeps sliding
                // after death.
                HP -= 2*receive_damage;
                if (HP > 2)
                {
                    audio_source4.PlayOneShot(scream);
                }
                if (HP > 0)
                {
                    is_hit = true;
                }
                rb.AddForce(transform.right * gameObject.transform.localScale.x * -900f);
                enemy_number = 3;
                if (!no_blood.GetComponent<没血>().no_blood)
                {
                    GameObject temp = Instantiate(pic_blood, blood_pos.transform.position, Quaternion.identity);
                }
            }
            else if (is_block)
            {
                rb.AddForce(transform.right * gameObject.transform.localScale.x * -600f);
                shock.Invoke();
                audio_source1.PlayOneShot(Ding);
                range_cd += 60;
            }
        }
        if (collision.gameObject.tag == "新恐夜症boss1" && !is_dead && !is_invincible)
        {
            if (!is_block)
            {
                death_method = "normal";
                HP -= receive_damage;
                if (HP > 2)
                {
                    audio_source4.PlayOneShot(scream);
                }
                if (HP > 0)
                {
                    is_hit = true;
                }
                // This push and the laser's use transform.right without the scale sign, so they
                // push the same way whichever way the player faces.
                rb.AddForce(transform.right * -1200f);
                enemy_number = 3;
                if (!no_blood.GetComponent<没血>().no_blood)
                {
                    GameObject temp = Instantiate(pic_blood, blood_pos.transform.position, Quaternion.identity);
                }
            }
            else if (is_block)
            {
                rb.AddForce(transform.right * -1300f);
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
                HP -= receive_damage;
                if (HP > 2)
                {
                    audio_source4.PlayOneShot(scream);
                }
                if (HP > 0)
                {
                    is_hit = true;
                }
                rb.AddForce(transform.right *  -900f);
                enemy_number = 4;
                if (!no_blood.GetComponent<没血>().no_blood)
                {
                    GameObject temp = Instantiate(pic_blood, blood_pos.transform.position, Quaternion.identity);
                }
            }
            else if (is_block)
            {
                rb.AddForce(transform.right * -800f);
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
                HP -= receive_damage*1.5f;
                if (HP > 2)
                {
                    audio_source4.PlayOneShot(scream);
                }
                if (HP > 0)
                {
                    is_hit = true;
                }
                rb.AddForce(transform.right * gameObject.transform.localScale.x*-500f);
                enemy_number = 6;
                if (!no_blood.GetComponent<没血>().no_blood)
                {
                    GameObject temp = Instantiate(pic_blood, blood_pos.transform.position, Quaternion.identity);
                }
            }
            else if (is_block)
            {
                rb.AddForce(transform.right * gameObject.transform.localScale.x * -600f);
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
                HP -= receive_damage * 1.8f;
                if (HP > 2)
                {
                    audio_source4.PlayOneShot(scream);
                }
                if (HP > 0)
                {
                    is_hit = true;
                }
                rb.AddForce(transform.right * gameObject.transform.localScale.x * -800f);
                enemy_number = 7;
                if (!no_blood.GetComponent<没血>().no_blood)
                {
                    GameObject temp = Instantiate(pic_blood, blood_pos.transform.position, Quaternion.identity);
                }
            }
            else if (is_block)
            {
                rb.AddForce(transform.right * gameObject.transform.localScale.x * -800f);
                shock.Invoke();
                audio_source1.PlayOneShot(Ding);
                range_cd += 60;
            }
        }
        if (collision.gameObject.tag == "boss3" && !is_dead && !is_invincible)
        {
            if (!is_block)
            {
                death_method = "normal";
                HP -= receive_damage * 0.5f;
                if (HP > 2)
                {
                    audio_source4.PlayOneShot(scream);
                }
                if (HP > 0)
                {
                    is_hit = true;
                }
                rb.AddForce(transform.right * gameObject.transform.localScale.x * -500f);
                enemy_number = 8;
                if (!no_blood.GetComponent<没血>().no_blood)
                {
                    GameObject temp = Instantiate(pic_blood, blood_pos.transform.position, Quaternion.identity);
                }
            }
            else if (is_block)
            {
                rb.AddForce(transform.right * gameObject.transform.localScale.x * -600f);
                shock.Invoke();
                audio_source1.PlayOneShot(Ding);
                range_cd += 60;
            }
        }

    }
    /// <summary>
    /// Waits the given seconds, then loads "CG1" only if the player is still dead and the last
    /// source was 7. Pressing R during the wait clears is_dead, so no load happens.
    /// </summary>
    IEnumerator loadafterdelay(float delay)
    {
        
        yield return new WaitForSeconds(delay);
        if (enemy_number == 7&&is_dead)
        {
            SceneManager.LoadScene("CG1");
        }
    }
    /// <summary>
    /// Runs the step-based timers: for example, the ranged slash plays its sound at 25, spawns at
    /// 30 and ends at 45.
    /// </summary>
    void FixedUpdate()
    {
        // death_timer ensures the 8-second coroutine starts only once per death.
        if (is_dead&&!death_timer)
        {
            StartCoroutine(loadafterdelay(8));
            death_timer = true;
        }
        if (energy < max_energy)
        {
            energy += energy_regen;
        }
            thisscene = SceneManager.GetActiveScene();
        // Per-step counters that advance whether or not the player is alive.
        footstep_timer++;
        range_cd++;
        if (is_range)
        {
            range_timer++;
        }
        if (range_timer==25)
        {
            audio_source1.PlayOneShot(SLASH);
        }
        if (range_timer==30)
        {
            // The sword gas is mirrored and launched by the facing sign: facing left with scale x
            // -1 gives x scale -1.4 and velocity -30.
            temp_gas = Instantiate(sword_gas, blood_pos.transform.position, blood_pos.transform.rotation);
            temp_gas.GetComponent<Rigidbody2D>().transform.localScale = new Vector3(gameObject.transform.localScale.x * 1.4f, temp_gas.transform.localScale.y, temp_gas.transform.localScale.z);
            temp_gas.GetComponent<Rigidbody2D>().velocity = new Vector3(gameObject.transform.localScale.x * 30, 0, 0);
        }
        if (range_timer==45)
        {
            is_range = false;
            range_timer = 0;
        }
        if (atk_pose!=0)
        {
            atk_pose_timer++;
        }
        // atk_pose_timer restarts at each attack, so a combo stays open for 78 steps after the
        // last hit.
        if (atk_pose_timer>=78)
        {
            atk_pose = 0;
            atk_pose_timer = 0;
        }
        // During hit-stun the player is held in state 8 every step and any attack is cancelled.
        if (is_hit && !is_dead)
        {
            hit_timer++;
            atk_timer = 0;
            is_atk = false;
            atk_cdr = 45;
            ChangeAnimationState(8);
        }
        if (hit_timer >= 65)
        {
            is_hit = false;
            hit_timer = 0;
        }
        flash_cdr++;
        //handle dead action and dead style
        if (is_dead)
        {
            blood_timer++;
            // Debris is launched once, inheriting the body's horizontal velocity; source 6 also
            // throws an arm, a leg and a head.
            if (blood_timer == 1)
            {
                temp_limb1 = Instantiate(sword, blood_pos.transform.position, Quaternion.identity);
                temp_limb1.GetComponent<Rigidbody2D>().velocity = new Vector2(gameObject.transform.localScale.x * -4 + rb.velocity.x, 12);
                temp_limb1.GetComponent<Rigidbody2D>().AddTorque(gameObject.transform.localScale.x * 8, ForceMode2D.Impulse);
                temp_limb2 = Instantiate(sword_thing, blood_pos.transform.position, Quaternion.identity);
                temp_limb2.GetComponent<Rigidbody2D>().velocity = new Vector2(gameObject.transform.localScale.x * 3+ rb.velocity.x, 4);
                temp_limb2.GetComponent<Rigidbody2D>().AddTorque(gameObject.transform.localScale.x * 2, ForceMode2D.Impulse);
                if (enemy_number == 6)
                {

                    temp_arm = Instantiate(arm, blood_pos.transform.position, Quaternion.identity);
                    temp_arm.GetComponent<Rigidbody2D>().velocity = new Vector2(gameObject.transform.localScale.x * -1+rb.velocity.x, 3);
                    temp_arm.GetComponent<Rigidbody2D>().AddTorque(gameObject.transform.localScale.x * 2, ForceMode2D.Impulse);
                    temp_leg = Instantiate(leg, blood_pos.transform.position, Quaternion.identity);
                    temp_leg.GetComponent<Rigidbody2D>().velocity = new Vector2(gameObject.transform.localScale.x * 2+ rb.velocity.x, 3);
                    temp_leg.GetComponent<Rigidbody2D>().AddTorque(gameObject.transform.localScale.x * 4, ForceMode2D.Impulse);
                    temp_head = Instantiate(head, blood_pos.transform.position, Quaternion.identity);
                    temp_head.GetComponent<Rigidbody2D>().velocity = new Vector2(gameObject.transform.localScale.x * -1+ rb.velocity.x, 4);
                    temp_head.GetComponent<Rigidbody2D>().AddTorque(gameObject.transform.localScale.x*1, ForceMode2D.Impulse);
                }
            }
        }
        // Landing is detected only after 15 jump steps, so the near-zero vertical speed at the top
        // of an early jump is not taken as landing.
        if (Mathf.Abs(rb.velocity.y) < 0.01f || is_on_board)
        {
            if (jump_timer > 15f)
            {
                is_jump = false;
                is_double_jujmp = false;
                jump_timer = 0;
            }
        }
        
        // Applied every step, even after death.
        rb.velocity = new Vector2(rb.velocity.x, rb.velocity.y - gravity * Time.fixedDeltaTime);
        if (!is_dead)
        {
            float raw_direction = 0;
            atk_cdr++;
            raw_direction = Input.GetAxisRaw("Horizontal");
            direction = Mathf.Abs(raw_direction);
            Vector3 localscale = transform.localScale;
            // Walking sets horizontal velocity directly, and only while no action flag is set, so
            // knockback and lunges are not overwritten mid-action.
            if (atk_timer==0||atk_timer>=13|| is_jump || is_double_jujmp)
            {
                if (!is_flash && !is_block&&!is_atk&&!is_hit && !is_range)
                {
                    rb.velocity = new Vector2(speed * raw_direction * Time.fixedDeltaTime * 36, rb.velocity.y);

                    if (raw_direction < 0)
                    {
                        localscale.x = -scale.x;
                    }
                    if (raw_direction > 0)
                    {
                        localscale.x = scale.x;
                    }
                }
            }
            if (is_jump || is_double_jujmp)
            {
                jump_timer++;
            }
            // The jump impulse replaces the whole velocity, so horizontal speed is 0 for that step
            // until walking sets it again.
            if (jump_timer == 2)
            {
                rb.velocity = Vector2.up * 13;
            }
            if (is_block)
            {
                block_timer++;
            }
            // On the block's first step, horizontal speed is cut to 30%.
            if (block_timer==1)
            {
                rb.velocity = new Vector2(0.3f*rb.velocity.x,rb.velocity.y);
            }
            if (block_timer == 30)
            {
                is_block = false;
            }
            if (block_timer >= 30)
            {
                block_timer = 0;
            }

            transform.localScale = localscale;
            if (is_atk)
            {
                // During a ground attack, horizontal speed decays by 6% per step for the first 50
                // steps.
                atk_timer++;
                if (!is_flash&&!is_jump&&!is_double_jujmp&&atk_timer < 50)
                {
                    rb.velocity = new Vector2(0.94f * rb.velocity.x, rb.velocity.y);
                }
            }
            // Light attacks (pose 0 or 1) run a 44-step timeline: slash sounds at 12 and 20, the
            // weapon is active from 23 to 25, and the attack ends at 44 (0.88 s at 0.02 s per
            // step).
            if (atk_pose != 2 && atk_pose != 3)
            {
                if (atk_timer == 11 && atk_pose == 3)
                {
                    rb.AddForce(transform.up * 600);
                }

                if (atk_timer == 12)
                {
                    audio_source2.PlayOneShot(slash);
                }

                if (atk_timer == 20)
                {
                    // An airborne attack ends with a strong downward force at step 20.
                    if (atk_pose == 3 || is_jump || is_double_jujmp)
                    {
                        rb.AddForce(transform.up * -3000);
                        audio_source1.PlayOneShot(SLASH);
                    }
                    else if (atk_pose == 1)
                    {
                        audio_source1.PlayOneShot(SLASH);
                    }
                    else
                    {
                        audio_source1.PlayOneShot(SLASH);
                    }
                }
                if (atk_timer == 23)
                {
                    weapon.SetActive(true);
                    if (localscale.x > 0)
                    {
                        GameObject temp = Instantiate(knife_light1, atk_spot.transform.position, Quaternion.identity);
                    }
                    else if (localscale.x < 0)
                    {
                        GameObject temp = Instantiate(knife_light2, atk_spot.transform.position, Quaternion.identity);
                    }
                }
                if (atk_timer == 25)
                {
                    shock.Invoke();
                    weapon.SetActive(false);
                }
                if (atk_timer == 44)
                {
                    is_atk = false;

                }
                if (atk_timer >= 44)
                {
                    atk_timer = 0;
                }
            }
            else if (atk_pose == 2 || atk_pose == 3)
            {
                if (atk_timer == 8 )
                {
                    audio_source2.PlayOneShot(slash);
                }
                if ( atk_timer == 12)
                {
                    audio_source1.PlayOneShot(SLASH);
                }
                if
                    (atk_timer == 14)
                {
                    shock.Invoke();
                    weapon.SetActive(true);
                    if (localscale.x > 0)
                    {
                        GameObject temp = Instantiate(knife_light1, atk_spot.transform.position, Quaternion.identity);
                    }
                    else if (localscale.x < 0)
                    {
                        GameObject temp = Instantiate(knife_light2, atk_spot.transform.position, Quaternion.identity);
                    }
                }
                if (atk_timer == 16)
                {
                    weapon.SetActive(false);
                }

                if (atk_timer == 32)
                {
                    is_atk = false;

                }
                if (atk_timer >= 32)
                {
                    atk_timer = 0;
                }
            }
            // The player is invincible from the dash's first step until step 8 clears the flag.
            if (is_flash)
            {
                flash_timer++;
                is_invincible = true;
            }
            if (flash_timer == 1)
            {
                audio_source1.PlayOneShot(woosh);
            }
            // Steps 1 to 6 move at 40 times localScale.x. A dash without an attack also cuts
            // vertical speed to 10% each step, which keeps it nearly level.
            if (flash_timer >= 1 && flash_timer <= 6)
            {
                if (is_atk)
                {
                    rb.velocity = new Vector2(40 * localscale.x, rb.velocity.y);
                }
                else
                {
                    rb.velocity = new Vector2(40 * localscale.x, rb.velocity.y * 0.1f);
                }
            }
            if (flash_timer == 7)
            {
                rb.velocity = new Vector2(0.6f * rb.velocity.x, rb.velocity.y);
            }
            // After a dash flash_timer stays at 8, because only is_flash advances it. On the next
            // dash it becomes 9 and is reset by the check below, so counting from 1 starts one
            // step later.
            if (flash_timer == 8)
            {
                is_flash = false;
                is_invincible = false;
                if (current_state == 3)
                {
                    ChangeAnimationState(5);
                }
            }
            if (flash_timer > 8)
            {
                flash_timer = 0;
            }
        }
        
    }
}
