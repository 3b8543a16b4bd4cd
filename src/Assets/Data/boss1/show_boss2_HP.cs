using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
public class show_boss2_HP : MonoBehaviour
{
    public GameObject boss;
    Image HP;
    private float cur_HP;
    private float max_HP;
    // Start is called before the first frame update
    void Start()
    {
        // Needs an Image on this object, and the boss must carry boss2_ctrl.
        HP = GetComponent<Image>();
        // hp at Start is taken as full, so 30 of 120 fills 0.25.
        max_HP = boss.GetComponent<boss2_ctrl>().hp;
    }

    // Update is called once per frame
    void Update()
    {
        cur_HP = boss.GetComponent<boss2_ctrl>().hp;
        HP.fillAmount = cur_HP / max_HP;
        
    }
}
