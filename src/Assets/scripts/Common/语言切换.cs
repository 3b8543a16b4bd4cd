/*
 * Runs the language menu. Start restores the saved language; when the stored value is missing or
 * unknown, it falls back to English and saves that, then hides the four language buttons.
 * show_button swaps buttons 0 and 6 out for the language buttons. back, and each change method
 * after setting and saving its language, swap them back.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class 语言切换 : MonoBehaviour
{
    public string language = "Chinese";

    public GameObject button1;
    public GameObject button2;
    public GameObject button3;
    public GameObject button4;
    public GameObject button0;
    public GameObject button6;
    public GameObject button;


    // Start is called before the first frame update
    void Start()
    {
        language_data data = save_system.load_Language();
        // data?.language yields null when nothing is loaded, and the check below treats that like
        // any unknown value.
        language = data?.language;

        if(language != "Chinese" && language != "English" && language != "Japanese")
        {
            language = "English";
            // save_system receives the 语言切换 component on button, which need not be this one.
            save_system.save_Language(button.GetComponent<语言切换>());
        }

        button1.SetActive(false);
        button2.SetActive(false);
        button3.SetActive(false);
        button4.SetActive(false);
    }
    public void show_button()
    {
        button1.SetActive(true);
        button2.SetActive(true);
        button3.SetActive(true);
        button4.SetActive(true);
        button0.SetActive(false);
        button6.SetActive(false);
    }
    public void back()
    {
        button1.SetActive(false);
        button2.SetActive(false);
        button3.SetActive(false);
        button4.SetActive(false);
        button0.SetActive(true);
        button6.SetActive(true);
    }
    public void change_Eng()
    {
        language = "English";
        save_system.save_Language(button.GetComponent<语言切换>());
        button1.SetActive(false);
        button2.SetActive(false);
        button3.SetActive(false);
        button4.SetActive(false);
        button0.SetActive(true);
        button6.SetActive(true);
    }

    public void change_CN()
    {
        language = "Chinese";
        save_system.save_Language(button.GetComponent<语言切换>());
        button1.SetActive(false);
        button2.SetActive(false);
        button3.SetActive(false);
        button4.SetActive(false);
        button0.SetActive(true);
        button6.SetActive(true);
    }

    public void change_JP()
    {
        language = "Japanese";
        save_system.save_Language(button.GetComponent<语言切换>());
        button1.SetActive(false);
        button2.SetActive(false);
        button3.SetActive(false);
        button4.SetActive(false);
        button0.SetActive(true);
        button6.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
