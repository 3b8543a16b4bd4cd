/*
 * Aims this object at the mouse cursor. Update samples the cursor in world space and the
 * rotate_point position, and arms a reload when R is pressed. FixedUpdate turns the direction
 * between the two into a Z rotation.
 */
using UnityEngine;

public class 玩家转动 : MonoBehaviour
{
    public Camera cam;

    Vector2 mousePos;
    Vector2 cur_pos;
    public float limit1;
    public float limit2;
    public float offset;
    public GameObject rotate_point;
    public GameObject lower_half;
    public float angle;

    bool is_reloading = false;
    float reload_timer = 55;

    void Start()
    {
        initial_pos = transform.rotation;
    }

    Quaternion initial_pos;

    // Update is called once per frame
    void Update()
    {
        mousePos = cam.ScreenToWorldPoint(Input.mousePosition);
        cur_pos = new Vector2(rotate_point.transform.position.x, rotate_point.transform.position.y);

        if (Input.GetKeyDown(KeyCode.R))
        {
            is_reloading = true;
        }
    }
    void FixedUpdate()
    {
        // A reload lasts 55 fixed steps. The timer counts down only while reloading, and at zero
        // it resets to 55 for the next press.
        if (is_reloading) reload_timer--;

        if (reload_timer == 0)
        {
            is_reloading = false;
            reload_timer = 55;
        }

        Vector2 dir = mousePos - cur_pos;
        float k = 0;
        if (!is_reloading) k = 0;
        if (is_reloading) k = -45;

        if (lower_half.transform.localScale.x > 0)
        {
            angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg + offset + k;
        }
        // A negative X scale on lower_half mirrors the aim: 180 is added, and offset and the -45
        // reload tilt change sign. At an X scale of exactly 0 neither branch runs, so angle keeps
        // its last value.
        if (lower_half.transform.localScale.x < 0)
        {
            angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg - offset + 180 - k;
        }
        transform.rotation = Quaternion.Euler(Vector3.forward * angle);
    }
}
