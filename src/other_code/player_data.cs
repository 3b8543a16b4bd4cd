/*
 * Serializable snapshot of the player's health, 2D position, active scene name and unlock flag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[System.Serializable]
public class player_data
{
    public float HP;
    

    public float[] position;

    public string cur_level;

    public bool unlock;


    // Constructor

    public player_data(玩家控制 player)
    {
        HP = player.hp;
       

        // Index 0 holds x and index 1 holds y; z is not stored.
        position = new float[2];
        position[0] = player.transform.position.x;
        position[1] = player.transform.position.y;

        // Stores, by name, the scene that is active when the snapshot is taken.
        cur_level = SceneManager.GetActiveScene().name;

        unlock = player.unlock;
    }


}
