/*
 * Switches between two UI states. Start and hideButton show button1 and button2 and hide button3,
 * button4 and pannel; showButton does the reverse.
 */
using UnityEngine;

public class 确定开始 : MonoBehaviour
{
    public GameObject button1, button2, button3, button4, pannel;
    // Start is called before the first frame update
    void Start()
    {
        button1.SetActive(true);
        button2.SetActive(true);
        button3.SetActive(false);
        button4.SetActive(false);
        pannel.SetActive(false);
    }

    /// <summary>
    /// Both methods set all five objects, so repeating either call leaves the same state.
    /// </summary>
    public void showButton()
    {
        button1.SetActive(false);
        button2.SetActive(false);
        button3.SetActive(true);
        button4.SetActive(true);
        pannel.SetActive(true);
    }

    public void hideButton()
    {
        button1.SetActive(true);
        button2.SetActive(true);
        button3.SetActive(false);
        button4.SetActive(false);
        pannel.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
