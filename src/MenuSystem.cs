/*
 * Singleton through which other code reaches each menu; Scene.Build fills in every reference
 * before the scene starts.
 */
using UnityEngine;

public class MenuSystem : MonoBehaviour {
	static MenuSystem instance;
	public InfoMenu infoMenu;
	public CatDetailMenu catDetailMenu;
	public ShipsMenu shipsMenu;
	public CatSlotMenu catSlotMenu;
	public ReadyPanel readyPanel;
	public ReadyMenu readyMenu;
	public Menu waitingPanel;
	
	//singleton
	public static MenuSystem Instance(){
		if(instance == null)
			instance = FindObjectOfType(typeof (MenuSystem)) as MenuSystem;
		return instance;	
	}
}
