/*
 * Serializable reward settings: a version number and an array of reward entries.
 */
#pragma warning disable 618
using UnityEngine;

[System.Serializable]
public class RewardConfig
{
	public float version;
	public CReward[] configData;
}
#pragma warning restore 618

[System.Serializable]
public class CReward
{
}
