using UnityEngine;

public class show_final : MonoBehaviour
{
    int yes = 2;
    // Start is called before the first frame update
    void Start()
    {
        // A missing key reads as 0 and hides this object. Values other than 0 or 1 leave it as
        // placed.
        yes = PlayerPrefs.GetInt("final_boss");
        if(yes == 0){
            gameObject.SetActive(false);
        }
        if(yes == 1){
            gameObject.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
