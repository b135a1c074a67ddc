/*
 * Shop panel: it shows the player's fish, coins and cookies (cookies being stamina) with localised
 * words, shows the store's loading state, and applies the store's price answers to matching items.
 */
using UnityEngine;

public enum ShopNetworkState { Loading, Loaded, Failed }

public class ShopPanel : Menu {
	public ShopItem[] shopItems;
	public TextMesh stateLabel;
	
	//shows the player's fish, coins and cookies
	public void UpdateMenu(){
		Player p = Database.Instance().player;
		label.text = string.Format("{0} {1}, {2} {3}, {4} {5}", p.fish, Language.Get("fish","Menu"), p.coins, Language.Get("coins","Menu"), p.GetStamina(), Language.Get("cookies","Menu"));
	}
	
	public void SetLoadingState(ShopNetworkState _state){
		stateLabel.text = _state.ToString();
	}
	
	public void LoadStoreEvent(string _msg){
		SetLoadingState(ShopNetworkState.Loaded);
	}
	
	//_info is "product,price"
	public void ReceiveProductInfoCallback(string _info){
		// For "fish_100,1.49", every item whose current config has product fish_100 gets price
		// "1.49"; while the sale config is active, that answer matches nothing.
		string[] info = _info.Split(',');
		foreach(ShopItem item in shopItems)
			if(item.config.product == info[0])
				item.config.detail.price = info[1];
	}
	
	public void TranactionCanceled(){
		MenuSystem.Instance().waitingPanel.HideMenu();
		ShopManager.Instance().CancelCurrTransaction();
	}
}
