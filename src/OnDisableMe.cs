/*
 * When this component is disabled, deactivates every GameObject listed in toDeactivates.
 */
using UnityEngine;

[System.Serializable]
public class OnDisableMe : MonoBehaviour {

public GameObject[] toDeactivates;

public OnDisableMe(){ }
public void OnDisable () {
	foreach(GameObject go in toDeactivates){
		go.SetActive(false);
	}
}
}
