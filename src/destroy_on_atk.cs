/*
 * When a player_weapon trigger enters, four copies of content burst from this position in an
 * upward fan, and then this object is destroyed.
 */
using UnityEngine;

public class destroy_on_atk : MonoBehaviour
{
    public GameObject content;
    private GameObject temp1;
    private GameObject temp2;
    private GameObject temp3;
    private GameObject temp4;
    
    void Start()
    {
        
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "player_weapon")
        {
            // Velocities are x of ±4 and ±8 with y 8, spreading the pieces evenly. content needs a
            // Rigidbody2D, or the velocity assignment throws.
            temp1=Instantiate(content, gameObject.transform.position, Quaternion.identity);
            temp1.GetComponent<Rigidbody2D>().velocity = new Vector2(4, 8);
            temp2=Instantiate(content, gameObject.transform.position, Quaternion.identity);
            temp2.GetComponent<Rigidbody2D>().velocity = new Vector2(8, 8);
            temp3=Instantiate(content, gameObject.transform.position, Quaternion.identity);
            temp3.GetComponent<Rigidbody2D>().velocity = new Vector2(-4, 8);
            temp4=Instantiate(content, gameObject.transform.position, Quaternion.identity);
            temp4.GetComponent<Rigidbody2D>().velocity = new Vector2(-8, 8);
            Destroy(gameObject);

        }
    }
    void Update()
    {
        
    }
}
