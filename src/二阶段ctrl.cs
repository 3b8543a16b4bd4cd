using UnityEngine;

public class 二阶段ctrl : MonoBehaviour

{
    public GameObject boss1;
    public GameObject bg;
    public GameObject bg2;
    float a;
    float b;
    float c;
    float d;
    float timer;

    // Start is called before the first frame update
    void Start()
    {
        a = bg.GetComponent<SpriteRenderer>().color.r;
        b = bg.GetComponent<SpriteRenderer>().color.g;
        c = bg.GetComponent<SpriteRenderer>().color.b;
        d = bg.GetComponent<SpriteRenderer>().color.a;
    }

    // Update is called once per frame
    void Update()
    {
        

    }

    private void FixedUpdate()
    {
        if (boss1.GetComponent<boss5_ctrl>().hp <= 0) { timer++; }
        bg.GetComponent<SpriteRenderer>().color = new Color(a, b, c, d);
        bg2.GetComponent<SpriteRenderer>().color = new Color(a, b, c, d);
        if(timer > 0 && timer < 230)
        {
            b -= 0.002f;
            c -= 0.002f;
        }
    }
}
