/*
 * When the component starts, logs one message picked by matching a hard-coded direction string
 * against three cases.
 */
using UnityEngine;

public class Learning2 : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        string direction = "Rolling Left";

        // Matching is exact and case-sensitive; as written, only the "Rolling Left" branch runs,
        // and any other text would fall to default.
        switch (direction)
        {
            case "Rolling Right":
                Debug.Log("Wrong Direction!");
                break;

            case "Rolling Forward":
                Debug.Log("Road is blocked!");
                break;

            case "Rolling Left":
                Debug.Log("Good choice");
                break;

            default:
                Debug.Log("Start moving the object");
                break;
        }
    }

    
}
