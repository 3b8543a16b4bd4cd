/*
 * Moves the camera toward the player along x and y whenever an offset point of the camera drifts
 * outside a dead zone scaled by the player's size. Update records the player's position as the
 * target, and FixedUpdate compares against it and nudges the camera at fixed speeds, keeping z
 * unchanged.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class camera_follow : MonoBehaviour
{
    // Start is called before the first frame update
    public GameObject player;
    Vector3 initial_pos;
    Vector3 target_pos;
    float initial_z;
    void Start()
    {
        initial_z = transform.position.z;
        initial_pos.x = transform.position.x - 0.5f * transform.localScale.x;
        initial_pos.y= transform.position.y - 0.8f * transform.localScale.y;
        initial_pos.z=initial_z;

    }

    // Update is called once per frame
    void Update()
    {
        target_pos.x=player.transform.position.x;
        target_pos.y=player.transform.position.y;
        target_pos.z=initial_z;

    }

    void FixedUpdate()
    {


        // The horizontal dead zone is ten player widths on each side; with a player x scale of 1,
        // the camera's reference point can stray 10 units before it moves at 4.3 units per second.
        if (transform.position.x - 0.5f*transform.localScale.x >  target_pos.x+10*Mathf.Abs(player.transform.localScale.x))
        {
            transform.Translate(Vector3.left * 4.3f * Time.deltaTime);
        }
        if (transform.position.x - 0.5f * transform.localScale.x < target_pos.x - 10*Mathf.Abs(player.transform.localScale.x))
        {
            transform.Translate(Vector3.left * -4.3f * Time.deltaTime);
        }
        if (transform.position.y - 0.8f * transform.localScale.y < target_pos.y - 5*Mathf.Abs(player.transform.localScale.y))
        {
            transform.Translate(Vector3.up * 5 * Time.deltaTime);
        }
        if (transform.position.y - 0.8f * transform.localScale.y > target_pos.y + 5*Mathf.Abs(player.transform.localScale.y))
        {
            transform.Translate(Vector3.up * -5 * Time.deltaTime);
        }
    }
}
