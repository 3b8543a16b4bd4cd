/*
 * Shows portrait images that match the player's state. Start hides every portrait except the
 * first. Each frame, Update reads is_dead, HP and enemy_number from the 新玩家ctrl on the object
 * named "新玩家" and switches portraits: index 0 at full HP 6, index 3 at HP 3 or below while alive,
 * and on death index 2 plus one portrait picked by enemy_number. The inspector array must hold at
 * least 17 entries, because index 16 is the highest one used.
 */
using UnityEngine;

public class 新立绘控制 : MonoBehaviour
{
    private GameObject player;
    public GameObject[] lihui;
    // Start is called before the first frame update
    void Start()
    {
        // The player is found by name once. If no object is called "新玩家", player stays null and
        // every GetComponent call in Update fails.
        player = GameObject.Find("新玩家");
        // The loop starts at 1, so lihui[0] keeps the active state it was given in the editor; all
        // the others begin hidden.
        for (int i = 1; i < lihui.Length; i++)
        {
            lihui[i].SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // HP 4 and 5 match neither of these two branches, so the last portrait stays up. For
        // example, a drop from 6 to 5 keeps index 0, and the drop to 3 swaps it for index 3.
        if (player.GetComponent<新玩家ctrl>().is_dead == false && player.GetComponent<新玩家ctrl>().HP == 6)
        {
            lihui[0].SetActive(true);//正常
            lihui[3].SetActive(false);//受伤了
        }
        if (player.GetComponent<新玩家ctrl>().is_dead == false && player.GetComponent<新玩家ctrl>().HP <=3)
        {
            lihui[0].SetActive(false);//正常
            lihui[3].SetActive(true);//还能活
        }
        // Nothing in this script turns index 2 or the enemy portrait off again, so once death is
        // seen they stay active.
        if (player.GetComponent<新玩家ctrl>().is_dead == true)
        {
            lihui[0].SetActive(false);//正常
            lihui[3].SetActive(false);//受伤了
            lihui[2].SetActive(true);//死了
            // enemy_number picks one extra portrait. Several values share an image: 7, 8, 12, 13,
            // 15 and 22 all use index 8, 1 and 9 use index 1, and 20 and 21 use index 16. Any
            // value without a branch adds nothing beyond index 2.
            if (player.GetComponent<新玩家ctrl>().enemy_number == 1)
            {
                lihui[1].SetActive(true);
            }
            if (player.GetComponent<新玩家ctrl>().enemy_number == 2)
            {
                lihui[4].SetActive(true);
            }
            if (player.GetComponent<新玩家ctrl>().enemy_number == 3)
            {
                lihui[5].SetActive(true);
            }
            if (player.GetComponent<新玩家ctrl>().enemy_number == 4)
            {
                lihui[6].SetActive(true);
            }
            if (player.GetComponent<新玩家ctrl>().enemy_number == 6)
            {
                lihui[7].SetActive(true);
            }
            if (player.GetComponent<新玩家ctrl>().enemy_number == 7)
            {
                lihui[8].SetActive(true);
            }
            if (player.GetComponent<新玩家ctrl>().enemy_number == 8)
            {
                lihui[8].SetActive(true);
            }
            if (player.GetComponent<新玩家ctrl>().enemy_number == 9)
            {
                lihui[1].SetActive(true);
            }
            if (player.GetComponent<新玩家ctrl>().enemy_number == 10)
            {
                lihui[9].SetActive(true);
            }
            if (player.GetComponent<新玩家ctrl>().enemy_number == 11)
            {
                lihui[10].SetActive(true);
            }
            if (player.GetComponent<新玩家ctrl>().enemy_number == 12)
            {
                lihui[8].SetActive(true);
            }
            if (player.GetComponent<新玩家ctrl>().enemy_number == 13)
            {
                lihui[8].SetActive(true);
            }
            if (player.GetComponent<新玩家ctrl>().enemy_number == 14)
            {
                lihui[11].SetActive(true);
            }
            if (player.GetComponent<新玩家ctrl>().enemy_number == 15)
            {
                lihui[8].SetActive(true);
            }
            if (player.GetComponent<新玩家ctrl>().enemy_number == 16)
            {
                lihui[12].SetActive(true);
            }
            if (player.GetComponent<新玩家ctrl>().enemy_number == 17)
            {
                lihui[13].SetActive(true);
            }
            if (player.GetComponent<新玩家ctrl>().enemy_number == 18)
            {
                lihui[14].SetActive(true);
            }
            if (player.GetComponent<新玩家ctrl>().enemy_number == 19)
            {
                lihui[15].SetActive(true);
            }
            if (player.GetComponent<新玩家ctrl>().enemy_number == 20)
            {
                lihui[16].SetActive(true);
            }
            if (player.GetComponent<新玩家ctrl>().enemy_number == 21)
            {
                lihui[16].SetActive(true);
            }
            if (player.GetComponent<新玩家ctrl>().enemy_number == 22)
            {
                lihui[8].SetActive(true);
            }


        }
    }
}
