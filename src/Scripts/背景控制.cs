using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class 背景控制 : MonoBehaviour
{
    float length, height;
    float start_pos_x, start_pos_y;
    public GameObject cam;
    public float effect;
    Vector3 velocity;

    float dist;
    float dist2;
    // Start is called before the first frame update
    void Start()
    {
        start_pos_x = transform.position.x;
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void FixedUpdate()
    {
        dist = cam.transform.position.x * effect;
        // Parallax on x only, with y and z kept. For example, effect 0.5 and camera x 10 give an
        // offset of 5.
        transform.position = new Vector3(start_pos_x + dist, transform.position.y, transform.position.z);
    }
}
