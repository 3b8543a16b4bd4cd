using UnityEngine;

public class 没血 : MonoBehaviour
{
    /// <summary>
    /// Defaults to true. Nothing in this class changes it.
    /// </summary>
    public bool no_blood = true;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
