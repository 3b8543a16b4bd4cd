/*
 * Raises a door when the player presses E inside this trigger. The E prompt shows while a Player
 * is inside. Once is_pull is set, FixedUpdate counts steps, gives the door's Rigidbody2D an upward
 * velocity of 3 on step 1 and stops it on step 40.
 */
using UnityEngine;

public class pull_up : MonoBehaviour
{
    public GameObject E;
    public GameObject door;
    public bool is_pull;
    float timer;
    bool can_pull;
    // Start is called before the first frame update
    void Start()
    {
        E.SetActive(false);
    }
    private void FixedUpdate()
    {
        if (is_pull)
        {
            timer++;
        }
        // timer is never reset, so the door lifts only once. With the default 0.02 s step it moves
        // for 39 steps, about 0.78 s, rising about 2.3 units.
        if (timer == 1)
        {

            door.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 3);
        }
        if (timer == 40)
        {
            door.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            E.SetActive(true);
        }
    }
    private void OnTriggerStay2D(Collider2D collision)
    {
        can_pull = true;
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            E.SetActive(false);
            can_pull = false;
        }
    }
    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.E) && can_pull == true)
        {
            is_pull = true;

        }
    }
}
