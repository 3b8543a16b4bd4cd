using UnityEngine;
using UnityEngine.SceneManagement;

public class game_start : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.J))
        {
            SceneManager.LoadScene("starting scene");
        }
    }
}
