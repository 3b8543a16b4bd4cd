/*
 * Runs a 180-hp boss on per-step counters in FixedUpdate, sharing a status string, timers and
 * flags with the collision and Update handlers. Start finds the player, HP bar and pillar by name
 * and hides the last two, which the trigger sequence reveals along with a roar and music.
 * FixedUpdate moves it through stagger after five hits, triggering, chasing with footstep shocks,
 * a melee attack that spawns a knife, and a lunge that fires three missiles. OnTriggerEnter2D
 * applies the player's atk_damage, and Update handles the player's death and the boss's own death
 * burst of gold and limbs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Cinemachine;
using UnityEngine.Events;

public class 大黄人ctrl : MonoBehaviour
{
	private string monster_idle="big man idle";
	private string mnother_sitting="big man idle";
	private string monster_run="big man run";
	private string monster_trigger="big man trigger";
	private string monster_atk="big man atk1";
	private string monster_atk2="big man atk2";
	private string monster_dash="boss5 dash";
	private string monster_atk6="boss5 atk3";
	private string monster_die="big man die";
	private string monster_finish="monster1_finish";	
	private string monster_fall="big man fall";
	/// <summary>
	/// Full hp of 180 doubles as a wake-up test: any other value in FixedUpdate counts as having
	/// been hit.
	/// </summary>
	public float hp=180f;
	public Vector2 scale;
	private string status;
	private Rigidbody2D rb;
	private float speed=1.5f;


	public Animator animator;
	private float atk_cd=40f;
	public GameObject dead;
	public string current_state;
	public float start_pos;
	public GameObject weapon;
	public GameObject blood_pos;
	public GameObject head_pos;
	public GameObject cannon_pos;

	public AudioSource BGM;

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
	public AudioClip step; 
	public AudioClip gore;

	public UnityEvent shock;

	public AudioSource audio_source;
	public AudioSource audio_source2;
	public AudioSource audio_source3;
	public AudioSource audio_source4;

	public GameObject atk_collider;
	public GameObject atk_collider2;
	private GameObject hp_bar;

	private float blood_count;

	private GameObject player;
	public GameObject trigger_collider;

	public GameObject knife1;
	public GameObject knife2;
	public GameObject knifepos;
	public GameObject super_missle;
	private GameObject temp_boom;
	private GameObject temp_boom2;
	private GameObject temp_boom3;

	private GameObject pillar;

	/// <summary>
	/// Counts player weapon hits. At 5 it starts a stagger, and it is reset once the stagger has
	/// run 130 steps.
	/// </summary>
	private float hit_counter;

	private float trigger_timer;
	private float atk_timer;
	private float atk_timer2;
	private bool is_atk;
	private bool is_atk2;
	private bool player_dead;

	private bool is_dead;
	private float hit_timer;

	//limb transform
	public GameObject limb1;
	public GameObject limb2;
	public GameObject limb3;
	public GameObject limb4;
	public GameObject limb5;
	public GameObject limb6;
	public GameObject limb7;
	private GameObject temp_limb1;
	private GameObject temp_limb2;
	private GameObject temp_limb3;
	private GameObject temp_limb4;
	private GameObject temp_limb5;
	private GameObject temp_limb6;
	private GameObject temp_limb7;

	private float foot_timer;

	private bool is_spawn;
	private float blood_timer;

	private void Start()
	{
		weapon.SetActive(false);
		scale=transform.localScale;
		status="idle";
		rb=this.gameObject.GetComponent<Rigidbody2D>();	
		rb.AddForce(transform.right*start_pos);
		
		// GameObject.Find only returns active objects, so the bar and pillar must be active at
		// Start. Afterwards they are reached through these stored references.
		player=GameObject.Find("新玩家");
		hp_bar=GameObject.Find("HP_bar");
		hp_bar.SetActive(false);

		pillar=GameObject.Find("pillar");
		pillar.SetActive(false);
	}


	private void ChangeAnimationState(string new_state)
	{
		if(current_state==new_state) return;
		animator.Play(new_state);
		current_state=new_state;
	}


	private void FixedUpdate()
	{
		// While staggered, each step advances hit_timer, cancels both attacks, zeroes cooldown,
		// stops the attack sound and keeps 95% of x velocity, e.g. 10 → 9.5 → 9.025.
		if(is_hit&&(!is_dead)&&hit_counter>=5f)
		{
			hit_timer+=1;
			ChangeAnimationState(monster_fall);

			is_atk=false;
			atk_timer=0;
			weapon.SetActive(false);

			atk_cd=0f;

			atk_timer2=0;
			is_atk2=false;
			audio_source3.Stop();
			
			rb.velocity=new Vector2(0.95f*rb.velocity.x,rb.velocity.y);
		}
		// After 130 stagger steps the hit count restarts. Because cooldown was zeroed, an attack
		// can begin at once.
		if(hit_timer>=130f)
		{
			hit_counter=0;
			hit_timer=0;
			is_hit=false;
		}

		if(hp<=0)
		{
			blood_timer+=1;
		}
		// Once the player reports death this latches true here, and the main block below stops
		// running.
		if(player.GetComponent<新玩家ctrl>().is_dead)
		{
			player_dead=true;
		}
		//count atk cd
		atk_cd-=1f;

		if(!is_dead&&!player_dead)
		{
			//monster idle
			if(status=="idle")
			{
				rb.velocity=new Vector2(0f,rb.velocity.y);
				ChangeAnimationState(mnother_sitting);
			}
			
			if((atk_cd>0)&&(current_state!=monster_run)&&status!="idle"&&(!is_hit)&&status!="move")
			{
				ChangeAnimationState(monster_idle);
			}
			//monster trigger
			
			if(trigger_collider.GetComponent<trigger_collider_ctrl>().is_collide||hp!=180)
			{
				// trigger_timer rises by one per triggered step. Step 10 reveals the pillar and
				// bar and starts the roar and music, and past 30 the boss starts moving.
				if(trigger_timer<=5)
				{
					status="triggered";
					this.gameObject.tag="monster";
				}
			}
			if(status=="triggered"&&(!is_hit))
			{
				ChangeAnimationState(monster_trigger);
				trigger_timer+=1;
			}
			// An exact equality on a float is reliable here because the counter only grows in
			// whole steps and stops once status is move.
			if(trigger_timer==10f)
			{
				pillar.SetActive(true);
				hp_bar.SetActive(true);
				audio_source.PlayOneShot(roar);
				BGM.Play();
			}
			if(trigger_timer>30)
			{
				status="move";
			}

			//monster move
			if(status=="move"&&(!is_atk)&&(!is_atk2)&&(!is_hit))
			{
				foot_timer+=1;
				// Footstep sound and shock every 80 running steps. foot_timer is not reset by
				// attacks, so the cadence carries on afterwards.
				if(foot_timer%80==0)
				{
					audio_source2.PlayOneShot(step);
					shock.Invoke();
				}
				ChangeAnimationState(monster_run);
				// Within 2 units horizontally the boss stops closing and halves its x velocity
				// each step, sliding to a halt in range of its attacks.
				if(this.gameObject.transform.position.x>player.transform.position.x+2f)
				{
					rb.velocity=new Vector2(-speed,rb.velocity.y);
				}
				else if(this.gameObject.transform.position.x<player.transform.position.x-2f)
				{
					rb.velocity=new Vector2(speed,rb.velocity.y);
				}
				else
				{
					rb.velocity=new Vector2(0.5f*rb.velocity.x,rb.velocity.y);
				}
			}

			//monster atk
			if(status=="move"&&(atk_collider.GetComponent<trigger_collider_ctrl>().is_collide)&&(!is_atk2)&&(atk_cd<=0)&&(!is_hit))
			{
				is_atk=true;
			}
			if(is_atk)
			{
				atk_timer+=1;
			}
			// Attack 1 timeline: step 1 pushes with −500 × x scale, step 40 starts the sound, step
			// 52 shocks and enables the hitbox with a knife, step 54 disables it, and step 100
			// ends with a cooldown of 15.
			if(atk_timer==1)
			{
				ChangeAnimationState(monster_atk);
				rb.AddForce(transform.right*this.gameObject.transform.localScale.x*-500);
			}
			if(atk_timer==40f)
			{
				audio_source3.Play();
			}
			if(atk_timer==52)
			{
				shock.Invoke();
				weapon.SetActive(true);
				// The sign of the x scale picks the knife prefab. A scale of exactly 0 spawns
				// none.
				if(transform.localScale.x>0)
				{
					Instantiate<GameObject>(knife2,knifepos.transform.position,Quaternion.identity);
				}
				if(transform.localScale.x<0)
				{
					Instantiate<GameObject>(knife1,knifepos.transform.position,Quaternion.identity);
				}
			}
			if(atk_timer==54)
			{
				weapon.SetActive(false);
			}
			if(atk_timer==100)
			{
				is_atk=false;
				atk_timer=0;
				atk_cd=15f;
			}
			//monster atk2
			if(status=="move"&&(atk_collider2.GetComponent<trigger_collider_ctrl>().is_collide)&&(!is_atk)&&(atk_cd<=0)&&(!is_hit))
			{
				is_atk2=true;
			}
			if(is_atk2)
			{
				atk_timer2+=1;
			}
			// Attack 2 pushes with +7000 × x scale, opposite in sign to attack 1, and pulls back
			// with −6000 at step 70. Sounds at 60, 67 and 74 each lead a missile by five steps,
			// and it ends at 140 with a cooldown of 5.
			if(atk_timer2==1)
			{
				ChangeAnimationState(monster_atk2);
				rb.AddForce(transform.right*this.gameObject.transform.localScale.x*7000);
			}
			if(atk_timer2==60f||atk_timer2==67f||atk_timer2==74f)
			{
				audio_source4.Play();
			}
			if(atk_timer2==65f)
			{
				// The three missiles leave at x speeds of 24, 15 and 7 × −scale, each with upward
				// speed 8, so each one lands closer than the last.
				temp_boom2=Instantiate<GameObject>(super_missle,cannon_pos.transform.position,Quaternion.identity);
				temp_boom2.GetComponent<Rigidbody2D>().velocity=new Vector2(this.gameObject.transform.localScale.x*-24,8);	
			}

			if(atk_timer2==72f)
			{
				temp_boom=Instantiate<GameObject>(super_missle,cannon_pos.transform.position,Quaternion.identity);
				temp_boom.GetComponent<Rigidbody2D>().velocity=new Vector2(this.gameObject.transform.localScale.x*-15,8);
			}

			if(atk_timer2==79f)
			{
				temp_boom3=Instantiate<GameObject>(super_missle,cannon_pos.transform.position,Quaternion.identity);
				temp_boom3.GetComponent<Rigidbody2D>().velocity=new Vector2(this.gameObject.transform.localScale.x*-7,8);
			}

			
			if(atk_timer2==70f)
			{
				rb.AddForce(transform.right*this.gameObject.transform.localScale.x*-6000);
			}
			if(atk_timer2==140)
			{
				is_atk2=false;
				atk_timer2=0;
				atk_cd=5f;
			}

			Vector3 theScale=transform.localScale;
			//flipping
			
			if((!is_atk2)&&(!is_atk)&&status!="idle"&&(!is_hit))
			{
				if(this.gameObject.transform.position.x>player.transform.position.x+0.1f)
				{
					theScale.x=scale.x;
				}
				if(this.gameObject.transform.position.x<player.transform.position.x-0.1f)
				{
					theScale.x=-scale.x;
				}
			}
			transform.localScale=theScale;
		}
	}

	private void OnCollisionEnter2D(Collision2D collision)
	{	
	}

	private void OnTriggerEnter2D(Collider2D collision)
	{
		//player weapon hits monster
		if((collision.gameObject.tag=="player_weapon")&&(!is_dead))
		{
			hit_counter+=1;
			if(hit_counter>=5f)
			{
				is_hit=true;
			}
			// The float Random.Range includes both ends: 8–10 picks blood1 (20%), below 3 blood2
			// (30%), 3–5 blood3 (20%), and 5–8 blood4 (30%).
			float temp=Random.Range(0f,10f);
			if(temp>=8f)
			{
				Instantiate<GameObject>(pic_blood1,blood_pos.transform.position,Quaternion.identity);
			}
			else if(temp<3f)
			{
				Instantiate<GameObject>(pic_blood2,blood_pos.transform.position,Quaternion.identity);
			}
			else if(temp>=3f&&temp<=5f)
			{
				Instantiate<GameObject>(pic_blood3,blood_pos.transform.position,Quaternion.identity);
			}
			else if(temp>5f&&temp<8f)
			{
				Instantiate<GameObject>(pic_blood4,blood_pos.transform.position,Quaternion.identity);
			}
			rb.AddForce(transform.right*this.gameObject.transform.localScale.x*50);
			// Damage comes from the player's atk_damage on each hit, so hp can overshoot below
			// zero.
			hp-=player.GetComponent<新玩家ctrl>().atk_damage;
			audio_source.PlayOneShot(scream1);
		}
	}

	private void Update()
	{
		// While the player is dead and the boss alive, each frame holds the finish animation and
		// stops horizontal motion.
		if(player_dead&&!is_dead)
		{
			ChangeAnimationState(monster_finish);
			rb.velocity=new Vector2(0f,rb.velocity.y);
		}
		// These steps run every frame after death. Scream, big blood and eight gold drops happen
		// only on the first frame, since is_dead is set inside that guard.
		if(hp<=0)
		{
			BGM.Stop();
			if(!is_dead)
			{
				audio_source.PlayOneShot(scream2);
				Instantiate<GameObject>(Big_BLOOD,blood_pos.transform.position,Quaternion.identity);

				temp_gold1= Instantiate<GameObject>(gold,blood_pos.transform.position,Quaternion.identity);
				temp_gold2= Instantiate<GameObject>(gold,blood_pos.transform.position,Quaternion.identity);
				temp_gold3= Instantiate<GameObject>(gold,blood_pos.transform.position,Quaternion.identity);
				temp_gold4= Instantiate<GameObject>(gold,blood_pos.transform.position,Quaternion.identity);
				temp_gold5= Instantiate<GameObject>(gold,blood_pos.transform.position,Quaternion.identity);
				temp_gold6= Instantiate<GameObject>(gold,blood_pos.transform.position,Quaternion.identity);
				temp_gold7= Instantiate<GameObject>(gold,blood_pos.transform.position,Quaternion.identity);
				temp_gold8= Instantiate<GameObject>(gold,blood_pos.transform.position,Quaternion.identity);

				// Gold x speeds are −10, 10, −3, −4, −5, 4, 5 and 6 × scale, each with upward
				// speed 2, spreading coins both ways.
				temp_gold1.GetComponent<Rigidbody2D>().velocity=new Vector2(this.gameObject.transform.localScale.x*-10,2);
				temp_gold2.GetComponent<Rigidbody2D>().velocity=new Vector2(this.gameObject.transform.localScale.x*10,2);
				temp_gold3.GetComponent<Rigidbody2D>().velocity=new Vector2(this.gameObject.transform.localScale.x*-3,2);

				temp_gold4.GetComponent<Rigidbody2D>().velocity=new Vector2(this.gameObject.transform.localScale.x*-4,2);
				temp_gold5.GetComponent<Rigidbody2D>().velocity=new Vector2(this.gameObject.transform.localScale.x*-5,2);
				temp_gold6.GetComponent<Rigidbody2D>().velocity=new Vector2(this.gameObject.transform.localScale.x*4,2);
				temp_gold7.GetComponent<Rigidbody2D>().velocity=new Vector2(this.gameObject.transform.localScale.x*5,2);
				temp_gold8.GetComponent<Rigidbody2D>().velocity=new Vector2(this.gameObject.transform.localScale.x*6,2);
				
				is_dead=true;
				audio_source3.Stop();
			}
			//limbs
			if(!is_spawn)
			{
				audio_source2.PlayOneShot(gore);
				temp_limb2=Instantiate<GameObject>(limb2,head_pos.transform.position,Quaternion.identity);
				temp_limb2.GetComponent<Rigidbody2D>().velocity=new Vector2(this.gameObject.transform.localScale.x*10,14);
				temp_limb2.GetComponent<Rigidbody2D>().AddTorque(this.gameObject.transform.localScale.x*5,ForceMode2D.Impulse);

				temp_limb3=Instantiate<GameObject>(limb3,head_pos.transform.position,Quaternion.identity);
				temp_limb3.GetComponent<Rigidbody2D>().velocity=new Vector2(this.gameObject.transform.localScale.x*-5,6);
				temp_limb3.GetComponent<Rigidbody2D>().AddTorque(this.gameObject.transform.localScale.x*2,ForceMode2D.Impulse);


				temp_limb4=Instantiate<GameObject>(limb4,head_pos.transform.position,Quaternion.identity);
				temp_limb4.GetComponent<Rigidbody2D>().velocity=new Vector2(this.gameObject.transform.localScale.x*-12,8);
				temp_limb4.GetComponent<Rigidbody2D>().AddTorque(this.gameObject.transform.localScale.x*-2,ForceMode2D.Impulse);

				temp_limb5=Instantiate<GameObject>(limb5,head_pos.transform.position,Quaternion.identity);
				temp_limb5.GetComponent<Rigidbody2D>().velocity=new Vector2(this.gameObject.transform.localScale.x*10,2);
				temp_limb5.GetComponent<Rigidbody2D>().AddTorque(this.gameObject.transform.localScale.x*5,ForceMode2D.Impulse);


				temp_limb6=Instantiate<GameObject>(limb6,head_pos.transform.position,Quaternion.identity);
				temp_limb6.GetComponent<Rigidbody2D>().velocity=new Vector2(this.gameObject.transform.localScale.x*-10,2);
				temp_limb6.GetComponent<Rigidbody2D>().AddTorque(this.gameObject.transform.localScale.x*2,ForceMode2D.Impulse);


				temp_limb7=Instantiate<GameObject>(limb7,head_pos.transform.position,Quaternion.identity);
				temp_limb7.GetComponent<Rigidbody2D>().velocity=new Vector2(this.gameObject.transform.localScale.x*10,14);
				temp_limb7.GetComponent<Rigidbody2D>().AddTorque(this.gameObject.transform.localScale.x*5,ForceMode2D.Impulse);
				is_spawn=true;
			}
			ChangeAnimationState(monster_die);
			dead.SetActive(true);
			weapon.SetActive(false);
			this.gameObject.layer=LayerMask.NameToLayer("dead enemy");
			// Each frame a −4000 force along transform.up and a zeroed x velocity keep the body
			// pinned in place.
			rb.AddForce(transform.up*(-4000));
			rb.velocity=new Vector2(0f,rb.velocity.y);
		}
	}
}
