/*
 * Shows a quit confirmation when Escape is pressed by activating vail, both buttons and the text
 * that Start hides. cancell hides them again, and back_to_base loads the base2 scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class 退出ctrl : MonoBehaviour
{
    public GameObject vail;
    public GameObject button1;
    public GameObject button2;
    public GameObject text;

    void Start()
    {
        vail.SetActive(false);
        button1.SetActive(false);
        button2.SetActive(false);
        text.SetActive(false);
    }

    public void back_to_base()
    {
        SceneManager.LoadScene("base2");
    }

    public void cancell()
    {
        vail.SetActive(false);
        button1.SetActive(false);
        button2.SetActive(false);
        text.SetActive(false);
    }
    void FixedUpdate()
    {




    }

    // Update is called once per frame
    void Update()
    {
        // Pressing Escape while the panel is already open simply activates it again.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            vail.SetActive(true);
            button1.SetActive(true);
            button2.SetActive(true);
            text.SetActive(true);
        }
    }
}
