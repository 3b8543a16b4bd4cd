/*
 * Acts as an intermediate scene that reads a target scene name from PlayerPrefs under "DataToPass"
 * and loads that scene asynchronously, yielding every frame until loading finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class loading_screen : MonoBehaviour
{

    string data;
    // Start is called before the first frame update
    void Start()
    {

        data = PlayerPrefs.GetString("DataToPass");

        StartCoroutine(LoadSceneAsync());

    }

    public IEnumerator LoadSceneAsync()
    {
        string scene_name = data;
        AsyncOperation asyncOperation = SceneManager.LoadSceneAsync(scene_name);
        

        

        while (!asyncOperation.isDone)
        {
            

            yield return null;
        }
    }
}
