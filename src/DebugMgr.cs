/*
 * Passes a message to Debug.Log unchanged.
 */
using UnityEngine;

public static class DebugMgr {
	public static void Log(object _message){
		Debug.Log(_message);
	}
}
