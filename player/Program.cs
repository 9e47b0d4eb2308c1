using System;
using UnityEngine;

/// <summary>
/// Does Unity's part: registers the scenes, loads the first one and plays the commands read from
/// standard input, one a line, until "quit" or the end of the input.
/// </summary>
public class Program {
	static void Main( string[] args){
		if( Array.IndexOf( args, "--touch") >= 0){
			Application.platform = RuntimePlatform.Android;
			Commands.touch = true;
		}
		Scenes.Register();
		Engine.LoadScene( "Splash");
		string line;
		while( (line = Console.ReadLine()) != null && line.Trim() != "quit"){
			Commands.Run( line);
		}
	}
}
