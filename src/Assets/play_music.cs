/*
 * Plays the music clip once, ten physics steps after the player first touches this object, whether
 * by trigger or by collision.
 */
using UnityEngine;

public class play_music : MonoBehaviour
{
    bool is_trigger;
    public AudioSource source;
    public AudioClip music;
    float timer;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            is_trigger = true;
        }

    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            is_trigger = true;
            
        }
    }
    private void FixedUpdate()
    {
        // timer only counts up and is never reset, so it equals 10 on exactly one step and later
        // touches do not replay the clip.
        if (is_trigger) { timer++; }
        if (timer == 10)
        {
            source.PlayOneShot(music);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
