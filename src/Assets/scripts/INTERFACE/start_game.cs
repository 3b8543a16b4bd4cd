using UnityEngine;
using UnityEngine.SceneManagement;

public class start_game : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void go_to_room()
    {
        gameObject.GetComponent<解锁关卡>().load_unlocked_scene();

        // Load the room scene
        SceneManager.LoadSceneAsync("room");
    }
}
