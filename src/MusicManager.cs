/*
 * Plays one clip chosen by name and keeps a stored volume apart from the on/off state.
 * SetMusicVolume stores a level and applies it only while isOn; UpdateMusicVolume switches between
 * that level and silence.
 */
using UnityEngine;
[System.Serializable]
public class MusicManager : MonoBehaviour {
public AudioClip menuMusic;
public AudioClip mainGameMusic;
public AudioClip bossMusic;
public static bool isOn=false;
private float musicVolume=1;
public void Start () 
{
	audio.Play();
}
public void SetMusicVolume (float toVolume) {
		musicVolume=toVolume;
	if(isOn)
		audio.volume=musicVolume;
}
public void UpdateMusicVolume (bool turnMusicOn) 
{
	if(turnMusicOn){
		audio.volume=musicVolume;
		isOn=true;
	}else{
		audio.volume=0;
		isOn=false;
	}
}
public void PlayMusic (string musicClip) {
	audio.Stop();
	switch(musicClip){
		case "Menu":
			audio.clip=menuMusic;
		break;
		case "Game":
			audio.clip=mainGameMusic;
		break;
		case "Boss":
			audio.clip=bossMusic;
		break;
		// An unknown name keeps the current clip, which restarts from its beginning.
		default:
		break;
	}
	audio.Play();
}
}
