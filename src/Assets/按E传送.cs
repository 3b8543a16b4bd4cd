/*
 * Loads the scene named in scene_name when E is pressed while a "Player"-tagged object stays in
 * this trigger. The prompt sign shows on trigger or collision entry and hides on exit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class 按E传送 : MonoBehaviour
{
    public string scene_name;
    public GameObject sign;
    bool Can_change;
    // Start is called before the first frame update
    void Start()
    {
        sign.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.E)&&Can_change==true)
        {
            // LoadScene by name replaces the current scene, and the name must be in the build's
            // scene list.
            SceneManager.LoadScene(scene_name);
        }
    }
    /// <summary>
    /// Only trigger stay sets Can_change, so touching by solid collision alone shows the sign but
    /// cannot start the scene change.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            Can_change = true;
        }
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.tag=="Player")
        {
            sign.SetActive(true);
        }
    }
    /// <summary>
    /// A collision exit also clears Can_change, so the flag can drop while the trigger overlap
    /// continues until the next stay event sets it again.
    /// </summary>
    private void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            sign.SetActive(false);
            Can_change = false;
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
