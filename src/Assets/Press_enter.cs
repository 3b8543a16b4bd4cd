using UnityEngine;
using UnityEngine.SceneManagement;
public class Press_enter : MonoBehaviour
{
    public string level1;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Return))
        {
            SceneManager.LoadScene(level1);
        }
    }
}
