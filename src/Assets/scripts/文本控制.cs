/*
 * Steps through a fixed list of dialogue lines: K moves forward and J moves back. Reaching the
 * last line loads the jump_lv scene. Each frame the speaker is lit at full colour and the other is
 * dimmed to half grey, according to the current index.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class 文本控制 : MonoBehaviour
{
    public Text textbox;//指定文本框
    public GameObject chr1;
    public GameObject chr2;
    public string jump_lv;//调至下一个场景
    
    /// <summary>
    /// Starting line; set in the Inspector, and it must be a valid index into texts.
    /// </summary>
    public int index;//文本的类型

    /// <summary>
    /// The last two entries are identical, so the line shown when the scene loads at index 7
    /// matches the one before it.
    /// </summary>
    string[] texts = new string[]
   {
        " ",
        "姐姐!",
        "凌！你没事吧？",
        "我还好，发生什么事了？",
        "联合军的人攻进来了，肯定是为了灵珠。",
        "神殿必须有人去守护，我先走一步了，\n 这里的敌人就交给你了。",
        "好，要小心啊姐姐",
        "好，要小心啊姐姐"

   };//改变显示文本

    void  Start()
    {
        textbox.text=texts[index];//将文本框仪表指定为当前文本
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.K) && index < 8)//如果按K且文字类型小于8种
        {
            index++;//下一句台词
            textbox.text = texts[index];

            // Going from 6 to 7 loads the next scene on that same key press.
            if (index == 7)
            {
                SceneManager.LoadScene(jump_lv);
            }

        }
        if (Input.GetKeyDown(KeyCode.J) && index >0)//如果按J且文字类型大于0种
        {
            index--;//上一句台词
            textbox.text = texts[index];
        }
       
        // At index 0 neither branch matches, so both renderers keep their last colours.
        if (index==1|| index ==3|| index == 3 || index == 6 || index == 7)//黑人
        {
            chr2.GetComponent<Renderer>().material.color = new Color(0.5f, 0.5f, 0.5f);
            chr1.GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f);//高亮
        }
        
        if(index == 2||index == 4|| index == 5)//凌
        {
            chr2.GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f);//高亮
            chr1.GetComponent<Renderer>().material.color = new Color(0.5f, 0.5f, 0.5f);
        }
 
    }
}
