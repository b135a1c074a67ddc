/*
 * Serializable settings for per-weapon cat entries and some numeric values, with a linear lookup
 * by weapon type.
 */
#pragma warning disable 618
using UnityEngine;

[System.Serializable]
public class CatConfig
{
	public int version;
	public CatConfigData[] configData;
	public float itemRate;
	public int normalFish;
	public int advanceFish;
	public int feedCoins;


	/// <summary>
	/// Returns the first entry whose type matches, or null when none does.
	/// </summary>
	public virtual CatConfigData GetCatData(WeaponType _weaponType)
	{
		for(int i = 0; i < configData.Length; i++)
		{
			if(configData[i].type == _weaponType)
				return configData[i];
		}
		
		return null;
	}
}
#pragma warning restore 618
