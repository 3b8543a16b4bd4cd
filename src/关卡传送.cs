using UnityEngine;
using UnityEngine.SceneManagement;

public class 关卡传送 : MonoBehaviour



{
    public string level;
    GameObject player;
    // Start is called before the first frame update
    void Start()
    {
        // Needs a scene object named 新玩家.
        player = GameObject.Find("新玩家");
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            string dataToPass = level;
            // The target level goes through PlayerPrefs, which outlives the scene change, under
            // the key DataToPass.
            PlayerPrefs.SetString("DataToPass", dataToPass);
            SceneManager.LoadScene("loading_screen");
            // The current scene is still alive until the load takes effect, so the player can
            // still be reached here.
            player.GetComponent<新玩家ctrl>().rb.AddForce(transform.up * 300);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
