/*
 * Starts the audio silent, then while isOn fades it in or out at 0.1 per second, ten seconds end
 * to end; clearing isOn silences it at once.
 */
using UnityEngine;

[System.Serializable]
public class AmbienceSource : MonoBehaviour {
public bool playAmbience=true;
public bool isOn=false;


	public void Awake () {
		audio.volume=0;
			audio.Play();
	}
	
	public void Update () {
	if(isOn){
		if(audio.isPlaying && !playAmbience){
		audio.volume-=Time.deltaTime*0.1f;
		if(audio.volume==0){
		audio.Stop();
		}
		}
		if(audio.volume<1 && playAmbience){
		if(!audio.isPlaying){
			audio.Play();
		}
		audio.volume+=Time.deltaTime*0.1f;
		}
	}else{
		if(audio.isPlaying){
		audio.volume=0;
		audio.Stop();
		}
	}
	}
}
