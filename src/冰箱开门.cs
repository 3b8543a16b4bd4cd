using UnityEngine;

/// <summary>
/// Plays the open animation when the player enters the trigger and the close animation when they
/// leave.
/// </summary>
public class 冰箱开门 : MonoBehaviour


{
    
    /// <summary>
    /// These strings must match the Animator state names.
    /// </summary>
    string open = "冰箱开门";
    string close = "冰箱关门";
    //绑定

    public Animator animator;
    //声明

    public string current_state;
   


    //变量
    void ChangeAnimationState(string new_state)

    {
        // Repeated enters or exits do not restart the current animation.
        if (current_state == new_state) return;
        animator.Play(new_state);
        current_state = new_state;
    }
    // Start is called before the first frame update
    void Start()
    {
       
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player") { ChangeAnimationState(open); }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player") { ChangeAnimationState(close); }
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
