/*
 * Plays a door-opening animation when an object tagged "Player" enters the trigger. The door sound
 * plays only on the first entry.
 */
using UnityEngine;

public class 存档动画 : MonoBehaviour
{
    const string open = "save_anim_open";
    public Animator animator;
    public AudioSource audio_shit;
    public AudioClip door;
    bool is_play;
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

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag=="Player")
        {
            ChangeAnimationState(open);
            // is_play is never reset, so later entries replay nothing audible.
            if (!is_play) { audio_shit.PlayOneShot(door); is_play = true; }
        }
    }
    void Update()
    {
        
    }
}
