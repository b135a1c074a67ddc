// The start's scene: what a Unity scene and its inspector would give the game's scripts. Tests build it too.
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds the whole game scene in code: one GameObject per manager or menu, each carrying one
/// component, wired to the others through public fields as an inspector would. Build clears the
/// previous scene first and calls Engine.Start last, so every Awake, OnEnable and Start runs only
/// after all objects and their field values exist.
/// </summary>
public static class Scene {
	/// <summary>
	/// Creates an object with one T on it; a Menu or any subclass also gets a TextMesh as its
	/// label, and because components copy their object's name, text shown on a menu is logged and
	/// read by tests under that object's name.
	/// </summary>
	static T Make<T>(string name) where T : Component, new() {
		GameObject go = new GameObject(name);
		T c = go.AddComponent<T>();
		Menu menu = c as Menu;
		if (menu != null) menu.label = go.AddComponent<TextMesh>();
		return c;
	}

	/// <summary>
	/// The item's object is named after its product id; discountPack stays null for items that have
	/// no sale version.
	/// </summary>
	static ShopItem Item(string product, ShopIAPItem detail, ShopPack discountPack = null) {
		ShopItem item = Make<ShopItem>(product);
		item.pack = new ShopPack { product = product, detail = detail };
		item.discountPack = discountPack;
		return item;
	}

	// Unloads the last scene, builds this one and starts it.
	public static void Build() {
		// This must come first: it sends OnDisable to the old scene and marks its objects so they
		// equal null, so singletons cached in static fields compare equal to null and look up the
		// new components again.
		Engine.Clear();
		// Starting player: stamina 5, matching maxStamina below; ship 1 bought at level 1 of 5;
		// ship 2 locked; three cats at level 0. Database.Awake replaces all of this when a
		// player.json exists.
		Make<Database>("Database").player = new Player { stamina = 5, curShip = 1, catLevels = new int[3],
			ships = { new ShipData { id = 1, level = 1, maxLevel = 5, itemState = ItemState.Bought }, new ShipData { id = 2, level = 1, maxLevel = 8 } } };
		StaminaManager stamina = Make<StaminaManager>("StaminaManager");
		stamina.maxStamina = 5;
		// Seconds per cookie; the tests expect the next recharge 600 s after a cookie is spent
		// from full.
		stamina.staminaRechargeTimeInterval = 600;
		Make<PaySDKManager>("PaySDKManager");

		AudioManager audio = Make<AudioManager>("AudioManager");
		audio.gameObject.AddComponent<AudioSource>();
		audio.lockonClip = new AudioClip { name = "lockon" };
		audio.upgradeClip = new AudioClip { name = "upgrade" };
		audio.upgradeMaxClip = new AudioClip { name = "upgradeMax" };
		MessageManager messages = Make<MessageManager>("MessageManager");
		messages.label = messages.gameObject.AddComponent<TextMesh>();
		Make<DataAnalytics>("DataAnalytics");
		Make<TutorialManager>("TutorialManager");
		Make<ProfileManager>("ProfileManager");
		Make<EnemyManager>("EnemyManager");
		PlayerController player = Make<PlayerController>("PlayerController");
		player.hp = player.maxHp = 100;
		player.items = player.maxItems = 3;

		WeaponManager weapons = Make<WeaponManager>("WeaponManager");
		weapons.catMaxLevel = 10;
		// Draw weights for the advance slot: with 6, 3 and 1 out of a total of 10, cat 0 is drawn
		// six times in ten.
		weapons.weapons = new[] { new Weapon { type = (WeaponType)0, weight = 6 }, new Weapon { type = (WeaponType)1, weight = 3 }, new Weapon { type = (WeaponType)2, weight = 1 } };

		MenuSystem menus = Make<MenuSystem>("MenuSystem");
		menus.infoMenu = Make<InfoMenu>("InfoMenu");
		menus.infoMenu.discountMark = new GameObject("DiscountMark");
		menus.infoMenu.discountMark.SetActive(false);
		menus.catDetailMenu = Make<CatDetailMenu>("CatDetailMenu");
		menus.catDetailMenu.levelupPanel = Make<LevelupPanel>("LevelupPanel");
		menus.shipsMenu = Make<ShipsMenu>("ShipsMenu");
		menus.shipsMenu.shipBoard = Make<ShipBoard>("ShipBoard");
		menus.catSlotMenu = Make<CatSlotMenu>("CatSlotMenu");
		// The slot reads its weights from this config, which holds one entry built from each
		// weapon above.
		menus.catSlotMenu.catConfig = new CatConfig { configData = weapons.weapons.Select(w => new CatConfigData(w)).ToArray() };
		menus.readyPanel = Make<ReadyPanel>("ReadyPanel");
		menus.readyPanel.mapPanel = Make<Menu>("MapPanel");
		menus.readyMenu = Make<ReadyMenu>("ReadyMenu");
		menus.readyMenu.discountPanel = Make<Menu>("DiscountPanel");
		menus.waitingPanel = Make<Menu>("WaitingPanel");
		GameManager game = Make<GameManager>("GameManager");
		game.resultMenu = Make<ResultMenu>("ResultMenu");
		game.resultMenu.newbiePanel = Make<Menu>("NewbiePanel");

		ShopManager shop = Make<ShopManager>("ShopManager");
		shop.transactions = new System.Collections.Generic.List<TransactionRecord>();
		shop.shop = Make<ShopPanel>("ShopPanel");
		shop.shop.stateLabel = new GameObject("ShopState").AddComponent<TextMesh>();
		// Only fish_100 has a sale pack, so a discount switches that item to fish_100_sale while
		// the other two keep their normal config.
		shop.shop.shopItems = new[] {
			Item("fish_100", new ShopIAPItem { type = "iapfish", productname = "100 fish", price = "0.99", fish = 100 },
				new ShopPack { product = "fish_100_sale", detail = new ShopIAPItem { type = "iapfish", productname = "150 fish", price = "0.99", fish = 150 } }),
			Item("cookies_10", new ShopIAPItem { type = "iapcookies", productname = "10 cookies", price = "1.99", cookies = 10 }),
			Item("coins_5000", new ShopIAPItem { type = "iapsuperpackcoins", productname = "5000 coins", price = "2.99", coins = 5000 }) };
		// Asks the store for every product id, sale ones included: fish_100, cookies_10,
		// coins_5000, then fish_100_sale.
		PaySDK.ProductIdentifiers = shop.shop.shopItems.Select(i => i.pack.product).Concat(shop.shop.shopItems.Where(i => i.discountPack != null).Select(i => i.discountPack.product)).ToArray();
		shop.staminaFreeBtn = Make<CustomButton>("StaminaFreeButton");
		shop.fishFreeBtn = Make<CustomButton>("FishFreeButton");
		shop.coinsFreeBtn = Make<CustomButton>("CoinsFreeButton");

		Aim aim = Make<Aim>("Aim");
		aim.circle = new GameObject("Reticle");
		aim.circle.SetActive(false);
		// Lock-on target with a Collider at (3, 4); the tests send SetTarget with its name and
		// expect the aim at (3, 4, -20).
		GameObject enemy = new GameObject("Enemy");
		enemy.AddComponent<Collider>();
		enemy.transform.position = new Vector3(3, 4, 0);
		// Calls Awake, then OnEnable, then Start on every component of an active object, in
		// creation order, so Database loads its save before the managers built after it start.
		Engine.Start();
	}
}
