using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
public class CG_transition : MonoBehaviour
{
    public float time;

    public string level;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(ExampleCoroutine());
    }
    IEnumerator ExampleCoroutine()
    {
        yield return new WaitForSeconds(time);
        SceneManager.LoadScene(level);
        yield return new WaitForSeconds(time+2);
        SceneManager.LoadScene(level);
    }
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.J))
        {
            SceneManager.LoadScene(level);
        }
    }
}
