using UnityEngine;

public class show_pic : MonoBehaviour
{
    public GameObject pic;
    // Start is called before the first frame update
    void Start()
    {
        pic.SetActive(false);
    }
    /// <summary>
    /// Shows pic only while W is held during contact with the Player.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision){
        if (Input.GetKey(KeyCode.W))
        {
            if(collision.gameObject.tag == "Player")
            {
                // Releasing W does not hide it. Only the Player leaving does.
                pic.SetActive(true);
            }
        }
        
    }
    private void OnTriggerExit2D(Collider2D collision){
        if(collision.gameObject.tag == "Player")
        {
            pic.SetActive(false);
        }
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
