/*
 * Holds the editable list of stage cubes and tracks one selected cube. It draws an IMGUI list in
 * the lower half of the screen, where each row can select a cube, move it up or down, or delete
 * it. Deletions and reorders are collected during the loop and applied after it, because the list
 * cannot change while it is being enumerated. New cubes are parented here, and the XP to ZN
 * methods move the selected cube one unit along its own axes. Awake makes this object the one that
 * BackGround drags rotate.
 */
using UnityEngine;
using System.Collections.Generic;

public class CubeleCubeHolder : MonoBehaviour {
	public static CubeleCubeHolder	i;
	public List<CubeleCube>	cubes	= new List<CubeleCube>();
	private CubeleCube		current	= null;
	private Vector2			scrollPos;
	private List<CubeleCube>	removes	= new List<CubeleCube>();
	
	public CubeleCube Current{
		get{ return current;}
		set{
			// Keeps a single cube solidified by unsolidifying the old selection before solidifying
			// the new one.
			if( current ) current.UnSolidify();
			current = value;
			current.Solidify();
		}
	}
	
	void Awake(){
		i = this;
		BackGround.target = gameObject;
	}

	public void Clear (){
		// Selection is dropped without UnSolidify, since every cube object is destroyed below.
		current = null;
		foreach( var c in cubes){
			Destroy( c.gameObject);
		}
		cubes.Clear();
	}

	void OnGUI(){
		GUILayout.Space( Screen.height * 0.5f);
		scrollPos = GUILayout.BeginScrollView( scrollPos, GUILayout.Width( Screen.width), GUILayout.Height( Screen.height * 0.4f));
		GUILayout.BeginVertical();
		int n = 0;
		removes.Clear();
		CubeleCube upTarget = null;
		bool isUp = false;
		foreach( var c in cubes){
			if( Current == c) GUI.color = Color.green;
			else GUI.color = Color.white;
			
			n ++;
			Vector3 pos = c.transform.localPosition;
			GUILayout.BeginHorizontal();
			if( GUILayout.Button( ">")) Current = c;
			// The first row gets a blank label instead of UP and the last row instead of DW, which
			// keeps the columns aligned.
			if( n > 1) {
				if( GUILayout.Button( "UP", GUILayout.MinWidth( 40))){
					upTarget = c;
					isUp = true;
				}
			} else {
				GUILayout.Label( string.Empty, GUILayout.MinWidth( 40));
			}
			if( n < cubes.Count){
				if( GUILayout.Button( "DW", GUILayout.MinWidth( 40))){
					upTarget = c;
					isUp = false;
				}
			} else {
				GUILayout.Label( string.Empty, GUILayout.MinWidth( 40));
			}
			GUILayout.Label( string.Empty + n, GUILayout.MinWidth( 20));
			GUILayout.Label( string.Empty + c.CubeType, GUILayout.MinWidth(40));
			GUILayout.Label( string.Empty + (int)pos.x, GUILayout.MinWidth( 20));
			GUILayout.Label( string.Empty + (int)pos.y, GUILayout.MinWidth( 20));
			GUILayout.Label( string.Empty + (int)pos.z, GUILayout.MinWidth( 20));
			GUILayout.FlexibleSpace();
			if( GUILayout.Button( "X")){
				removes.Add( c);
			}
			GUILayout.EndHorizontal();
		}
		GUILayout.EndVertical();
		GUILayout.EndScrollView();
		
		foreach( var c in removes){
			cubes.Remove( c);
			Destroy( c.gameObject);	
		}
		
		// Removing first shifts later indices. For example, DW on index 2 of [a,b,c,d] gives
		// [a,b,d] and then [a,b,d,c], and UP gives [a,c,b,d].
		if( upTarget){
			int i = cubes.IndexOf( upTarget);
			cubes.Remove( upTarget);
			if( isUp) cubes.Insert( i - 1, upTarget);
			else cubes.Insert( i + 1, upTarget);
		}
	}
	
	public void AddCube( CubeleCube cc){
		print( "AddCube");
		cc.transform.parent = transform;
		// Without a selection, the cube keeps the world position it had before being parented.
		if( current ) cc.transform.localPosition = current.transform.localPosition;
		cubes.Add( cc);
	}
	
	public void XP(){
		if( current){
			current.transform.Translate( Vector3.right, Space.Self);
		}
	}
	
	public void XN(){
		if( current){
			current.transform.Translate( -Vector3.right, Space.Self);
		}
	}
	
	public void YP(){
		if( current){
			current.transform.Translate( Vector3.up, Space.Self);
		}
	}
	
	public void YN(){
		if( current){
			current.transform.Translate( -Vector3.up, Space.Self);
		}
	}
	
	public void ZP(){
		if( current){
			current.transform.Translate( Vector3.forward, Space.Self);
		}
	}
	
	public void ZN(){
		if( current){
			current.transform.Translate( -Vector3.forward, Space.Self);
		}
	}
}
