/*
 * Escape toggles a pause: pausing shows darkness and button and sets Time.timeScale to 0, a second
 * press hides them and restores 1; Update keeps running at timeScale 0, so the key still works.
 */
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.SceneManagement;

public class 菜单控制 : MonoBehaviour
{
    bool is_pause;
    public GameObject darkness;
    public GameObject button;
    // Start is called before the first frame update
    void Start()
    {
        darkness.SetActive(false);
        button.SetActive(false);
    }

    public void load_menu()
    {
        // Reset first because timeScale carries over into the loaded scene, which would otherwise
        // start frozen.
        Time.timeScale = 1;
        SceneManager.LoadScene("cover");
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (is_pause)
            {
                Time.timeScale = 1;
                darkness.SetActive(false);
                button.SetActive(false);
                is_pause = false;
            }
            else if (!is_pause)
            {
                darkness.SetActive(true);
                button.SetActive(true);
                is_pause = true;
                Time.timeScale = 0;
            }
        }
    }
}
