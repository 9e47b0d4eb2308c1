/*
 * Plays a short pop-up animation on a text label: the label grows in, swells, then bursts larger
 * while fading out, and is hidden at the end. The static ShowText goes through the instance stored
 * by the most recent Start, so a PopupMessage must have started first. Each new call restarts the
 * animation from the beginning.
 */
using UnityEngine;
using System.Collections;

public class PopupMessage : MonoBehaviour {

  public UILabel label;

	private static PopupMessage i;
  /// <summary>
  /// The label's scale at Start; every phase scales relative to it, and the end of the animation
  /// restores it.
  /// </summary>
  Vector3 orgScl;

	// Use this for initialization
	void Start () {
		i = this;
    orgScl = label.transform.localScale;
    label.enabled = false;
	}

  /// <summary>
  /// Three timed phases, each lerping the scale from orgScl*a to orgScl*b: 0.2 s from 0 to 1, 0.7 s
  /// from 1 to 1.5, and 0.1 s from 1.5 to 3 while alpha falls to 0.
  /// </summary>
  IEnumerator Routine() {
    label.transform.localScale = orgScl;
    label.alpha = 1;
    label.enabled = true;
    float time = Time.time;
    float duration = 0.2f;
    float a = 0, b = 1;
    // fade-in
    while( Time.time < time + duration ) {
      label.transform.localScale = Vector3.Lerp( orgScl*a, orgScl*b, ( Time.time - time ) / duration );
      yield return new WaitForEndOfFrame();
    }
    // Each loop stops before its fraction reaches 1, so each phase snaps to its end scale.
    label.transform.localScale = orgScl*b;
    yield return new WaitForEndOfFrame();
    // zoom in
    duration = 0.7f;
    a = b;
    b = 1.5f;
    time = Time.time;
    while( Time.time < time + duration ) {
      label.transform.localScale = Vector3.Lerp( orgScl*a, orgScl*b, ( Time.time - time ) / duration );
      yield return new WaitForEndOfFrame();
    }
    label.transform.localScale = orgScl*b;
    yield return new WaitForEndOfFrame();
    // zoom out - fade-out
    duration = 0.1f;
    a = b;
    b = 3;
    time = Time.time;
    while( Time.time < time + duration ) {
      label.transform.localScale = Vector3.Lerp( orgScl*a, orgScl*b, ( Time.time - time ) / duration );
      label.alpha = Mathf.Lerp( 1, 0, ( Time.time - time ) / duration );
      yield return new WaitForEndOfFrame();
    }
    label.transform.localScale = orgScl*b;
    label.alpha = 0;
    yield return new WaitForEndOfFrame();
    label.enabled = false;
    label.transform.localScale = orgScl;
    yield return new WaitForEndOfFrame();
  }
  private void _ShowText( string text ) {
    label.text = text;
    // Stopping first keeps an unfinished earlier run from fighting the new one over scale and
    // alpha.
    StopAllCoroutines();
    StartCoroutine( Routine() );
  }
  public static void ShowText( string text ) {
    i._ShowText( text );
  }
}
