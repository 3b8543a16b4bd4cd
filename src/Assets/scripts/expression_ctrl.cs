/*
 * Each frame, reads the index of the 文本控制 component on script_ctrl and plays the matching animator
 * state: shock at index 1, talk at 3 or 6, and the default state for any other index.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class expression_ctrl : MonoBehaviour
{
    public GameObject script_ctrl;
    private string player_default = "expression_ctrl";
    private string player_shock = "shock";
    private string player_talk = "talk";
    private string current_state;

    public Animator animator;

    void ChangeAnimationState(string new_state)
    {
        // Update calls this every frame, so skipping a repeat keeps the same state from being
        // restarted on each frame.
        if (current_state == new_state) return;

        animator.Play(new_state);

        current_state = new_state;
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (script_ctrl.GetComponent<文本控制>().index == 1)
        {
            ChangeAnimationState(player_shock);
        }
        else if (script_ctrl.GetComponent<文本控制>().index == 3 || script_ctrl.GetComponent<文本控制>().index == 6)
        {
            ChangeAnimationState(player_talk);
        }
        else
        {
            ChangeAnimationState(player_default);
        }
    }
}
