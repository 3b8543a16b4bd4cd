/*
 * Controls a slow enemy that waits until its trigger collider fires or it is damaged, then walks
 * toward the player and periodically lobs a bubble projectile. All its timing uses FixedUpdate
 * step counters. Its hp starts at 1, so a player weapon hit with atk_damage of at least 1 kills
 * it, and each hit also starts a 105-step stun. Update handles the one-time gold drop and gore
 * sound, then pins the body every frame.
 */
using UnityEngine;

public class 蜗牛ctrl : MonoBehaviour
{
    [SerializeField]
    string monster_idle = "snail_idle";
    [SerializeField]
    string mnother_sitting = "snail_idle";
    [SerializeField]
    string monster_run = "snail_walk";
    [SerializeField]
    string monster_atk = "snail_atk";
 
    [SerializeField]
    string monster_die = "snail_death";
    [SerializeField]
    string monster_finish = "snail_idle";



    [SerializeField]
    string monster_fall = "monster1_fall";
    public Vector2 scale;
    string status;
    Rigidbody2D rb;
    public Animator animator;
    public GameObject bubble;
    public string current_state = null;
    public float start_pos;



    public float hp = 1;
    public GameObject blood_pos;
    public GameObject head_pos;
    public GameObject gold;

    bool is_hit;


    public AudioClip gore;
    

    public AudioSource audio_source;
    public AudioSource audio_source3;
    public GameObject atk_collider;
    GameObject no_blood;
    float blood_count;
    GameObject player;
    public GameObject trigger_collider;

   
    public GameObject knifepos;
    float trigger_timer = 0;
    float atk_timer = 0;
 
    bool is_atk = false;
    bool player_dead = false;
    bool is_dead = false;
    float atk_cd = 40;
    float hit_timer = 0;
   
    
   
   

    float speed = 1.5f;

    bool is_spawn = false;
    float blood_timer = 0;
    void Start()
    {
      
        scale = this.transform.localScale;
        status = "idle";
        rb = this.gameObject.GetComponent<Rigidbody2D>();
        rb.AddForce(this.transform.right * start_pos);
        player = GameObject.Find("新玩家");
        // Also keeps the object named "no blood" so its 没血 component can be read during hits and
        // death.
        no_blood = GameObject.Find("no blood");
    }

    void ChangeAnimationState(string new_state)
    {
        if (current_state == new_state) return;
        animator.Play(new_state);
        current_state = new_state;
    }
    private void FixedUpdate()
    {
        // A stun cancels the attack, its timer and its sound, and clears the cooldown. It lasts
        // 105 steps, and a hit during it does not restart the count.
        if (is_hit && !is_dead)
        {
            hit_timer += 1;

            ChangeAnimationState(monster_fall);
            is_atk = false;
            atk_timer = 0;
            atk_cd = 0;
             audio_source3.Stop();
            
           
        }
        if (hit_timer >= 105)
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
       
        atk_cd -= 1;
        


        if (!is_dead&&!player_dead)
        {
          

            if (status=="idle")
            {
                rb.velocity = new Vector2(0, rb.velocity.y);
                ChangeAnimationState(mnother_sitting);
             }
           
            // Outside idle, move and stun, this matches only the triggered phase, which requests
            // no clip of its own. The idle clip therefore shows while the initial cooldown of 40
            // is still positive.
            if (atk_cd > 0 && current_state != monster_run && status != "idle"&&!is_hit&&status!="move")
            {
                ChangeAnimationState(monster_idle);
            }
            // Damage moves hp away from 1 and also wakes the enemy. The wake-up then takes 21
            // unstunned steps, until the timer exceeds 20.
            if (trigger_collider.GetComponent<trigger_collider_ctrl>().is_collide || hp != 1)
            {
                if (trigger_timer <= 5)
                {

                    status = "triggered";
                    this.gameObject.tag = "monster";
                  
                    
                }
            }
            if (status == "triggered" && !is_hit) {  trigger_timer += 1;}
             if (trigger_timer > 20) { status = "move";  }
          
            if (status == "move"&&!is_atk&&!is_hit)
            {
                
                ChangeAnimationState(monster_run);
                // Chases at 1.5 outside a 2 unit band, and halves the x velocity inside it.
                if (this.gameObject.transform.position.x > player.transform.position.x + 2f) { rb.velocity = new Vector2(-speed, rb.velocity.y); }
                else if (this.gameObject.transform.position.x < player.transform.position.x - 2) { rb.velocity = new Vector2(speed, rb.velocity.y); }
               else { rb.velocity = new Vector2(0.5f*rb.velocity.x, rb.velocity.y); }
              

            }


         
            // The attack plays its clip at step 1 and its sound at 25, fires the bubble at 52 and
            // ends at 74. The cooldown of 55 then has to run out first, because atk_cd falls by 1
            // every step.
            if (status == "move"&&atk_collider.GetComponent<trigger_collider_ctrl>().is_collide&&atk_cd<=0&&!is_hit) { is_atk =true; }

            if (is_atk ) {

                atk_timer += 1;
            }
            if (atk_timer==1)
            {
                 ChangeAnimationState(monster_atk);
              }
            if (atk_timer == 25)
            {
                audio_source3.Play();
            }
            if (atk_timer==52) {

                // Applies an impulse of 25 along up rotated about z. At +60 degrees this is about
                // (-21.7, 12.5) when localScale.x is positive, and at -60 it is (21.7, 12.5) when
                // negative. At zero scale the bubble gets no impulse.
                Rigidbody2D new_bubble = Instantiate(bubble, knifepos.transform.position, Quaternion.identity).GetComponent<Rigidbody2D>(); if (this.transform.localScale.x > 0)
                {
                    Vector2 forceDirection = Quaternion.Euler(0f, 0f, 60) * Vector2.up;
                    new_bubble.AddForce(forceDirection * 25, ForceMode2D.Impulse) ;
                } 
                    if (this.transform.localScale.x < 0)
                {
                    Vector2 forceDirection = Quaternion.Euler(0f, 0f, -60) * Vector2.up;
                    new_bubble.AddForce(forceDirection * 25, ForceMode2D.Impulse);
                       
                }


               
            
               
            }
            if (atk_timer==74) {
                is_atk = false;
                atk_timer = 0;
                atk_cd = 55;
            }

           
          
           

            Vector3 new_scale = this.transform.localScale;

            

            
             // Facing is frozen while attacking or stunned, so the bubble direction follows the
             // facing the attack started with.
             if (!is_atk && status!="idle"&&!is_hit)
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
            

            


            // Each hit stuns the enemy and pushes it by 2600 times localScale.x along its right
            // axis.
            is_hit = true;
                rb.AddForce(this.transform.right * (this.gameObject.transform.localScale.x * 2600f));

                float random_blood = Random.Range(0f, 10f);
                bool no_blood2 = no_blood.GetComponent<没血>().no_blood;



       
            
               
                
               
           
            
            
                hp -= player.GetComponent<新玩家ctrl>().atk_damage;
            
           

           
              

        }
    }

    private void Update()

    {
       
        // If the player dies first, the enemy takes the finish clip and has its x velocity zeroed
        // every frame.
        if (player_dead && !is_dead) { ChangeAnimationState(monster_finish); rb.velocity = new Vector2(0, rb.velocity.y); }
        if (hp <= 0)
        {
            // One-time death effects: the gold drop and stopping the attack sound. is_spawn gates
            // the gore sound the same way.
            if(!is_dead) {
                bool no_blood2 = no_blood.GetComponent<没血>().no_blood;
                Instantiate(gold, blood_pos.transform.position, Quaternion.identity);            
                is_dead = true;
            
                    audio_source3.Stop();
            }
            if (!is_spawn)
            {
                float random_num = Random.Range(0f, 10f);
                audio_source.PlayOneShot(gore);
               
                is_spawn = true;


            }
          
           
            // Every frame after death this requests the death clip, which is skipped after the
            // first time. It also applies a downward force of 4000 and zeroes x velocity.
            ChangeAnimationState(monster_die);
    
            this.gameObject.layer = LayerMask.NameToLayer("dead enemy");
            
           
            rb.AddForce(this.transform.up* -4000f);
            rb.velocity = new Vector2(0, rb.velocity.y);
            

            

        }
    }
}
