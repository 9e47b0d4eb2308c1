/*
 * Pulses every target Cubele up to 1.2 scale and back, each half over 0.3 seconds, then destroys
 * them all. It then waits a frame, runs the gravity pass through GravityBase to completion, and
 * finally destroys its own GameObject.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AnimateAndDestroy : MonoBehaviour {
	public List<Cubele> targets;

	IEnumerator Start () {
		float time = Time.time;
		float duration = 0.3f;
		while( Time.time < time + duration){
			foreach(var c in targets){
				c.gameObject.transform.localScale = Vector3.Lerp( Vector3.one, Vector3.one * 1.2f, (Time.time - time) / duration);
			}
			yield return new WaitForEndOfFrame();
		}
		// Snaps to the exact peak scale, because the last lerp step usually stops short of t = 1.
		foreach(var c in targets){
			c.gameObject.transform.localScale = Vector3.one * 1.2f;
		}

		time = Time.time;
		while( Time.time < time + duration){
			foreach(var c in targets){
				c.gameObject.transform.localScale = Vector3.Lerp( Vector3.one * 1.2f, Vector3.one, (Time.time - time) / duration);
			}
			yield return new WaitForEndOfFrame();
		}
		foreach(var c in targets){
			c.gameObject.transform.localScale = Vector3.one;
		}

		foreach( var c in targets){
			Destroy( c.gameObject);
		}
		// Waits a frame so the Destroy calls above have taken effect before gravity runs.
		yield return new WaitForEndOfFrame();
		Debug.Log("Call Gravity");
		yield return StartCoroutine( GravityBase.instance.DoGravity());
		Destroy( gameObject);
	}

	void Update () {
	}
}
