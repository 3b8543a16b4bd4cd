/*
 * Runs a stationary biting enemy on fixed-step counters. When its attack collider reports contact
 * and the cooldown has run out, it plays the bite clip and sound and enables its weapon for two
 * steps. It returns to idle after 170 steps.
 */
using UnityEngine;

public class 食人花ctrl : MonoBehaviour
{
    public string current_state;
    public Animator animator;
    public AudioSource audio_source;
    public AudioClip bite;
    public GameObject atk_collider;
    public GameObject weapon;
    private string monster_idle = "mouth idle";//怪物idle接底的形式
    private string monster_atk = "mouth atk";//怪物攻击中
    /// <summary>
    /// Drops by one per fixed step, so the first bite can start no earlier than step 40.
    /// </summary>
    private float atk_cd = 40;
    private bool is_atk = false;//是否在攻击
    private float atk_timer = 0;
    void ChangeAnimationState(string new_state)
    {
        //停顿，即保持当前状态
        if (current_state == new_state)
        {
            return;
        }
        animator.Play(new_state);                      //如果动画切换了，快速切换状态
        current_state = new_state;
    }
    void FixedUpdate()
    {
        atk_cd--;
        if (atk_collider.GetComponent<trigger_collider_ctrl>().is_collide && atk_cd <= 0)
        {
            is_atk = true;
        }
        //播放攻击动画
        if (is_atk == true)
        {
            atk_timer++;
        }
        if (atk_timer == 1)
        {
            ChangeAnimationState(this.monster_atk);
        }
        if(atk_timer == 1)
        {
            audio_source.PlayOneShot(bite);
        }
        // The weapon is live for steps 39 and 40 only.
        if (atk_timer == 39)
        {
            weapon.SetActive(true);
        }
        if (atk_timer == 41)
        {
            weapon.SetActive(false);
        }
        // Resets to a 40-step cooldown, so while contact lasts, bites start 209 steps apart.
        if (atk_timer == 170)
        {
            is_atk = false;
            atk_timer = 0;
            atk_cd = 40;
            ChangeAnimationState(this.monster_idle);

        }
    }
    // Start is called before the first frame update
    void Start()
    {
        weapon.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
