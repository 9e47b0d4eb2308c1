using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior( DisableTestParallelization = true)]

/// <summary>
/// Starts the game afresh at a scene, as the player does, and types its commands; what the game
/// prints is kept for the test to read.
/// </summary>
public static class Play {
	static StringWriter output;

	public static void Start( string scene, bool touch = false){
		if( Engine.scenes.Count == 0) Scenes.Register();
		Engine.Reset();
		SessionManager.Get().session.Clear();
		Commands.touch = touch;
		if( touch) Application.platform = RuntimePlatform.Android;
		output = new StringWriter();
		Console.SetOut( output);
		Engine.LoadScene( scene);
	}

	/// <summary>
	/// Runs the commands and returns what they printed.
	/// </summary>
	public static string Do( params string[] lines){
		output.GetStringBuilder().Clear();
		foreach( string l in lines) Commands.Run( l);
		return output.ToString();
	}

	public static string Text( string name){
		GameObject g = Engine.Live().Find( o => o.name == name && o.activeInHierarchy);
		return g ? g.GetComponent<UILabel>().text : null;
	}

	public static bool Shown( string name){
		return Engine.Live().Exists( o => o.name == name && o.activeInHierarchy);
	}

	public static List<T> All<T>() where T : Component {
		List<T> l = new List<T>();
		foreach( GameObject g in Engine.Live()){
			T c = g.GetComponent<T>();
			if( c && g.activeInHierarchy) l.Add( c);
		}
		return l;
	}

	public static Cubele Block( string name){
		return All<Cubele>().Find( c => c.name == name);
	}

	/// <summary>
	/// The screen offset that moves block b one unit along its row's local axis.
	/// </summary>
	public static Vector3 Step( Cubele b, Vector3 axis){
		Camera cam = Camera.main;
		Vector3 p = b.transform.position;
		return cam.WorldToScreenPoint( p + b.transform.rotation * axis) - cam.WorldToScreenPoint( p);
	}

	/// <summary>
	/// The move command that drags block b by units along the local axis.
	/// </summary>
	public static string Move( Cubele b, Vector3 axis, float units){
		Vector3 d = Step( b, axis) * units;
		return "move " + F( d.x) + " " + F( d.y);
	}

	/// <summary>
	/// Presses block b and drags it by units along the local axis, then lets go.
	/// </summary>
	public static string Slide( Cubele b, Vector3 axis, float units = 1){
		return Do( "press " + b.name, Move( b, axis, units), "release");
	}

	static string F( float f){
		return f.ToString( System.Globalization.CultureInfo.InvariantCulture);
	}
}
