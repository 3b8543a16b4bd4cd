using UnityEngine;

public class 塔防spawn : MonoBehaviour
{
    public GameObject pos;
    public GameObject unit;
    // Start is called before the first frame update
    void Start()
    {
        
    }
    /// <summary>
    /// Each call creates one unit at pos's current position with no rotation.
    /// </summary>
    public void spawn()
    {
        Instantiate(unit,pos.transform.position,Quaternion.identity);
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
