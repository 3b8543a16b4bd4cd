using UnityEngine;

public class knife_light_destroy : MonoBehaviour
{
    

    float timer;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Counting physics steps means the object lives 8 fixed steps whatever the frame rate.
    /// </summary>
    private void FixedUpdate()
    {

        timer += 1;

        if (timer >= 8)
            Destroy(this.gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
