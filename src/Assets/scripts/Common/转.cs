using UnityEngine;

public class 转 : MonoBehaviour
{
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
        // Inside FixedUpdate, Time.deltaTime is the fixed timestep, so this spins 500 degrees per
        // second around z.
        this.transform.Rotate(0, 0, 500 * Time.deltaTime);
    }
}
