using UnityEngine;
using UnityEngine.SceneManagement;


public class 按钮转移 : MonoBehaviour
{
    public string level;
    // Start is called before the first frame update
    void Start()
    {
        
    }
    /// <summary>
    /// Public and parameterless, so it can be bound to a UI Button OnClick. level must be in the
    /// build settings.
    /// </summary>
    public void level_jump()
    {
        SceneManager.LoadScene(level);
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
