/*
 * Runs in-app purchases and a free-fish ad offer. A purchase is recorded with AddTransaction,
 * which makes it the current transaction and saves it. On success the reward is granted by the
 * product's "type" field, and the record is marked Done and saved. Payment SDK events subscribed
 * in OnEnable are forwarded to the ShopPanel. FirstBuy, which is true while no record is Done,
 * drives the ads flag and a 30-stamina bonus on the first fish purchase. The ad flow polls for
 * points, then asks to consume them, and credits fish when the consume callback arrives.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class ShopManager : MonoBehaviour {
	/// <summary>
	/// Cached singleton, filled lazily by Instance().
	/// </summary>
	static ShopManager instance;
	public TransactionRecord curTransaction; //the transaction in progress
	public List<TransactionRecord> transactions; //transactions will be saved in the database
	public ShopPanel shop;
	public string specialFishPrice="";
	
	public CustomButton staminaFreeBtn;
	public CustomButton fishFreeBtn;
	public CustomButton coinsFreeBtn;
	
	/// <summary>
	/// Holds the fish amount between the point-check callback and the consume callback, and is
	/// reset to 0 once credited.
	/// </summary>
	int consumeAmount = 0;	//used for Joy ads
	
	/// <summary>
	/// With retryTimes 5 and retryInterval 5, CheckPoint sends five point checks over roughly 25
	/// seconds.
	/// </summary>
	int retryTimes=5;
	float retryInterval=5;
	
	public ShopPack specialPack;
	
	bool iABIsAvailable;
	
	//singleton
	public static ShopManager Instance(){
		// FindObjectOfType runs only while the cache is null, so after the first hit the scene is
		// not searched again.
		if(instance == null)
			instance = FindObjectOfType(typeof (ShopManager)) as ShopManager;
		return instance;	
	}
	/// <summary>
	/// Sends _retryTimes point checks, waiting retryInterval seconds after each; Start runs it with
	/// 3. It is started by reference, not by name, so StopCoroutine("CheckPoint") does not end it
	/// early.
	/// </summary>
	public IEnumerator ReCheckPoint(int _retryTimes){
		
			
		for( int i=0 ; i< _retryTimes ; i++){
			
			AdSDK.RequestOnlinePointCheck(AdSDK.joyKey);
			
			yield return new WaitForSeconds(retryInterval);
			

		}
	}
	
	/// <summary>
	/// Started by its string name so the callbacks can stop it with StopCoroutine("CheckPoint").
	/// </summary>
	public IEnumerator CheckPoint(){
		for( int i=0 ; i< retryTimes ; i++){
			
			AdSDK.RequestOnlinePointCheck(AdSDK.joyKey);
			
			yield return new WaitForSeconds(retryInterval);

		}
	}
	
	public void PresentJoy(){
	}
	/// <summary>
	/// Checks once right away, tells the player to wait, then restarts the polling loop. It is
	/// stopped first so only one loop polls at a time.
	/// </summary>
	public void JoyDidClosedCallback(string _info){
		AdSDK.RequestOnlinePointCheck(AdSDK.joyKey);
		MessageManager.Instance().AddMessage(Language.Get("Message","Menu"),Language.Get("FreeWaitTip","Tip"));
		StopCoroutine("CheckPoint");
		StartCoroutine("CheckPoint");
	}
	/// <summary>
	/// Only a positive balance ends polling and requests a consume; with 0 the polling keeps
	/// running. The amount is stored because the consume callback credits consumeAmount and not its
	/// own argument.
	/// </summary>
	public void JoyDidFinishCheckPointCallback(int fishGet){
		if(fishGet > 0)
		{
			StopCoroutine("CheckPoint");
			consumeAmount = fishGet;
			
			AdSDK.RequestJoyConsume(AdSDK.joyKey,fishGet);
		}
	}
	/// <summary>
	/// Credits, announces and saves consumeAmount, then clears it. A second call before a new point
	/// check credits 0.
	/// </summary>
	public void JoyDidFinishConsumePointCallback(string _info){
		Database.Instance().AddFish(consumeAmount);
		string language = Language.Get("GetFishTip","Tip");
		MessageManager.Instance().AddMessage(Language.Get("Message","Menu"),string.Format(language,consumeAmount));
		Database.Instance().Save();
		consumeAmount =0;
	}
	
	public void TapJoyDidFinishConsumePointCallback(int _info){
		// The integer is only turned to text; the amount credited still comes from consumeAmount.
		JoyDidFinishConsumePointCallback(_info.ToString());
	}
	
	
	/// <summary>
	/// Subscribes to four payment events; OnDisable removes the same four, so disabling and
	/// enabling again does not register the handlers twice.
	/// </summary>
	public void OnEnable(){
		PaySDKManager.userCloseViewEvent+=UserCloseView;
		ValidateAllTransactions();
		
		PaySDKManager.ReceiveProductInfoEvent+=ReceiveProductInfoCallback;
		PaySDKManager.LoadStoreEvent+=LoadStoreEvent;
		PaySDKManager.transactionCanceledEvent+=TranactionCanceled;
		
	}
	
	public void ReceiveProductInfoCallback(string _info){
		shop.ReceiveProductInfoCallback(_info);
	}
	
	public void LoadStoreEvent(string _msg){
		shop.LoadStoreEvent(_msg);
	}
	
	public void TranactionCanceled(){
		DebugMgr.Log("shopmanager tranactioncanceled");
		shop.TranactionCanceled();
	}
	
	public void OnDisable(){
		PaySDKManager.userCloseViewEvent-=UserCloseView;
		PaySDKManager.ReceiveProductInfoEvent-=ReceiveProductInfoCallback;
		PaySDKManager.LoadStoreEvent-=LoadStoreEvent;
		PaySDKManager.transactionCanceledEvent-=TranactionCanceled;
	}
	
	public void UpdateAdsOn(){
		// Ads stay on until some transaction reaches Done.
		if(FirstBuy())
			Stats.Analytics.adsOn = true;
		else
			Stats.Analytics.adsOn = false;
	}
	
	public void Start(){
		
		UpdateAdsOn();
		

		// The point check runs only when some network is reachable.
		if(Application.internetReachability!=NetworkReachability.NotReachable)		//if network avaible
			StartCoroutine(ReCheckPoint(3));

		// The three free-reward buttons start hidden, and each is wired to PresentJoy.
		staminaFreeBtn.gameObject.SetActive(false);
		coinsFreeBtn.gameObject.SetActive(false);
		fishFreeBtn.gameObject.SetActive(false);
		staminaFreeBtn.releaseFunc=PresentJoy;
		coinsFreeBtn.releaseFunc=PresentJoy;
		fishFreeBtn.releaseFunc=PresentJoy;
		
		shop.UpdateMenu();
		// Registers RefreshDiscountUI to run when the profile's discount check completes.
		ProfileManager.Instance().setDiscountCheckDoneCalback(RefreshDiscountUI);
		// With a network, the store loads and the payment HTTP host and app id/key headers are
		// taken from UniParse's current config, and the shop shows Loading. Without one, the shop
		// shows Failed.
		if(Application.internetReachability!=NetworkReachability.NotReachable)		//if network avaible
		{
			
			PaySDK.LoadStore(PaySDK.ProductIdentifiers);
			
			UniParse p = UniParse.Instance;
			PaySDK.SetHttpHost(p.GetCurConfig().url);
			PaySDK.SetHttpHeaderAppIdName(p.GetCurConfig().headerID);
			PaySDK.SetHttpHeaderAppIdValue(p.GetCurConfig().id);
			PaySDK.SetHttpHeaderAppKeyName(p.GetCurConfig().headerKey);
			PaySDK.SetHttpHeaderAppKeyValue(p.GetCurConfig().key);
			shop.SetLoadingState(ShopNetworkState.Loading);
		}
		else shop.SetLoadingState(ShopNetworkState.Failed);
	}
	/// <summary>
	/// Updates the info menu, then makes every shop item reload its config and recheck its
	/// discount. Both FirstBuy branches do the same per-item work.
	/// </summary>
	public void RefreshDiscountUI(){
		MenuSystem.Instance().infoMenu.GetDiscountCallback();
		int i=0;
		if(FirstBuy())
		{
			for(i=0 ; i<shop.shopItems.Length ; i++)
			{	shop.shopItems[i].LoadConfig();
				shop.shopItems[i].CheckDiscount();
			}
		}

		else
		{
			for(i=0 ; i<shop.shopItems.Length ; i++)
			{	shop.shopItems[i].LoadConfig();
				shop.shopItems[i].CheckDiscount();
			}
		}
		
	}
	
	/// <summary>
	/// Puts every shop item back to its non-discounted state after refreshing the info menu.
	/// </summary>
	public void RecoverFromDiscount(){
		MenuSystem.Instance().infoMenu.GetDiscountCallback();
		int i=0;
		for(i=0 ; i<shop.shopItems.Length ; i++){
			shop.shopItems[i].RecoverFromDiscount();
		}
		
	}
	
	/// <summary>
	/// True when no record is Done, which includes an empty list. A single Done record makes it
	/// false for good.
	/// </summary>
	public bool FirstBuy(){
		int i=0;
		for(i=0 ; i<transactions.Count ; i++){
			if(transactions[i].state == TransactionState.Done){
				return false;
			}
		}
		return true;
		
	}
	
	//request the result
	public void UserCloseView(){
		// ValidateTransaction exits at once when curTransaction is null.
		StartCoroutine(ValidateTransaction(curTransaction,true,0,true));	
	}
	
	public void ValidateCurrTransaction(){
		StartCoroutine(ValidateTransaction(curTransaction,true,0,true));
	}
	
	/// <summary>
	/// Moves the current record to NotDeal and saves; does nothing when there is none.
	/// </summary>
	public void CancelCurrTransaction(){
		if(curTransaction!=null){
			curTransaction.state = TransactionState.NotDeal;
			Database.Instance().Save();
		}
	}
	
	/// <summary>
	/// The record becomes current and is appended before saving, so it is persisted even if the
	/// purchase never completes.
	/// </summary>
	public void AddTransaction(TransactionRecord _tr){
		
		curTransaction=_tr;
		transactions.Add(_tr);
		Database.Instance().Save();
	}
	
	public void RetryValidate(){
			
			StartCoroutine(ValidateTransaction(curTransaction,false,0,false));   		
	}
	
	/// <summary>
	/// Each ValidateTransaction call raises requestCount, so this starts at most four automatic
	/// attempts. After that the player gets a message whose button runs RetryValidate.
	/// </summary>
	public void AutoRetryValidate(TransactionRecord _transaction){
		if(_transaction.requestCount<4){
				
			StartCoroutine(ValidateTransaction(_transaction,true,5,true));   //background mode,autoRetry=true	
		}
		else
		{
			MessageManager.Instance().AddMessage(Language.Get("Message","Menu"),string.Format(Language.Get("ValidateRetryTip","Tip"),_transaction.dealID),RetryValidate);
				
		}
	}
	
	/// <summary>
	/// True if any Done record has this type. object.Equals compares the stored value with the
	/// string by value.
	/// </summary>
	public bool GetTransactionStateByType(string _type){
		for(int i=0 ; i<transactions.Count; i++){
			if(object.Equals(transactions[i].detail.GetProduct()["type"],_type) && transactions[i].state==TransactionState.Done){
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Grants the current purchase by its "type" string. Each matched branch applies the reward,
	/// sets Done and saves. An unmatched type changes nothing and leaves the state as it was.
	/// </summary>
	public void PurchaseItemSuccess(){
		if(curTransaction==null)
			return;
		
		AudioManager am = AudioManager.Instance();
		string extraMessage = Language.Get("fish","Menu");
		string language = null;
		ShipData data = null;
		int fish;
		int coins;
		int cookies;
		string fishText = Language.Get("fish","Menu");
		string coinsText = Language.Get("cookies","Menu");
		string fishInCoinText = Language.Get("coins","Menu");
		float price =0;
		// price stays 0 when the "price" entry does not parse.
		float.TryParse((string)curTransaction.detail.GetProduct()["price"],out price);
		
		// Analytics run inside try/catch, so an error there is only logged and the reward is still
		// granted.
		try
		{
			int _quantity = 0;
			string _productName = (string)curTransaction.detail.GetProduct()["productname"];
			Stats.Analytics.iap(price,_quantity,_productName,1,price);
			Debug.Log(curTransaction.detail.GetProduct()["productname"]);

			DataAnalytics.Instance().AddEvent(new Boo.Lang.Hash{
				{"Event","IAPItem"},
				{"Item",curTransaction.detail.GetProduct()["productname"]}
			});
			DataAnalytics.Instance().LogStatus();
		}
		catch (Exception e)
		{
			Debug.LogWarning(e);
		}
		
		if(object.Equals(curTransaction.detail.GetProduct()["type"],"iapfish")){
			fish = (int)curTransaction.detail.GetProduct()["fish"];
			// The credited count is the record's own fish field; the product's "fish" value read
			// above goes unused.
			Database.Instance().AddFish(curTransaction.fish);
			am.PlaySound(am.upgradeClip);
			language = Language.Get("BuySucessTip","Tip");
			MessageManager.Instance().AddMessage(Language.Get("Message","Menu"),string.Format(language,curTransaction.fish,extraMessage));
			
			// FirstBuy is checked before this record becomes Done. On a player's first purchase no
			// record is Done yet, so the 30 stamina is added.
			if(ShopManager.Instance().FirstBuy())
				Database.Instance().AddStamina(30);
			
			curTransaction.state = TransactionState.Done;
			Database.Instance().Save();
		}
		else if(object.Equals(curTransaction.detail.GetProduct()["type"],"iapsuperpackcoins")){
			extraMessage = Language.Get("coins","Menu");
			language = Language.Get("BuySucessTip","Tip");
			coins = (int)curTransaction.detail.GetProduct()["coins"];
			Database.Instance().AddCoins(coins);
			am.PlaySound(am.upgradeClip);
			MessageManager.Instance().AddMessage(Language.Get("Message","Menu"),string.Format(language,coins,extraMessage));
			curTransaction.state = TransactionState.Done;
			Database.Instance().Save();
		}
		else if(object.Equals(curTransaction.detail.GetProduct()["type"],"iapcookies")){
			extraMessage = Language.Get("cookies","Menu");
			language = Language.Get("BuySucessTip","Tip");
			cookies = (int)curTransaction.detail.GetProduct()["cookies"];
			Database.Instance().AddStamina(cookies);
			am.PlaySound(am.upgradeClip);
			MessageManager.Instance().AddMessage(Language.Get("Message","Menu"),string.Format(language,cookies,extraMessage));
			curTransaction.state = TransactionState.Done;
			Database.Instance().Save();
		}
		
		
		else if(object.Equals(curTransaction.detail.GetProduct()["type"],"iapupgradecats")){
			WeaponType _cat = (WeaponType)curTransaction.detail.GetProduct()["cat"];
			// Computed before LevelupMax, while the old level still holds. Example: with max 10
			// and level 4, the panel shows 6 levels gained; afterwards it would be 0.
			int _addLevel = WeaponManager.Instance().catMaxLevel - WeaponManager.Instance().weapons[(int)_cat].GetLevel();
			MenuSystem.Instance().catDetailMenu.levelupPanel.ShowCat(_cat,_addLevel);
			WeaponManager.Instance().weapons[(int)_cat].LevelupMax();
			AudioManager.Instance().PlaySound(am.upgradeMaxClip);
			MenuSystem.Instance().catDetailMenu.UpdateText();
			curTransaction.state = TransactionState.Done;
			Database.Instance().Save();
		}
		else if(object.Equals(curTransaction.detail.GetProduct()["type"],"iapupgradeship")){
			int id = (int)curTransaction.detail.GetProduct()["ship"];
			data = Database.Instance().GetShipByID(id);
			data.LevelupMax();
			AudioManager.Instance().PlaySound(am.upgradeMaxClip);
			MenuSystem.Instance().shipsMenu.shipBoard.UpdateText();
			curTransaction.state = TransactionState.Done;
			// Moves the tutorial forward when this purchase is the tutorial's upgrade-ship step.
			if(TutorialManager.Instance().InTutorial(TutorialStage.UpgradeShip))
				TutorialManager.Instance().curTutorial.NextStage();
			Database.Instance().Save();
		}
		
		
		else if(object.Equals(curTransaction.detail.GetProduct()["type"],"iapreborn")){
			PlayerController.Instance().Reborn();
			curTransaction.state = TransactionState.Done;
			Database.Instance().Save();
		}

		else if(object.Equals(curTransaction.detail.GetProduct()["type"],"iapbuyship")){
			int id = (int)curTransaction.detail.GetProduct()["ship"];
			data = Database.Instance().GetShipByID(id);
			// Marks the ship as owned and makes it the player's current ship, then refreshes the
			// ship board.
			data.itemState = ItemState.Bought;
			Database.Instance().player.curShip = id;
			MenuSystem.Instance().shipsMenu.shipBoard.GetShip();
			curTransaction.state = TransactionState.Done;
			
			AudioManager.Instance().PlaySound(am.upgradeClip);
			MenuSystem.Instance().shipsMenu.shipBoard.UpdateText();
			
			Database.Instance().Save();
		}
		else if (object.Equals(curTransaction.detail.GetProduct()["type"],"iapslotcat"))
		{
			MenuSystem.Instance().catSlotMenu.PerformAdvanceSlot();
			curTransaction.state = TransactionState.Done;
			Database.Instance().Save();
		
		}else if (object.Equals(curTransaction.detail.GetProduct()["type"],"iapitems")){
			PlayerController.Instance().RechargeItem();
			AudioManager.Instance().PlaySound(am.upgradeClip);
			curTransaction.state = TransactionState.Done;
			Database.Instance().Save();
		}else if(object.Equals(curTransaction.detail.GetProduct()["type"],"iapunlocklevel")){
			int stage = (int)curTransaction.detail.GetProduct()["level"];
			AudioManager.Instance().PlaySound(am.upgradeClip);
			// Unlocks the stage under a per-stage key; stage 3 writes "StageAvailable3" = 1. The
			// map is hidden and shown again so it redraws.
			PlayerPrefs.SetInt("StageAvailable"+stage,1);
			curTransaction.state = TransactionState.Done;
			
			Database.Instance().SetCurStage(stage);
			Database.Instance().Save();
			MenuSystem.Instance().readyPanel.mapPanel.HideMenu();
			MenuSystem.Instance().readyPanel.mapPanel.ShowMenu();
		}else if(object.Equals(curTransaction.detail.GetProduct()["type"],"iapnewbiePackage")){
			fish = (int)curTransaction.detail.GetProduct()["fish"];
			coins = (int)curTransaction.detail.GetProduct()["coins"];
			cookies = (int)curTransaction.detail.GetProduct()["cookies"];
			language = Language.Get("BuySucessTip2","Tip");
			// BuySucessTip2 takes six values in three amount/label pairs. The labels come from the
			// "fish", "coins" and "cookies" menu entries.
			MessageManager.Instance().AddMessage(Language.Get("Message","Menu"),string.Format(language,fish,fishText,coins,fishInCoinText,cookies,coinsText));
			Database.Instance().AddFish(fish);
			Database.Instance().AddCoins(coins);
			Database.Instance().AddStamina(cookies);
			AudioManager.Instance().PlaySound(am.upgradeClip);
			curTransaction.state = TransactionState.Done;
			Database.Instance().Save();
			GameManager.Instance().resultMenu.newbiePanel.HideMenu();
		}else if(object.Equals(curTransaction.detail.GetProduct()["type"],"iapSpecialPackage")){
			language = Language.Get("BuySucessTip2","Tip");
			fish = (int)curTransaction.detail.GetProduct()["fish"];
			cookies = (int)curTransaction.detail.GetProduct()["cookies"];
			coins = (int)curTransaction.detail.GetProduct()["coins"];
			Database.Instance().AddStamina(cookies);
			Database.Instance().AddCoins(coins);
			Database.Instance().AddFish(fish);
			MessageManager.Instance().AddMessage(Language.Get("Message","Menu"),string.Format(language,fish,fishText,coins,fishInCoinText,cookies,coinsText));
			AudioManager.Instance().PlaySound(am.upgradeClip);
			curTransaction.state = TransactionState.Done;
			Database.Instance().Save();
			MenuSystem.Instance().readyMenu.discountPanel.HideMenu();
		}
		
		
		
	
	}
	
	/// <summary>
	/// Unlike PurchaseItemSuccess, this has no null check, so curTransaction must be set. A failed
	/// revive resumes the revive countdown, and a failed item recharge restores the time scale from
	/// EnemyManager. The record goes back to NotDeal.
	/// </summary>
	public void PurchaseItemFailed(){
		if(object.Equals(curTransaction.detail.GetProduct()["type"],"iapreborn")){
			PlayerController.Instance().ResumeCountDown();
		}
		if(object.Equals(curTransaction.detail.GetProduct()["type"],"iapitems")){					
			Time.timeScale=EnemyManager.Instance().GetTimeScale();
		}
		MessageManager.Instance().AddMessage(Language.Get("Message","Menu"),Language.Get("PayFailedTip","Tip"));
		curTransaction.state = TransactionState.NotDeal;
		Database.Instance().Save();
	}
	/// <summary>
	/// Same recovery as a failure but with no message shown.
	/// </summary>
	public void PurchaseItemCancel(){
		if(object.Equals(curTransaction.detail.GetProduct()["type"],"iapreborn")){
			PlayerController.Instance().ResumeCountDown();
		}
		if(object.Equals(curTransaction.detail.GetProduct()["type"],"iapitems")){					
			Time.timeScale=EnemyManager.Instance().GetTimeScale();
		}
		curTransaction.state = TransactionState.NotDeal;
		Database.Instance().Save();
	}
	//check the transaction and provide the purchase
	public IEnumerator ValidateTransaction(TransactionRecord _transaction,bool _background,float _delay,bool _autoRetry){
		AudioManager am = AudioManager.Instance();
		MenuSystem ms= MenuSystem.Instance();
		float price=0;
		if(_transaction==null){
			yield break;
		}
		_transaction.requestCount++;
		string language = null;
		if(object.Equals(_transaction.detail.GetProduct()["type"],"iapfish")){
					language = Language.Get("BuySucessTip","Tip");
					string extraMessage = Language.Get("fish","Menu");
					if(_transaction.state == TransactionState.Todo){
							Debug.Log("pay success");
							Stats.Analytics.LogPurchaseSuccess((string)_transaction.detail.GetProduct()["productname"],price,"USD");
							
							Database.Instance().AddFish(_transaction.fish);
							am.PlaySound(am.upgradeClip);
							MessageManager.Instance().AddMessage(Language.Get("Message","Menu"),string.Format(language,_transaction.fish,extraMessage));

							
							float.TryParse((string)_transaction.detail.GetProduct()["price"],out price);
							int _quantity = 0;
							string _productName = (string)_transaction.detail.GetProduct()["productname"];
							int _fish = (int)_transaction.detail.GetProduct()["fish"];
							Stats.Analytics.iap(price,_quantity,_productName,_fish,price);
							
							DataAnalytics.Instance().AddEvent(new Boo.Lang.Hash{
								{"Event","IAPItem"},
								{"Item",_transaction.detail.GetProduct()["productname"]}
							});
							DataAnalytics.Instance().LogStatus();
							
							
							
							// Checked before the record is set to Done, so the first fish purchase
							// also grants 30 stamina.
							if(ShopManager.Instance().FirstBuy())
								Database.Instance().AddStamina(30);
							
							_transaction.state = TransactionState.Done;
							Database.Instance().Save();
							
							
							// A completed purchase turns ads off, the same result UpdateAdsOn
							// gives once a Done record exists.
							Stats.Analytics.adsOn = false;
							
							shop.UpdateMenu();
							
							// Closes the waiting panel only after the reward is saved.
							ms.waitingPanel.HideMenu();
							
							yield break;
					}
					
		}
		
		yield return null;
	}
	
	
	public string GetRandomID()
	{
		// Eight bytes from System.Random are read as a 64-bit integer, its absolute value taken
		// and returned as decimal text.
		System.Random rnd = new System.Random();
		
	    Byte[] b = new Byte[8];
	    rnd.NextBytes(b);
		return ((long)Mathf.Abs(BitConverter.ToInt64(b, 0))).ToString();
	}
	
	//called for init 
	public void ValidateAllTransactions(){
	}
	/// <summary>
	/// Returns the stored iABIsAvailable flag.
	/// </summary>
	public bool GooglePlayIABIsAvailable(){
		return iABIsAvailable;
	}
}
