/*
 * Each physics step, this turns the object toward the object named "新玩家" and mirrors it
 * horizontally to face that object's side.
 */
using UnityEngine;

public class rotation_follow : MonoBehaviour
{
    private float rotationSpeed = 5f;
    GameObject player;
    private Transform pos;
    Vector2 scale; 
    void Start()
    {
        scale = transform.localScale;
        player = GameObject.Find("新玩家");
        pos = player.transform;
    }
    void FixedUpdate()
    {
        Vector2 dir=pos.position - transform.position;
        // 57.29578 converts radians to degrees; with a 0.02 s step the Slerp factor is 0.1,
        // closing a tenth of the remaining turn.
        float angle = Mathf.Atan2(dir.y,dir.x) * 57.29578f;
        Quaternion qatCaculate = Quaternion.Euler(0,0,angle-10f);
        transform.rotation=Quaternion.Slerp(transform.rotation,qatCaculate,rotationSpeed*Time.deltaTime);
        Vector3 size = transform.localScale;
        // Within 0.1 units horizontally the scale is left unchanged, which avoids flip flicker.
        if(gameObject.transform.position.x > (player.transform.position.x + 0.1f)){//角色往左
			size.x = scale.x;//縮放:true
		}
		if(gameObject.transform.position.x < (player.transform.position.x - 0.1f)){//角色往右
            size.x = -scale.x;//縮放:false
		}
        transform.localScale = size;
    }
    void Update()
    {
       
    }
   
}
