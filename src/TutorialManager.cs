/*
 * Singleton that reports whether a current tutorial exists and is at the given stage; with no
 * tutorial set, InTutorial is false.
 */
using UnityEngine;

public enum TutorialStage { Gameplay, UpgradeShip }

public class TutorialManager : MonoBehaviour {
	static TutorialManager instance;
	public Tutorial curTutorial;
	
	//singleton
	public static TutorialManager Instance(){
		if(instance == null)
			instance = FindObjectOfType(typeof (TutorialManager)) as TutorialManager;
		return instance;	
	}
	
	public bool InTutorial(TutorialStage _stage){
		return curTutorial != null && curTutorial.stage == _stage;
	}
}
