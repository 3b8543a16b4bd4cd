/*
 * Drives a player character. Update reads A/D into a direction, J into a shot and LeftShift into a
 * sprint flag, then picks the animation and facing. FixedUpdate applies the velocity and steps the
 * shot timeline. Each trigger hit from an "enemy1" object costs 1 hp, and hp at or below 0 plays
 * the death animation and stops the input and movement code.
 */
using UnityEngine;

public class zombie_player_strl : MonoBehaviour

{
    public Rigidbody2D rb;
    public Vector2 scale;
    //变量

    float move_hori;

    public Animator animator;
    //声明
    string player_idel = "player_idle";
    string player_run = "player_run";
    string player_shoot = "player_atk";
    string player_sprint = "player_sprint";
    string player_die = "player_die";
    //绑定
    public string current_state;

    public float hp = 3;
    public GameObject weapon;
    public GameObject blood_pos;
    public GameObject particle_blood;
    //组件

    bool is_dead;
    /// <summary>
    /// Starts past every shot threshold (10, 30, 34, 80), so no gun effects fire before the first
    /// shot. The value keeps climbing while idle.
    /// </summary>
    float shoot_timer = 45;

    float horizontal_move;

    public GameObject gun_light;


    public AudioClip gun;
    public AudioClip scream;
    //计时器

    void Start()
    {
        scale = transform.localScale;
        gun_light.SetActive(false);
        weapon.SetActive(false);
    }
    void ChangeAnimationState(string new_state)
    {
        if (current_state == new_state) return;
        animator.Play(new_state);
        current_state = new_state;
    }
    bool is_sprint;
    bool is_shoot;

    private void Update()
    {
        if (is_dead == false)
        {
            
            // Starting a shot zeroes movement. The movement input below is then ignored until
            // FixedUpdate clears is_shoot, about 81 steps later.
            if(Input.GetKeyDown(KeyCode.J) && is_shoot == false && is_dead == false) { horizontal_move = 0; ChangeAnimationState(player_shoot); is_shoot = true; shoot_timer = 0; }
            if (Input.GetKeyDown(KeyCode.LeftShift)) { is_sprint = true; }
            if (Input.GetKeyUp(KeyCode.LeftShift)) { is_sprint = false; }

            if (is_shoot == false && is_dead == false)
            {
                // Holding both keys cancels out to standing still.
                if (Input.GetKey(KeyCode.A) && Input.GetKey(KeyCode.D)) { horizontal_move = 0; }
                else if (Input.GetKey(KeyCode.A)) { horizontal_move = -1; }
                else if (Input.GetKey(KeyCode.D)) { horizontal_move = 1; }
                else { horizontal_move = 0; }
            }

            if (horizontal_move == 0 && is_shoot == false && is_dead == false) { ChangeAnimationState(player_idel); }

            if (horizontal_move != 0 && is_shoot == false)
            {
                if (!is_sprint) { ChangeAnimationState(player_run); }
                if (is_sprint) { ChangeAnimationState(player_sprint); }
            }

            Vector3 temp_scale = transform.localScale;
            if (horizontal_move == -1) { temp_scale.x = -scale.x; }
            if (horizontal_move == 1) { temp_scale.x = scale.x; }
            transform.localScale = temp_scale;

        }
    }
    private void FixedUpdate()
    {

        if (is_dead == false)
        {
            // Speed is 3 units per second times the direction; vertical velocity is kept for
            // gravity and jumps.
            rb.velocity = new Vector2(horizontal_move * 3, rb.velocity.y);
            shoot_timer++;
            if (shoot_timer == 10) { GetComponent<AudioSource>().PlayOneShot(gun); }
            // Muzzle light and weapon hitbox are active for steps 30 to 33 of the shot.
            if (shoot_timer == 30) { gun_light.SetActive(true); weapon.SetActive(true); }
            if (shoot_timer == 34) { gun_light.SetActive(false); weapon.SetActive(false);}
            if (shoot_timer > 80) { is_shoot = false; }
        }

        // Runs outside the is_dead guard, so it repeats every step after death. is_scream limits
        // the scream, played at pitch 1.1, to once.
        if (hp <= 0)
        {
            ChangeAnimationState(player_die);
           
            if (is_scream == false)
            {
                AudioSource temp_source = GetComponent<AudioSource>();
                temp_source.pitch = 1.1f;
                temp_source.PlayOneShot(scream);

                is_scream = true;
            }
            
            move_hori = 0;
            is_dead = true;
        }
        
    }
    bool is_scream;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "enemy1")
        {
            // Each entering enemy1 collider costs 1 hp, so 3 hits from full hp are fatal.
            hp--;
            Instantiate(particle_blood, blood_pos.transform.position, Quaternion.identity);
        }

    }
}
