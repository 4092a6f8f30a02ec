/*
 * Gives a shield its sounds: a looping field sound from Start and one-shots on enable and disable.
 * Update pauses the loop while Time.timeScale is 0 and resumes it afterwards.
 */
using UnityEngine;

[System.Serializable]
public class ShieldSound : MonoBehaviour {
	public void Start () {
		SoundManager.PlaySFXLoop(gameObject, SoundManager.Load("Strong_Force_Field"), true, 0.6f, 1);
	}

	public void Update () {
		if((AudioSource) gameObject.GetComponent(typeof(AudioSource))) {
			if(Time.timeScale == 0  &&  audio.isPlaying)
				audio.Pause();
			
			if(Time.timeScale > 0  &&  !audio.isPlaying)
				audio.Play();
		}
	}
	
	public void OnEnable () {
		SoundManager.PlaySFX(SoundManager.Load("Shield_Activate"), 1, 1);
	}
	
	public void OnDisable () {
		SoundManager.PlaySFX(SoundManager.Load("Shield_Deactivate"), 1, 1);
	}
}
