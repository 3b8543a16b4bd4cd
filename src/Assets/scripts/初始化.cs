/*
 * Writes the starting values of a new game into PlayerPrefs and then loads the scene named in
 * scene; change_scene is public so a UI button or another script can call it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class 初始化 : MonoBehaviour
{
    public string scene;
    public void change_scene()
    {
        PlayerPrefs.SetFloat("money", 50);
        PlayerPrefs.SetFloat("med", 1);
        PlayerPrefs.SetFloat("stick", 10);
        PlayerPrefs.SetFloat("atk", 1);
        PlayerPrefs.SetFloat("def", 1);
        PlayerPrefs.SetFloat("is_started", 1);
        PlayerPrefs.SetFloat("max_energy", 100);
        PlayerPrefs.SetFloat("energy_regen", 0.5f);
        // These four keys are stored as ints and the ones above as floats, so readers must use the
        // matching Get call.
        PlayerPrefs.SetInt("level", 1);
        PlayerPrefs.SetInt("orange_boss", 0);
        PlayerPrefs.SetInt("final_boss", 0);
        PlayerPrefs.SetInt("level_lock", 1);
        SceneManager.LoadScene(scene);
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
