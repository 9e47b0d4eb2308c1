/*
 * Numbers its stage buttons from 1 in array order, and switches all of them between clickable and
 * not by toggling each one's UIButton and collider.
 */
using UnityEngine;

public class StageButtons : MonoBehaviour {

  public StageButton[] buttons;

	// Use this for initialization
	void Start () {
    for(int i = 0; i < buttons.Length; i++) {
      buttons[i].label.text = string.Empty + (i + 1);  
    }
	}
  public void SetEnabled( bool b ) {
    foreach(var button in buttons) {
      button.GetComponent<UIButton>().enabled = b;
      button.gameObject.GetComponent<Collider>().enabled = b;
    }
  }
}
