using UnityEngine;

public class 攻击破坏 : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // The first trigger contact from a "player_weapon" object destroys this object.
        if (collision.gameObject.tag == "player_weapon")
            Destroy(gameObject);
    }
}
