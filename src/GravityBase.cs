/*
 * Singleton, set in Start, that runs the assigned strategy's Gravity coroutine to completion.
 */
using UnityEngine;
using System.Collections;

public class GravityBase : MonoBehaviour {
	public static GravityBase instance;
	public GravityStrategy strategy;
	
	void Start(){
		instance = this;
	}
	
	public IEnumerator DoGravity(){
		yield return StartCoroutine( strategy.Gravity());
	}
}
