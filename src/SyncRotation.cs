/*
 * Copies the target's rotation every frame, and removes itself when no target is set.
 */
using UnityEngine;

public class SyncRotation : MonoBehaviour {
	public Transform target;
	
	void Start () {
		if( !target) DestroyImmediate( this);
	}
	
	void Update () {
		transform.rotation 
			= target.rotation;
	}
}
