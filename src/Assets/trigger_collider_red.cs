/*
 * Keeps a public triggered flag that is true while the player touches this object by trigger or by
 * collision.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class trigger_collider_red: MonoBehaviour
{
    public bool triggered;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
       
    }
    
    private void OnCollisionEnter2D(Collision2D collision){
        if (collision.gameObject.tag == "Player")
        {
            triggered = true;
        }
     }
    private void OnTriggerEnter2D(Collider2D collision){
        if (collision.gameObject.tag == "Player")
        {
            triggered = true;
        }
    }
     /// <summary>
     /// Any exit of either kind clears the flag, even if the other kind of contact is still going
     /// on.
     /// </summary>
     private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            triggered = false;
        }
    }
    private void OnCollisionExit2D(Collision2D collision)
    {
      if (collision.gameObject.tag == "Player")
        {
            triggered = false;
        }
    }
    
    
   
}
