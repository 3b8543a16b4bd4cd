using UnityEngine;
using UnityEngine.UI;

public class HP_show : MonoBehaviour
{

    private float max_HP = 6;
    private GameObject player;
    private Image HP;
    private float cur_HP;
    // Start is called before the first frame update
    void Start()
    {
        HP = GetComponent<Image>();

        player = GameObject.Find("玩家玩家玩家玩家玩家玩家玩家");
    }

    // Update is called once per frame
    void Update()
    {
        
        cur_HP = player.GetComponent<玩家控制>().hp;
        // fillAmount takes a 0 to 1 fraction, so hp 3 of max 6 fills half the bar.
        HP.fillAmount = cur_HP / (max_HP);
        
    }
}
