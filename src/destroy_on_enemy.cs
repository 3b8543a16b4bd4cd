/*
 * Destroys its object on first contact, solid or trigger, with anything tagged "monster", such as
 * the crow once triggered.
 */
using UnityEngine;

public class destroy_on_enemy : MonoBehaviour
{
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "monster")
        {
            Destroy(gameObject);
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "monster")
        {
            Destroy(gameObject);
        }
    }
}
