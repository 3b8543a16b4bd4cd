/*
 * Moves a projectile at a constant horizontal speed while turning it 15 degrees clockwise each
 * physics step, and destroys it on touching anything tagged player_weapon, whether by solid
 * collision or by trigger.
 */
using UnityEngine;

public class shuriken_ctrl : MonoBehaviour
{
    private Rigidbody2D rb;
    public float speed;
    private float degrees;
    // Start is called before the first frame update
    void Start()
    {
        rb = gameObject.GetComponent<Rigidbody2D>();

    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void FixedUpdate() {
        degrees += 15f;
        transform.eulerAngles = Vector3.forward * -degrees;
        // Only x is set each step, so gravity and other forces still shape the vertical velocity.
        rb.velocity = new Vector2(speed,rb.velocity.y);
    }
    private void OnCollisionEnter2D(Collision2D collision){
        if (collision.gameObject.tag == "player_weapon")
            {
                Destroy(gameObject);
            }
    }
    private void OnTriggerEnter2D(Collider2D collision){
        if (collision.gameObject.tag == "player_weapon")
            {
                Destroy(gameObject);
            }
    }
}
