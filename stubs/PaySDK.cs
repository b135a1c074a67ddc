// Stand-in for the in-app billing plug-in. It answers unpaid: it never reports a purchase.
using System;
using System.Collections;
using UnityEngine;

public static class PaySDK {
	public static string[] ProductIdentifiers;
	public static string httpHost, appIdName, appIdValue, appKeyName, appKeyValue;

	// The store answers on a later frame with the ids it loaded.
	public static void LoadStore(string[] ids) {
		GameObject.Find("PaySDKManager").GetComponent<PaySDKManager>().StartCoroutine(Answer(string.Join(",", ids)));
	}

	static IEnumerator Answer(string ids) {
		yield return null;
		GameObject.Find("PaySDKManager").SendMessage("StoreLoaded", ids);
	}

	public static void SetHttpHost(string host) { httpHost = host; }
	public static void SetHttpHeaderAppIdName(string name) { appIdName = name; }
	public static void SetHttpHeaderAppIdValue(string value) { appIdValue = value; }
	public static void SetHttpHeaderAppKeyName(string name) { appKeyName = name; }
	public static void SetHttpHeaderAppKeyValue(string value) { appKeyValue = value; }
}

// The plug-in's messages arrive at this component's methods, which raise its events.
public class PaySDKManager : MonoBehaviour {
	public static event Action userCloseViewEvent, transactionCanceledEvent;
	public static event Action<string> ReceiveProductInfoEvent, LoadStoreEvent;

	public void UserClosedView() { if (userCloseViewEvent != null) userCloseViewEvent(); }
	public void TransactionCanceled() { if (transactionCanceledEvent != null) transactionCanceledEvent(); }
	public void ProductInfoReceived(string info) { if (ReceiveProductInfoEvent != null) ReceiveProductInfoEvent(info); }
	public void StoreLoaded(string ids) { if (LoadStoreEvent != null) LoadStoreEvent(ids); }
}
