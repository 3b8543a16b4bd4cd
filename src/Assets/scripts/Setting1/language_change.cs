using UnityEngine;

public class language_change : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        if (string.IsNullOrEmpty(PlayerPrefs.GetString("Language")))
        {
            PlayerPrefs.SetString("Language", "English");
        }
    }

    public void change_to_english()
    {
        PlayerPrefs.SetString("Language", "English");
    }

    public void change_to_chinese()
    {
        
        PlayerPrefs.SetString("Language", "Chinese");
    }

    public void change_to_japanese()
    {
        PlayerPrefs.SetString("Language", "Japanese");
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
