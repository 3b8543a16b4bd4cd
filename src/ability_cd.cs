using UnityEngine;
using UnityEngine.UI;

public class ability_cd : MonoBehaviour
{
    public GameObject player;
    private Image cd;
    private float cur_cd;
    private float max_cd = 130f;
    private float wut;
    // Start is called before the first frame update
    void Start()
    {
        cd = GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        cur_cd = player.GetComponent<玩家控制>().charge_timer;
        wut = (max_cd - cur_cd) / max_cd;
        if (wut == 1f){
            cd.fillAmount = 0f;
        }
        else{
            cd.fillAmount = wut;
        }
    }
}
