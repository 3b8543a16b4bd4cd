/*
 * Lets the player leave the scene through a trigger zone. Entering the zone shows a sign, staying
 * in it marks the door usable, and leaving it hides the sign and clears the flag. Pressing E while
 * the door is usable saves the player and the gun's ammo through save_system, then loads
 * scene_name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class door_dash_script : MonoBehaviour
{
    public string scene_name;
    public GameObject sign;
    bool Can_change;
    public GameObject player;
    public GameObject gun;
    // Start is called before the first frame update
    void Start()
    {
        sign.SetActive(false);
    }
    // Update is called once per frame
    void Update()
    {
        // Both saves run before LoadScene, while the current scene's player and gun components are
        // still loaded.
        if (Input.GetKeyDown(KeyCode.E) && Can_change == true)
        {
            save_system.save_player(player.GetComponent<玩家控制>());
            save_system.save_ammo(gun.GetComponent<shooting>());
            SceneManager.LoadScene(scene_name);
        }
    }
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            Can_change = true;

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
            Can_change = false;
        }
    }
}
