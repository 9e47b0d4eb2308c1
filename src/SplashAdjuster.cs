/*
 * Scales this object from a 640x1136 base by a device factor and moves it down by half its new
 * height. Under ExecuteInEditMode, ticking adjust reruns this in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SplashAdjuster : MonoBehaviour {
	public bool adjust = false;
	public Transform uiRoot;
	public float orgWidth = 640;
	private Vector3 orgScl = new Vector3( 640, 1136, 1f);
	
	void Start(){
		Adjust();
	}

	public void Adjust () {
		// Clears the flag first, so Update runs Adjust only once per tick.
		adjust = false;

		float uir = uiRoot.localScale.x;
		Debug.Log( "UIRoot : " + uir);
		Debug.Log( "Screen.width:" + Screen.width);
		Debug.Log( "Scl : " + transform.localScale);
		float mag = 1f;

		// iPad uses 1.42, iPhone 5 the unscaled base, and others 1.1833333.
		if(Constants.IsIPad()){
			mag = 1.4200001f;
		} else if( Constants.IsIPhone5()){
			mag = 1;
		} else {
			mag = 1.1833333f;
		}

		Debug.Log( "Mag:" + mag);
		transform.localScale = orgScl * mag;
		
		float y = - transform.localScale.y / 2f;
		transform.localPosition = new Vector3( 0, y, 0);
	}

	// Update is called once per frame
	void Update () {
		if( adjust) Adjust();
	}
}
