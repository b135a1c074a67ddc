/*
 * Singleton that queues analytics events as hashtables. On LogStatus it writes every key/value
 * pair of each event to the debug log, then empties the queue, so each event is logged once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DataAnalytics : MonoBehaviour {
	static DataAnalytics instance;
	List<Hashtable> events = new List<Hashtable>();
	
	//singleton
	public static DataAnalytics Instance(){
		if(instance == null)
			instance = FindObjectOfType(typeof (DataAnalytics)) as DataAnalytics;
		return instance;	
	}
	
	public void AddEvent(Hashtable _event){
		events.Add(_event);
	}
	
	//logs the kept events and clears them
	public void LogStatus(){
		foreach(Hashtable e in events)
			foreach(DictionaryEntry d in e)
				Debug.Log("event " + d.Key + ": " + d.Value);
		events.Clear();
	}
}
