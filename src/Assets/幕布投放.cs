using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class 幕布投放 : MonoBehaviour
{
    public float time;
    public GameObject darkness;
    // Start is called before the first frame update
    void Start()
    {
        darkness.SetActive(false);
        StartCoroutine(ExampleCoroutine());
    }
    IEnumerator ExampleCoroutine()
    {
        // WaitForSeconds uses scaled time, so while timeScale is 0 the darkness is delayed.
        yield return new WaitForSeconds(time);
        darkness.SetActive(true);
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
