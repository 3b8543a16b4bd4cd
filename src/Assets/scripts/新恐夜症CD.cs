using UnityEngine;
using UnityEngine.UI;

public class 新恐夜症CD : MonoBehaviour
{
    private GameObject player;
    private float max_cd=340f;
    private Image cd;
    private float cur_cd;
    private float wut;
    // Start is called before the first frame update
    void Start()
    {
        cd = GetComponent<Image>();
        player = GameObject.Find("新玩家");
    }
   
    // Update is called once per frame
    void Update()
    {
        cur_cd = player.GetComponent<新玩家ctrl>().range_cd;
        // The fill is the elapsed share of the cooldown. With range_cd 85, wut is (340-85)/340 =
        // 0.75. With range_cd 0 it is exactly 1, which is shown as empty.
        wut =(max_cd-cur_cd)/max_cd ;
        if(wut ==1)
        {
            cd.fillAmount = 0;
        }
        else
        {
            cd.fillAmount = wut;
        }
    
    }
}
