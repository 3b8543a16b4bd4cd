using UnityEngine;

// the Player sensor of the enemies' trigger_collider/atk_collider objects: trigger_collider_red under the name they read
public class trigger_collider_ctrl : trigger_collider_red
{
    public bool is_collide => triggered;
}
