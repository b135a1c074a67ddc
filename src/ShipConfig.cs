/*
 * Serializable ship settings holding a version and ship entries keyed by integer id.
 */
#pragma warning disable 618
using UnityEngine;

[System.Serializable]
public class ShipConfig
{
	public int version;
	public ShipConfigData[] configData;

	/// <summary>
	/// Scans in order, so the first matching id wins, and returns null when absent.
	/// </summary>
	public virtual ShipConfigData GetShipConfigData(int _id)
	{
		for(int i = 0; i < configData.Length; i++)
		{
			if(configData[i].id == _id)
				return configData[i];
		}
		
		return null;
	}
}
#pragma warning restore 618

[System.Serializable]
public class ShipConfigData
{
	public int id;
}
