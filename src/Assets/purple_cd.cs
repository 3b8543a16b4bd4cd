using UnityEngine;
using UnityEngine.UI;
public class purple_cd : MonoBehaviour
{
    GameObject player;
    float max_cd = 600f;
    Image cd;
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
        cur_cd = player.GetComponent<新玩家ctrl>().purple_cd;
        wut = (max_cd - cur_cd) / max_cd;
        if (wut == 1)
        {
            cd.fillAmount = 0;
        }
        else { cd.fillAmount = wut; }
        

    }
}
