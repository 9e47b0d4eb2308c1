/*
 * Looks up named menu buttons configured in the inspector. It shows or hides them by name, and on
 * show it sets the click target and function and moves the button to a numbered slot.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuBar : MonoBehaviour {
	public MenuButtonMap[] buttonMaps;
	private Dictionary<string, MenuButtonMap> mm;
	public Vector3[] buttonPositions;

	[System.Serializable]
	public class MenuButtonMap {
		public string name;
		public MenuButton button;
	}
	
	void Start() {
		Init ();
	}
	
	void Init() {
		// Init runs only once, so public methods work even if called before Start.
		if (mm != null) return;
		
		mm = new Dictionary<string, MenuButtonMap>();
		foreach (MenuButtonMap bm in buttonMaps) {
			// With duplicate names, the later entry wins.
			mm[bm.name] = bm;
		}
		
		HideAllButtons ();
	}
	
	public void HideAllButtons () {
		Init();
		foreach (MenuButtonMap bm in buttonMaps) {
			mm[bm.name].button.gameObject.SetActive(false);
		}
	}
	
	public void HideButton (string name) {
		Init ();
		// An unknown name throws KeyNotFoundException.
		mm[name].button.gameObject.SetActive(false);
	}

	public void ShowButton (string name, int num, GameObject target, string fn) {
		Init ();
		mm[name].button.gameObject.SetActive(true);
		mm[name].button.message.target = target;
		mm[name].button.message.functionName = fn;
		
		// num is 1-based, so num 1 uses buttonPositions[0]. Positions are in the parent's local
		// space and are converted to world space.
		mm[name].button.transform.position = mm[name].button.transform.parent.TransformPoint(buttonPositions[num - 1]);
	}
}
