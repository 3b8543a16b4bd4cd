using UnityEngine;

/// <summary>
/// Both callbacks are empty, so this component has no effect.
/// </summary>
public class 传送到电梯 : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
