/*
 * Singleton that only gives access to the result menu and its newbie panel.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {
	static GameManager instance;
	public ResultMenu resultMenu;
	
	//singleton
	public static GameManager Instance(){
		if(instance == null)
			instance = FindObjectOfType(typeof (GameManager)) as GameManager;
		return instance;	
	}
}
