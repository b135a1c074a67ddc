/*
 * Holds the cat (weapon) level-up data. A Weapon reads and writes its level in the player's
 * catLevels array, indexed by its type's integer value. CatConfigData copies a Weapon's config
 * fields.
 */
using UnityEngine;
using System;

[Serializable]
public class CatLevelup {
	public float dps;
	public LevelupCost levelupCost;
	public bool evolve;
}


[Serializable]
public class CatConfigData{
	public WeaponType type;
	public CatLevelup[] levelup;
	public int weight;
	
	public CatConfigData(){
		
	}
	
	public CatConfigData(Weapon _weapon){
		type = _weapon.type;
		// The array reference is copied, so both objects share the same levelup elements.
		levelup = _weapon.levelup;
		weight = _weapon.weight;
	}
	
}

public enum WeaponType {
}

[Serializable]
public class LevelupCost {
}

[Serializable]
public class Weapon {
	public WeaponType type;
	public CatLevelup[] levelup;
	public int weight;
	
	public int GetLevel(){
		return Database.Instance().player.catLevels[(int)type];
	}
	
	public void LevelupMax(){
		// Sets the stored level straight to WeaponManager's catMaxLevel.
		Database.Instance().player.catLevels[(int)type] = WeaponManager.Instance().catMaxLevel;
	}
}
