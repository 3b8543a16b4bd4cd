using UnityEngine;

public class 炮台爆炸 : MonoBehaviour
{
    public GameObject explosion;
    float hp = 10;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (hp <= 0)
        {
            Instantiate(explosion, transform.position, transform.rotation);
            Destroy(gameObject);
        }
    }
    /// <summary>
    /// Ten bullet collisions bring hp to 0. The explosion spawns on the next Update.
    /// </summary>
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "bullet")
        {
            hp -= 1;
        }
    }
}
