/*
 * Runs an enemy that sits until its trigger collider fires or it is damaged, roars through a
 * wake-up phase, then chases the player. It picks among four step-timed attacks, each started by
 * its own attack collider reporting contact. A shared atk_cd countdown spaces the attacks, and
 * each start check requires the other attack flags to be false. Player weapon hits subtract the
 * player's atk_damage, start a 60-step stun and knock limbs off at set hp values. Update handles
 * the one-time death effects and a finishing pose when the player dies.
 */
using UnityEngine;

public class 虫子control : MonoBehaviour
{
    [SerializeField]
    string monster_idle = "monster2_idle";
    [SerializeField]
    string mnother_sitting = "boss5 sitting";
    [SerializeField]
    string monster_run = "monster2_walk";
    [SerializeField]
    string monster_trigger = "monster2_trigger";
    [SerializeField]
    string monster_atk = "monster2_atk";
    [SerializeField]
    string monster_atk2 = "monster2_atk2";
    [SerializeField]
    string monster_dash = "boss5 dash";
    [SerializeField]
    string monster_atk3 = "boss5 atk2";
    [SerializeField]
    string monster_atk4 = "boss5 atk4";
    [SerializeField]
    string monster_atk5 = "boss3_atk5";
    [SerializeField]
    string monster_atk6 = "boss5 atk3";
    [SerializeField]
    string monster_die = "monster2_die";
    [SerializeField]
    string monster_finish = "monster2_finish";
    [SerializeField]
    string monster_sprint = "monster_sprint";
    [SerializeField]
    string monster_fall = "monser2_hit";


    public Vector2 scale;
    string status;
    Rigidbody2D rb;
    public Animator animator;

    public string current_state = null;
    public float start_pos;



    public float hp = 4;
    public GameObject weapon;

    public GameObject weapon2;
    public GameObject weapon3;
    public GameObject blood_pos;
    public GameObject head_pos;
    public GameObject gold;
    public GameObject pic_blood1;
    public GameObject pic_blood2;
    public GameObject pic_blood3;
    public GameObject pic_blood4;
    public GameObject Big_BLOOD;
  
    bool is_hit;
  

   
    public AudioClip scream1;
    public AudioClip scream2;
    public AudioClip slash;
    public AudioClip roar;
   

    public AudioSource audio_source;
    public AudioSource audio_source2;
    public AudioSource audio_source3;
    public GameObject atk_collider;
    public GameObject atk_collider2;
    public GameObject atk_collider3;
    public GameObject atk_collider4;
    float blood_count;
    GameObject player;
    public GameObject trigger_collider;
   
    public GameObject knife1;
    public GameObject knife2;
    public GameObject knifepos;
    float trigger_timer = 0;
    float atk_timer = 0;
    float atk_timer2 = 0;
    float atk_timer3 = 0;
    float atk_timer4 = 0;
   
    bool is_atk = false;
    bool is_atk2 = false;
    bool is_atk3 = false;
    bool is_atk4 = false;
    bool player_dead = false;
    bool is_dead = false;
    float atk_cd = 40;
    float hit_timer = 0;
    public GameObject limb1;
    public GameObject limb2;
    public GameObject limb3;
    public GameObject limb4;
    public GameObject misslimb1;
    public GameObject misslimb2;
    public GameObject misslimb3;
    public GameObject misslimb4;
    GameObject temp_limb1;
    GameObject temp_limb2;
    GameObject temp_limb3;
    GameObject temp_limb4;
    
    float speed = 2f;

    float foot_timer = 0;
    bool is_spawn = false;
    float blood_timer = 0;

    bool is_knocked = false;
    void Start()
    {
        weapon.SetActive(false);
        weapon2.SetActive(false);
        weapon3.SetActive(false);
        scale = this.transform.localScale;
        status = "idle";
        rb = this.gameObject.GetComponent<Rigidbody2D>();
        rb.AddForce(this.transform.right * start_pos);
        // Finds the player by the object name 新玩家 once. All later position, damage and state reads
        // go through this reference.
        player = GameObject.Find("新玩家");

    }

    void ChangeAnimationState(string new_state)
    {
        if (current_state == new_state) return;
        animator.Play(new_state);
        current_state = new_state;
    }
    private void FixedUpdate()
    {
        // While stunned, each step replays the hit clip and cancels the first two attacks, along
        // with their timers and weapons. atk_cd is set to 0 and then drops below zero, so an
        // attack may begin as soon as the stun ends. The dash and leap flags are not touched here.
        if (is_hit && !is_dead)
        {
            hit_timer += 1;

            ChangeAnimationState(monster_fall);
            is_atk = false;
            atk_timer = 0;
            weapon.SetActive(false);
            atk_cd = 0;
            atk_timer2 = 0;
            weapon2.SetActive(false);
            is_atk2 = false;
            audio_source3.Stop();
        }
        // The stun lasts 60 steps from the first hit. hit_timer is reset only here, so a hit
        // during a stun does not lengthen it.
        if (hit_timer >= 60)
        {
            hit_timer = 0;
            is_hit = false;
        }

        if (hp <= 0)
        {

            blood_timer += 1;

        }

        
        if (player.GetComponent<新玩家ctrl>().is_dead)
        {
            player_dead = true;
        }
       
        // atk_cd falls every step, including during attacks, so the value written when an attack
        // ends is the real gap. That is 5 after either of the first two attacks and 2 after the
        // dash or leap. It starts at 40.
        atk_cd -= 1;
      


        if (!is_dead&&!player_dead)
        {
           

            if (status=="idle")
            {
                rb.velocity = new Vector2(0, rb.velocity.y);
                ChangeAnimationState(mnother_sitting);
             }
          
            // With status limited to idle, triggered and move, this matches only the triggered
            // phase. When not stunned, the trigger clip requested just below replaces it in the
            // same step.
            if (atk_cd > 0 && current_state != monster_run && status != "idle"&&!is_hit&&status!="move")
            {
                ChangeAnimationState(monster_idle);
            }
            // Any damage, which moves hp away from 4, also wakes the enemy. Re-entry is allowed
            // only while trigger_timer is at most 5, so a later contact cannot pull a moving enemy
            // back.
            if (trigger_collider.GetComponent<trigger_collider_ctrl>().is_collide || hp != 4)
            {
                if (trigger_timer <= 5)
                {

                    status = "triggered";
                    this.gameObject.tag = "monster";
                   
                    
                }
            }
            // The wake-up count pauses during a stun. Traced: the roar plays when the timer
            // reaches 20, and status becomes move when it reaches 61.
            if (status == "triggered" && !is_hit) { ChangeAnimationState(monster_trigger); trigger_timer += 1;}
            if (trigger_timer==20) { audio_source.PlayOneShot(roar); }
            if (trigger_timer > 60) { status = "move";  }
          
            if (status == "move"&&!is_atk&&!is_atk2&&!is_atk3&&!is_atk4&&!is_hit)
            {
                
                ChangeAnimationState(monster_run);
                // Chases at speed 2 outside a 2 unit band around the player. Inside the band, x
                // velocity halves each step, for example 2, 1, 0.5, so the enemy coasts to a stop.
                if (this.gameObject.transform.position.x > player.transform.position.x + 2f) { rb.velocity = new Vector2(-speed, rb.velocity.y); }
                else if (this.gameObject.transform.position.x < player.transform.position.x - 2) { rb.velocity = new Vector2(speed, rb.velocity.y); }
               else { rb.velocity = new Vector2(0.5f*rb.velocity.x, rb.velocity.y); }
              

            }


         
            // The first attack needs its own collider contact, no other attack running, a cooldown
            // at or below zero and no stun.
            if (status == "move"&&atk_collider.GetComponent<trigger_collider_ctrl>().is_collide&&!is_atk2&&!is_atk3&&!is_atk4&&atk_cd<=0&&!is_hit) { is_atk =true; }

            if (is_atk ) {

                atk_timer += 1;
            }
            // Timeline in steps: 1 clip, 25 push with the sign opposite to localScale.x, 35 sound,
            // 47 to 48 weapon live and a knife thrown, 50 a larger push with the sign of
            // localScale.x, 74 end.
            if (atk_timer==1)
            {
                 ChangeAnimationState(monster_atk);
            }
            if (atk_timer == 25)
            { 
                rb.AddForce(this.transform.right *-2000f*this.transform.localScale.x);
            }
            if (atk_timer == 35)
            {
                audio_source3.Play();
            }
            // knife2 is thrown when localScale.x is positive and knife1 when it is negative. At
            // exactly zero, no knife spawns.
            if (atk_timer == 47) { weapon.SetActive(true);
                if(this.transform.localScale.x>0)
                {
                    Instantiate(knife2, knifepos.transform.position, Quaternion.identity);
                }
                if (this.transform.localScale.x < 0)
                {
                    Instantiate(knife1, knifepos.transform.position, Quaternion.identity);
                }
                    



            }
            if (atk_timer == 49) { weapon.SetActive(false); }
            if (atk_timer == 50)
            {
                rb.AddForce(this.transform.right * 6000f * this.transform.localScale.x);
            }
            if (atk_timer==74) {
                is_atk = false;
                atk_timer = 0;
                atk_cd = 5;
            }

            // The second attack uses the same guards with its own collider. It plays its clip at
            // step 1, adds a force of 5000 times localScale.x at 18 and ends at 55.
            if (status == "move" && atk_collider2.GetComponent<trigger_collider_ctrl>().is_collide && !is_atk&&!is_atk3&&!is_atk4&&atk_cd<=0&&!is_hit) { is_atk2 =true; }

            if (is_atk2)
            {

                atk_timer2 += 1;
            }
            if (atk_timer2 == 1) { ChangeAnimationState(monster_atk2);
               }
            if (atk_timer2 == 18)
            {
                rb.AddForce(this.transform.right * 5000f * this.transform.localScale.x);
            }
            if (atk_timer2 == 55)
            {
                is_atk2 = false;
                atk_timer2 = 0;
                atk_cd = 5;

              
                 

            }

            // The start checks for the dash and the leap below leave out is_hit.
            if (status == "move" && atk_collider3.GetComponent<trigger_collider_ctrl>().is_collide && !is_atk && !is_atk2 && !is_atk4&&atk_cd<=0) { is_atk3 = true; }

            if (is_atk3)
            {

                atk_timer3 += 1;
            }
            // Dash timeline: clip and slash sound at step 1, x velocity of -100 times localScale.x
            // at 3, cut to -1 times localScale.x at 12, and the end at 14.
            if (atk_timer3 == 1) { ChangeAnimationState(monster_dash); audio_source2.PlayOneShot(slash);
                }
            if (atk_timer3 == 3) { rb.velocity = new Vector2(this.transform.localScale.x*-100f, rb.velocity.y); }
            if (atk_timer3 == 12) { rb.velocity = new Vector2(this.transform.localScale.x *- 1, rb.velocity.y); }
            if (atk_timer3 == 14)
            {
                is_atk3 = false;
                atk_timer3 = 0;
                atk_cd = 2;
            }
            if (status == "move" && atk_collider4.GetComponent<trigger_collider_ctrl>().is_collide && !is_atk && !is_atk2 && !is_atk3 &&atk_cd<=0) { is_atk4 = true; }

            if (is_atk4)
            {
                

                atk_timer4 += 1;
            }
            // Steps 1 to 22 of the leap: clip at 1, a run-up at 30 times localScale.x from 5,
            // slowed at 15, and an upward force of 2000 at 22.
            if (atk_timer4 == 1) {
                
                ChangeAnimationState(monster_atk6); 
              }
            if (atk_timer4 == 5)
            {
                
                rb.velocity = new Vector2(this.transform.localScale.x * 30f, rb.velocity.y);
            }
            if (atk_timer4 == 15)
            {
                rb.velocity = new Vector2(this.transform.localScale.x * 1f, rb.velocity.y);
            }
            if (atk_timer4 == 22)
            {
                rb.AddForce(this.transform.up*2000);

            }
            // Teleports 3.2 units above the player and 10 units to the side given by localScale.x.
            // Example with localScale.x and the authored scale both at 1: the enemy lands 10 units
            // to the player's right. At step 51 the first branch then sets x velocity to -30,
            // alongside the downward force.
            if (atk_timer4 == 40)
            {
                float new_x = player.transform.position.x + this.transform.localScale.x * 10f;
                float new_y = player.transform.position.y+ 3.2f;
                this.gameObject.transform.position = new Vector2(new_x, new_y);
                audio_source2.PlayOneShot(slash);
            }



            if (atk_timer4 == 41)
            {
                rb.AddForce(this.transform.up *10f);

            }
            if (atk_timer4 == 51)
            {
               
                rb.AddForce(this.transform.up * -6000f);
                if (this.gameObject.transform.position.x > player.transform.position.x + 0.1f) { rb.velocity = new Vector2(this.transform.localScale.x*-30, rb.velocity.y); }
                if (this.gameObject.transform.position.x < player.transform.position.x - 0.1f) { rb.velocity = new Vector2(this.transform.localScale.x*30, rb.velocity.y); }
            }
           
            // weapon3 is live from step 55 to 67. A knife is thrown at 63 by the same scale rule
            // as the first attack, and the leap ends at 80.
            if (atk_timer4 == 55) { weapon3.SetActive(true);
              
            }
            if (atk_timer4 == 63) {

                if (this.transform.localScale.x > 0)
                {
                    Instantiate(knife2, knifepos.transform.position, Quaternion.identity);
                }
                if (this.transform.localScale.x < 0)
                {
                    Instantiate(knife1, knifepos.transform.position, Quaternion.identity);
                }


            }

            if (atk_timer4 == 68) { weapon3.SetActive(false);
                rb.velocity = new Vector2(this.transform.localScale.x, rb.velocity.y);
            }
            if (atk_timer4 == 80)
                {
                is_atk4 = false;
                atk_timer4 = 0;
                atk_cd = 2;
            }

          
           

            Vector3 new_scale = this.transform.localScale;

            

            
             // Facing is frozen while idle and during the first two attacks, but keeps tracking
             // the player during the dash and leap. There is a 0.1 unit band where the current
             // facing is kept.
             if (!is_atk2 && !is_atk && status != "idle")
            {
                if (this.gameObject.transform.position.x > player.transform.position.x + 0.1f) { new_scale.x = scale.x; }
                if (this.gameObject.transform.position.x < player.transform.position.x - 0.1f) { new_scale.x = -scale.x; }
            }
            this.transform.localScale = new_scale;
           
             

        


           

        }
      
        
        

        
       
        
        
        
       
      
        

     
      

    }



    private void OnCollisionEnter2D(Collision2D collision)
    {
      

    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "player_weapon" && !is_dead)
        {
            // The decal is chosen by a value from 0 to 10: 8 and above gives pic_blood1, below 3
            // pic_blood2, 3 to 5 pic_blood3, and above 5 but below 8 pic_blood4. That is roughly
            // 20, 30, 20 and 30 percent.
            float random_num = Random.Range(0f, 10f);
            if (random_num >= 8f) { Instantiate(pic_blood1, blood_pos.transform.position, Quaternion.identity); }
            else if (random_num < 3) { Instantiate(pic_blood2, blood_pos.transform.position, Quaternion.identity); }
            else if (random_num >= 3 && random_num <= 5){ Instantiate(pic_blood3, blood_pos.transform.position, Quaternion.identity);}
            else if (random_num >5&&random_num<8) { Instantiate(pic_blood4, blood_pos.transform.position, Quaternion.identity);}



            is_hit = true;
            // The knockback along the right axis scales with localScale.x, so its direction
            // follows the current facing.
            rb.AddForce(this.transform.right * (this.gameObject.transform.localScale.x * 2600f));

           

            hp -= player.GetComponent<新玩家ctrl>().atk_damage;
            audio_source.PlayOneShot(scream1);
            
            // Limbs come off only at exact hp values. With atk_damage 2, hp goes from 4 to 2, so
            // only limb2 flies, and the next hit brings hp to 0, where Update launches limb4.
            if (hp == 3) {
                 misslimb1.SetActive(false);
               temp_limb1= Instantiate(limb1, head_pos.transform.position, Quaternion.identity);
                temp_limb1.GetComponent<Rigidbody2D>().velocity = new Vector2(this.gameObject.transform.localScale.x*10, 8f);
                temp_limb1.GetComponent<Rigidbody2D>().AddTorque(this.gameObject.transform.localScale.x*24, ForceMode2D.Impulse);
            }
            else if (hp == 2) {
                 misslimb2.SetActive(false);
                temp_limb2= Instantiate(limb2, head_pos.transform.position, Quaternion.identity);
                temp_limb2.GetComponent<Rigidbody2D>().velocity = new Vector2(this.gameObject.transform.localScale.x*10, 6f);
                temp_limb2.GetComponent<Rigidbody2D>().AddTorque(this.gameObject.transform.localScale.x * 23, ForceMode2D.Impulse);
                 
            }
            else if (hp == 1) {
                 misslimb3.SetActive(false);
                temp_limb3= Instantiate(limb3, head_pos.transform.position, Quaternion.identity);
                temp_limb3.GetComponent<Rigidbody2D>().velocity = new Vector2(this.gameObject.transform.localScale.x * -5, 6f);
                temp_limb3.GetComponent<Rigidbody2D>().AddTorque(this.gameObject.transform.localScale.x * 21, ForceMode2D.Impulse);
                 
            }


        }
    }

    private void Update()

    {
        // Applies only while awake and when the player's enemy_number is 2. is_knocked limits the
        // stop and the jump to 12 units from the player to the first frame.
        if (player_dead && !is_dead&&status!="idle"&&player.GetComponent<新玩家ctrl>().enemy_number==2) { ChangeAnimationState(monster_finish); if (!is_knocked) { rb.velocity = new Vector2(0, rb.velocity.y); this.gameObject.transform.position = new Vector2(player.transform.position.x + 12f*this.gameObject.transform.localScale.x, this.gameObject.transform.position.y);is_knocked = true; } }
        if (hp <= 0)
        {
            // is_dead makes the scream, big blood and gold happen once, and is_spawn does the same
            // for the last limb.
            if(!is_dead) { audio_source.PlayOneShot(scream2);Instantiate(Big_BLOOD, blood_pos.transform.position, Quaternion.identity); 
                Instantiate(gold, blood_pos.transform.position, Quaternion.identity);
               
                is_dead = true; }
            if (!is_spawn)
            {
                float random_num = Random.Range(0f, 10f);

                
                 
                    misslimb4.SetActive(false);
                    temp_limb4 = Instantiate(limb4, head_pos.transform.position, Quaternion.identity);
                    temp_limb4.GetComponent<Rigidbody2D>().velocity = new Vector2(this.gameObject.transform.localScale.x * 4, 8f);
                    temp_limb4.GetComponent<Rigidbody2D>().AddTorque(this.gameObject.transform.localScale.x * -25, ForceMode2D.Impulse);
                
               
                is_spawn = true;


            }
          
           
            // These repeat every frame after death, keeping weapons off, the body on the dead
            // enemy layer and its x velocity at zero.
            ChangeAnimationState(monster_die);
            weapon.SetActive(false);
            weapon2.SetActive(false);
            weapon3.SetActive(false);
            this.gameObject.layer = LayerMask.NameToLayer("dead enemy");
            rb.velocity = new Vector2(0, rb.velocity.y);

        }
    }
}
