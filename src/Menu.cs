/*
 * Base panel: showing or hiding it switches its object on or off, and label holds its text.
 */
using UnityEngine;

public class Menu : MonoBehaviour {
	public TextMesh label;
	
	public void ShowMenu(){
		gameObject.SetActive(true);
	}
	
	public void HideMenu(){
		gameObject.SetActive(false);
	}
}
