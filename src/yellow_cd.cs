using UnityEngine;
using UnityEngine.UI;

public class yellow_cd : MonoBehaviour
{

    GameObject player;
    Image cd;
    float max_cd = 400;
    float cur_cd;
    float wut;
    // Start is called before the first frame update
    void Start()
    {
        cd = GetComponent<Image>();
        player = GameObject.Find("新玩家");
    }

    // Update is called once per frame
    void Update()
    {
        cur_cd = player.GetComponent<新玩家ctrl>().yellow_cd;
        wut = (max_cd - cur_cd) / max_cd;
        if (wut == 1) { cd.fillAmount = 0; return; }
        cd.fillAmount = wut;

    }
}
