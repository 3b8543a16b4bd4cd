/*
 * Limits level buttons to saved progress. Start enables all of them, then every fixed step
 * disables each button from index level_lock onward. With level_lock 3 and five buttons, buttons 3
 * and 4 stay disabled. A missing key reads as 0 and disables them all.
 */
using UnityEngine;
using UnityEngine.UI;

public class 超级level限制 : MonoBehaviour
{
    public Button[] levels;
    int level;

    void Start()
    {
        level = PlayerPrefs.GetInt("level_lock");
        for (int i = 0; i < levels.Length; i++)
        {
            levels[i].interactable = true;


        }
    }

    void FixedUpdate()
    {
        for (int i = level; i < levels.Length; i++)
        {

            levels[i].interactable = false;

        }
    }
    // Update is called once per frame
    void Update()
    {

    }
}
