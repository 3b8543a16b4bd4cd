/*
 * Moves the player with raw horizontal input and a jump impulse, and shows one child object from
 * state as the animation: 0 when idle, 1 when walking and 2 while vertical velocity is nonzero.
 * Update reads input and jumps, and FixedUpdate applies movement and facing.
 */
using UnityEngine;

public class 血姬玩家控制 : MonoBehaviour
{
    public Rigidbody2D rb;
    public Vector2 scale;
    int current_state;
    public GameObject[] state;

    float speed = 3;
    float move_hori;
    bool is_jump;

    // Start is called before the first frame update
    void Start()
    {
        scale = transform.localScale;
        ChangeAnimationState(0);
    }
    /// <summary>
    /// Hides every object in state and shows the one at new_state. current_state starts at 0, so
    /// the call in Start returns at once and the scene's initial visibility stays until the first
    /// switch.
    /// </summary>
    void ChangeAnimationState(int new_state)
    {
        if (current_state == new_state)
        {
            return;
        }
        else
        {
            for (int i = 0; i < state.Length; i++)
            {
                state[i].SetActive(false);
            }
            state[new_state].SetActive(true);
            current_state = new_state;
        }
    }
    void play_anim(string state)
    {

    }
    // Update is called once per frame
    void Update()
    {

        


        move_hori = Input.GetAxisRaw("Horizontal");

        // Ground contact is judged by the vertical velocity being exactly 0.
        if (rb.velocity.y == 0)
        {
            is_jump = false;
            if(move_hori != 0)
            {
                ChangeAnimationState(1);
            }
            else if (move_hori == 0)
            {
                ChangeAnimationState(0);
            }
        }
        

        if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.W))
        {
            if (!is_jump)
            {
                rb.AddForce(transform.up * 300);
                is_jump = true;
            }
        }
    }
    private void FixedUpdate()
    {
        if(rb.velocity.y != 0)
        {
            is_jump = true;
            ChangeAnimationState(2);
        }
        Vector3 theScale = transform.localScale;
        if (move_hori > 0.01)
        {
            theScale.x = scale.x;
        }
        else if (move_hori < -0.01)
        {
            theScale.x = -scale.x;
        }
        transform.localScale = theScale;
        // With Unity's default 0.02 s fixed step, full input gives 3 × 1 × 0.02 × 30 = 1.8 units
        // per second.
        rb.velocity = new Vector2(speed * move_hori * Time.fixedDeltaTime *30, rb.velocity.y);
    }
}
