/*
 * Plays a camera shake animation on the physics step where the player's red_ctrl atk_timer equals
 * 8, and puts the animator back on the idle animation every frame the player's is_atk is false.
 */
using UnityEngine;

public class camera_shake_ctrl : MonoBehaviour
{
    public GameObject player;
    public Animator animator;
    string camera_shake = "camera_shake";
    string camera_idle = "camera_idle";
    public string current_state;
    void ChangeAnimationState(string new_state)
    {
        if (current_state == new_state) return;
        animator.Play(new_state);
        current_state = new_state;
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }
    private void FixedUpdate()
    {
        // Because the test is for exact equality, the shake animation starts on that one step
        // only.
        if (player.GetComponent<red_ctrl>().atk_timer == 8)
        {
            animator.Play(camera_shake);
        }
    }
    // Update is called once per frame
    void Update()
    {
        if(player.GetComponent<red_ctrl>().is_atk == false)
        {
            animator.Play(camera_idle);
        }
        
    }
}
