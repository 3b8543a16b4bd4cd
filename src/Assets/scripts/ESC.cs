using UnityEngine;
using UnityEngine.SceneManagement;
public class ESC : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SceneManager.LoadScene("cover");
        }
    }
    // 确保此对象不会被摧毁
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
}
