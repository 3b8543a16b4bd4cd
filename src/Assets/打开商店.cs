/*
 * Shows a prompt while a "Player"-tagged object stays in the trigger, and E toggles the panel
 * while in range. Exiting hides both, and Start looks up an object by a fixed name and stores it
 * in player.
 */
using UnityEngine;

public class 打开商店 : MonoBehaviour
{
    public GameObject sign;
    GameObject player;
    public GameObject pannel;
    bool active;
    // Start is called before the first frame update
    void Start()
    {
        sign.SetActive(false);
        pannel.SetActive(false);
        player = GameObject.Find("玩家玩家玩家玩家玩家玩家玩家");
    }

    // Update is called once per frame
    void Update()
    {
        if (active)
        {
            // Only one branch can run per press, so a single E press flips the panel exactly once.
            if (Input.GetKeyDown(KeyCode.E) && pannel.activeSelf == false)
            {
                pannel.SetActive(true);
            }
            else if (Input.GetKeyDown(KeyCode.E) && pannel.activeSelf == true)
            {
                pannel.SetActive(false);
            }
        }
        if (!active)
        {
            pannel.SetActive(false);
        }
    }
    /// <summary>
    /// Fires on each physics step while the player overlaps, so active is true until the exit
    /// resets it.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            active = true;
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            sign.SetActive(true);
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            sign.SetActive(false);
            active = false;
        }
    }
}
