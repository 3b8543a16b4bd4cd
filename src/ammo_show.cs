/*
 * Each frame reads the player's shooting component and, for gun 1 or gun 2, tints the text and
 * writes loaded over total ammo, so ammo 5 with total_ammo 30 shows as "ammo: 5/30".
 */
using UnityEngine;
using UnityEngine.UI;

public class ammo_show : MonoBehaviour
{
    public GameObject player;
    public Text textbox;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(player.GetComponent<shooting>().gun_number == 1f)
        {
            textbox.GetComponent<Text>().color = new Color(0.588f, 0.925f, 1f);
            textbox.text = "ammo: " + player.GetComponent<shooting>().ammo.ToString() + "/" + player.GetComponent<shooting>().total_ammo.ToString();
        }
        // Any other gun_number value leaves the last text and colour in place.
        if(player.GetComponent<shooting>().gun_number == 2f)
        {
            textbox.GetComponent<Text>().color = new Color(1f, 0.588f, 0.672f);
            textbox.text = "ammo: " + player.GetComponent<shooting>().ammo2.ToString() + "/" + player.GetComponent<shooting>().total_ammo2.ToString();
        }
    }
}
