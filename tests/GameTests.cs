/*
 * xUnit tests that drive the game through the same scene as the example. Each test builds a fresh
 * scene in a new temporary data folder, captures console output to check logs and shown texts, and
 * calls managers directly or through SendMessage. The tests share static state (engine lists, ad
 * points, alarms, the data path), so parallel runs are turned off and the constructor resets that
 * state; Dispose deletes the folder.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test runs the game as the example joins it, in a scene of its own with a new data folder.
public class GameTests : IDisposable {
	/// <summary>
	/// Everything Debug.Log and TextMesh print lands here once the constructor redirects the
	/// console.
	/// </summary>
	readonly StringWriter log = new StringWriter();
	/// <summary>
	/// Looked up on each use, so after StartGame these give the new scene's objects.
	/// </summary>
	static Player P { get { return Database.Instance().player; } }
	static ShopManager Shop { get { return ShopManager.Instance(); } }
	static MenuSystem Menus { get { return MenuSystem.Instance(); } }
	/// <summary>
	/// Reads the label on the named active object; it throws if that object is inactive or missing,
	/// since Find then gives null.
	/// </summary>
	static string Shown(string name) { return GameObject.Find(name).GetComponent<TextMesh>().text; }

	public GameTests() {
		Console.SetOut(log);
		// Resets static state an earlier test may have changed: the offer-wall balance and the
		// list of reminders.
		AdSDK.points = 0;
		UnityiOSUtility.RemoveNotifyAlarm();
		// A new folder each time, so no player.json or PlayerPrefs file from another test is
		// loaded.
		Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
		StartGame(NetworkReachability.ReachableViaLocalAreaNetwork);
	}

	public void Dispose() { Directory.Delete(Application.persistentDataPath, true); }

	static void StartGame(NetworkReachability network) {
		Application.internetReachability = network;
		Scene.Build();
	}

	/// <summary>
	/// Records carry deal id "42", which the retry message quotes, and take their fish count from
	/// the item.
	/// </summary>
	static TransactionRecord Record(TransactionState state, ShopIAPItem detail) {
		return new TransactionRecord { state = state, detail = detail, fish = detail.fish, dealID = "42" };
	}

	static ShopIAPItem Fish(int fish) { return new ShopIAPItem { type = "iapfish", productname = "fish", price = "0.99", fish = fish }; }

	/// <summary>
	/// Follows a completed store purchase: the added record is expected to become curTransaction,
	/// and reporting success must mark it Done.
	/// </summary>
	static void Purchase(ShopIAPItem detail) {
		Shop.AddTransaction(Record(TransactionState.Todo, detail));
		Shop.PurchaseItemSuccess();
		Assert.Equal(TransactionState.Done, Shop.curTransaction.state);
	}

	[Fact]
	public void LockOnReticleShrinksFollowsAndHides() {
		// Engine.Invoke turns the string into the Enemy's Transform; the lock-on is expected to
		// show the reticle at scale 2 and play the lock-on clip.
		GameObject.Find("Aim").SendMessage("SetTarget", "Enemy");
		Transform circle = GameObject.Find("Reticle").transform;
		Assert.Equal(new[] { 2f, 2f }, new[] { circle.localScale.x, circle.localScale.y });
		Assert.Contains("sound: lockon", log.ToString());
		// Two quarter-second frames bring the scale down to 1, so the shrink takes at most half a
		// second.
		Engine.Frame(0.25f);
		Engine.Frame(0.25f);
		Assert.Equal(new[] { 1f, 1f }, new[] { circle.localScale.x, circle.localScale.y });
		Vector3 at = GameObject.Find("Aim").transform.position;
		// The aim follows the target at its x and y, with z fixed at -20.
		Assert.Equal(new[] { 3f, 4f, -20f }, new[] { at.x, at.y, at.z });
		// A disabled collider counts as a lost target, and the next frame hides the reticle.
		GameObject.Find("Enemy").GetComponent<Collider>().enabled = false;
		Engine.Frame(0.1f);
		Assert.False(circle.gameObject.activeSelf);
	}

	[Fact]
	public void ConfigLookupsGiveTheFirstMatchOrNull() {
		CatConfigData first = new CatConfigData { type = (WeaponType)1 };
		// Two entries share type 1 so the test can tell that the first one is returned; type 5 has
		// no entry and gives null.
		CatConfig cats = new CatConfig { configData = new[] { new CatConfigData(), first, new CatConfigData { type = (WeaponType)1 } } };
		Assert.Equal((first, null), (cats.GetCatData((WeaponType)1), cats.GetCatData((WeaponType)5)));
		ShipConfigData ship = new ShipConfigData { id = 2 };
		ShipConfig ships = new ShipConfig { configData = new[] { ship, new ShipConfigData { id = 2 } } };
		Assert.Equal((ship, null), (ships.GetShipConfigData(2), ships.GetShipConfigData(3)));
		ShopPack pack = new ShopPack { product = "p", detail = Fish(1) };
		ShopConfigData config = new ShopConfigData(pack);
		Assert.Equal(("p", pack.detail), (config.product, config.detail));
		// The config entry must take type, levelup and weight from the weapon.
		Weapon cat = new Weapon { type = (WeaponType)2, levelup = new CatLevelup[1], weight = 4 };
		CatConfigData data = new CatConfigData(cat);
		Assert.Equal((cat.type, cat.levelup, 4), (data.type, data.levelup, data.weight));
	}

	[Fact]
	public void PlayingCostsACookie() {
		StaminaManager stamina = StaminaManager.Instance();
		// Spending a cookie from full (5 to 4) starts a 600 s recharge timer and saves the player.
		GameObject.Find("StaminaManager").SendMessage("DecreaseStamina");
		Assert.Equal(4, P.stamina);
		DateTime next = P.nextRechargeTime;
		Assert.InRange((next - DateTime.Now).TotalSeconds, 590, 600);
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "player.json")));
		// A second cookie leaves the already running timer unchanged.
		stamina.DecreaseStamina();
		Assert.Equal((3, next), (P.stamina, P.nextRechargeTime));
		P.stamina = 0;
		// Stamina stays at 0 instead of going negative, and StaminaCheck then refuses to play.
		stamina.DecreaseStamina();
		Assert.Equal(0, P.stamina);
		Assert.False(stamina.StaminaCheck());
		// While a tutorial is set, the check passes even at 0 stamina.
		TutorialManager.Instance().curTutorial = new GameObject("Tutorial").AddComponent<Tutorial>();
		Assert.True(stamina.StaminaCheck());
	}

	[Fact]
	public void StaminaRechargesOverTime() {
		StaminaManager stamina = StaminaManager.Instance();
		P.stamina = 3;
		P.nextRechargeTime = DateTime.Now.AddSeconds(100);
		// From 3 of 5 with the next cookie 100 s away, a full recharge takes 100 + 600 = 700 s;
		// the range allows for time passing during the call.
		Assert.InRange(stamina.GetFullRechargeDuration(), 699, 700);
		DateTime due = DateTime.Now.AddSeconds(-1);
		// An overdue time adds one cookie on the next Update and moves the timer 600 s on from the
		// old due time, not from now.
		P.nextRechargeTime = due;
		Engine.Frame(0.1f);
		Assert.Equal((4, due.AddSeconds(600)), (P.stamina, P.nextRechargeTime));
		P.stamina = 5;
		// At full stamina, an overdue timer is left as it is.
		P.nextRechargeTime = due;
		Engine.Frame(0.1f);
		Assert.Equal((5, due), (P.stamina, P.nextRechargeTime));
		// The K and L debug keys work only with showDebug on: L takes a cookie, and K brings
		// stamina back to 5.
		Engine.Frame(0.1f, KeyCode.K);
		Assert.Equal(5, P.stamina);
		stamina.showDebug = true;
		Engine.Frame(0.1f, KeyCode.L);
		Assert.Equal(4, P.stamina);
		Engine.Frame(0.1f, KeyCode.K);
		Assert.Equal(5, P.stamina);
		P.stamina = 1;
		// FullStamina fills to maxStamina from any level.
		GameObject.Find("StaminaManager").SendMessage("FullStamina");
		Assert.Equal(5, P.stamina);
	}

	[Fact]
	public void PausingBelowFullSetsRemindersAndResumingRemovesThem() {
		// At full stamina, a pause sets no reminder.
		Engine.Pause(true);
		Assert.Empty(UnityiOSUtility.alarms);
		P.stamina = 4;
		P.nextRechargeTime = DateTime.Now.AddSeconds(300);
		DateTime now = DateTime.Now;
		Engine.Pause(true);
		// From 4 of 5, stamina is full in 300 s. Reminders are set only for hours 8 to 21: one for
		// the moment stamina is full, also counted in PushTimes, and two more when the pause
		// itself falls in those hours.
		int full = now.AddSeconds(300).Hour, hour = now.Hour;
		int recharge = full < 22 && full > 7 ? 1 : 0;
		Assert.Equal(recharge + (hour < 22 && hour > 7 ? 2 : 0), UnityiOSUtility.alarms.Count);
		Assert.Equal(recharge, PlayerPrefs.GetInt("PushTimes"));
		// Resuming clears every pending reminder.
		Engine.Pause(false);
		Assert.Empty(UnityiOSUtility.alarms);
	}

	[Fact]
	public void ShopStartsOnlineOrOffline() {
		// Online, the store is asked to load at start and shows Loading until the PaySDK answer
		// arrives a frame later.
		Assert.Equal("Loading", Shown("ShopState"));
		UniParse.Config config = UniParse.Instance.GetCurConfig();
		// The billing plug-in is pointed at the Parse server from the current config, header names
		// and values included.
		Assert.Equal(new[] { config.url, config.headerID, config.id, config.headerKey, config.key },
			new[] { PaySDK.httpHost, PaySDK.appIdName, PaySDK.appIdValue, PaySDK.appKeyName, PaySDK.appKeyValue });
		Engine.Frame(0.1f);
		Assert.Equal("Loaded", Shown("ShopState"));
		// The free-reward buttons start hidden, and each is wired to PresentJoy.
		foreach (CustomButton button in new[] { Shop.staminaFreeBtn, Shop.fishFreeBtn, Shop.coinsFreeBtn }) {
			Assert.False(button.gameObject.activeSelf);
			Assert.Equal((Action)Shop.PresentJoy, button.releaseFunc);
		}
		// Online with a fresh save, ads are switched on for analytics.
		Assert.True(Stats.Analytics.adsOn);
		// Without network, the shop shows Failed straight away.
		StartGame(NetworkReachability.NotReachable);
		Assert.Equal("Failed", Shown("ShopState"));
	}

	[Fact]
	public void ClosingTheOfferWallTurnsEarnedPointsIntoFish() {
		// With 0 points, closing the offer wall gives nothing.
		GameObject.Find("ShopManager").SendMessage("JoyDidClosedCallback", "closed");
		Assert.Equal(0, P.fish);
		AdSDK.points = 40;
		// Points earned after closing are picked up within a 5 s frame and traded one for one into
		// fish, with a message, leaving 0 points.
		Engine.Frame(5);
		Assert.Equal((40, 0), (P.fish, AdSDK.points));
		Assert.Equal("Message: You got 40 free fish!", MessageManager.Instance().messages.Last());
		// Once the points are spent, closing again gives no more fish.
		GameObject.Find("ShopManager").SendMessage("JoyDidClosedCallback", "closed");
		Assert.Equal(40, P.fish);
	}

	[Fact]
	public void ValidatingABackgroundRecordGivesItsFishOnce() {
		// The waiting panel is shown so the test can see validation close it.
		Menus.waitingPanel.ShowMenu();
		TransactionRecord record = Record(TransactionState.Todo, Fish(100));
		Shop.transactions.Add(record);
		Shop.AutoRetryValidate(record);
		// A validated 100-fish record gives 100 fish, raises stamina from 5 to 35 and is marked
		// Done; it is saved with state 2, Done's value.
		Assert.Equal((100, 35, TransactionState.Done), (P.fish, P.stamina, record.state));
		Assert.False(Menus.waitingPanel.gameObject.activeSelf);
		Assert.Contains("\"state\":2", File.ReadAllText(Path.Combine(Application.persistentDataPath, "player.json")));
		// Validating a Done record again gives nothing, and the player no longer counts as a first
		// buyer.
		Shop.AutoRetryValidate(record);
		Assert.Equal((100, false), (P.fish, Shop.FirstBuy()));
		// A done fish purchase is found by its type; there is none for cookies.
		Assert.Equal((true, false), (Shop.GetTransactionStateByType("iapfish"), Shop.GetTransactionStateByType("iapcookies")));
		// Deal ids made by the shop are digits only.
		Assert.Matches("^[0-9]+$", Shop.GetRandomID());
	}

	[Fact]
	public void AfterFourRequestsTheUserIsAskedToRetry() {
		TransactionRecord record = Record(TransactionState.NotDeal, Fish(100));
		Shop.AddTransaction(record);
		// A NotDeal record is requested four times without any reward or message.
		for (int i = 0; i < 4; i++)
			Shop.AutoRetryValidate(record);
		Assert.Equal((0, 4), (P.fish, record.requestCount));
		Assert.Empty(MessageManager.Instance().messages);
		// A fifth attempt sends no request and instead asks the user to retry, quoting deal id 42.
		Shop.AutoRetryValidate(record);
		Assert.Equal(4, record.requestCount);
		Assert.StartsWith("Message: Purchase 42 could not be confirmed", Shown("MessageManager"));
		record.state = TransactionState.Todo;
		GameObject.Find("MessageManager").SendMessage("Confirm");
		Assert.Equal(100, P.fish);
	}

	[Fact]
	public void PurchasesGrantCurrenciesAndPackages() {
		Purchase(Fish(100));
		// The first fish purchase also raises stamina from 5 to 35; later ones do not, as the 45
		// below shows (35 + 10 cookies).
		Assert.Equal((100, 35, "Message: Thank you! You got 100 fish."), (P.fish, P.stamina, Shown("MessageManager")));
		Purchase(new ShopIAPItem { type = "iapsuperpackcoins", coins = 500 });
		Purchase(new ShopIAPItem { type = "iapcookies", cookies = 10 });
		Purchase(Fish(100));
		Assert.Equal((200, 500, 45), (P.fish, P.coins, P.stamina));
		Purchase(new ShopIAPItem { type = "iapnewbiePackage", fish = 1, coins = 2, cookies = 3 });
		Purchase(new ShopIAPItem { type = "iapSpecialPackage", fish = 1, coins = 2, cookies = 3 });
		// Both packages grant their fish, coins and cookies: 200+1+1 fish, 500+2+2 coins, 45+3+3
		// cookies.
		Assert.Equal((202, 504, 51), (P.fish, P.coins, P.stamina));
		Assert.Equal("Message: Thank you! You got 1 fish, 2 coins and 3 cookies.", MessageManager.Instance().messages.Last());
		// After the packages, neither the newbie panel nor the discount panel is active.
		Assert.Null(GameObject.Find("NewbiePanel") ?? GameObject.Find("DiscountPanel"));
	}

	[Fact]
	public void PurchasesUpgradeCatsAndShipsAndUnlockLevels() {
		Menus.catDetailMenu.cat = (WeaponType)1;
		P.catLevels[1] = 3;
		// Upgrading cat 1 from level 3 sets it to catMaxLevel 10, shows the 7-level gain and
		// refreshes the detail menu.
		Purchase(new ShopIAPItem { type = "iapupgradecats", cat = (WeaponType)1 });
		Assert.Equal((10, "cat 1: +7 levels", "cat 1: level 10"), (P.catLevels[1], Shown("LevelupPanel"), Shown("CatDetailMenu")));
		Tutorial tutorial = TutorialManager.Instance().curTutorial = new GameObject("Tutorial").AddComponent<Tutorial>();
		tutorial.stage = TutorialStage.UpgradeShip;
		// A ship upgrade raises it to its max level and moves the UpgradeShip tutorial on.
		Purchase(new ShopIAPItem { type = "iapupgradeship", ship = 1 });
		Assert.Equal("ship 1: level 5/5, Bought", Shown("ShipBoard"));
		Assert.NotEqual(TutorialStage.UpgradeShip, tutorial.stage);
		// Buying ship 2 selects it and marks it Bought.
		Purchase(new ShopIAPItem { type = "iapbuyship", ship = 2 });
		Assert.Equal((2, "ship 2: level 1/8, Bought"), (P.curShip, Shown("ShipBoard")));
		Menus.readyPanel.mapPanel.HideMenu();
		// Unlocking level 3 stores StageAvailable3 = 1, selects that stage and shows the hidden
		// map panel again.
		Purchase(new ShopIAPItem { type = "iapunlocklevel", level = 3 });
		Assert.Equal((1, 3), (PlayerPrefs.GetInt("StageAvailable3"), P.curStage));
		Assert.NotNull(GameObject.Find("MapPanel"));
	}

	[Fact]
	public void PurchasesRebornRechargeItemsAndRollTheAdvanceSlot() {
		PlayerController player = PlayerController.Instance();
		EnemyManager.Instance().timeScale = 1.5f;
		player.hp = 0;
		player.items = 0;
		player.countingDown = true;
		Time.timeScale = 0;
		// Reborn refills hp to 100, stops the countdown and restores the game speed from
		// EnemyManager (1.5), not 1.
		Purchase(new ShopIAPItem { type = "iapreborn" });
		Assert.Equal((100f, false, 1.5f), (player.hp, player.countingDown, Time.timeScale));
		Time.timeScale = 0;
		Purchase(new ShopIAPItem { type = "iapitems" });
		Assert.Equal((3, 1.5f), (player.items, Time.timeScale));
		// A config with one weighted cat makes the draw certain: cat 2 goes from level 0 to 1.
		Menus.catSlotMenu.catConfig.configData = new[] { new CatConfigData { type = (WeaponType)2, weight = 1 } };
		Purchase(new ShopIAPItem { type = "iapslotcat" });
		Assert.Equal((1, "cat 2: +1 levels"), (P.catLevels.Sum(), Shown("LevelupPanel")));
		P.catLevels[2] = 10;
		// At catMaxLevel the slot still rolls but gains 0 levels.
		Purchase(new ShopIAPItem { type = "iapslotcat" });
		Assert.Equal((10, "cat 2: +0 levels"), (P.catLevels[2], Shown("LevelupPanel")));
	}

	[Fact]
	public void FailedOrCancelledPurchasesGiveNothing() {
		Time.timeScale = 0;
		Shop.AddTransaction(Record(TransactionState.Todo, new ShopIAPItem { type = "iapitems" }));
		// A failed payment resets the record to NotDeal, restores the game speed (1) and shows one
		// explaining message.
		Shop.PurchaseItemFailed();
		Assert.Equal((TransactionState.NotDeal, 1f), (Shop.curTransaction.state, Time.timeScale));
		Assert.Equal("Message: The payment failed. Nothing was charged.", Shown("MessageManager"));
		Shop.AddTransaction(Record(TransactionState.Todo, new ShopIAPItem { type = "iapreborn" }));
		// A cancelled reborn puts the record back to NotDeal and restarts the game-over countdown
		// without adding a message.
		Shop.PurchaseItemCancel();
		Assert.Equal((TransactionState.NotDeal, true), (Shop.curTransaction.state, PlayerController.Instance().countingDown));
		Assert.Single(MessageManager.Instance().messages);
	}

	[Fact]
	public void DiscountAndStoreEventsReachTheShop() {
		ShopItem fish = Shop.shop.shopItems[0];
		// Engine.Invoke converts "true" to a bool; only the item with a sale pack switches config,
		// and the info menu shows the mark.
		GameObject.Find("ProfileManager").SendMessage("DiscountCheckDone", "true");
		Assert.Equal(("fish_100_sale", "cookies_10"), (fish.config.product, Shop.shop.shopItems[1].config.product));
		Assert.True(Menus.infoMenu.discountMark.activeSelf);
		Shop.RecoverFromDiscount();
		Assert.Equal("fish_100", fish.config.product);
		// A store price answer updates the matching item's price text.
		GameObject.Find("PaySDKManager").SendMessage("ProductInfoReceived", "fish_100,1.49");
		Assert.Equal("1.49", fish.config.detail.price);
		TransactionRecord record = Record(TransactionState.Todo, Fish(100));
		Shop.AddTransaction(record);
		// A cancel from the store resets the record and closes the waiting panel.
		GameObject.Find("PaySDKManager").SendMessage("TransactionCanceled");
		Assert.Equal((TransactionState.NotDeal, false), (record.state, Menus.waitingPanel.gameObject.activeSelf));
		record.state = TransactionState.Todo;
		GameObject.Find("PaySDKManager").SendMessage("UserClosedView");
		Assert.Equal(100, P.fish);
	}

	[Fact]
	public void WhatWasSavedComesBackInANewScene() {
		P.fish = 7;
		Shop.AddTransaction(Record(TransactionState.Done, Fish(100)));
		// Rebuilding the scene reloads player.json: the fish and the record come back, and the
		// shop's list entry is the same object as the player's.
		StartGame(NetworkReachability.ReachableViaLocalAreaNetwork);
		TransactionRecord record = Shop.transactions.Single();
		Assert.Equal((7, "42", TransactionState.Done, 100), (P.fish, record.dealID, record.state, record.detail.fish));
		Assert.Same(record, P.transactions[0]);
		// With this save loaded, ads stay off even though the network is reachable.
		Assert.False(Stats.Analytics.adsOn);
	}
}
