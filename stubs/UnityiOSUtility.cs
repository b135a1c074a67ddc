// Stand-in for the OS local-notification plug-in: alarms are kept in a list and logged.
using System.Collections.Generic;
using UnityEngine;

public static class UnityiOSUtility {
	public static List<string> alarms = new List<string>();

	public static void SetNotifyAlarm(string message, double seconds) {
		alarms.Add(message);
		Debug.Log("alarm in " + seconds + " s: " + message);
	}

	public static void RemoveNotifyAlarm() { alarms.Clear(); }
}
