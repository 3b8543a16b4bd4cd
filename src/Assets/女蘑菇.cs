/*
 * Drives a melee enemy through a state machine keyed by strings and stepped once per physics tick.
 * It stays idle until its trigger zone reports the player or it has lost health, plays a short
 * triggered phase, then walks toward the player and runs a fixed-length attack whenever its attack
 * zone reports contact. Bullet collisions and "player_weapon" triggers cost health, push it and
 * spawn blood effects, with a shared counter cycling through three decal prefabs. Update watches
 * hp; at zero it plays the death clip, drops one ammo_case and sets is_dead, which stops all
 * FixedUpdate behaviour.
 */
using UnityEngine;

public class 女蘑菇 : MonoBehaviour
{
    /// <summary>
    /// Set from the starting localScale in Start. FixedUpdate writes scale.x into the sprite's x
    /// while moving left and -scale.x while moving right.
    /// </summary>
    public Vector2 scale;
    /// <summary>
    /// Holds "idle", "triggered" or "move", compared as strings, so every literal must match
    /// exactly for a transition to happen.
    /// </summary>
    string status;
    Rigidbody2D rb;
    public Animator animator;
    const string monster_run = "女蘑菇run";
    const string monster_trigger = "monster1_trigger";
    const string monster_idle = "女蘑菇待机";
    const string monster_atk = "女蘑菇atk";
    const string monster_die = "女蘑菇死亡";
    /// <summary>
    /// Last name passed to animator.Play. ChangeAnimationState compares against it so that a clip
    /// is not restarted on every tick.
    /// </summary>
    public string current_state;
    /// <summary>
    /// FixedUpdate also treats the literal 40 as "undamaged". If the two differ, the enemy wakes on
    /// its first tick or never wakes from damage.
    /// </summary>
    float hp =40;
    public float start_pos;
    public GameObject weapon;
    public GameObject blood_pos;
    public GameObject blood;
    public GameObject blood2;
    public GameObject blood3;
    public GameObject big_blood;
    public GameObject ammo_case;
    public GameObject atk_collider;
    public GameObject particle_blood;
    public AudioClip roar;
    public AudioClip splash;
    /// <summary>
    /// Cycles 0 to 4 and picks which decal prefab, if any, a hit spawns.
    /// </summary>
    float blood_count;
    public GameObject player;
    public GameObject trigger_collider;
    /// <summary>
    /// Counts physics ticks in the triggered phase. Once it passes 5, status stays "move" and the
    /// wake check can no longer reset it to "triggered".
    /// </summary>
    float trigger_timer;
    /// <summary>
    /// Physics ticks since the current attack began. It drives the attack timeline and returns to 0
    /// at tick 60.
    /// </summary>
    float atk_timer;
    bool is_atk;
    bool player_dead = false;
    bool is_dead = false;
    /// <summary>
    /// Most recently spawned blood decal, mirrored after a hit while the enemy is flipped.
    /// </summary>
    GameObject temp;
    // Start is called before the first frame update
    void Start()
    {
        weapon.SetActive(false);
        scale = transform.localScale;
        status = "idle";
        rb = gameObject.GetComponent<Rigidbody2D>();
        // Gives an initial push along the object's right axis scaled by start_pos; a zero
        // start_pos gives no push.
        rb.AddForce(transform.right * start_pos);
    }
    void ChangeAnimationState(string new_state)
    {
        // Skipping a repeat Play keeps a looping clip from restarting at its first frame on every
        // tick.
        if (current_state == new_state) return;

        animator.Play(new_state);
        current_state = new_state;
    }
    private void FixedUpdate()
    {
        if (!is_dead)
        {
            // Zeroes only the horizontal speed, so gravity still acts while idle.
            if (status == "idle")
            {
                rb.velocity = new Vector2(0, rb.velocity.y);
                ChangeAnimationState(monster_idle);
            }
            // Wakes on the trigger zone's flag or on any damage. The trigger_timer <= 5 guard
            // stops this from pulling the enemy back into "triggered" after it has started moving.
            if (trigger_collider.GetComponent<trigger_collider_red>().triggered || hp != 40)
            {
                if (trigger_timer <= 5)
                {
                    status = "triggered";
                    gameObject.tag = "monster";
                }
            }
            // Traced: the timer counts 1 through 6 over six ticks, and on the tick it reaches 6
            // the check below switches status to "move". The triggered clip therefore plays for
            // six physics ticks.
            if (status == "triggered")
            {
                ChangeAnimationState(monster_trigger);
                trigger_timer++;
            }
            if (trigger_timer > 5)
                status = "move";
            if (status == "move" && !is_atk)
            {
                // Uses a 0.5 unit band around the player's x. For example, with the player at 3.0,
                // the enemy runs left above 3.5 and right below 2.5, and in between only the idle
                // clip is requested.
                if (gameObject.transform.position.x > player.transform.position.x + 0.5f)
                {
                    ChangeAnimationState(monster_run);
                    rb.velocity = new Vector2(-2.5f, rb.velocity.y);
                }
                else if (gameObject.transform.position.x < player.transform.position.x - 0.5f)
                {
                    ChangeAnimationState(monster_run);
                    rb.velocity = new Vector2(2.5f, rb.velocity.y);
                }
                else ChangeAnimationState(monster_idle);
            }
            // Only the start of an attack depends on the zone. Once is_atk is set, the attack runs
            // its full 60 ticks even if the player leaves.
            if (status == "move" && atk_collider.GetComponent<trigger_collider_red>().triggered)
            {
                is_atk = true;
            }
            // Roots the enemy horizontally on every tick of the attack.
            if (is_atk)
            {
                rb.velocity = new Vector2(0, rb.velocity.y);
                atk_timer++;
            }
            // Attack timeline in ticks: 1 starts the clip, 29 enables the weapon hitbox, 36
            // disables it (active for 7 ticks), and 60 ends the attack. If the zone still reports
            // contact, the check above starts a new attack on the next tick.
            if (atk_timer == 1)
                ChangeAnimationState(monster_atk);
            if (atk_timer == 29)
                weapon.SetActive(true);
            if (atk_timer == 36)
                weapon.SetActive(false);
            if (atk_timer == 60)
            {
                is_atk = false;
                atk_timer = 0;
            }

            // Velocity of exactly 0 leaves the facing unchanged, so the enemy keeps looking the
            // way it last moved.
            Vector3 local_scale = transform.localScale;
            if (rb.velocity.x < 0)
                local_scale.x = scale.x;
            if (rb.velocity.x > 0)
                local_scale.x = -scale.x;
            transform.localScale = local_scale;
        }
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
            // Each bullet costs 1 hp, so 40 bullets kill it from full health.
            if (collision.gameObject.tag == "bullet"&&!is_dead)
            {
                hp--;
                GetComponent<AudioSource>().PlayOneShot(roar);
                // Push magnitude follows localScale.x. For example, a scale x of 1.5 gives 150
                // along transform.right, and the sign reverses when the sprite is flipped.
                rb.AddForce(transform.right * (transform.localScale.x * 100));
                // Spawns a particle and a possible decal at every contact point, but the decal
                // counter advances only once per hit.
                foreach (ContactPoint2D hitpos in collision.contacts)
                {
                    Vector2 current_pos = hitpos.point;
                    Instantiate(particle_blood, new Vector3(current_pos.x, current_pos.y, 0), Quaternion.identity);
                    if (blood_count == 0)
                        temp = Instantiate(blood, new Vector3(current_pos.x, current_pos.y, 0), Quaternion.identity);
                    if (blood_count == 2)
                        temp = Instantiate(blood2, new Vector3(current_pos.x, current_pos.y, 0), Quaternion.identity);
                    if (blood_count == 4)
                        temp = Instantiate(blood3, new Vector3(current_pos.x, current_pos.y, 0), Quaternion.identity);
                }
                // Mirrors the decal only on even counts, which are the hits that just spawned one,
                // and only while the sprite is flipped.
                if (transform.localScale.x < 0 && blood_count % 2 == 0)
                    temp.transform.localScale = new Vector3(-temp.transform.localScale.x, temp.transform.localScale.y, temp.transform.localScale.z);
                // Counter runs 0→1→2→3→4→5 and then resets to 0. Successive hits spawn blood,
                // nothing, blood2, nothing, blood3, and then repeat.
                blood_count = blood_count + 1;
                if (blood_count >= 5)
                    blood_count = 0;
            }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
            // Melee hits count only in the "move" state and cost 5 hp, so eight hits kill from 40.
            // Idle or triggered enemies ignore them.
            if (collision.gameObject.tag=="player_weapon"&&status=="move"&&!is_dead)
            {
                hp = hp - 5;
                GetComponent<AudioSource>().PlayOneShot(splash);
                rb.AddForce(transform.right * (transform.localScale.x * 100));
                // Unlike bullet hits, effects spawn at blood_pos rather than at the contact point.
                Instantiate(particle_blood, blood_pos.transform.position, Quaternion.identity);
                if (blood_count == 0)
                    temp = Instantiate(blood, blood_pos.transform.position, Quaternion.identity);
                if (blood_count == 2)
                    temp = Instantiate(blood2, blood_pos.transform.position, Quaternion.identity);
                if (blood_count == 4)
                    temp = Instantiate(blood3, blood_pos.transform.position, Quaternion.identity);
                if (transform.localScale.x < 0 && blood_count % 2 == 0)
                    temp.transform.localScale = new Vector3(-temp.transform.localScale.x, temp.transform.localScale.y, temp.transform.localScale.z);
                blood_count = blood_count + 1;
                if (blood_count >= 5)
                    blood_count = 0;
            }
    }
    // Update is called once per frame
    void Update()
    {
        // hp can go below zero from a 5-point hit; only <= 0 matters here.
        if (hp<=0)
        {
                // The guard makes the death clip and the ammo_case drop happen once. The lines
                // after it repeat every frame once dead.
                if(!is_dead)
                {
                ChangeAnimationState(monster_die);
        Instantiate(ammo_case, blood_pos.transform.position, Quaternion.identity);
                }
                is_dead = true;
                weapon.SetActive(false);
                // Moving to the "dead enemy" layer lets layer-based collision settings treat the
                // corpse differently from live enemies.
                gameObject.layer = LayerMask.NameToLayer("dead enemy");
        }
    }
}
