/*
 * Singleton with the player's hit points, item count and game-over countdown flag. Reborn and
 * RechargeItem refill to the maximum and set Time.timeScale back to EnemyManager's speed, so a
 * game stopped at timeScale 0 runs again; ResumeCountDown only raises the flag.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {
	static PlayerController instance;
	public float hp;
	public float maxHp;
	public int items;
	public int maxItems;
	public bool countingDown;	//the countdown before the game is over
	
	//singleton
	public static PlayerController Instance(){
		if(instance == null)
			instance = FindObjectOfType(typeof (PlayerController)) as PlayerController;
		return instance;	
	}
	
	public void Reborn(){
		hp = maxHp;
		countingDown = false;
		Time.timeScale = EnemyManager.Instance().GetTimeScale();
	}
	
	public void RechargeItem(){
		items = maxItems;
		Time.timeScale = EnemyManager.Instance().GetTimeScale();
	}
	
	public void ResumeCountDown(){
		countingDown = true;
	}
}
