using UnityEngine;

public class goblin_trigger : MonoBehaviour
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
    void OnTriggerStay2D(Collider2D collision)
    {
        // Whichever tagged object was reported last becomes the target that is_collide follows.
        if(collision.gameObject.tag == "塔防player")
        {
            is_collide = true;
            target = collision.gameObject;
        }
        else if(collision.gameObject == target)
        {
            // Reached when the tracked target still overlaps but no longer has the tag.
            is_collide = false;
        }
    }
    void OnTriggerExit2D(Collider2D collision)
    {
        if(collision.gameObject == target)
        {
            is_collide = false;
        }
    }

}
