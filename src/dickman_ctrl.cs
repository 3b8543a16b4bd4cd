using UnityEngine;

// the level-8 boss of 新恐夜症: its hp, lowered by the player's weapon, is what 结束detect8 waits on
public class dickman_ctrl : MonoBehaviour
{
	public float hp=180f;
	private GameObject player;

	private void Start()
	{
		player=GameObject.Find("新玩家");
	}

	private void OnTriggerEnter2D(Collider2D collision)
	{
		//player weapon hits monster
		if((collision.gameObject.tag=="player_weapon")&&(hp>0))
		{
			hp-=player.GetComponent<新玩家ctrl>().atk_damage;
		}
	}
}
