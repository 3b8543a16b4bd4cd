using UnityEngine;

public class 玩家强制位移 : MonoBehaviour
{
    GameObject player;
    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.Find("新玩家");
        // Runs once, when this object starts; later movement is not overridden.
        player.transform.position = new Vector2(-123.7f, 32.2f);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
