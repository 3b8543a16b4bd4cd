using UnityEngine;

public class self_destroy : MonoBehaviour
{
    float time = 0.3f;
    
    // Start is called before the first frame update
    void Start()
    {
        // Removes the whole object, not just this script, 0.3 seconds after Start.
        Destroy(this.gameObject , time);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
