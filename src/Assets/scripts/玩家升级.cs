/*
 * Offers public purchases that act on the 新玩家ctrl component of the object named 新玩家, found once in
 * Start. Each purchase spends gold only when the balance covers the price: stat upgrades cost 300
 * and add one level, and a med costs 100 and sells back for 50.
 */
using UnityEngine;

public class 玩家升级 : MonoBehaviour
{
    GameObject player;
    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.Find("新玩家");
    }

    public void Add_atk()
    {
        // The cap is checked before adding, so from 3.9 one more purchase can still lift
        // atk_damage to about 4.0.
        if(player.GetComponent<新玩家ctrl>().atk_damage < 4 && player.GetComponent<新玩家ctrl>().gold >= 300)
        {
            player.GetComponent<新玩家ctrl>().atk_damage += 0.1f;
            player.GetComponent<新玩家ctrl>().gold -= 300;
            player.GetComponent<新玩家ctrl>().level += 1;
        }
    }
    public void Buy_med()
    {
        if(player.GetComponent<新玩家ctrl>().gold >= 100)
        {
            player.GetComponent<新玩家ctrl>().med_number += 1;
            player.GetComponent<新玩家ctrl>().gold -= 100;
        }
    }
    public void Sell_med()
    {
        // Selling refuses when no med is held and refunds half the buying price.
        if (player.GetComponent<新玩家ctrl>().med_number > 0)
        {
            player.GetComponent<新玩家ctrl>().med_number -= 1;
            player.GetComponent<新玩家ctrl>().gold += 50;
        }
    }
    public void add_defence()
    {
        if(player.GetComponent<新玩家ctrl>().receive_damage > 0.5 && player.GetComponent<新玩家ctrl>().gold >= 300)
        {
            player.GetComponent<新玩家ctrl>().receive_damage -= 0.05f ;
            player.GetComponent<新玩家ctrl>().gold -= 300;
            player.GetComponent<新玩家ctrl>().level += 1;
        }
    }
    public void add_max_energy()
    {
        if(player.GetComponent<新玩家ctrl>().max_energy < 200 && player.GetComponent<新玩家ctrl>().gold >= 300)
        {
            player.GetComponent<新玩家ctrl>().max_energy += 10;
            player.GetComponent<新玩家ctrl>().gold -= 300;
            player.GetComponent<新玩家ctrl>().level += 1;
        }
    }
    public void add_energy_regen()
    {
        // energy_regen grows by 0.05 per purchase while below 1, just as max_energy grows by 10
        // while below 200.
        if(player.GetComponent<新玩家ctrl>().energy_regen < 1 && player.GetComponent<新玩家ctrl>().gold >= 300)
        {
            player.GetComponent<新玩家ctrl>().energy_regen += 0.05f;
            player.GetComponent<新玩家ctrl>().gold -= 300;
            player.GetComponent<新玩家ctrl>().level += 1;
        }
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
