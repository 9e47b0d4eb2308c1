/*
 * Shows one digit by enabling exactly one label and disabling the previously shown one.
 * FixedUpdate copies the public number into Num, and the update flag reapplies the colours once.
 */
using UnityEngine;

public class Digit : MonoBehaviour {
	private int num = 0;
	public int Num {
		get {
			return num;
		}
		set {
			// labels needs at least ten entries. Out-of-range input such as 12 falls back to
			// showing 0.
			if (value >= 0 && value <= 9) {
				if (num >= 0 && num < labels.Length) labels[num].enabled = false;
				num = value;
				labels[num].enabled = true;				
			} else {
				labels[num].enabled = false;
				num = 0;
				labels[num].enabled = true;				
			}
		}		
	}
	public int number = 0;
	public UILabel[] labels;
	public UILabel bg;
	public bool update = false;
	public Color foreground = Color.white;
	public Color background = Color.gray;
	// Use this for initialization
	void Start () {
		
	}
	
	void FixedUpdate () {
		if (number != num) {
			Num = number;
		}
		if (update) {
			// The flag is cleared first, so the colours are applied only once per request.
			update = false;
			ForceUpdate();
		}
	}
	void ForceUpdate() {
		foreach (UILabel l in labels) {
			l.color = foreground;
		}
		bg.color = background;
	}
}
