using UnityEngine;

[System.Serializable]
public class UpdateRenederQueue : MonoBehaviour {
public int queue;
public bool debugQueue;
public UpdateRenederQueue(){
	queue=3000;
}
public void Awake () {
	SetRenderQueue();
}
public void Update () {
	// Reapplied every frame on the shared material, so the last script to run wins when several
	// share it. No scaling here, unlike RenderQueue.
	SetRenderQueue();	//happens multple times for sharedmat queue
}
public void SetRenderQueue () {	//upddates particles and guitexts
	renderer.sharedMaterial.renderQueue=queue;
}
}
