using UnityEngine;

public class 击飞力 : MonoBehaviour
{
    public float direction;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// Moves x by direction*10 units every physics step, so direction -1 moves 10 units left per
    /// step.
    /// </summary>
    void FixedUpdate()
    {
        transform.position = new Vector2(transform.position.x + direction*10f, transform.position.y);
    }
}
