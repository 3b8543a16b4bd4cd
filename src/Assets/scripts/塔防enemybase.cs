using UnityEngine;

public class 塔防enemybase : MonoBehaviour
{
    public GameObject golbin1;
    public GameObject pos;
    float timer;
    // Start is called before the first frame update
    void Start()
    {
        
    }
    void FixedUpdate()
    {
        timer+=1;
        // Spawns golbin1 every 300 physics steps, first at step 300. That is 6 seconds at the
        // default step.
        if(timer%300 == 0)
        {
            Instantiate(golbin1,pos.transform.position,Quaternion.identity);
        }
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
