/*
 * Toggles between two button layouts: one call shows button1 and hides button2 and button3, and
 * the next call reverses that.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class show_button : MonoBehaviour
{
    public GameObject button1;
    public bool show ;
    public GameObject button2;
    public GameObject button3;
    // Start is called before the first frame update
    void Start()
    {
        button1.SetActive(false);
    }
    public void HideButtons()
    {
        // show starts at its Inspector value, so the first call's direction depends on it.
        if(!show){
            button1.SetActive(true);
            button2.SetActive(false);
            button3.SetActive(false);
            show = true;
        }
        
        else if(show){
            button1.SetActive(false);
            button2.SetActive(true);
            button3.SetActive(true);
            show = false;
        }
        
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
