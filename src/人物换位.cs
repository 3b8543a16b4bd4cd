using UnityEngine;

public class 人物换位 : MonoBehaviour
{
    public GameObject red;
    public GameObject red2;
    // Start is called before the first frame update
    void Start()
    {
        // red2 starts hidden, so only one of the pair is active.
        red2.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            // Touching the player swaps red out for red2.
            red.SetActive(false);
            red2.SetActive(true);
        }
    }
}
