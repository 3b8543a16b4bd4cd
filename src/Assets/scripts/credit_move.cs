/*
 * Scrolls the credits upward at a fixed speed while counting physics steps: the button appears at
 * step 100, and the cover scene loads when the count equals time or when to_menu is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class credit_move : MonoBehaviour
{
    public Rigidbody2D rb;
    public float speed;
    float timer;
    public float time;
    public GameObject button;


    // Start is called before the first frame update
    void Start()
    {
        
    }
    void FixedUpdate()
    {
        rb.velocity = new Vector2(0, speed);
        timer += 1;
        if(timer == 100)
        {
            button.SetActive(true);
        }
        if(timer == time)
        {
            SceneManager.LoadScene("cover");
        }
    }
    public void to_menu()
    {
        SceneManager.LoadScene("cover");
    }
    void Update()
    {
        
    }
}
