/*
 * Drives a 2D side-scrolling player character. Update reads keys for restart, camera zoom, jump,
 * attack and dash, and picks which child animation object is shown. FixedUpdate advances step
 * counters, applies extra gravity and horizontal movement, and runs the attack, dash and death
 * sequences. Animation works by enabling one GameObject from the state array through
 * ChangeAnimationState. OnTriggerEnter2D records hits from tagged colliders as a death_method
 * string and an enemy_number, which Update and FixedUpdate later read to choose a death animation,
 * spawn gore and load a matching scene. Most timers count FixedUpdate steps, not seconds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Cinemachine;
public class 新血姬player : MonoBehaviour
{
    /// <summary>
    /// Every damaging trigger subtracts 5, so one hit takes the starting 3 to -2 and the death
    /// branch in Update fires.
    /// </summary>
    public float HP = 3;
    
    /// <summary>
    /// Holds the unflipped size: facing right uses scale.x and facing left uses -scale.x.
    /// </summary>
    public Vector2 scale;
    private Rigidbody2D rb;
    /// <summary>
    /// Absolute value of the horizontal axis, set in FixedUpdate and read in Update. It only tells
    /// whether the player is moving, not which way.
    /// </summary>
    private float direction = 0f;
    /// <summary>
    /// Update compares it with exactly 6 and 9 to pick run animation 1 or 8. In FixedUpdate, 6 ×
    /// axis 1 × 0.02 s × 36 gives 4.32 units per second at a 0.02 s fixed timestep.
    /// </summary>
    private float speed = 6f;

    /// <summary>
    /// Its hang_detection component's triggered flag selects the hang animation (4) and blocks
    /// attacks and dashes while set.
    /// </summary>
    public GameObject hang_collider;

    /// <summary>
    /// Derived only from vertical speed: a magnitude under 7 counts as grounded, so slow parts of a
    /// jump arc count too.
    /// </summary>
    private bool is_grounded = true;

    /// <summary>
    /// Index of the active object in state. It starts at 0, so a first ChangeAnimationState(0) call
    /// changes nothing.
    /// </summary>
    private int current_state;
    /// <summary>
    /// Indices 0 to 16 are used below, so the array needs at least 17 entries.
    /// </summary>
    public GameObject[] state;

    /// <summary>
    /// Counts FixedUpdate steps since the last dash. A dash needs more than 40, so starting at 31
    /// the first dash opens after 10 steps.
    /// </summary>
    private float flash_cdr = 31;

    public GameObject blood_pos;
    /// <summary>
    /// Set by OnTriggerEnter2D to a code from 1 to 6, which Update maps to a death animation index.
    /// </summary>
    private float enemy_number;
    public GameObject particle_blood;
    public GameObject pic_blood;
        
    public CinemachineVirtualCamera ortho;
        
    public AudioClip scream;
    public AudioClip slash;
    public AudioClip woosh;
    public AudioClip footstep;
    /// <summary>
    /// Source 1 plays the scream and dash sound, source 2 the slash, and source 3 the footsteps.
    /// </summary>
    public AudioSource audio_source1;
    public AudioSource audio_source2;
    public AudioSource audio_source3;
    private void Start() {
        // 記錄初始大小
        scale = this.transform.localScale;
        rb = this.gameObject.GetComponent<Rigidbody2D>(); // 2d物理
            
        // Stores the starting zoom as the size FixedUpdate eases back to after a Q zoom.
        camera_size = ortho.m_Lens.OrthographicSize;
    }
    

    /// <summary>
    /// Deactivates every object in state, activates state[new_state] and records it. Asking for the
    /// current index returns at once, so a looping animation is not restarted every frame. An index
    /// past the array's end throws after all objects are already disabled.
    /// </summary>
    private void ChangeAnimationState(int new_state) {
        // stop same animation from interrupting itself
        if (current_state == new_state) {
            return;
        }
        // reset others
        for (var i = 0; i < state.Length; i++) {
            state[i].SetActive(false);
        }
        // 启用新状态
        state[new_state].SetActive(true);
        current_state = new_state;
    }
    
        /// <summary>
        /// FixedUpdate compares this with string literals to choose gore and the scene to load, so
        /// values set in OnTriggerEnter2D must match those literals exactly.
        /// </summary>
        private string death_method;
        private bool is_atk = false;
        private bool is_flash = false;
        /// <summary>
        /// While set, every damage branch in OnTriggerEnter2D is skipped. Attacks and dashes set
        /// it.
        /// </summary>
        private bool is_invincible = false;
        /// <summary>
        /// Nothing here sets this back to false. The death sequence ends by loading another scene.
        /// </summary>
        public bool is_dead = false;

        /// <summary>
        /// atk_spot is where the combo-step-1 slash effect spawns; atk_spot2 serves the other
        /// steps.
        /// </summary>
        public GameObject atk_spot;
        public GameObject atk_spot2;
        public GameObject knife_light1;
        public GameObject knife_light2;
        public GameObject knife_light3;
        /// <summary>
        /// The gore prefabs below are spawned once at death and need a Rigidbody2D, since forces
        /// are added right after Instantiate.
        /// </summary>
        public GameObject head;
        public GameObject sword;
        public GameObject intestine1;
        public GameObject intestine2;
        
        private void Update() {
            
        
            // Reloads the active scene by name at any time, including while dead.
            if (Input.GetKeyDown(KeyCode.R)){
        SceneManager.LoadScene(SceneManager.GetActiveScene().name); // 重载当前场景
        }
            // The first press starts a zoom and records the current lens size as the restore
            // target, but only once the lens is back to at least the stored size. A later press
            // cancels the zoom only after camera_timer reaches 50.
            if(Input.GetKeyDown(KeyCode.Q)) 
            {
                if(!iscamera&&ortho.m_Lens.OrthographicSize >= camera_size)
                {
                    camera_size = ortho.m_Lens.OrthographicSize;
                    iscamera = true;
                }
                else if(iscamera && camera_timer >=50)
                {
                    iscamera = false;
                }
            }
           // Runs every frame while HP is at or below 0. The scream and animation choice are
           // guarded by is_dead, so they happen on the first such frame only.
           if (HP <= 0) {
               if (!is_dead) {
                   audio_source1.PlayOneShot(scream);
                   // Random.Range(0, 10) with ints returns 0 to 9. So 0–4 shows state 9, and 5–9
                   // shows state 15 with a backward push of 1000 along transform.right.
                   if(enemy_number==1)
                   {
                       int si = Random.Range(0, 10);
                       if(si < 5)
                       {
                           ChangeAnimationState(9);
                       }
                       if(si>=5)
                       {
                           rb.AddForce(transform.right*-1000);
                           ChangeAnimationState(15);
                       }
                   }
                   if(enemy_number==2)
                   {
                       ChangeAnimationState(10);
                   }
                   if(enemy_number==3)
                   {
                       ChangeAnimationState(13);
                   }
                   if(enemy_number==4)
                   {
                       ChangeAnimationState(14);
                   }
                   if(enemy_number==5)
                   {
                       ChangeAnimationState(14);
                   }
                   if(enemy_number==6)
                   {
                       ChangeAnimationState(16);
                   }
                       
               }
               
                // Zeroes horizontal velocity every frame while dead, leaving vertical motion to
                // gravity.
                rb.velocity = new Vector2(0,rb.velocity.y);
                is_dead = true;

            
           }

           // The two checks cover every value, so each frame exactly one of them sets is_grounded.
           if (Mathf.Abs(rb.velocity.y) < 7f) {
               is_grounded = true;
           }
           if (Mathf.Abs(rb.velocity.y) >= 7f) {
               is_grounded = false;
            }
           
           // These animation checks run in order, and a later match overrides an earlier one in
           // the same frame. With no input in the air, state 2 is set and then state 5, so 5 stays
           // active.
           if(!is_dead)
           { if (direction>0 && !is_jump && !is_double_jujmp && !is_atk && is_grounded &&!is_flash && !is_block&&!hang_collider.GetComponent<hang_detection>().triggered &&speed==6f) {
            ChangeAnimationState(1);
            // footstep_timer counts FixedUpdate steps, so a sound plays only on frames that see a
            // multiple of 22.
            if(footstep_timer %22 ==0)
            {
                audio_source3.PlayOneShot(footstep);
            }
           
        }
        if (direction>0 && !is_jump && !is_double_jujmp && !is_atk && is_grounded &&!is_flash && !is_block&&!hang_collider.GetComponent<hang_detection>().triggered &&speed==9f) {
            ChangeAnimationState(8);
            
           
        }
       if (direction == 0 && !is_jump && !is_double_jujmp && !is_atk && !is_flash && is_grounded &&!is_block &&!hang_collider.GetComponent<hang_detection>().triggered) {
            ChangeAnimationState(0);
        }
       if (direction == 0 && !is_jump && !is_double_jujmp && !is_atk && !is_flash && !is_grounded && !is_block) {
            ChangeAnimationState(2);
        }
       
        if(!is_atk && !is_jump && !is_double_jujmp &&!is_block && hang_collider.GetComponent<hang_detection>().triggered)
       {
            ChangeAnimationState(4);
       }

       if(!is_jump && !is_double_jujmp && !is_atk && !is_flash && !is_grounded && !is_block &&!hang_collider.GetComponent<hang_detection>().triggered) {
            ChangeAnimationState(5);
        }

       
        // The first K press needs vertical velocity to be exactly zero and only raises the flag.
        // FixedUpdate applies the upward velocity when jump_timer reaches 2.
        if(Input.GetKeyDown(KeyCode.K) && !is_atk && !is_flash && !is_jump && !is_double_jujmp  && rb.velocity.y==0) {
            is_jump = true;
            ChangeAnimationState(2);
            
        }

        
        // A second press after at least 7 jump steps keeps 10% of the current vertical velocity
        // and then adds 1000 upward. This makes the double jump height depend mostly on the force,
        // not on whether the player was rising or falling.
        if(Input.GetKeyDown(KeyCode.K) && !is_atk && !is_flash && is_jump && !is_double_jujmp&& jump_timer >=7) {
            rb.velocity = new Vector2(rb.velocity.x,0.1f* rb.velocity.y);
       
            rb.AddForce(transform.up*1000);
            
            is_double_jujmp = true;
            ChangeAnimationState(2);
        }
        
       

        // atk_pose is incremented before the checks, so a chain from 0 goes to 1 (state 6), then 2
        // (state 11), then 3 (state 12, which sets the counter back to 0). FixedUpdate also resets
        // it after 50 steps without a new attack.
        if(Input.GetKeyDown(KeyCode.J) && !is_atk && !hang_collider.GetComponent<hang_detection>().triggered) {
            atk_pose++;
            is_atk = true;
            atk_cdr = 0;
            audio_source2.PlayOneShot(slash);
            if(!is_jump && !is_double_jujmp) {
                if(atk_pose==0) {
                ChangeAnimationState(6);
                atk_pose_timer = 0;}
            if(atk_pose==1) {
                ChangeAnimationState(6);
                atk_pose_timer = 0;}
            if(atk_pose==2) {
                ChangeAnimationState(11);
                atk_pose_timer = 0;}
            if(atk_pose==3) {
                ChangeAnimationState(12);
                atk_pose = 0;
            }
            }
            else if (is_jump || is_double_jujmp) {
                ChangeAnimationState(7);
            }
        }

        // Needs more than 40 steps since the last dash. FixedUpdate runs the dash for 9 steps.
        if(Input.GetKeyDown(KeyCode.L) && !is_atk && !is_flash && flash_cdr > 40 && !hang_collider.GetComponent<hang_detection>().triggered) {
            is_flash = true;
            is_cdr = false;
            flash_cdr = 0;
            ChangeAnimationState(3);
        }
           }
        }


    /// <summary>
    /// Every branch requires the player to be alive and not invincible and deals 5 damage. Most
    /// push with 2000 × -localScale.x along transform.right: facing right with scale.x 1 and no
    /// rotation gives (-2000, 0), a push backward. is_dead is set only in Update, so two hits
    /// before the next frame both apply, and the later one's death_method stands.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision) {
        if(collision.gameObject.tag == "enemy1" && !is_dead &&!is_invincible) {
            death_method = "normal";
            HP -= 5;
            rb.AddForce(transform.right*2000*-transform.localScale.x);
            enemy_number=1;
            Instantiate(particle_blood, blood_pos.transform.position, Quaternion.identity);
            Instantiate(pic_blood, blood_pos.transform.position, Quaternion.identity);

        }
        if((collision.gameObject.tag == "level2 enemy1"||collision.gameObject.tag == "level2 enemy2") && !is_dead &&!is_invincible) {
            death_method = "normal2";
            HP -= 5;
            rb.AddForce(transform.right*2000*-transform.localScale.x);
            enemy_number=1;
            Instantiate(particle_blood, blood_pos.transform.position, Quaternion.identity);
            Instantiate(pic_blood, blood_pos.transform.position, Quaternion.identity);

        }
        if(collision.gameObject.tag == "enemy2" && !is_dead &&!is_invincible) {
            death_method = "decap";
            HP -= 5;
            rb.AddForce(transform.right*2000*-transform.localScale.x);
            enemy_number=2;
            Instantiate(particle_blood, blood_pos.transform.position, Quaternion.identity);
            Instantiate(pic_blood, blood_pos.transform.position, Quaternion.identity);

        }
        // This tag deals damage without any knockback.
        if(collision.gameObject.tag == "眼球陷阱"&& !is_dead &&!is_invincible) {
            death_method = "spike";
            HP -= 5;
            enemy_number=3;
            Instantiate(particle_blood, blood_pos.transform.position, Quaternion.identity);
            Instantiate(pic_blood, blood_pos.transform.position, Quaternion.identity);

      }
      if(collision.gameObject.tag == "boss1" && !is_dead &&!is_invincible) {
            death_method = "disect";
            HP -= 5;
            rb.AddForce(transform.right*2000*-transform.localScale.x);
            enemy_number=4;
            Instantiate(particle_blood, blood_pos.transform.position, Quaternion.identity);
            Instantiate(pic_blood, blood_pos.transform.position, Quaternion.identity);

        }
        if(collision.gameObject.tag == "boss3" && !is_dead &&!is_invincible) {
            death_method = "bisect";
            HP -= 5;
            rb.AddForce(transform.right*2000*-transform.localScale.x);
            enemy_number=5;
            Instantiate(particle_blood, blood_pos.transform.position, Quaternion.identity);
            Instantiate(pic_blood, blood_pos.transform.position, Quaternion.identity);

        }
        
        if(collision.gameObject.tag == "arrow"&& !is_dead &&!is_invincible) {
            death_method = "arrow";
            HP -= 5;
            rb.AddForce(transform.right*2000*-transform.localScale.x);
            enemy_number=6;
            Instantiate(particle_blood, blood_pos.transform.position, Quaternion.identity);
            Instantiate(pic_blood, blood_pos.transform.position, Quaternion.identity);

        }
        
        if(collision.gameObject.tag == "level3 enemy"&& !is_dead &&!is_invincible) {
            death_method = "level3";
            HP -= 5;
            rb.AddForce(transform.right*2000*-transform.localScale.x);
            enemy_number=1;
            Instantiate(particle_blood, blood_pos.transform.position, Quaternion.identity);
            Instantiate(pic_blood, blood_pos.transform.position, Quaternion.identity);

        }
        if(collision.gameObject.tag == "ninja"&& !is_dead &&!is_invincible) {
            death_method = "ninja";
            HP -= 5;
            rb.AddForce(transform.right*2000*-transform.localScale.x);
            enemy_number=2;
            Instantiate(particle_blood, blood_pos.transform.position, Quaternion.identity);
            Instantiate(pic_blood, blood_pos.transform.position, Quaternion.identity);

        }
        if(collision.gameObject.tag == "level4 enemy"&& !is_dead &&!is_invincible) {
            death_method = "level4 enemy";
            HP -= 5;
            rb.AddForce(transform.right*2000*-transform.localScale.x);
            enemy_number=2;
            Instantiate(particle_blood, blood_pos.transform.position, Quaternion.identity);
            Instantiate(pic_blood, blood_pos.transform.position, Quaternion.identity);

        }
        if(collision.gameObject.tag == "boss4"&& !is_dead &&!is_invincible) {
            death_method = "boss4";
            HP -= 5;
            rb.AddForce(transform.right*2000*-transform.localScale.x);
            enemy_number=2;
            Instantiate(particle_blood, blood_pos.transform.position, Quaternion.identity);
            Instantiate(pic_blood, blood_pos.transform.position, Quaternion.identity);

        }
        if(collision.gameObject.tag == "boss5"&& !is_dead &&!is_invincible) {
            death_method = "boss5";
            HP -= 5;
            // This tag's knockback is 100 instead of 2000.
            rb.AddForce(transform.right*100*-transform.localScale.x);
            enemy_number=2;
            Instantiate(particle_blood, blood_pos.transform.position, Quaternion.identity);
            Instantiate(pic_blood, blood_pos.transform.position, Quaternion.identity);

        }
    }
        private bool is_cdr = false;
        private bool is_double_jujmp = false;
 
        private bool is_jump = false;
        /// <summary>
        /// Subtracted as 25 × fixedDeltaTime from vertical velocity each step, which is 0.5 units
        /// per second at 0.02 s. This is in addition to whatever gravity the Rigidbody2D applies.
        /// </summary>
        private float gravity = 25f;
        /// <summary>
        /// Counts steps while either jump flag is set. The launch happens at 2, the double jump
        /// opens at 7, and landing counts after 15.
        /// </summary>
        private float jump_timer = 0;
        
        private float footstep_timer = 0;

        private float atk_cdr = 0;

        private bool is_block = false; 
        private float block_timer = 0; 

        /// <summary>
        /// Combo position 0–3, held as a float and compared with integers.
        /// </summary>
        private float atk_pose = 0;
        private float atk_pose_timer = 0;
        
        private float camera_size;
        private float camera_timer = 0;
        private bool iscamera = false;

        /// <summary>
        /// 0 means no attack is running. It counts 1 to 18 during an attack and then returns to 0.
        /// </summary>
        private float atk_timer = 0;
        private float flash_timer = 0;
        /// <summary>
        /// Steps since death. It drives gore at 1, zoom until 70, blood until 200 and scene loads
        /// from 350.
        /// </summary>
        private float blood_timer = 0;
/// <summary>
/// Gravity is applied before the movement block, and movement rewrites only x, so each step's
/// gravity change is kept.
/// </summary>
void FixedUpdate() {

    footstep_timer+=1;
    
    // The combo lapses after 50 steps, which is one second at 0.02 s.
    if(atk_pose!=0) {
        atk_pose_timer +=1;}
    if(atk_pose_timer >= 50)
    {
        atk_pose = 0;
        atk_pose_timer = 0;
    }
    

    if(iscamera)
    {
        camera_timer++;
    }
   
    // camera_timer reaches 2 on the second step, so steps 2 to 49 shrink the lens by 48 × 0.03 =
    // 1.44.
    if(camera_timer>1 && camera_timer<50 )
    {
        ortho.m_Lens.OrthographicSize -= 0.03f;
    }
    // Grows back 0.03 per step, checking before adding, so it can end up to 0.03 above
    // camera_size. It is paused while dead so the death zoom is not undone.
    if(!iscamera)
    {
        camera_timer = 0;
        if(ortho.m_Lens.OrthographicSize<camera_size && !is_dead)
        {
        ortho.m_Lens.OrthographicSize += 0.03f;
        }
    }
      
    flash_cdr++;
    if(is_dead) {
        blood_timer++;
        // Gore spawns only on the first death step.
        if(blood_timer==1)
        {
            // Throws head and sword up and backward against the facing direction.
            if(death_method == "decap") {
                GameObject _temp = Instantiate(head, blood_pos.transform.position, Quaternion.identity);
                _temp.GetComponent<Rigidbody2D>().AddForce(transform.up*1000);
                _temp.GetComponent<Rigidbody2D>().AddForce(transform.right*transform.localScale.x*-1000);
                GameObject _temp2 = Instantiate(sword, blood_pos.transform.position, Quaternion.identity);
                _temp2.GetComponent<Rigidbody2D>().AddForce(transform.up*500);
                _temp2.GetComponent<Rigidbody2D>().AddForce(transform.right*transform.localScale.x*-500);
            }
            // Spawns intestine1 plus six copies of intestine2 and gives them different pushes so
            // they scatter.
            if(death_method == "disect") {
                GameObject _temp3 = Instantiate(intestine1, blood_pos.transform.position, Quaternion.identity);
                _temp3.GetComponent<Rigidbody2D>().AddForce(transform.up*(400));
                _temp3.GetComponent<Rigidbody2D>().AddForce(transform.right*transform.localScale.x*-1000);
                GameObject _temp4 = Instantiate(intestine2, blood_pos.transform.position, Quaternion.identity);
                GameObject _temp5 = Instantiate(intestine2, blood_pos.transform.position, Quaternion.identity);
                GameObject _temp6 = Instantiate(intestine2, blood_pos.transform.position, Quaternion.identity);
                GameObject _temp7 = Instantiate(intestine2, blood_pos.transform.position, Quaternion.identity);
                GameObject _temp8 = Instantiate(intestine2, blood_pos.transform.position, Quaternion.identity);
                GameObject _temp9 = Instantiate(intestine2, blood_pos.transform.position, Quaternion.identity);
                _temp4.GetComponent<Rigidbody2D>().AddForce(transform.up*700);
                _temp4.GetComponent<Rigidbody2D>().AddForce(transform.right*-300);
                _temp5.GetComponent<Rigidbody2D>().AddForce(transform.up*900);
                _temp5.GetComponent<Rigidbody2D>().AddForce(transform.right*400);
                _temp6.GetComponent<Rigidbody2D>().AddForce(transform.right*100);
                _temp7.GetComponent<Rigidbody2D>().AddForce(transform.right*-100);
                _temp8.GetComponent<Rigidbody2D>().AddForce(transform.right*200);
            }
                
        }
        // Shrinks the lens on death steps 1–69 by 69 × 0.03 = 2.07 in total.
        if(blood_timer<70) {
            ortho.m_Lens.OrthographicSize -= 0.03f;
        }
        // Steps 1, 6, 11 and so on up to 196 give 40 blood bursts.
        if(blood_timer%5==1 &&blood_timer<200) {
        Instantiate(particle_blood, blood_pos.transform.position, Quaternion.identity);
        }
        // Loading is attempted at steps 350, 400 and 450, the first being 7 s after death at 0.02
        // s. A death_method with no matching literal loads nothing.
        if(blood_timer == 350 ||blood_timer == 400 ||blood_timer == 450) {
            if(death_method == "normal")
            {
            SceneManager.LoadScene("normal CG0");
            }
            if(death_method == "spike")
            {
            SceneManager.LoadScene("穿刺CG");
            }
            if(death_method == "decap")
            {
            SceneManager.LoadScene("decap CG");
            }
            
            if(death_method == "disect")
            {
            SceneManager.LoadScene("腰斩CG");
            }
            if(death_method == "normal2")
            {
            SceneManager.LoadScene("normal2 CG0");
            }
            if(death_method == "bisect")
            {
            SceneManager.LoadScene("bisect CG");
            }
            if(death_method == "arrow")
            {
            SceneManager.LoadScene("arrow CG");
            }
            if(death_method == "level3")
            {
            SceneManager.LoadScene("normal3 CG0");
            }
            if(death_method == "ninja")
            {
            SceneManager.LoadScene("Jump CG");
            }
            if(death_method == "level4 enemy")
            {
            SceneManager.LoadScene("death CG level4");
            }
            if(death_method == "boss4")
            {
            SceneManager.LoadScene("boss4 CG");
            }
            if(death_method == "boss5")
            {
            SceneManager.LoadScene("boss5 CG");
            }
            
        }
    }

    // Clears both jump flags once vertical speed is near zero and more than 15 jump steps have
    // passed, so the first steps after a press never count as landing.
    if(Mathf.Abs(rb.velocity.y) < 0.01f && jump_timer > 15) {
        is_jump = false;
        is_double_jujmp = false;
        jump_timer = 0;
    }
    rb.velocity = new Vector2(rb.velocity.x, rb.velocity.y-gravity*Time.fixedDeltaTime);
    
    if(!is_dead)
    {
        float raw_x = 0f;
        atk_cdr +=1;
        raw_x = Input.GetAxisRaw("Horizontal");
        direction = Mathf.Abs(raw_x);
        Vector3 new_scale = transform.localScale;
        // if player is doing attacking, should slow player down and disable controls
        if(atk_timer == 0 || atk_timer >= 13 || is_jump || is_double_jujmp) {
            if(!is_flash && !is_block){
                rb.velocity = new Vector2(speed * raw_x * Time.fixedDeltaTime*36, rb.velocity.y);
                if(raw_x < 0f) {
                    new_scale.x = -scale.x;
                }
                if(raw_x > 0f) {
                    new_scale.x = scale.x;
                }
            }
        }
       
        if(is_jump || is_double_jujmp) {jump_timer+=1;}
        // On the second jump step the velocity becomes (0, 11), replacing both components.
        if(jump_timer == 2) {
            rb.velocity = Vector2.up * 11;
        }

        // A block lasts 25 steps, after which its flag and timer are cleared.
        if(is_block) {block_timer +=1;}
        if(block_timer==25)
        {
            is_block = false;
        }
        if(block_timer >=25)
        {
            block_timer = 0;
        }
        transform.localScale = new_scale;

        // 近身攻擊
        if(is_atk) {
            is_invincible = true;
            atk_timer += 1;
            if(!is_flash && !is_jump && !is_double_jujmp && atk_timer < 18) {
                rb.velocity = new Vector2(0.3f * rb.velocity.x, rb.velocity.y);
            }
            
        }

        // On step 4 a slash effect spawns. Step 1 uses knife_light1; other steps use knife_light2
        // or knife_light3 by facing and mirror it. With scale.x 1 it moves 0.5 units per second to
        // the right.
        if(atk_timer == 4) {
           if(atk_pose==1){GameObject _temp = Instantiate(knife_light1, atk_spot.transform.position, atk_spot.transform.rotation);
            _temp.GetComponent<Rigidbody2D>().velocity = new Vector2(new_scale.x * 0.5f,0f);}
           if(atk_pose==2 || atk_pose==3 || atk_pose==0) {
                if(new_scale.x >0){
                    GameObject _temp = Instantiate(knife_light2, atk_spot2.transform.position, atk_spot2.transform.rotation);
                    _temp.GetComponent<Rigidbody2D>().velocity = new Vector2(new_scale.x * 0.5f,0f);
                    _temp.transform.localScale = new Vector3(new_scale.x,1f);
                    }
                if(new_scale.x <0){
                    GameObject _temp2 = Instantiate(knife_light3, atk_spot2.transform.position, atk_spot2.transform.rotation);
                    _temp2.GetComponent<Rigidbody2D>().velocity = new Vector2(new_scale.x * 0.5f,0f);
                    _temp2.transform.localScale = new Vector3(new_scale.x,1f);
                    }
           }
            
        }

        // Ends the attack. If the air-attack animation 7 is showing, it switches to 5.
        if(atk_timer == 18){
            is_invincible = false;
            is_atk = false;
            if(current_state == 7) {
                ChangeAnimationState(5);
            }
        }

        if(atk_timer >= 18) {
            atk_timer = 0;
        }

        // 闪避
        if(is_flash) {
            flash_timer += 1;
            is_invincible = true;
        }
        if(flash_timer == 1)
        {
            audio_source1.PlayOneShot(woosh);
        }
        if(flash_timer >= 1 && flash_timer <= 8) {
            rb.velocity = new Vector2(rb.velocity.x + 6f * new_scale.x, rb.velocity.y * 0.1f);
        }
        // Ends the dash on step 9. If state 3 is still showing, it switches to 5.
        if(flash_timer == 9) {
            is_flash = false;
            is_invincible = false;
            if(current_state == 3) {
                ChangeAnimationState(5);
            }
        }
        if(flash_timer >= 9) {
            flash_timer = 0;

        }
        
        }
    
}
}
