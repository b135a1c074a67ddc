/*
 * One shop entry. Its active config comes from the normal pack, or from the discount pack while
 * ProfileManager reports a discount and the item has one; RecoverFromDiscount goes back to the
 * normal pack.
 */
using UnityEngine;

public class ShopItem : MonoBehaviour {
	public ShopPack pack;
	public ShopPack discountPack;	//null when the item has none
	public ShopConfigData config;
	
	public void Awake(){
		LoadConfig();
	}
	
	public void LoadConfig(){
		config = new ShopConfigData(pack);
	}
	
	public void CheckDiscount(){
		if(ProfileManager.Instance().discount && discountPack != null)
			config = new ShopConfigData(discountPack);
	}
	
	public void RecoverFromDiscount(){
		LoadConfig();
	}
}
