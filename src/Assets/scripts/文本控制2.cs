using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class 文本控制2 : MonoBehaviour
{
    public Text textbox;//指定文本框
    public GameObject chr1;
    public GameObject chr2;
    public string jump_lv;//调至下一个场景


    /// <summary>
    /// Starting line index; it must fall inside texts.
    /// </summary>
    public int index;//文本的类型

    /// <summary>
    /// As in the first dialogue, the final entry repeats the previous line.
    /// </summary>
    string[] texts = new string[]
   {
        "姐姐...",
        "可恶，为什么会这样。",
        "你也是灵珠的守护者吗？",
        "就是你杀了姐姐吗？",
        "没错，\n有了灵珠的力量，天下就是我的了。",
        "其他领主手上的珠子也只是时间问题。",
        "休想，把灵珠还来！",
        "休想，把灵珠还来！"

   };//改变显示文本

    void Start()
    {
        textbox.text = texts[index];//将文本框仪表指定为当前文本
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.K) && index < 8)//如果按K且文字类型小于8种
        {
            index++;//下一句台词
            textbox.text = texts[index];

            if (index == 7)
            {
                SceneManager.LoadScene(jump_lv);
            }

        }
        if (Input.GetKeyDown(KeyCode.J) && index > 0)//如果按J且文字类型大于0种
        {
            index--;//上一句台词
            textbox.text = texts[index];
        }


        // Index 0 is listed here, so chr1 is lit from the very first frame.
        if (index == 0 || index == 1 || index == 3 || index == 6 || index == 7)//黑人
        {
            chr2.GetComponent<Renderer>().material.color = new Color(0.5f, 0.5f, 0.5f);
            chr1.GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f);//高亮
        }
        if (index == 0 || index == 1)
        {
            chr2.GetComponent<Renderer>().enabled = false;
        }



        if (index == 2 || index == 4 || index == 5)//凌
        {
            chr2.GetComponent<Renderer>().enabled = true;
            chr2.GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f);//高亮
            chr1.GetComponent<Renderer>().material.color = new Color(0.5f, 0.5f, 0.5f);
        }

    }
}
