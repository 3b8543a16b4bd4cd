using UnityEngine;

public class bullet_ctrl : MonoBehaviour
{
    Rigidbody2D rb;
    public string destory_on;
    // Start is called before the first frame update
    void Start()
    {

    }
    private void FixedUpdate()
    {


    }
    // Update is called once per frame
    void Update()
    {
    }
    private void OnTriggerStay2D(Collider2D collision)
    {
    }
    private void OnCollisionStay2D(Collision2D collision)
    {

    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == destory_on)
        {
            Destroy(gameObject);
        }
    }
}
