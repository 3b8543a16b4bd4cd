/*
 * A breakable block: bullet collisions take 1 of its 10 hp and a player_weapon collision takes 11,
 * so one weapon hit or ten bullets break it. Update then spawns two pieces at its position, pushes
 * only block1 up and right, and destroys the block.
 */
using UnityEngine;

public class block_break : MonoBehaviour
{
    private float hp = 10f;
    public GameObject block1;
    public GameObject block2;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(hp <= 0f)
        {
            GameObject temp = Instantiate(block1, transform.position, Quaternion.identity);
            GameObject temp2 = Instantiate(block2, transform.position, Quaternion.identity);
            temp.GetComponent<Rigidbody2D>().AddForce(Vector2.up * 20000f);
            temp.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 10000f);
            Destroy(this.gameObject);
        }
    }

    private void OnCollisionEnter2D(Collision2D collision) {
        if(collision.gameObject.tag == "bullet")
        {
            hp--;
        }

        if(collision.gameObject.tag == "player_weapon")
        {
            hp -= 11;
        }
    }
}
