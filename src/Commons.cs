using UnityEngine;
using System.Collections.Generic;

public class Commons {
	// Session keys and play modes
	public const string SESSION_LEVEL = "SESSION_LEVEL";
	public const string SESSION_GAME_START = "SESSION_GAME_START";
	public const string SESSION_STAGE_ID = "SESSION_STAGE_ID";
	public const string SESSION_STAGE_MIN_STEPS = "SESSION_STAGE_MIN_STEPS";
	public const string SESSION_PUZZLE_STAGE_ID = "SESSION_PUZZLE_STAGE_ID";
	public const string PLAYMODE = "PLAYMODE";
	public const string PLAYMODE_NORMAL = "NORMAL";
	public const string PLAYMODE_PUZZLE = "PUZZLE";
	public const string PLAYMODE_TIMEATTACK = "TIMEATTACK";
	public const string PLAYMODE_DESIGN = "DESIGN";

	// PlayerPrefs key of the current stage's XML
	public const string PREF_STAGE = "PREF_STAGE";

	// Step count of a puzzle never solved; larger than any real count, so fewer steps always beat it.
	public const int TUME_NOT_CLEARED_HANDS = 9999;

	public const bool SHOW_PLANE = false;

	// Degrees between the view and a face's normal; faces seen at up to this slant can be dragged.
	public const float MOVE_ANGLE_RESTRICTION = 75f;

	public const int SCORE_PER_CUBE = 10;
	public const int TIME_SCORE_PER_SECOND = 10;
	public const int TIME_SCORE_LIMIT = 300;
	public const int REST_CUBE_SCORE = -100;
	public const int TIMEATTACK_SECONDS = 60;
	public const int ADD_TIME_SECONDS = 10;

	public static void CenteringCubes( List<Cubele> cubes){
		Centering( cubes);
	}

	public static void CenteringCubes( List<CubeleCube> cubes){
		Centering( cubes);
	}

	/// <summary>
	/// Moves all cubes by one whole-number offset that brings the middle of their bounds to the
	/// origin; an even extent leaves the middle at -0.5, as the random cube has it.
	/// </summary>
	static void Centering( IEnumerable<Component> cubes){
		Bounds b = new Bounds();
		bool first = true;
		foreach( var c in cubes){
			if( first) b = new Bounds( c.transform.localPosition, Vector3.zero);
			else b.Encapsulate( c.transform.localPosition);
			first = false;
		}
		Vector3 offset = new Vector3( -Mathf.Ceil( b.center.x), -Mathf.Ceil( b.center.y), -Mathf.Ceil( b.center.z));
		foreach( var c in cubes){
			c.transform.localPosition += offset;
		}
	}
}
