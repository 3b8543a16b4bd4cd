using UnityEngine;
using UnityEngine.SceneManagement;
public class retry_button : MonoBehaviour
{
	public string level;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
	
	if (Input.GetKeyDown(KeyCode.R))
        {
            // level must be a scene name or path included in the build.
            SceneManager.LoadScene(level);
        }
        
    }
	
}
