/*
 * Spawns the pusher1 and pusher2 prefabs at this object's position, unrotated, when an object
 * tagged "Player" touches it. A solid collision spawns two of each and leaves them in the scene.
 * Entering the trigger goes through destroy(), which spawns one of each and removes both after
 * 击飞时长 seconds.
 */
using UnityEngine;

public class 击飞 : MonoBehaviour
{
    public GameObject pusher1;
    public GameObject pusher2;
    public float 击飞时长;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            Instantiate(pusher1, transform.position, Quaternion.identity);
            Instantiate(pusher2, transform.position, Quaternion.identity);
            Instantiate(pusher1, transform.position, Quaternion.identity);
            Instantiate(pusher2, transform.position, Quaternion.identity);
        }
    }
    void destroy()
    {
        GameObject shits;
        GameObject shits2;
        shits = Instantiate(pusher1, transform.position, Quaternion.identity);
        shits2 = Instantiate(pusher2, transform.position, Quaternion.identity);
        // The delay is in seconds from this call, so each spawned pair lives for 击飞时长 seconds.
        Destroy(shits, 击飞时长);
        Destroy(shits2, 击飞时长);
    }
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            destroy();
        }
    }
}
