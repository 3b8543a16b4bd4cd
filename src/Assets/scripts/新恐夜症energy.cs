using UnityEngine;
using UnityEngine.UI;
public class 新恐夜症energy : MonoBehaviour
{

    private GameObject player;
    private float max_HP=100;
    private Image energy;
    private float cur_HP;
    // Start is called before the first frame update
    void Start()
    {
        energy = GetComponent<Image>();
        player = GameObject.Find("新玩家");
    }
    // Update is called once per frame
    void Update()
    {
        cur_HP = player.GetComponent<新玩家ctrl>().energy;
        // Energy is taken as out of 100, so an energy of 40 fills 0.4 of the bar.
        energy.fillAmount = cur_HP / max_HP;
    }
}
