using UnityEngine;
using UnityEngine.SceneManagement;

public class 按R重置 : MonoBehaviour
{
    public string level;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Reloads level on R with no other condition. The scene must be in the build settings.
        if (Input.GetKeyDown(KeyCode.R))
            SceneManager.LoadScene(level);
    }
}
