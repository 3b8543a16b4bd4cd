/*
 * Starts loading the scene named room asynchronously when go_to_room is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class continue_game : MonoBehaviour
{
    public void go_to_room()
    {
        SceneManager.LoadSceneAsync("room");
    }

}
