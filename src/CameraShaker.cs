/*
 * Shakes the object sideways around the x position read in Start. CamShake, run as a coroutine,
 * follows a sine wave and multiplies its amplitude by decreasePercentage after each full cycle,
 * then restores x. GUI_Control.whiles counts it as running, and Gameplay.stopWhiles ends it early.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CameraShaker : MonoBehaviour {
public float startingShakeDistance;
public float decreasePercentage;
public float shakeSpeed;
public int numberOfShakes;
private float originalPosition;

//shaking
public CameraShaker(){
	startingShakeDistance=0.8f;
	decreasePercentage=0.5f;
	shakeSpeed=55;
	numberOfShakes=3;
}
public void Start () {
	originalPosition=transform.localPosition.x;
}
public IEnumerator CamShake () {
	float hitTime=Time.time;
	int shakeCounter=numberOfShakes;
	float shakeDistance=startingShakeDistance;
	GUI_Control.whiles++;
	while(shakeCounter>0 && !Gameplay.stopWhiles){
		float timer=(Time.time-hitTime) * shakeSpeed;
		float xPos=originalPosition+Mathf.Sin(timer)*shakeDistance;
		transform.localPosition =new Vector3(xPos,transform.localPosition.y,transform.localPosition.z);
		// At speed 55 a cycle lasts about 0.114 s, so the defaults give amplitudes 0.8, 0.4 and
		// 0.2 over about 0.34 s.
		if(timer>2*Mathf.PI){
			hitTime=Time.time;
			shakeDistance*=decreasePercentage;
			shakeCounter--;
		}
		yield return null;
	}
	GUI_Control.whiles--;
	transform.localPosition= new Vector3(originalPosition,transform.localPosition.y,transform.localPosition.z);
}
}
