/*
 * Queue of messages shown one at a time. AddMessage appends a "title: text" line with an optional
 * callback and shows it only if the queue was empty. Confirm removes the front message, shows the
 * next one (or an empty text), then runs the removed message's callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MessageManager : MonoBehaviour {
	static MessageManager instance;
	public TextMesh label;
	public List<string> messages = new List<string>();	//the first one is shown
	List<Action> callbacks = new List<Action>();
	
	//singleton
	public static MessageManager Instance(){
		if(instance == null)
			instance = FindObjectOfType(typeof (MessageManager)) as MessageManager;
		return instance;	
	}
	
	public void AddMessage(string _title, string _text){
		AddMessage(_title, _text, null);
	}
	
	public void AddMessage(string _title, string _text, Action _callback){
		messages.Add(_title + ": " + _text);
		callbacks.Add(_callback);
		if(messages.Count == 1)
			label.text = messages[0];
	}
	
	//called by the OK button
	public void Confirm(){
		if(messages.Count == 0)
			return;
		Action callback = callbacks[0];
		messages.RemoveAt(0);
		callbacks.RemoveAt(0);
		label.text = messages.Count > 0 ? messages[0] : "";
		// The callback runs after the label has changed, so any message it adds goes behind the
		// ones still waiting.
		if(callback != null)
			callback();
	}
}
