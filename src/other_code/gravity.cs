using UnityEngine;

public class gravity : MonoBehaviour
{
    public Rigidbody2D rb;
    // Start is called before the first frame update
    void Start()
    {
        rb = gameObject.GetComponent<Rigidbody2D>();
    }

    void FixedUpdate()
    {
            rb.AddForce(transform.up * -50);
    }
    void Update()
    {
        
    }
}
