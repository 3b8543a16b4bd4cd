using UnityEngine;

public class 喷射 : MonoBehaviour
{
    public GameObject blood;
    public GameObject blood_pos;
    // Start is called before the first frame update
    void Start()
    {
        
    }
    /// <summary>
    /// Creates one blood copy every physics step, which is 50 per second at Unity's default 0.02 s
    /// step.
    /// </summary>
    void FixedUpdate()
    {
        Instantiate(blood, blood_pos.transform.position, Quaternion.identity);
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
