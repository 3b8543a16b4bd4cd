/*
 * Runs a spinning hazard that lives 200 fixed steps. It fades in over the first 100, has its
 * weapon on from step 60 to 149, fades out from 101 to 199, and then destroys itself.
 */
using UnityEngine;

public class 黑洞 : MonoBehaviour
{
    public GameObject weapon;
    private float timer;
    // Start is called before the first frame update
    void Start()
    {
        timer = 0;
        weapon.SetActive(false);
        this.gameObject.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
    }
    void FixedUpdate()
    {
        this.transform.Rotate(0, 0, 300 * Time.deltaTime);

        timer++;
        // Alpha rises by 0.01 per step and reaches 0.99 at step 99. At exactly 100 neither branch
        // runs, so alpha stays 0.99 until step 101 sets 2 - 1.01 = 0.99.
        if (timer > 0 && timer < 100)
        {
            this.gameObject.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.01f * timer);
        }
        if (timer > 100 && timer < 200)
        {
            this.gameObject.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 2 - 0.01f * timer);
        }
        if (timer == 60)
        {
            weapon.SetActive(true);
        }
        if (timer == 150)
        {
            weapon.SetActive(false);
        }
        if (timer == 200)
        {
            Destroy(this.gameObject);
        }
    }
    // Update is called once per frame
    void Update()
    {
    }
}
