using UnityEngine;

public class look_for_render_camera : MonoBehaviour
{
    Camera camera;

    Canvas My_canvas;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Awake sets the camera before any Start runs; Camera.main finds the camera tagged MainCamera.
    /// </summary>
    private void Awake()
    {
        camera = Camera.main;

        My_canvas = gameObject.GetComponent<Canvas>();

        My_canvas.worldCamera = camera;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
