/*
 * After a fixed delay, loads the scene that matches the death string set on this object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class 死亡ctrl : MonoBehaviour
{
    /// <summary>
    /// Set per instance; a value that matches none of the branches means no scene is loaded.
    /// </summary>
    public string death;
    private float timer = 0;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    void FixedUpdate()
    {
        timer += 1;
        // This fires once, 160 physics steps after the object starts, because the timer keeps
        // counting past 160 and the check is an equality.
        if (timer == 160)
        {
                // Each branch maps one death name to one scene, and each scene named must be
                // included in the build for LoadScene to find it.
                if (death == "倒吊")
            {
                SceneManager.LoadScene("巨人CG");
            }
            if (death == "枪")
            {
                SceneManager.LoadScene("枪CG");
            }
            if (death == "咬")
            {
                SceneManager.LoadScene("爆炸CG");
            }
            if (death == "蘑菇")
            {
                SceneManager.LoadScene("死亡CG");
            }
            if (death == "蘑菇boss")
            {
                SceneManager.LoadScene("蘑菇cg");
            }
            if (death == "蜘蛛怪物")
            {
                SceneManager.LoadScene("蜘蛛cg");
            }
            if (death == "大嘴怪")
            {
                SceneManager.LoadScene("斩首cg");
            }
            if (death == "眼球陷阱")
            {
                SceneManager.LoadScene("眼球陷阱cg");
            }
            if (death == ("boss2"))
            {
                SceneManager.LoadScene("boss2cg");
            }
            if (death == ("dog monster"))
            {
                SceneManager.LoadScene("dog monster cg");
            }
            if (death == "zombie")
            {
                SceneManager.LoadScene("zombie cg");
            }
            if (death == "boss3")
            {
                SceneManager.LoadScene("boss3CG");
            }
            if (death == "red ball")
            {
                SceneManager.LoadScene("redballCG");
            }
            if (death == "dog monster2")
            {
                SceneManager.LoadScene("headless cg");
            }
            if (death == "final boss")
            {
                SceneManager.LoadScene("final boss cg");
            }
        }

    }
}
