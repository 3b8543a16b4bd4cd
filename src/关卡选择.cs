/*
 * Switches a menu between two views. Start shows only the buttons. selectLevel hides every button
 * and shows the map, confirm, cancel and description objects. Back reverses that. Confirm loads
 * the scene whose name is stored in level.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class 关卡选择 : MonoBehaviour

{
    public GameObject[] buttons;
    public GameObject confirm;
    public GameObject cancell;
    public GameObject map;
    public GameObject description;
    public string level;
    // Start is called before the first frame update
    void Start()
    {
        map.SetActive(false);
        confirm.SetActive(false); 
        cancell.SetActive(false);
        description.SetActive(false);
    }

    public void selectLevel()
    {
       
        // Loops over every entry, so a null element in the array would throw here.
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].SetActive(false);
        }
        map.SetActive(true);
        confirm.SetActive(true);
        cancell.SetActive(true);
        description.SetActive(true);
    }

    public void Back()
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].SetActive(true);
        }
        map.SetActive(false);
        confirm.SetActive(false);
        cancell.SetActive(false);
        description.SetActive(false);
    }
 
    public void Confirm()
    {
        SceneManager.LoadScene(level);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
