/*
 * Waits waitTime seconds, checking at each frame end, then starts loading levelName
 * asynchronously.
 */
using UnityEngine;
using System.Collections;

public class SplashScreen : MonoBehaviour {
	public string levelName;
	public float waitTime = 5;

	IEnumerator Start(){
		float t = Time.time + waitTime;
		while( t > Time.time){
			yield return new WaitForEndOfFrame();
		}
		Application.LoadLevelAsync( levelName);
	}
}
