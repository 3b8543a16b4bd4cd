using UnityEngine;

public class gallery_ctrl : MonoBehaviour
{
    public GameObject grey;

    public GameObject color;

    // Start is called before the first frame update
    void Start()
    {
        player_data data = save_system.load_player();

        // The colour version shows only when save data exists and unlock is true. A missing save
        // keeps the grey one.
        if (data == null || data.unlock == false)
        {
            grey.SetActive(true);
            color.SetActive(false);
        }
        if(data?.unlock == true)
        {
            grey.SetActive(false);
            color.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
