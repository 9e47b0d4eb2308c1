/*
 * Caches the sibling UIButtonMessage that MenuBar.ShowButton configures.
 */
using UnityEngine;

public class MenuButton : MonoBehaviour {
	public UIButtonMessage message;
	
	void Start () {
		message = GetComponent<UIButtonMessage>();
	}
}
