using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class 声音播放 : MonoBehaviour
{
    public AudioClip audios;
    public float time;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(ExampleCoroutine());
    }
    /// <summary>
    /// Plays audios once, time seconds after Start, in scaled time. It needs an AudioSource on the
    /// same object.
    /// </summary>
    IEnumerator ExampleCoroutine()
    {
        yield return new WaitForSeconds(time);
        GetComponent<AudioSource>().PlayOneShot(audios);
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
