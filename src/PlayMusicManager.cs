/*
 * Plays menu music chosen by scene name, and on the home page adds a random one-shot clip every
 * five seconds. Moving to another menu cancels that repeat. GameStart then either closes the music
 * or swaps it for the start clip.
 */
using UnityEngine;

public class PlayMusicManager : MonoBehaviour {

	public AudioClip[] audioClips;

	public AudioClip homepage;

	public AudioClip selectmoto;

	public AudioClip startmoto;

	public AudioClip selectroad;

	private AudioSource audioSource;

	private AudioListener audioListener;

	void  Start (){
		audioSource = gameObject.GetComponentInChildren<AudioSource>();
		audioListener = gameObject.GetComponentInChildren<AudioListener>();
		// If the game has already started, music is closed and both references are dropped.
		if(Common.gameIsStart){
			CloseMusic();
			audioSource = null;
			audioListener = null;
		}
	}
	
	void  Update (){}

	void AudioControl () {
		if (Common.isMusic) {
			// The integer overload excludes the upper bound, so indexes 0 to 3 are drawn and
			// audioClips needs at least four entries.
			int type = Random.Range(0,4);
			GetComponent<AudioSource>().PlayOneShot(audioClips[type]);	
		}
	}

	
	void PlayMusic (string scene){
		audioSource.enabled = true;
		audioListener.enabled = true;
		switch (scene) {
		case "homepage":
			audioSource.clip = homepage;	
			audioSource.Play();	
			// The first extra clip plays after 5 seconds and then repeats every 5 seconds.
			InvokeRepeating("AudioControl",5,5);
			break;
		case "selectmoto":
			audioSource.clip = selectmoto;	
			audioSource.Play();
			CancelInvoke("AudioControl");		
			break;
		case "selectroad":
			audioSource.clip = selectroad;	
			audioSource.Play();	
			CancelInvoke("AudioControl");
			break;
		}
	}
	
	void CloseMusic (){
		audioSource.enabled = false;
		audioListener.enabled = false;
		GetComponent<AudioSource>().Pause();
		CancelInvoke("AudioControl");
	}

	void GameStart(string scene){
		switch (scene) {
		case "homepage":
			CloseMusic();	
			break;
		case "selectmoto":
			audioSource.Pause();
			// Pauses the looping menu track so that the start clip plays alone.
			GetComponent<AudioSource>().PlayOneShot(startmoto);	
			break;
		case "selectroad":
			
			break;
		}
	}
}
