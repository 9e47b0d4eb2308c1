/*
 * Turns one typed line into simulated play. Each command either sets fake input (the pointer
 * position, the held flag or a one-entry touch array) or calls a button's handler directly, then
 * advances frames with Engine.Frame so the game reacts. Press, move and release share
 * Input.mousePosition and Input.touches, so a drag is a press, then moves, then a release, in that
 * order. Show prints the live scene's labels, buttons, sprites, blocks and GUI rows.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The typed commands: wait, click, gui, press, move, release, show, load. With touch set,
/// presses, moves and releases come as one touch instead of the mouse.
/// </summary>
public static class Commands {
	/// <summary>
	/// Decides whether press and release write a one-entry Input.touches or the engine's mouse-held
	/// flag; move looks at the touch count instead.
	/// </summary>
	public static bool touch;

	public static void Run( string line){
		string[] a = line.Trim().Split( ' ', StringSplitOptions.RemoveEmptyEntries);
		if( a.Length == 0) return;
		// rest keeps the inner spaces, so "click Play Button" gives a[0] "click" and rest "Play
		// Button".
		string rest = line.Trim().Substring( a[0].Length).Trim();
		// Taken before the command runs, so a scene change it causes can be caught at the end.
		string scene = Engine.sceneName;
		float x, y;
		switch( a[0]){
		case "wait":
			if( a.Length == 2 && Num( a[1], out x)) Engine.Run( x);
			else Console.WriteLine( "Usage: wait S");
			break;
		case "click":
			Click( rest);
			break;
		case "gui":
			// The last word is the button's number only when it is a number.
			int n = 1;
			// "gui Start Game 2" gives n 2 and rest "Start Game"; "gui 3" has too few words, so it
			// clicks a button named "3". A failed TryParse leaves n at 0, so the else sets it back
			// to 1.
			if( a.Length > 2 && int.TryParse( a[a.Length - 1], out n)) rest = string.Join( " ", a, 1, a.Length - 2);
			else n = 1;
			Engine.ClickGui( rest, n);
			Engine.Frame();
			// After one frame, fewer than n entries equal to "[name]" means the nth button of that
			// name was never drawn.
			if( Engine.gui.FindAll( s => s == "[" + rest + "]").Count < n) Console.WriteLine( "No GUI button " + rest);
			break;
		case "press":
			// Two numbers are screen pixels; anything else names an object, whose world position
			// is projected through Camera.main with the depth dropped.
			if( a.Length == 3 && Num( a[1], out x) && Num( a[2], out y)) Press( new Vector3( x, y, 0));
			else {
				GameObject g = Find( rest, false);
				if( !g) break;
				Vector3 p = Camera.main.WorldToScreenPoint( g.transform.position);
				Press( new Vector3( p.x, p.y, 0));
			}
			break;
		case "move":
			if( a.Length == 3 && Num( a[1], out x) && Num( a[2], out y)) Move( x, y);
			else Console.WriteLine( "Usage: move DX DY");
			break;
		case "release":
			// The frame after the release lets the game see it ended. Emptying the touches
			// afterwards makes the next move find none held.
			if( touch) SetTouch( TouchPhase.Ended);
			else Engine.mouseHeld = false;
			Engine.Frame();
			Input.touches = new Touch[0];
			break;
		case "show":
			Show();
			break;
		case "load":
			Application.LoadLevel( rest);
			Engine.Frame();
			break;
		// The read loop stops on a bare "quit"; this case only keeps it from being reported as
		// unknown.
		case "quit":
			break;
		default:
			Console.WriteLine( "Unknown command: " + a[0]);
			break;
		}
		// A scene that a command loaded gets its first frame, so its buttons are wired, as a user sees it.
		if( Engine.sceneName != scene) Engine.Frame();
	}

	static bool Num( string s, out float f){
		// The invariant culture reads "0.5" the same on any locale.
		return float.TryParse( s, NumberStyles.Float, CultureInfo.InvariantCulture, out f);
	}

	// The first live active object of that name (with a UIButtonMessage, for a button).
	static GameObject Find( string name, bool button){
		foreach( GameObject g in Engine.Live()){
			if( g.name == name && g.activeInHierarchy && (!button || g.GetComponent<UIButtonMessage>())) return g;
		}
		// A miss is reported here, so callers only check for null.
		Console.WriteLine( "No " + (button ? "button " : "object ") + name);
		return null;
	}

	static bool Disabled( GameObject g){
		Collider c = g.GetComponent<Collider>();
		UIButton b = g.GetComponent<UIButton>();
		// A missing collider or UIButton counts as enabled; only one that exists and is disabled
		// blocks the click.
		return (c && !c.enabled) || (b && !b.enabled);
	}

	static void Click( string name){
		GameObject g = Find( name, true);
		if( !g) return;
		if( Disabled( g)){
			Console.WriteLine( name + " is disabled");
			return;
		}
		// Calls the handler directly, with no ray, so a button behind the camera still responds.
		g.GetComponent<UIButtonMessage>().OnClick();
		Engine.Frame();
	}

	// The pointer goes there for a frame, then the button goes down (or a touch begins) for one.
	static void Press( Vector3 p){
		Input.mousePosition = p;
		Engine.Frame();
		if( touch) SetTouch( TouchPhase.Began);
		else Engine.mouseHeld = true;
		Engine.Frame();
		// Once its Began frame has passed, the touch turns Stationary so later frames don't see a
		// second Began.
		if( touch) SetTouch( TouchPhase.Stationary);
	}

	/// <summary>
	/// Five frames, each moving a fifth of the delta: "move 50 0" moves 10 pixels a frame. Only a
	/// touch already pressed gets Moved phases.
	/// </summary>
	static void Move( float dx, float dy){
		bool held = Input.touchCount > 0;
		for( int k = 0; k < 5; k++){
			Input.mousePosition += new Vector3( dx, dy, 0) * 0.2f;
			if( held) SetTouch( TouchPhase.Moved);
			Engine.Frame();
		}
		if( held) SetTouch( TouchPhase.Stationary);
	}

	static void SetTouch( TouchPhase phase){
		Touch t = new Touch();
		t.position = new Vector2( Input.mousePosition.x, Input.mousePosition.y);
		t.phase = phase;
		// Replaces any previous touch with one at the current pointer position.
		Input.touches = new[]{ t};
	}

	static string F( float f){
		// Rounds to two places; adding 0f turns -0 into 0. The format drops trailing zeros, so
		// 1.50 prints "1.5" and 2.00 prints "2".
		return ((float)Math.Round( f, 2) + 0f).ToString( "0.##", CultureInfo.InvariantCulture);
	}

	static string C( Color c){
		return "(" + F( c.r) + ", " + F( c.g) + ", " + F( c.b) + ")";
	}

	static void Show(){
		Console.WriteLine( "Scene " + Engine.sceneName);
		// One filtered list serves every section, so output always runs labels, buttons, sprites,
		// blocks, then GUI.
		List<GameObject> live = Engine.Live().FindAll( g => g.activeInHierarchy);
		foreach( GameObject g in live){
			UILabel l = g.GetComponent<UILabel>();
			if( !l || !l.enabled) continue;
			Color k = l.color;
			// White labels, the builders' default, print no colour.
			Console.WriteLine( "Label " + g.name + ": " + l.text + (k.r == 1 && k.g == 1 && k.b == 1 ? string.Empty : " colour " + C( k)));
		}
		foreach( GameObject g in live){
			if( g.GetComponent<UIButtonMessage>()) Console.WriteLine( "Button " + g.name + (Disabled( g) ? " (disabled)" : string.Empty));
		}
		foreach( GameObject g in live){
			UISlicedSprite sp = g.GetComponent<UISlicedSprite>();
			if( sp && sp.enabled) Console.WriteLine( "Sprite " + (g.transform.parent ? g.transform.parent.name + "/" : string.Empty) + g.name);
		}
		foreach( GameObject g in live){
			Cubele c = g.GetComponent<Cubele>();
			CubeleCube cc = g.GetComponent<CubeleCube>();
			if( !c && !cc) continue;
			Vector3 v = g.transform.localPosition;
			Vector3 s = Camera.main.WorldToScreenPoint( g.transform.position);
			// The screen position is in the pixels that press takes, so a block can be pressed by
			// its printed coordinates.
			Console.WriteLine( g.name + " " + (c ? c.CubeType.ToString() : cc.CubeType.ToString()) + " (" + F( v.x) + ", " + F( v.y) + ", " + F( v.z) + ") at (" + (int)Math.Round( s.x) + ", " + (int)Math.Round( s.y) + ") colour " + C( g.GetComponent<Renderer>().sharedMaterial.color));
		}
		List<string> row = new List<string>();
		// Entries of "\n" end a row and empty entries are skipped.
		foreach( string s in Engine.gui){
			if( s != "\n" && s != string.Empty) row.Add( s);
			if( s == "\n" && row.Count > 0){
				Console.WriteLine( "GUI " + string.Join( " ", row));
				row.Clear();
			}
		}
		// Prints a last row that had no closing "\n".
		if( row.Count > 0) Console.WriteLine( "GUI " + string.Join( " ", row));
	}
}
