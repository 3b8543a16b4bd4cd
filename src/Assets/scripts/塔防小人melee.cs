/*
 * Tower-defence melee unit that walks right, stops to swing when its attack sensor reports an
 * enemy, and dies after enough hits. FixedUpdate handles walking and a frame-counted attack.
 * OnTriggerEnter2D takes damage, and Update handles death once hp reaches 0.
 */
using UnityEngine;

public class 塔防小人melee : MonoBehaviour
{
    //animation changing
    public Vector2 scale;
    Rigidbody2D rb;
    public Animator animator;
    public string current_state;
    //actions
    string monster_run = "melee walk";
    string monster_atk = "melee atk1";
    string monster_die = "melee death1";
    string monster_die2 = "melee death2";
    public GameObject weapon;
    //attributes
    public float hp = 6;
    float speed = 1.5f;
    float atk_cd = 2;
    //SFX
    public AudioClip scream2;
    public AudioSource audio_source;
    //others
    public GameObject atk_collider;
    float atk_timer;
    bool is_atk;
    bool is_dead;
    bool is_spawn;
    // Start is called before the first frame update
    void Start()
    {
        weapon.SetActive(false);
        rb = gameObject.GetComponent<Rigidbody2D>();
    }
    void ChangeAnimationState(string new_state)
    {
        if (current_state == new_state) return;
        animator.Play(new_state);
        current_state = new_state;
    }
    void FixedUpdate()
    {
        atk_cd -= 1;
        if (!is_dead)
        {
            if (!is_atk)
            {
                ChangeAnimationState(monster_run);
                rb.velocity = new Vector2(speed, rb.velocity.y);
            }
            // This check comes after the walk branch. In the step after an attack ends, the unit
            // first sets walk velocity; if the enemy is still in range, it restarts at atk_timer 1
            // and stops again in that same step.
            if (atk_collider.GetComponent<塔防trigger>().is_collide)
            {
                is_atk = true;
            }
            if (is_atk)
            {
                atk_timer += 1;
            }
            if (atk_timer == 1)
            {
                ChangeAnimationState(monster_atk);
                rb.velocity = new Vector2(0, rb.velocity.y);
            }
            // The weapon collider is active only for steps 30 and 31. At step 43 the unit steps
            // back at -speed, and at 44 the cycle ends.
            if (atk_timer == 30)
            {
                weapon.SetActive(true);
            }
            if (atk_timer == 32)
            {
                weapon.SetActive(false);
            }
            if (atk_timer == 43)
            {
                rb.velocity = new Vector2(-speed, rb.velocity.y);
            }
            if (atk_timer == 44)
            {
                is_atk = false;
                atk_timer = 0;
            }
        }
    }
    void OnCollisionEnter2D(Collision2D collision)
    {

    }
    void OnTriggerEnter2D(Collider2D collision)
    {
        // Each "monster" collider that enters costs 1 hp, so the default 6 hp lasts six hits.
        if (collision.gameObject.tag == "monster" && !is_dead)
        {
            hp -= 1;
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (hp <= 0)
        {
            if (!is_dead)
            {
                audio_source.PlayOneShot(scream2);
                // Random.Range with ints excludes the upper bound, so temp is 0–9 and each death
                // animation has an even chance.
                int temp = Random.Range(0, 10);
                if (temp < 5)
                {
                    ChangeAnimationState(monster_die);
                }
                if (temp >= 5)
                {
                    ChangeAnimationState(monster_die2);
                }
            }
            is_dead = true;
            if (!is_spawn)
            {
                is_spawn = true;
            }
            weapon.SetActive(false);
            // The layer and tag change repeat every frame while hp is 0 or below; is_dead also
            // stops FixedUpdate movement and further damage.
            gameObject.layer = LayerMask.NameToLayer("dead enemy");
            gameObject.tag = "dead_body";
        }
    }
}
