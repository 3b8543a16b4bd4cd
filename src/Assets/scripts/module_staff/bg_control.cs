/*
 * Parallax background: each physics step places the object at its start position plus the camera's
 * x and y scaled by effect and effect2.
 */
using UnityEngine;

public class bg_control : MonoBehaviour
{

    float length;
    float height;

    float start_pos_x;
    float start_pos_y;

    public GameObject cam;

    public float effect;

    public float effect2;

    Vector3 velocity;

    float dist;
    float dist2; 


    // Start is called before the first frame update
    void Start()
    {
        start_pos_x = transform.position.x;
        start_pos_y = transform.position.y;
       
    }

    // Update is called once per frame
    void Update()
    {
       
    }

    private void FixedUpdate()
    {
        // For example, camera x of 10 with effect 0.5 gives an offset of 5; effect 1 follows the
        // camera fully and 0 keeps the object fixed.
        dist = (cam.transform.position.x) * effect;
        dist2 = (cam.transform.position.y)*effect2;

        transform.position = new Vector3(start_pos_x +dist , start_pos_y + dist2, transform.position.z);

    }

    private void LateUpdate()
    {

    }


}
