/*
 * Singleton that plays one-shot sound effects through the AudioSource on its own object; PlaySFX
 * and PlaySound do the same, and both need that AudioSource to be present.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {
	static AudioManager instance;
	public AudioClip lockonClip;
	public AudioClip upgradeClip;
	public AudioClip upgradeMaxClip;
	
	//singleton
	public static AudioManager Instance(){
		if(instance == null)
			instance = FindObjectOfType(typeof (AudioManager)) as AudioManager;
		return instance;	
	}
	
	public void PlaySFX(AudioClip _clip){
		PlaySound(_clip);
	}
	
	public void PlaySound(AudioClip _clip){
		GetComponent<AudioSource>().PlayOneShot(_clip);
	}
}
