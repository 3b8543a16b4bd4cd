/*
 * Destroys its object 1.01 s after Start. At 1 s it fires three bubble copies from its position at
 * speed 15: straight up and 45 degrees to each side.
 */
using UnityEngine;

public class destroy_after_x : MonoBehaviour
{
    float time=1.01f;
    public GameObject bubble;
    void Start()
    {
        Destroy(gameObject, time);
        Invoke("InstantiateObjectsWithVelocity", 1f);


    }
    void InstantiateObjectsWithVelocity()
    {
        Vector2[] directions = new Vector2[]
        { Quaternion.Euler(0, 0, 45) * Vector2.up,
            Quaternion.Euler(0, 0, -45) * Vector2.up,
            Quaternion.Euler(0, 0, 0) * Vector2.up };
        for (int i = 0; i < 3; i++)
        {
            Rigidbody2D newObject = Instantiate(bubble, transform.position, Quaternion.identity).GetComponent<Rigidbody2D>();
            // A bubble without a Rigidbody2D is still spawned but gets no velocity.
            if (newObject != null)
            {
                Vector2 velocity = directions[i] * 15;
                newObject.velocity = velocity;
            }
        }
    }
    void Update()
    {
        
    }
}
