using UnityEngine;

public class 怪物生成 : MonoBehaviour
{
    public GameObject monster1;
    public GameObject monster2;
    public GameObject monster3;
    // Start is called before the first frame update
    void Start()
    {
        // n is in [0,100). Below 20 gives monster2 (20%), 20 to below 40 gives monster3 (20%), 40
        // and up gives monster1 (60%). Exactly one spawns.
        float n = Random.Range(0f,100f);
        if (n>=40)
            Instantiate(monster1,gameObject.transform.position,Quaternion.identity);
        if (n<20)
            Instantiate(monster2, gameObject.transform.position, Quaternion.identity);
        if (n>=20&&n<40)
            Instantiate(monster3, gameObject.transform.position, Quaternion.identity);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
