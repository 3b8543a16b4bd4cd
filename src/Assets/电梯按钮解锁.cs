/*
 * Shows one elevator button per unlocked level. Start reads the saved level through
 * save_system.load_level and hides every button. Update then activates buttons 0 through level-1
 * each frame.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class 电梯按钮解锁 : MonoBehaviour
{
    public GameObject[] button;
    float level;
    
    // Start is called before the first frame update
    void Start()
    {
        level_data data = save_system.load_level();
        level = data.level;

        for (int i = 0; i < button.Length; i++)
        {
            button[i].SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Only levels 1 to 6 are handled; for example, level 3 activates buttons 0, 1 and 2. Any
        // other value, including 0, leaves every button hidden. The button array needs at least as
        // many entries as the level, or indexing throws.
        if (level == 1) button[0].SetActive(true);
        if (level == 2)
        {
            button[0].SetActive(true);
            button[1].SetActive(true);
        }
        if (level == 3)
        {
            button[0].SetActive(true);
            button[1].SetActive(true);
            button[2].SetActive(true);
        }
        if (level == 4)
        {
            button[0].SetActive(true);
            button[1].SetActive(true);
            button[2].SetActive(true);
            button[3].SetActive(true);
        }
        if (level == 5)
        {
            button[0].SetActive(true);
            button[1].SetActive(true);
            button[2].SetActive(true);
            button[3].SetActive(true);
            button[4].SetActive(true);
        }
        if (level == 6)
        {
            button[0].SetActive(true);
            button[1].SetActive(true);
            button[2].SetActive(true);
            button[3].SetActive(true);
            button[4].SetActive(true);
            button[5].SetActive(true);
        }
    }
}
