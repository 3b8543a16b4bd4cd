/*
 * Loads the scene named by scene when change_scene is called, but only if the saved float
 * is_started equals 1; otherwise the call does nothing.
 */
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.SceneManagement;

public class 继续游戏 : MonoBehaviour
{
    public string scene;
    public void change_scene()
    {
        if (PlayerPrefs.GetFloat("is_started") == 1)
        {
            SceneManager.LoadScene(scene);
        }
    }

    void Start()
    {

    }


    // Update is called once per frame
    void Update()
    {
    }
}
