/*
 * Serializable holder that copies unlocked_level from a 解锁关卡 instance.
 */
using UnityEngine;

[System.Serializable]
public class level_data 
{
    public int level;

    public level_data(解锁关卡 box)
    {
        level = box.unlocked_level;
    }
 }
