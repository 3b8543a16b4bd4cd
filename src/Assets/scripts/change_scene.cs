using UnityEngine;
using UnityEngine.SceneManagement;

public class change_scene : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void load_lv()
    {
        if (save_system.load_player() == null) return;
        SceneManager.LoadScene(save_system.load_player().cur_level);
    }
}
