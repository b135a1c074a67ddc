/*
 * Singleton holding the game speed; PlayerController sets Time.timeScale back to this value after
 * a reborn or an item recharge.
 */
using UnityEngine;

public class EnemyManager : MonoBehaviour {
	static EnemyManager instance;
	public float timeScale = 1;	//the game's speed
	
	//singleton
	public static EnemyManager Instance(){
		if(instance == null)
			instance = FindObjectOfType(typeof (EnemyManager)) as EnemyManager;
		return instance;	
	}
	
	public float GetTimeScale(){
		return timeScale;
	}
}
