/*
 * Waits 2 seconds, then another 8 seconds in a second coroutine, and loads the "cover" scene 10
 * seconds after Start.
 */
using Cinemachine;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class load_cover : MonoBehaviour
{
    public float delayInSeconds = 10.0f;

    void Start()
    {
        StartCoroutine(LoadSceneAfterDelay1());
    }

    IEnumerator LoadSceneAfterDelay1()
    {
        yield return new WaitForSeconds(2.0f);
        StartCoroutine(LoadSceneAfterDelay2());
    }

    IEnumerator LoadSceneAfterDelay2()
    {
        yield return new WaitForSeconds(8.0f);
        SceneManager.LoadScene("cover");

    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
