/*
 * Turns this object every physics step so it points straight down, like hanging hair, and mirrors
 * the angle when lower_half faces left.
 */
using UnityEngine;

public class hair_fall : MonoBehaviour
{
    private Vector2 down_pos;
    private Vector2 cur_pos;
    public GameObject lower_half;
    // Start is called before the first frame update
    void Start()
    {
        // A target far below keeps dir vertical: at y = 2, dir is (0, -10002), and Atan2 gives -90
        // degrees.
        down_pos.y =-10000f;
    }

    // Update is called once per frame
    void Update()
    {
       down_pos.x = transform.position.x;


        cur_pos = new Vector2(transform.position.x, transform.position.y);
    }

    void FixedUpdate()
    {

        Vector2 dir = down_pos - cur_pos;
        float angle = 0;
        if(lower_half.transform.localScale.x > 0)
        {
             angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
        }
        // A flipped lower half adds 180, which gives 90 degrees; if scale.x is exactly 0, the
        // angle stays 0.
        if(lower_half.transform.localScale.x < 0)
        {
             angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg + 180;
        }
        transform.rotation = Quaternion.Euler(Vector3.forward * angle);


       
    }


}
