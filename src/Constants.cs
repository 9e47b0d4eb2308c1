using UnityEngine;

/// <summary>
/// Device class from the screen's shape (height / width of the portrait screen).
/// </summary>
public class Constants {
	public static bool IsIPad(){
		return IsRatio( 4f / 3f);
	}

	public static bool IsIPhone5(){
		return IsRatio( 16f / 9f);
	}

	// 640x1136 is 1.775 against 16:9's 1.778, so a small tolerance is needed.
	static bool IsRatio( float ratio){
		return Mathf.Abs( (float)Screen.height / Screen.width - ratio) < 0.05f;
	}
}
