/*
 * Slowly turns this object, each physics step, toward the object named 新玩家, which is looked up
 * once at start.
 */
using UnityEngine;

public class eyeball_shit : MonoBehaviour
{
    private GameObject player;

    void Start()
    {
        player = GameObject.Find("新玩家");
    }

    void FixedUpdate()
    {
        if (player != null)
        {
            Vector3 direction = player.transform.position - transform.position;

            float angleToTarget = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;

            // The added 180 degrees aims the local negative x axis at the player.
            Quaternion targetRotation = Quaternion.Euler(0f, 0f, angleToTarget + 180f);
            transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, 1 * Time.deltaTime);
        }
    }
    void Update()
    {
    }
}
