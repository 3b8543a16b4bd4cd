/*
 * Drives a goblin enemy that walks left until its attack trigger reports contact, then runs a
 * melee swing timed in physics steps, and dies after enough player weapon hits. FixedUpdate
 * handles movement and the attack timeline, OnTriggerEnter2D lowers health, and Update turns zero
 * health into the death state. Every animation change goes through ChangeAnimationState, which
 * keeps current_state matched to what the Animator is playing.
 */
using UnityEngine;

public class goblin_ctrl : MonoBehaviour
{
    public Vector2 scale;

    private Rigidbody2D rb;
    public Animator animator;
    private string monster_run = "goblin walk";
    private string monster_atk = "goblin melee";
    private string monster_die = "goblin die";
    public string current_state;

    /// <summary>
    /// Each player_weapon trigger hit removes 1, so a goblin at 6 dies on the sixth hit.
    /// </summary>
    public float hp = 6;

    public GameObject weapon;

    public AudioClip scream2;
    public AudioSource audio_source;

    public GameObject atk_collider;

    private float atk_timer;

    private bool is_atk;

    private float speed = 1.4f;

    private bool is_dead;

    /// <summary>
    /// Counted in physics steps, not seconds: it drops by 1 per step, so from 2 an attack can start
    /// on the second step.
    /// </summary>
    private float atk_cd = 2;

    // Start is called before the first frame update
    void Start()
    {
        weapon.SetActive(false);
       
        rb = this.gameObject.GetComponent<Rigidbody2D>();


    }

    void ChangeAnimationState(string new_state)
    {

        // Returning early stops a state that is already playing from restarting at its first frame
        // on every call.
        if (current_state == new_state)
        {
            return;
        }

        animator.Play(new_state);

        current_state = new_state;
    }

    private bool is_spawn;

    private float blood_timer;

    void FixedUpdate()
    {
        // The cooldown drops on every step, including while attacking or dead.
        atk_cd -= 1;

        if (!is_dead)
        {
            if (!is_atk)
            {

                ChangeAnimationState(monster_run);

                rb.velocity = new Vector2( - speed, rb.velocity.y);


            }

            //Attack

            if (atk_collider.GetComponent<goblin_trigger>().is_collide && atk_cd <= 0)
            {
                is_atk = true;
            }
            if (is_atk)
            {
                atk_timer += 1;
            }
            // atk_timer counts steps from the start of the attack: at 1 the goblin stops and plays
            // the swing, from 38 to 40 the weapon is active for two steps, at 52 it pushes right
            // for one step, and at 53 the attack ends and the cooldown is reset to 2.
            if (atk_timer == 1)
            {

                ChangeAnimationState(monster_atk);

                rb.velocity = new Vector2(0, rb.velocity.y);
            }
            if (atk_timer == 38)
            {
                weapon.SetActive(true);
            }
            if (atk_timer == 40)
            {
                weapon.SetActive(false);
            }
            if (atk_timer == 52)
            {
                rb.velocity = new Vector2( speed, rb.velocity.y);
            }
            if (atk_timer == 53)
            {
                is_atk = false;
                atk_timer = 0;
                atk_cd = 2;
            }

        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {

    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "player_weapon" && is_dead == false)
        {

            hp -= 1;
            
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Death is checked each frame, and is_dead limits the scream and the death animation to
        // the first frame; the layer, tag and weapon are set again on every frame after that.
        if (hp <= 0)
        {
            if (is_dead == false)
            {
                audio_source.PlayOneShot(scream2);
                ChangeAnimationState(monster_die);
            }
            is_dead = true;

            if (is_spawn == false)
            {
                is_spawn = true;
            }
            blood_timer += 1;

            weapon.SetActive(false);
           
            this.gameObject.layer = LayerMask.NameToLayer("dead enemy");
            this.gameObject.tag = "dead_body";
        }

    }
}
