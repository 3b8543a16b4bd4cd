/*
 * Each frame, reads 玩家控制.hp from the player and shows the one lihui image for that hp band.
 */
using UnityEngine;

public class 立绘控制 : MonoBehaviour
{
    GameObject player;
    float hp;
    public GameObject[] lihui;
    

    // Start is called before the first frame update
    void Start()
    {
        // The player is looked up once by name. If no active object has that name, player is null
        // and Update throws.
        player = GameObject.Find("小人idle lower");
    }

    // Update is called once per frame
    void Update()
    {
        hp = player.GetComponent<玩家控制>().hp;
        // The bands are: 5 or more shows lihui[0]; 3 to under 5 shows lihui[1]; above 0 to under 3
        // shows lihui[2]; 0 or less shows lihui[3]. For example, hp 4.5 shows lihui[1].
        if(hp >= 5f)
        {
            lihui[0].SetActive(true);
            lihui[1].SetActive(false);
            lihui[2].SetActive(false);
            lihui[3].SetActive(false);
        }
        else if(hp < 5f && hp >= 3f)
        {
            lihui[0].SetActive(false);
            lihui[1].SetActive(true);
            lihui[2].SetActive(false);
            lihui[3].SetActive(false);
        }
        else if(hp < 3f && hp > 0f)
        {
            lihui[0].SetActive(false);
            lihui[1].SetActive(false);
            lihui[2].SetActive(true);
            lihui[3].SetActive(false);
        }
        else if (hp <= 0f)
        {
            lihui[0].SetActive(false);
            lihui[1].SetActive(false);
            lihui[2].SetActive(false);
            lihui[3].SetActive(true);
        }
    }
}
