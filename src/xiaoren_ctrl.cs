/*
 * Plays the idle clip from the start and switches to the clip in player_die once the linked Switch
 * object's pull_up reports is_pull; it never returns to idle.
 */
using UnityEngine;

public class xiaoren_ctrl : MonoBehaviour

{

    public Animator animator;
    //声明

    string player_idle = "xiaoren_real_idle";
    string player_die = "xiaoren_idle";
    //绑定
    public string current_state;

    public GameObject Switch;
    //绑定


    void ChangeAnimationState(string new_state)
    {
        if (current_state == new_state) return;
        animator.Play(new_state);
        current_state = new_state;
    }

    void Start()
    {
        ChangeAnimationState(player_idle);
    }
    private void Update()
    {
        if (Switch.GetComponent<pull_up>().is_pull == true)
        {
            ChangeAnimationState(player_die);
        }
    }


}
