using UnityEngine;

public class 屏风ctrl : MonoBehaviour
{
    public float speed;
    float timer;
    Rigidbody2D rb;
    // Start is called before the first frame update
    void Start()
    {
        rb = gameObject.GetComponent<Rigidbody2D>();
    }
    private void FixedUpdate()
    {
        // Counts fixed steps. Past 20, horizontal speed is speed*timer, e.g. step 30 gives
        // 30*speed.
        timer++;
        if (timer > 20)
            rb.velocity = new Vector2(speed * timer, rb.velocity.y);
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
