/*
 * Holds a tutorial's stage; NextStage moves to the next enum value.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour {
	public TutorialStage stage;
	
	public void NextStage(){
		stage++;
	}
}
