/*
 * Loads the scene named by next_level when an object tagged "Player" stays inside this trigger
 * while W is held.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class level_change_ctrl : MonoBehaviour
{
    public string next_level;



    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerStay2D(Collider2D collision)
    {
        if(Input.GetKey(KeyCode.W) && collision.gameObject.tag == "Player")
        {
            SceneManager.LoadScene(next_level);
        }
    }
}
