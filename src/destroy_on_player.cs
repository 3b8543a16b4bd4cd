/*
 * Destroys its object on first contact, by collision or trigger overlap, with anything tagged
 * "Player"; Start and Update do nothing.
 */
using UnityEngine;

public class destroy_on_player : MonoBehaviour
{
    void Start()
    {

    }
 
    void Update()
    {

    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            Destroy(gameObject);
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            Destroy(gameObject);
        }
    }
}
