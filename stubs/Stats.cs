// Stand-in for the analytics service: each call logs what it got.
using UnityEngine;

namespace Stats {
	public static class Analytics {
		public static bool adsOn;

		public static void iap(double price, int quantity, string productName, int amount, float revenue) {
			Debug.Log("analytics iap: " + productName + " " + price + " x" + amount);
		}

		public static void LogPurchaseSuccess(string productName, float price, string currency) {
			Debug.Log("analytics purchase: " + productName + " " + price + " " + currency);
		}
	}
}
