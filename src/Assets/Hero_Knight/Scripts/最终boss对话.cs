/*
 * Runs a modal dialogue near a trigger zone. When the player is inside and presses E, time stops
 * through Time.timeScale, the canvas opens, and each left click shows the next line from the array
 * for the saved language. Clicking past the last line restores time, hides the UI, activates
 * end_dark and destroys this object. Leaving the zone instead cancels the dialogue and resets it
 * to the first line.
 */
using UnityEngine;
using UnityEngine.UI;

public class 最终boss对话 : MonoBehaviour
{
    public GameObject sign;
    public Text textbox;
    public GameObject canvas;

    /// <summary>
    /// The three language arrays are indexed by the same counter and hold seven lines each. A new
    /// line must be added to every array to keep them aligned.
    /// </summary>
    public string[] texts_Chinese = {"（简体中文）体验虫洞实验(实验的任务是探索一个可能的异维空间。)",
                             "（简体中文）体验虫洞实验终结，实验验证异维空间穿越可能性,达成实验目的。",
                             "（简体中文）必须将实验人员毁灭。",
                             "（简体中文）遇到的幸存者无关于实验分部。为即将进行的收回任务做好准备。这任务我们已经准备好了。",
                             "（简体中文）遇到的幸存者人类具备侵略性。为即将进行的收回任务做好准备",
                             "（简体中文）你的存在不可谓不是残酷的玩笑，赶赴到终焉吧。",
                             "（简体中文）摸到光辉之钥后感受到打开光明之门的力量，双眼将观测他人的罪恶，将摧毁这不公的世界，将消抹不义，每一次行动喜爱是正义的。"
    };
    public string[] texts_English = {"（英文）体验虫洞实验(实验的任务是探索一个可能的异维空间。)",
                             "（英文）体验虫洞实验终结，实验验证异维空间穿越可能性,达成实验目的。",
                             "（英文）必须将实验人员毁灭。",
                             "（英文）遇到的幸存者无关于实验分部。为即将进行的收回任务做好准备。这任务我们已经准备好了。",
                             "（英文）遇到的幸存者人类具备侵略性。为即将进行的收回任务做好准备",
                             "（英文）你的存在不可谓不是残酷的玩笑，赶赴到终焉吧。",
                             "（英文）摸到光辉之钥后感受到打开光明之门的力量，双眼将观测他人的罪恶，将摧毁这不公的世界，将消抹不义，每一次行动喜爱是正义的。"
    };
    public string[] texts_Japanese = {"（日语）体验虫洞实验(实验的任务是探索一个可能的异维空间。)",
                             "（日语）体验虫洞实验终结，实验验证异维空间穿越可能性,达成实验目的。",
                             "（日语）必须将实验人员毁灭。",
                             "（日语）遇到的幸存者无关于实验分部。为即将进行的收回任务做好准备。这任务我们已经准备好了。",
                             "（日语）遇到的幸存者人类具备侵略性。为即将进行的收回任务做好准备",
                             "（日语）你的存在不可谓不是残酷的玩笑，赶赴到终焉吧。",
                             "（日语）摸到光辉之钥后感受到打开光明之门的力量，双眼将观测他人的罪恶，将摧毁这不公的世界，将消抹不义，每一次行动喜爱是正义的。"
    };
    private bool is_talking = false;
    private bool can_talk = false;
    public string language;
    public GameObject end_dark;
    /// <summary>
    /// Current line; it resets to 0 when the dialogue closes or the player leaves.
    /// </summary>
    public int index;
    void Start()
    {
        sign.SetActive(false);

        canvas.SetActive(false);
        // The language is read once from save_system at Start. Values other than "Chinese",
        // "English" or "Japanese" match no branch in Update, so no text is shown and clicking
        // never reaches the closing step.
        language_data data = save_system.load_Language();
        language = data.language;
    }
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.E) && can_talk && !is_talking)
        {
            // timeScale 0 freezes physics and time-scaled motion, but Update and Input keep
            // running, so clicks can still advance the text.
            Time.timeScale = 0;
            canvas.SetActive(true);
            is_talking = true;
        }
        // The click is counted before the text is chosen, so the new line appears in the same
        // frame.
        if (is_talking && Input.GetMouseButtonDown(0))
        {
            index += 1;
        }
        if (language == "Chinese")
        {

            if (index < texts_Chinese.Length) textbox.text = texts_Chinese[index];
            // With seven lines, the line at index 6 is the last one shown. The next click makes
            // index 7, which equals Length and closes the dialogue.
            if (index == texts_Chinese.Length)
            {
                can_talk = false;
                Time.timeScale = 1;
                sign.SetActive(false);

                is_talking = false;
                canvas.SetActive(false);
                index = 0;
                // end_dark is turned on before this object destroys itself, so the follow-up scene
                // object is not lost with it.
                end_dark.SetActive(true);
                
                Destroy(gameObject);
            }
        }
        if (language == "English")
        {

            if (index < texts_English.Length) textbox.text = texts_English[index];
            if (index == texts_English.Length)
            {
                can_talk = false;
                Time.timeScale = 1;
                sign.SetActive(false);

                is_talking = false;
                canvas.SetActive(false);
                index = 0;
                end_dark.SetActive(true);

                Destroy(gameObject);
            }
        }
        if (language == "Japanese")
        {

            if (index < texts_Japanese.Length) textbox.text = texts_Japanese[index];
            if (index == texts_Japanese.Length)
            {
                can_talk = false;
                Time.timeScale = 1;
                sign.SetActive(false);

                is_talking = false;
                canvas.SetActive(false);
                index = 0;
                end_dark.SetActive(true);

                Destroy(gameObject);
            }
        }
    }
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            can_talk = true;
            sign.SetActive(true);
        }
    }
    /// <summary>
    /// Exiting mid-dialogue undoes what E set up and restores time only if it was paused.
    /// </summary>
    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            can_talk = false;
            if (Time.timeScale == 0)
            {
                Time.timeScale = 1;
            }
            sign.SetActive(false);

            is_talking = false;
            canvas.SetActive(false);
            index = 0;
        }
    }
}
