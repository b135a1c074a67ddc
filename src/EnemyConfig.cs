/*
 * Serializable enemy tuning data, where each entry pairs an enemy type with base stats, growth
 * stats, and coin and score rewards.
 */
#pragma warning disable 618
using UnityEngine;

[System.Serializable]
public class EnemyConfigData
{
	public EnemyType type;
	public float baseHP;
	public float baseDamage;
	public float baseSpeed;
	public float baseHitHurt;

	/// <summary>
	/// Each grow value matches the base stat of the same name, but nothing here combines them.
	/// </summary>
	public float growHP;
	public float growDamage;
	public float growSpeed;
	public float growHitHurt;

	public int coins;
	public int score;
}

[System.Serializable]
public class EnemyConfig
{
	public float version;
	public EnemyConfigData[] config;
}
#pragma warning restore 618

public enum EnemyType
{
}
