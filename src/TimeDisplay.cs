/*
 * Shows a time as min:sec:msec with each field padded to two digits, so 1, 5, 7 shows 01:05:07;
 * Start shows 00:00:00.
 */
using UnityEngine;

public class TimeDisplay : MonoBehaviour {
  public UILabel uiLabel;
  // Use this for initialization
  void Start () {
    SetTime( 0, 0, 0 );
  }
  
  public void SetTime( int min, int sec, int msec ) {
    uiLabel.text = string.Format( "{0:00}:{1:00}:{2:00}", min, sec, msec );
  }
}
