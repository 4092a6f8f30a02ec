using UnityEngine;

[System.Serializable]
public class RenderQueue : MonoBehaviour {
public int queue;
public bool applyToChildren;
public bool individual;
public int currentDebugQueue;
public bool debugQueue;

public RenderQueue(){
	queue=3000;
}
public void Awake () {
	SetRenderQueue();
}
public void Update () {
	if(debugQueue)
		currentDebugQueue=renderer.material.renderQueue;
}
public void ChangeRenderQueue (int toQueue) { //call at rt from other scripts
	// The queue is used as given, so the default 3000 stays 3000. The shared path changes every
	// object using the material. The individual path gives this renderer its own material
	// instance.
	if(!individual)
		renderer.sharedMaterial.renderQueue=toQueue;
	else
		renderer.material.renderQueue=toQueue;
}
public void SetRenderQueue () {
	if(!individual)
		renderer.sharedMaterial.renderQueue=queue;
	else
		renderer.material.renderQueue=queue;
}
}
