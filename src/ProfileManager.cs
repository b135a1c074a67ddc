/*
 * Singleton that stores the server's discount answer, then runs the one callback registered for
 * it. A new registration replaces the previous callback, and with none registered the answer is
 * only stored.
 */
using UnityEngine;
using System;

public class ProfileManager : MonoBehaviour {
	static ProfileManager instance;
	public bool discount;
	Action discountCheckDone;
	
	//singleton
	public static ProfileManager Instance(){
		if(instance == null)
			instance = FindObjectOfType(typeof (ProfileManager)) as ProfileManager;
		return instance;	
	}
	
	public void setDiscountCheckDoneCalback(Action _callback){
		discountCheckDone = _callback;
	}
	
	//the profile server's answer
	public void DiscountCheckDone(bool _discount){
		discount = _discount;
		if(discountCheckDone != null)
			discountCheckDone();
	}
}
