/*
 * HUD label that copies one counter from the player object into a Text each frame. objectType
 * picks the counter: 1 sticks, 2 medicine, 3 gold, 4 level. Any other value leaves the text
 * unchanged.
 */
using UnityEngine.UI;
using UnityEngine;

public class 新恐夜showtext : MonoBehaviour
{
    /// <summary>
    /// Found by name once in Start, so a player object with that name must exist when this starts.
    /// </summary>
    private GameObject player;
    public int objectType;
    public Text text;
    private float number;
    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.Find("新玩家");
    }

    // Update is called once per frame
    void Update()
    {
        //objectType=1是木棍的数量
        if (objectType == 1)
        {
            // The value is read into a float, so the number is formatted by float.ToString.
            number = player.GetComponent<新玩家ctrl>().stick_number;

            text.text = "x " + number.ToString();
        }

        //objectType=2是血瓶的数量
        if (objectType == 2)
        {
            number = player.GetComponent<新玩家ctrl>().med_number;

            text.text = "x " + number.ToString();
        }
        //objectType=3是金币的数量
        if (objectType == 3)
        {
            number = player.GetComponent<新玩家ctrl>().gold;

            // Gold and level use their own prefixes instead of the "x " count format.
            text.text = " $ = " + number.ToString();
        }
        //等级
        if (objectType == 4)
        {
            number = player.GetComponent<新玩家ctrl>().level;

            text.text = " level: " + number.ToString();
        }

    }
}
