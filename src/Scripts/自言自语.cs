using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Dialogue shown when the player enters the trigger. Game time is paused until the lines run out,
/// then this object is destroyed.
/// </summary>
public class 自言自语 : MonoBehaviour
{
    public Text textbox;
    public GameObject canvas;
    [TextArea(1, 10)]
    public string[] texts_Chinese = new string[]
    {

        " ",
        "我透，居然是胶衣。",
        "你就是来清理的大剑吗。穿着制服，还是个小鬼吗。",
        "离初代大剑被制造出来只过了20年，我算是最年长的一批大剑了。 请给我对现场的分析结果",
        "目前来看缝隙的裂口出现在建筑内，我们已经封锁了周边区域。有几只从出口出来的变异体已经被拔除，应该是寄生型的生物，不排除有强大母体的可能性",
        "那既然我被传唤至此，说明有生还者吗？",
        "感染区域内电讯号无法传播，并无法探明是否有生还者 但寄生型的生物会优先试图感染而不是杀死猎物。",
        "我明白了。如果20分钟后我还没有出来，说明我已战败身亡。 请将整栋建筑隔离。",
        "我明白了。如果20分钟后我还没有出来，说明我已战败身亡。请将整栋建筑隔离。",


    };

    [TextArea(1, 10)]
    public string[] texts_English = new string[]
    {


    };
    [TextArea(1, 10)]
    public string[] texts_Japanese = new string[]
    {


    };
    public string language;

    public int index;
    bool is_talking;
    bool can_talk;
    // Start is called before the first frame update
    void Start()
    {
        canvas.SetActive(false);
        language_data data = save_system.load_Language();
        // language must be exactly Chinese, English or Japanese. Any other value shows no text,
        // but clicks still advance index.
        language = data.language;
    }

    // Update is called once per frame
    void Update()
    {
        if (can_talk && is_talking == false)
        {
            // Mouse input still reads while timeScale is 0, so clicking can move the dialogue on
            // while paused.
            Time.timeScale = 0;
            canvas.SetActive(true);
            is_talking = true;
        }

        if (is_talking && Input.GetMouseButtonDown(0))
        {
            index++;
        }


        if (language == "Chinese")
        {
            textbox.text = texts_Chinese[index];
            if (index == texts_Chinese.Length - 1)
            {
                can_talk = false;
                Time.timeScale = 1;
                is_talking = false;
                canvas.SetActive(false);
                index = 0;
                // Destroyed after finishing, so the dialogue plays only once per scene load.
                Destroy(gameObject);
            }
        }
        if (language == "English")
        {
            textbox.text = texts_English[index];
            if (index == texts_English.Length - 1)
            {
                can_talk = false;
                Time.timeScale = 1;
                is_talking = false;
                canvas.SetActive(false);
                index = 0;
                Destroy(gameObject);
            }
        }
        if (language == "Japanese")
        {
            textbox.text = texts_Japanese[index];
            if (index == texts_Japanese.Length - 1)
            {
                can_talk = false;
                Time.timeScale = 1;
                is_talking = false;
                canvas.SetActive(false);
                index = 0;
                Destroy(gameObject);
            }
        }
        
        

    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            can_talk = true;          
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            can_talk = false;
            // Restores time if the player leaves mid-dialogue. The object is destroyed here too,
            // so leaving early skips the rest.
            if (Time.timeScale == 0)
            {
                Time.timeScale = 1;
            }
            is_talking = false;
            canvas.SetActive(false);
            index = 0;
            Destroy(gameObject);
        }
    }
    

}
