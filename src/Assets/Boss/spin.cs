using UnityEngine;

public class spin : MonoBehaviour
{
    private Rigidbody2D rb;
    
    // Start is called before the first frame update
    void Start()
    {
        rb = gameObject.GetComponent<Rigidbody2D>();
    }

    private void FixedUpdate() {
        rb.rotation += 2f;
    }
    // Update is called once per frame
    void Update()
    {
       
    }
}
