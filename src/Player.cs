/*
 * Serializable save data: currencies, stamina and its next recharge time, the current ship and
 * stage, owned ships, cat levels indexed by cat type, and the shop's transaction records.
 */
using System;
using System.Collections.Generic;

public enum ItemState { Locked, Bought }

[Serializable]
public class ShipData {
	public int id;
	public int level;
	public int maxLevel;
	public ItemState itemState;
	
	public void LevelupMax(){
		level = maxLevel;
	}
}

[Serializable]
public class Player {
	public int stamina;
	public int fish;
	public int coins;
	public int curShip;
	public int curStage;
	public DateTime nextRechargeTime;
	public List<ShipData> ships = new List<ShipData>();
	public int[] catLevels;
	public List<TransactionRecord> transactions = new List<TransactionRecord>();
	
	public int GetStamina(){
		return stamina;
	}
}
