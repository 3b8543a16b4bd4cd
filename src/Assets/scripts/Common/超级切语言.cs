/*
 * Every fixed step reads the Language preference and shows the matching entry of texts: 0 for
 * Chinese, 2 for Japanese, and 1 for English or any other value. texts needs three entries
 * whenever Japanese can be stored.
 */
using UnityEngine;
using UnityEngine.UI;

public class 超级切语言 : MonoBehaviour
{
    public Text content;
    public string[] texts;
    string language;
    void Start()
    {

    }

    void FixedUpdate()
    {
        language = PlayerPrefs.GetString("Language");
        if(language == "English")
        {
            content.text = texts[1];
        }
        else if(language == "Chinese")
        {
            content.text = texts[0];
        }
        else if(language == "Japanese")
        {
            content.text = texts[2];
        }
        else
        {
            content.text = texts[1];
        }
    }
    // Update is called once per frame
    void Update()
    {

    }
}
