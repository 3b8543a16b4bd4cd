using UnityEngine;
using UnityEngine.SceneManagement;

public class back_to_gallery : MonoBehaviour
{
    public string scene;
    public void change_scene(){
        SceneManager.LoadScene(scene);
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
