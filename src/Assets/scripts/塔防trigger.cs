/*
 * Sensor that reports through is_collide whether an object tagged "塔防enemy" is inside it;
 * 塔防小人melee polls this flag. target remembers the last tagged object seen.
 */
using UnityEngine;

public class 塔防trigger : MonoBehaviour
{
    public bool is_collide;
    GameObject target;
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
        
    }
    private void OnTriggerStay2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "塔防enemy")
        {
            is_collide = true;
            target = collision.gameObject;
        }
        else if(collision.gameObject == target)
        {
            // The remembered target is still inside but no longer carries the tag, so the flag is
            // cleared.
            is_collide = false;
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if(collision.gameObject == target)
        {
            // Only the remembered target leaving clears the flag; other objects leaving have no
            // effect.
            is_collide = false;
        }
    }
}
