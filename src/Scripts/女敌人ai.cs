/*
 * Runs a small melee enemy on per-step counters in FixedUpdate. It idles until its trigger
 * collider reports contact or its hp leaves 3, plays a short trigger animation, then chases the
 * player horizontally. When cooldown has run out and an attack collider reports contact, it runs
 * one of two timed attack sequences that switch weapon hitboxes on briefly. OnTriggerEnter2D takes
 * one hp per player weapon hit. Update handles death: one of two death objects, repeated blood,
 * and a layer change.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Cinemachine;
using UnityEngine.Events;

public class 女敌人ai : MonoBehaviour
{
	private string monster_idle="female_enemy_idle";
	private string monster_run="female_enemy_run";
	private string monster_trigger="enemy3 trigger";
	private string monster_atk="female_enemy_atk3";
	private string monster_atk2="female_eney_atk1";
	private string monster_atk3="female_enemy_atk3";
	private string monster_die="female_enemy_dead";
	/// <summary>
	/// Starting hp of 3 doubles as a wake-up test: any other value in FixedUpdate counts as having
	/// been hit.
	/// </summary>
	public float hp=3f;
	/// <summary>
	/// Captured in Start so that flipping sets plus or minus the original x size and never changes
	/// the magnitude.
	/// </summary>
	public Vector2 scale;
	private string status;
	private Rigidbody2D rb;
	private float speed=2.5f;


	public Animator animator;
	/// <summary>
	/// Counted in physics steps, with one subtracted per FixedUpdate, so the starting 40 holds off
	/// every attack for the first 40 steps.
	/// </summary>
	private float atk_cd=40f;
	public string current_state;
	public float start_pos;
	public GameObject weapon;
	public GameObject weapon2;
	public GameObject weapon3;
	public GameObject blood_pos;
	public GameObject particle_blood;
	public AudioClip scream1;
	public AudioClip scream2;
	public AudioSource audio_source;
	public GameObject atk_collider;
	public GameObject atk_collider2;
	public GameObject atk_collider3;

	
	private float blood_count;

	public GameObject player;
	public GameObject trigger_collider;
	public GameObject death;
	public GameObject death2;

	private float trigger_timer;
	private float atk_timer;
	private float atk_timer2;
	private float atk_timer3;
	private bool is_atk;
	private bool is_atk2;
	private bool is_atk3;
	private bool player_dead;

	private bool is_dead;

	private bool is_spawn;
	private float blood_timer;

	private void Start()
	{
		weapon.SetActive(false);
		weapon2.SetActive(false);
		weapon3.SetActive(false);

		scale=transform.localScale;
		status="idle";
		rb=this.gameObject.GetComponent<Rigidbody2D>();	
		// start_pos is a force magnitude along transform.right, giving an initial push rather than
		// a position.
		rb.AddForce(transform.right*start_pos);
		
	}


	private void ChangeAnimationState(string new_state)
	{
		// FixedUpdate requests the same state on many steps, and skipping unchanged requests keeps
		// animator.Play from restarting the clip.
		if(current_state==new_state) return;
		animator.Play(new_state);
		current_state=new_state;
	}


	private void FixedUpdate()
	{
		//count atk cd
		atk_cd-=1f;
		if(!is_dead)
		{
			//monster idle
			if(status=="idle")
			{
				rb.velocity=new Vector2(0f,rb.velocity.y);
				ChangeAnimationState(monster_idle);
			}
			if(atk_cd>0&&current_state!=monster_run)
			{
				ChangeAnimationState(monster_idle);
			}

			//monster trigger
			
			if(trigger_collider.GetComponent<trigger_collider_ctrl>().is_collide||hp!=3)
			{
				// trigger_timer rises only while triggered and reaches 6 on the sixth step, so the
				// trigger animation lasts six steps before status becomes move.
				if(trigger_timer<=5)
				{
					status="triggered";
					this.gameObject.tag="monster";
				}
			}
			if(status=="triggered")
			{
				ChangeAnimationState(monster_trigger);
				trigger_timer+=1;
			}
			//monstertimer
			if(trigger_timer>5)
			{
				status="move";
			}

			//monster move
			if(status=="move"&&(!is_atk)&&(!is_atk2)&&(!is_atk3))
			{
				ChangeAnimationState(monster_run);
				// The 0.1 dead zone keeps velocity from alternating when aligned with the player.
				// Inside it the last x velocity is kept.
				if(this.gameObject.transform.position.x>player.transform.position.x+0.1f)
				{
					rb.velocity=new Vector2(-speed,rb.velocity.y);
				}
				if(this.gameObject.transform.position.x<player.transform.position.x-0.1f)
				{
					rb.velocity=new Vector2(speed,rb.velocity.y);
				}
			}

			//monster atk
			if(status=="move"&&(atk_collider.GetComponent<trigger_collider_ctrl>().is_collide)&&(!is_atk2)&&(!is_atk3)&&(atk_cd<=0))
			{
				is_atk=true;
			}
			if(is_atk)
			{
				atk_timer+=1;
			}
			// Attack 1 timeline: step 1 stops and animates, steps 32 and 50 enable the hitbox for
			// two steps each, and step 100 ends it with a cooldown of 20.
			if(atk_timer==1)
			{
				ChangeAnimationState(monster_atk);
				rb.velocity=new Vector2(0f,rb.velocity.y);
			}
			if(atk_timer==32)
			{
				// The flip rule pairs a positive x scale with leftward motion, so this keeps the
				// enemy drifting the way it faces, at the scale's size in units per second.
				rb.velocity=new Vector2(transform.localScale.x*(-1f),rb.velocity.y);
				weapon.SetActive(true);
			}
			if(atk_timer==34)
			{
				weapon.SetActive(false);
				rb.velocity=new Vector2(transform.localScale.x*(-1f),rb.velocity.y);
			}


			if(atk_timer==50)
			{
				weapon.SetActive(true);
				rb.velocity=new Vector2(transform.localScale.x*(-1f),rb.velocity.y);
			}
			if(atk_timer==52)
			{
				weapon.SetActive(false);
				rb.velocity=new Vector2(transform.localScale.x*(-1f),rb.velocity.y);
			}

	
			if(atk_timer==100)
			{
				is_atk=false;
				atk_timer=0;
				atk_cd=20f;
			}
			//monster atk2
			if(status=="move"&&(atk_collider2.GetComponent<trigger_collider_ctrl>().is_collide)&&(!is_atk)&&(!is_atk3)&&(atk_cd<=0))
			{
				is_atk2=true;
			}
			if(is_atk2)
			{
				atk_timer2+=1;
			}
			if(atk_timer2==1)
			{
				ChangeAnimationState(monster_atk2);
				rb.velocity=new Vector2(0f,rb.velocity.y);
			}
			// Step 45 of attack 2 lunges toward the player at 15 units/s, or stops if the enemy is
			// within 0.5 units horizontally.
			if(atk_timer2==45)
			{
				if(this.gameObject.transform.position.x>player.transform.position.x+0.5f)
				{
					rb.velocity=new Vector2(-15f,rb.velocity.y);
				}
				if(this.gameObject.transform.position.x<player.transform.position.x-0.5f)
				{
					rb.velocity=new Vector2(15f,rb.velocity.y);
				}
				if(this.gameObject.transform.position.x>player.transform.position.x-0.5f&&this.gameObject.transform.position.x<player.transform.position.x+0.5f)
				{
					rb.velocity=new Vector2(0f,rb.velocity.y);
				}
			}


			if(atk_timer2==50)
			{
				weapon2.SetActive(true);
			}
			if(atk_timer2==54)
			{
				weapon2.SetActive(false);
			}
			if(atk_timer2==59)
			{
				rb.velocity=new Vector2(0,rb.velocity.y);
			}
			if(atk_timer2==60)
			{
				rb.velocity=new Vector2(transform.localScale.x*(-1f),rb.velocity.y);
			}
			// Attack 2 lasts 115 steps and leaves a shorter cooldown of 10.
			if(atk_timer2==115)
			{
				is_atk2=false;
				atk_timer2=0;
				atk_cd=10f;
			}
			// Facing follows the sign of the velocity. Below 0.01 in either direction the scale is
			// left unchanged.
			Vector3 theScale=transform.localScale;
			//flipping
			if(rb.velocity.x<-0.01)
			{
				theScale.x=scale.x;
			}

			if(rb.velocity.x>0.01)
			{
				theScale.x=-scale.x;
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
			float temp=Random.Range(0f,10f);
			hp-=1;
			Instantiate<GameObject>(particle_blood,blood_pos.transform.position,Quaternion.identity);
			audio_source.PlayOneShot(scream1);
		}
	}

	private void Update()
	{
		// Update runs every frame, so the one-time death effects sit behind is_dead, and
		// blood_timer counts frames.
		if(hp<=0)
		{
			if(!is_dead)
			{
				ChangeAnimationState(monster_die);
				audio_source.PlayOneShot(scream2);
				// The integer Random.Range excludes its maximum, so 0–4 picks death and 5–9 picks
				// death2, an even split.
				int temp=Random.Range(0,10);
				if(temp<5)
				{
					death.SetActive(true);
				}
				if(temp>=5)
				{
					death2.SetActive(true);
				}
				
			}
			is_dead=true;
			if(!is_spawn)
			{
				is_spawn=true;
			}
			blood_timer+=1;
			// This emits at blood_timer values 1, 6, 11 … 296, which is 60 bursts.
			if(blood_timer%5==1&&blood_timer<300)
			{
				Instantiate<GameObject>(particle_blood,blood_pos.transform.position,Quaternion.identity);
			}
			weapon.SetActive(false);
			weapon2.SetActive(false);
			this.gameObject.layer=LayerMask.NameToLayer("dead enemy");
		}
	}
}
