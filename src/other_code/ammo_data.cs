/*
 * Serializable snapshot of a shooting component's ammo counts and current gun number, taken when
 * it is constructed.
 */
using UnityEngine;

[System.Serializable]
public class ammo_data
{
    public float ammo;

    public float ammo2;

    public float total_ammo;

    public float total_ammo2;

    public float gun_number;



    // Constructor

    public ammo_data(shooting player)
    {
        // The values are copied once, so later changes on player do not show here.
        ammo = player.ammo;
        ammo2 = player.ammo2;

        total_ammo = player.total_ammo;
        total_ammo2 = player.total_ammo2;

        gun_number = player.gun_number;
    }


}
