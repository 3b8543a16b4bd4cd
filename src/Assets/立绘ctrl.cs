/*
 * Waits for player's player_ctrl to report death, then swaps this object for the matching death
 * object. "decap" and "boss1" show death1, "shuriken" shows death2 and "fall" shows death_fall,
 * and each case destroys this object.
 */
using UnityEngine;

public class 立绘ctrl : MonoBehaviour
{
    public GameObject death1;
    public GameObject death2;
    public GameObject death_fall;
    public GameObject player;
    float height;
    Vector3 curr_pos;
    // Start is called before the first frame update
    void Start()
    {
        // height is read from death1's sprite bounds before death1 is hidden. Each frame, curr_pos
        // is placed half this height above this object.
        height = death1.GetComponent<SpriteRenderer>().bounds.size.y;
        death1.SetActive(false);
        death2.SetActive(false);
        death_fall.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        curr_pos.y = transform.position.y + 0.5f * height;
        curr_pos.x = transform.position.x;
        curr_pos.z = transform.position.z;

        // A living player or any other player_death value leaves this object in place. Destroy
        // takes effect after the frame, so checks without a return still run in this Update.
        if(player.GetComponent<player_ctrl>().is_dead && player.GetComponent<player_ctrl>().player_death == "decap")
        {
            death1.SetActive(true);
            Destroy(this.gameObject);
        }

        if(player.GetComponent<player_ctrl>().is_dead && player.GetComponent<player_ctrl>().player_death == "boss1")
        {
            death1.SetActive(true);
            Destroy(this.gameObject);
            return;
        }

        if (player.GetComponent<player_ctrl>().is_dead && player.GetComponent<player_ctrl>().player_death == "shuriken")
        {
            death2.SetActive(true);
            Destroy(this.gameObject);
            return;
        }

        if (player.GetComponent<player_ctrl>().is_dead && player.GetComponent<player_ctrl>().player_death == "fall")
        {
            death_fall.SetActive(true);
            Destroy(this.gameObject);
        }
    }
}
