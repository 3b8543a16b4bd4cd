/*
 * Keeps a triggered flag that is true while this object touches an object tagged Untagged, through
 * either a collision or a trigger, so other scripts can read it.
 */
using UnityEngine;

public class hang_detection : MonoBehaviour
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
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Untagged")
        {
            triggered = true;
        }
    }
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Untagged")
        {
            triggered = true;
        }
    }

    /// <summary>
    /// This is one flag, not a count: leaving any Untagged object clears it, even if another one
    /// still touches.
    /// </summary>
    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Untagged")
        {
            triggered = false;
        }
    }

    void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Untagged")
        {
            triggered = false;
        }
    }


}
