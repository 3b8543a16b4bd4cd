/*
 * Lets the player open a gate by standing in this object's 2D trigger and pressing E. The E prompt
 * shows on entry and hides on exit, and the active flag lets Update accept the key. Opening
 * switches on the trigger objects, hides glass and destroys this gate, so it fires once.
 */
using UnityEngine;

public class 敌人锁 : MonoBehaviour
{
    public GameObject E;
    public GameObject[] triggers;
    /// <summary>
    /// Set on every physics step while a "Player" collider stays inside, and cleared on exit.
    /// </summary>
    private bool active;//按下down的开关

    public GameObject glass;//玻璃
    void Start()
    {
        // The trigger objects stay hidden until the gate opens.
        for (int i = 0; i < triggers.Length; i++)//遍历所有触发器对象
        {
            triggers[i].SetActive(false);//设置触发器不可见

        }
        E.SetActive(false);//开始前隐藏按下E
    }

    private void FixedUpdate()
    {
        
    }

    void Update()
    {
        if (active && Input.GetKeyDown(KeyCode.E))//如果按下down，且按下e
        {
            // With an empty triggers array this body never runs, so glass, the prompt and this
            // object all stay as they are.
            for (int i = 0; i < triggers.Length; i++)//遍历所有触发器对象
            {
                triggers[i].SetActive(true);//设置触发器可见
                glass.SetActive(false);//打开玻璃
                E.SetActive(false);//隐藏按下E
                Destroy(gameObject);//销毁此系统对象


            }

        }

    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")//检测到player标签接触
        {
            active = true;//在接触范围内，允许开启开关
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")//检测到player标签接触
        {
            E.SetActive(true);//打开按下E
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")//检测到player标签离开接触范围
        {
            E.SetActive(false);//隐藏按下E
            active = false;//禁用开关
        }
    }
}
