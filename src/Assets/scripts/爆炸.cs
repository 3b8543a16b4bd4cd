/*
 * Times an explosion by counting physics steps from spawn: step 35 plays the sound, step 40
 * switches on the light, blast and image objects, spawns boom_mark here and fires shock, step 43
 * switches the visuals off, and from step 500 the object destroys itself.
 */
using UnityEngine;
using UnityEngine.Events;

public class 爆炸 : MonoBehaviour
{
    private float timer;
    public GameObject light;
    public GameObject boom_mark;
    public GameObject boom;
    public GameObject pic;
    public AudioSource audio_source;
    public AudioClip boooooom;
    public UnityEvent shock;
    // Start is called before the first frame update
    void Start()
    {
        light.SetActive(false);
    }

    private void FixedUpdate()
    {
        timer += 1;
        // Exact float comparisons hold because timer only rises by whole steps from 0.
        if(timer == 35)
        {
            audio_source.PlayOneShot(boooooom);
        }
        if(timer == 40)
        {
            light.SetActive(true);
            boom.SetActive(true);
            pic.SetActive(true);
            Instantiate(boom_mark, transform.position, Quaternion.identity);
            shock.Invoke();
        }
        if(timer == 43)
        {
            light.SetActive(false);
            boom.SetActive(false);
            pic.SetActive(false);
        }
        if(timer >= 500)
        {
            Destroy(this.gameObject);
        }
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
