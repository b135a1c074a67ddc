/*
 * Singleton holding the weapons, which CatDetailMenu indexes by (int) cat type, and the highest
 * level a cat can reach.
 */
using UnityEngine;

public class WeaponManager : MonoBehaviour {
	static WeaponManager instance;
	public int catMaxLevel;
	public Weapon[] weapons;
	
	//singleton
	public static WeaponManager Instance(){
		if(instance == null)
			instance = FindObjectOfType(typeof (WeaponManager)) as WeaponManager;
		return instance;	
	}
}
