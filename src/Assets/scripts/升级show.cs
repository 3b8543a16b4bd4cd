/*
 * Shows an upgrade label in the saved language, followed by one of the player's current stats and
 * a fixed cap, and rebuilds it every physics step. Start finds the player by the name "新玩家", then
 * FixedUpdate picks the base text and appends the stat selected by type.
 */
using UnityEngine;
using UnityEngine.UI;
public class 升级show : MonoBehaviour
{
    public Text text;
    /// <summary>
    /// Index 0 is Chinese, 1 English and 2 Japanese; English is also the fallback, so at least two
    /// entries are needed, and three once Japanese is chosen.
    /// </summary>
    public string[] text_array;
    string basetext;
    public int type;
    string language;
    GameObject player;
    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.Find("新玩家");
    }
    void FixedUpdate()
    {
        language = PlayerPrefs.GetString("Language");
        if (language == "English")
        {
            basetext = text_array[1];
        }
        else if(language == "Chinese")
        {
            basetext = text_array[0];
        }
        else if(language == "Japanese")
        {
            basetext = text_array[2];
        }
        else
        {
            basetext = text_array[1];
        }
        if (type == 1)
        {
            // With atk_damage at 2 the label ends in "2/4)"; type 5 shows the base text alone and
            // any other type leaves the text as it was.
            text.text = basetext + player.GetComponent<新玩家ctrl>().atk_damage.ToString() + "/4)";
        }
        if (type == 2)
        {
            text.text = basetext + player.GetComponent<新玩家ctrl>().receive_damage.ToString() + "/0.5)";
        }
        if (type == 3)
        {
            text.text = basetext + player.GetComponent<新玩家ctrl>().max_energy.ToString() + "/200)";
        }
        if (type == 4)
        {
            text.text = basetext + player.GetComponent<新玩家ctrl>().energy_regen.ToString() + "/1)";
        }
        if(type == 5)
        {
            text.text = basetext;
        }
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
