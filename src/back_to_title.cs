using UnityEngine;
using UnityEngine.SceneManagement;

public class back_to_title : MonoBehaviour
{
    public void to_title(){
        SceneManager.LoadScene("cover"); //change levels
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
