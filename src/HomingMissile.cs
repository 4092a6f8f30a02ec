/*
 * Steers a rigidbody at a target. Fire stores the nearest object tagged Enemy in target, and each
 * FixedUpdate then pushes the body forward at velocity and turns it toward that target.
 */
using UnityEngine;

[System.Serializable]
public class HomingMissile : MonoBehaviour {
	//this script's object: hook
	
	public float velocity			= 10.0f;
	public float torque				= 5.0f;
	public Transform target;
	
	public virtual void FixedUpdate(){
		
		if(target == null)
			return;
		rigidbody.velocity = transform.forward * velocity;
		
		var targetRotation = Quaternion.LookRotation(target.position - transform.position);
		// RotateTowards caps the turn at torque degrees per physics step, so the body arcs toward
		// the target instead of snapping to it.
		rigidbody.MoveRotation(Quaternion.RotateTowards(transform.rotation, targetRotation, torque));
		
	}
	
	public virtual void Fire(){
		float value= Mathf.Infinity;
	    float difference = 0;
	    int i = 0;
		GameObject[] objList;
	    objList = GameObject.FindGameObjectsWithTag("Enemy");
		
	    for( i = 0; i < objList.Length; i++)
	    {
	        difference = (objList[i].transform.position - transform.position).sqrMagnitude;

	        if (difference < value)
	        {
	            value = difference;
	            target = objList[i].transform;
	        }
	    }
	}
	
	public virtual void Main(){}
}
