/*
 * Tracks player stamina stored in the Database. Stamina regenerates one point every
 * staminaRechargeTimeInterval seconds, measured from nextRechargeTime, and playing spends one
 * point. On pause it schedules local notifications for when stamina will be full.
 */
using UnityEngine;
using System;


[Serializable]
public class StaminaManager : MonoBehaviour {
	static StaminaManager instance;
	/// <summary>
	/// Stamina cap used by regeneration, FullStamina and the pause notification.
	/// </summary>
	public int maxStamina;		//max stamina limited 
	/// <summary>
	/// Seconds per regenerated point.
	/// </summary>
	public int staminaRechargeTimeInterval;	//the interval of player stamina-regenration
	public bool showDebug;
	
	
	//singleton
	public static StaminaManager Instance(){
		if(instance == null)
			instance = FindObjectOfType(typeof (StaminaManager)) as StaminaManager;
		return instance;	
	}
	
	public int GetCurrentStamina(){
		return Database.Instance().player.GetStamina();
	}
	
	
	public void Awake()
	{
	}

	public void OnApplicationPause(bool paused)
	{
		//if app is on pause and player stamina is not full notification messeged from the OS set
		if (Database.Instance().player.GetStamina() < maxStamina)
		{
			if (paused)
			{
				int PushTimes = PlayerPrefs.GetInt("PushTimes",0);
				TimeSpan remindTimeInterval = new TimeSpan(0,0,(int)GetFullRechargeDuration());
				DateTime nextNotification = DateTime.Now + remindTimeInterval;
				string message = null;
					// The full-stamina alert is scheduled only if it would fire between 08:00 and
					// 21:59, and PushTimes counts how many were set.
					if (nextNotification.Hour < 22 && nextNotification.Hour > 7)
					{
						message = Language.Get("Notification_StaminaRecharge", "Share");
						UnityiOSUtility.SetNotifyAlarm(message, GetFullRechargeDuration());
						PushTimes++;
					}
				PlayerPrefs.SetInt("PushTimes",PushTimes);
				
				message = Language.Get("Notification_Comeback", "Share");
				
				// The week and month comeback reminders are set only when pausing between 08:00
				// and 21:59.
				if(DateTime.Now.Hour<22)
					if(DateTime.Now.Hour>7)
				{ 
					UnityiOSUtility.SetNotifyAlarm(message, 60*60*24*7);  //1 week
					UnityiOSUtility.SetNotifyAlarm(message, 60*60*24*30); //1 month
				}
					
					
			}	
			else
			{
				// Returning to the app clears the scheduled alarms.
				UnityiOSUtility.RemoveNotifyAlarm();
			}
				
		}
	}
	
	/// <summary>
	/// Adds the seconds to the next tick to one interval per further missing point. Example: max 5,
	/// stamina 3, interval 600, next tick in 120 s gives 120 + 600*1 = 720. With stamina 4 the
	/// second term is 0.
	/// </summary>
	public float GetFullRechargeDuration()
	{
			
		TimeSpan duration = Database.Instance().player.nextRechargeTime - DateTime.Now;
		
		float remainDuration = staminaRechargeTimeInterval * (maxStamina - Database.Instance().player.GetStamina()-1)  ;
		if(remainDuration<=0)
			remainDuration =0;
		
		
		
		return (float)(duration.TotalSeconds + remainDuration);
		
	}
	
	//when player play, decrese stamina by 1
	public void DecreaseStamina(){
		
		TimeSpan _delta = new TimeSpan(0,0,staminaRechargeTimeInterval);
		// Regeneration starts only when stamina was full; otherwise the running clock is kept.
		if(Database.Instance().player.GetStamina()==maxStamina)
			Database.Instance().player.nextRechargeTime=DateTime.Now+_delta;
		// Stamina never drops below 0.
		if(Database.Instance().player.GetStamina()>0)
			Database.Instance().AddStamina(-1);
		Database.Instance().Save();
	}
	
	//check if player stamina is enough
	public bool StaminaCheck(){
		bool check=true;
		
		bool pass = false;
		// During the gameplay tutorial the check always passes, even at 0 stamina.
		if(TutorialManager.Instance().InTutorial(TutorialStage.Gameplay))
		{
			pass = true;
		}
			
			
		if(!pass)		//not in tutorial 
		{
			if(GetCurrentStamina()>0){
				check = true;
			}
			else{
				check = false;
			}
		}
		
		return check;
	}
	
	public void Update(){
		
		
		
		//recharge stamina
		if(DateTime.Now >= Database.Instance().player.nextRechargeTime){
			RechargeStamina();
		}
		
		
		
		
		if(showDebug && Input.GetKeyDown(KeyCode.L)){
			DecreaseStamina();
		}
		if(showDebug && Input.GetKeyDown(KeyCode.K)){
			Database.Instance().AddStamina(1);		//for debug porpose
		}
		
	}
	
	//called by freeStaminaButton
	public void FullStamina(){
		Database.Instance().SetStamina(maxStamina);
	}
	
	public void RechargeStamina(){
		// At full stamina nothing changes, and nextRechargeTime is not advanced.
		if(Database.Instance().player.GetStamina() < maxStamina){
			IncreaseStamina();
			UpdateNextRechargeTime();
		}
	}
	
	public void IncreaseStamina(){
		Database.Instance().AddStamina(1);
	}

	public void UpdateNextRechargeTime(){
		TimeSpan delta = new TimeSpan(0,0,staminaRechargeTimeInterval);
		Database.Instance().player.nextRechargeTime = Database.Instance().player.nextRechargeTime + delta;
		Database.Instance().Save();
	}
}
