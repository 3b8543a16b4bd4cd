/*
 * Shows a sign when the player enters this trigger, shows the text while E is held inside it, and
 * hides both on exit.
 */
using UnityEngine;

public class show_text : MonoBehaviour
{
    public string scene_name;
    public GameObject sign;
    public GameObject player;
    public GameObject text;
    // Start is called before the first frame update
    void Start()
    {
        sign.SetActive(false);
        text.SetActive(false);
    }
    /// <summary>
    /// This runs each physics step while the player stays inside, so pressing E after entering
    /// still works; the text then stays up until exit.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision){
        if (Input.GetKey(KeyCode.E))
        {
            if(collision.gameObject.tag == "Player")
            {
                text.SetActive(true);
            }
        }
        
    }
   private void OnTriggerEnter2D(Collider2D collision){
        if(collision.gameObject.tag == "Player")
        {
            sign.SetActive(true);
        }
    }
    private void OnTriggerExit2D(Collider2D collision){
        if(collision.gameObject.tag == "Player")
        {
            sign.SetActive(false);
            text.SetActive(false);
        }
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
