/*
 * When a Player-tagged collider enters, plays next_state and starts a step counter. Each physics
 * step after that saves player and ammo data, and at step 100 next_level starts loading
 * asynchronously.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class 触发动画 : MonoBehaviour
{
    public Animator animator;
    public string current_state;
    public string next_state;
    public string next_level;
    public GameObject player,gun;
    float timer;
    bool triggered;
    void ChangeAnimationState(string new_state)
    {
        if (current_state == new_state)
        {
            return;
        }
        else
        {
            animator.Play(new_state);
            current_state = new_state;
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void FixedUpdate()
    {
        if (triggered)
        {
            timer++;
            // The saves repeat on every step after the trigger, not only once.
            save_system.save_player(player.GetComponent<玩家控制>());
            save_system.save_ammo(gun.GetComponent<shooting>());
        }
        // timer equals 100 on only one step, so the scene load starts a single time.
        if(timer== 100)
        {
            SceneManager.LoadSceneAsync(next_level);
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            ChangeAnimationState(next_state);
            triggered = true;
        }
    }
}
