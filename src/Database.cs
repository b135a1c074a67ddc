/*
 * Singleton holding the Player record and saving it as player.json under persistentDataPath with
 * System.Text.Json, fields included. The shop's transaction list is shared by reference: Awake
 * hands the loaded player's list to ShopManager, and Save copies the shop's list back into the
 * player before writing.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text.Json;

[Serializable]
public class Database : MonoBehaviour {
	static Database instance;
	public Player player;
	static JsonSerializerOptions options = new JsonSerializerOptions{ IncludeFields = true };
	
	//singleton
	public static Database Instance(){
		if(instance == null)
			instance = FindObjectOfType(typeof (Database)) as Database;
		return instance;	
	}
	
	string SavePath(){
		return Path.Combine(Application.persistentDataPath, "player.json");
	}
	
	//load the saved player and hand its transactions to the shop
	public void Awake(){
		// Without a save file, the Player assigned before Awake is kept.
		if(File.Exists(SavePath())){
			player = JsonSerializer.Deserialize<Player>(File.ReadAllText(SavePath()), options);
			ShopManager.Instance().transactions = player.transactions;
		}
	}
	
	public void Save(){
		player.transactions = ShopManager.Instance().transactions;
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(SavePath(), JsonSerializer.Serialize(player, options));
	}
	
	public void AddStamina(int _amount){
		player.stamina += _amount;
	}
	
	public void SetStamina(int _amount){
		player.stamina = _amount;
	}
	
	public void AddFish(int _amount){
		player.fish += _amount;
	}
	
	public void AddCoins(int _amount){
		player.coins += _amount;
	}
	
	/// <summary>
	/// Gives the first ship with that id, or null when there is none.
	/// </summary>
	public ShipData GetShipByID(int _id){
		return player.ships.Find(s => s.id == _id);
	}
	
	public void SetCurStage(int _stage){
		player.curStage = _stage;
	}
}
