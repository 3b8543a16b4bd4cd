/*
 * Serializable holder that copies the language string from a 语言切换 instance.
 */
using UnityEngine;

[System.Serializable]
public class language_data
{
    public string language;

    public language_data (语言切换 button)
    {
        language = button.language;
    }

}
