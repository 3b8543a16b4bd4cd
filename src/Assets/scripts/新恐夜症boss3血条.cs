using UnityEngine;
using UnityEngine.UI;
public class 新恐夜症boss3血条 : MonoBehaviour
{
    private GameObject boss;
    private Image HP;
    private float cur_HP;
    private float max_HP;
    // Start is called before the first frame update
    void Start()
    {
        boss = GameObject.Find("plant boss");
        HP = GetComponent<Image>();
        // The bar is relative to the hp read in Start. 100 left of 400 gives a fill of 0.25.
        max_HP = boss.GetComponent<植物boss_ctrl>().hp;
    }

    // Update is called once per frame
    void Update()
    {
        cur_HP = boss.GetComponent<植物boss_ctrl>().hp;
        HP.fillAmount = cur_HP / max_HP;
    }
}
