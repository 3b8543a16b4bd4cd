/*
 * Gives the cover a parallax effect: four objects are offset from their starting positions in
 * proportion to the mouse's screen position, each by a different factor.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class cover_anim : MonoBehaviour
{
    public GameObject character;
    public GameObject ribbon1;
    public GameObject ribbon2;
    public GameObject bg;
    public GameObject center;
    Vector3 curpos1;
    Vector3 curpos2;
    Vector3 curpos3;
    Vector3 curpos4;



    Vector3 mousepos;
    // Start is called before the first frame update
    void Start()
    {
        curpos1 = character.transform.position;
        curpos2 = ribbon1.transform.position;
        curpos3 = ribbon2.transform.position;
        curpos4=bg.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        mousepos=Input.mousePosition;
        // Mouse coordinates are in pixels; with the mouse at x=1000, the background shifts 0.5
        // units left and the first ribbon only 0.1.
        character.transform.position=curpos1 - 0.0002f * mousepos;
        ribbon1.transform.position = curpos2 - 0.0001f * mousepos;
        ribbon2.transform.position= curpos3 - 0.0003f * mousepos;
        bg.transform.position= curpos4 - 0.0005f * mousepos;
    }
}
