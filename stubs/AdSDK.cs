// Stand-in for the offer-wall ad service: a points balance, 0 at start, that only a test or try sets;
// its answers reach ShopManager as the plug-in's messages do.
using UnityEngine;

public static class AdSDK {
	public static string joyKey = "offer-wall-key";
	public static int points;

	public static void RequestOnlinePointCheck(string key) {
		GameObject.Find("ShopManager").SendMessage("JoyDidFinishCheckPointCallback", points);
	}

	public static void RequestJoyConsume(string key, int amount) {
		points -= amount;
		GameObject.Find("ShopManager").SendMessage("JoyDidFinishConsumePointCallback", amount.ToString());
	}
}
