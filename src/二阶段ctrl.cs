/*
 * Darkens two backgrounds after the boss dies. Start records bg's colour, and each physics step
 * both sprites get the stored colour. Once boss hp is at or below 0, timer values 1 to 229 each
 * lower green and blue by 0.002, a total drop of 0.458. The colour is applied before the
 * decrement, so it lags by one step.
 */
using UnityEngine;

public class 二阶段ctrl : MonoBehaviour

{
    public GameObject boss1;
    public GameObject bg;
    public GameObject bg2;
    float r;
    float g;
    float b;
    float a;
    float timer;

    // Start is called before the first frame update
    void Start()
    {
        r = bg.GetComponent<SpriteRenderer>().color.r;
        g = bg.GetComponent<SpriteRenderer>().color.g;
        b = bg.GetComponent<SpriteRenderer>().color.b;
        a = bg.GetComponent<SpriteRenderer>().color.a;
    }

    // Update is called once per frame
    void Update()
    {
        

    }

    private void FixedUpdate()
    {
        if (boss1.GetComponent<boss5_ctrl>().hp <= 0) { timer++; }
        bg.GetComponent<SpriteRenderer>().color = new Color(r, g, b, a);
        bg2.GetComponent<SpriteRenderer>().color = new Color(r, g, b, a);
        if(timer > 0 && timer < 230)
        {
            g -= 0.002f;
            b -= 0.002f;
        }
    }
}
