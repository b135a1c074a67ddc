/*
 * Runs the assigned releaseFunc when released; with none assigned, a release does nothing.
 */
using UnityEngine;
using System;

public class CustomButton : MonoBehaviour {
	public Action releaseFunc;
	
	public void OnRelease(){
		if(releaseFunc != null)
			releaseFunc();
	}
}
