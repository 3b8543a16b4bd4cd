using UnityEngine;
using UnityEngine.SceneManagement;




public class change_resolution : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void change1() {
        Screen.SetResolution(1700, 700, false);
    }
    public void change2()
    {
        Screen.SetResolution(1214, 500, false);
    }
    public void change3()
    {
        Screen.SetResolution(1943, 800, false);
    }
    public void change4()
    {
        Screen.SetResolution(3400, 1400, false);
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
