/*
 * Runs the stage editor scene. On start it removes any music object and loads the stage last saved
 * in player prefs. It then draws IMGUI buttons to play, load, save, export, clear, add coloured
 * cubes and recenter them. Stages round-trip as XML through Stage and CubeleIO, and Save writes to
 * the same preference key that Start and Load read. Play saves first, leaves a
 * CubeleCreateStrategy object that survives the scene load, marks the session as design mode and
 * opens the test-play scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelDesigner : MonoBehaviour {
	public static LevelDesigner	i;
	public CubeleCube prefab;
	
	void Start () {
		i = this;
		if( BGMManager.i ) Destroy( BGMManager.i.gameObject);
		string xml = PlayerPrefs.GetString( Commons.PREF_STAGE);
		Load( xml);
	}
	
	void OnGUI(){
		GUILayout.BeginVertical();
		GUILayout.BeginHorizontal();
		// Play, Save, Export and Clear only appear once the holder has at least one cube.
		if( CubeleCubeHolder.i.cubes.Count > 0){
			if( GUILayout.Button( "Play")){
				Save();
				GameObject go = new GameObject();
				go.AddComponent<CubeleCreateStrategy>();
				// Keeps the new object alive through the LoadLevel call below.
				DontDestroyOnLoad( go);
				SessionManager.Get().session[ Commons.PLAYMODE] = Commons.PLAYMODE_DESIGN;
				Application.LoadLevel( "StageDesigner_Playing");
			}
			GUILayout.Space( 20);
		}
		
		if( GUILayout.Button( "Load")){
			string s = PlayerPrefs.GetString( Commons.PREF_STAGE);
			Load( s);
		}

		if( CubeleCubeHolder.i.cubes.Count > 0){
			if( GUILayout.Button( "Save")){
				Save();
			}
			GUILayout.Space( 20);
			if( GUILayout.Button( "Export")){
				Stage stage = new Stage();
				stage.cubes = CubeleIO.CubeleCubeToArray(CubeleCubeHolder.i.cubes);
				string xml = Stage.ToString(stage);
				Debug.Log( xml);
				
				// Only in the web player: the XML is escaped for a JavaScript string literal, and
				// the browser navigates to a data URL holding it. Elsewhere, Export only logs the
				// XML. Backslashes are doubled before quotes are escaped, or the added escape
				// backslashes would be doubled too. Newlines travel as a placeholder that the
				// script turns back into line breaks.
				if ( Application.isWebPlayer ){
					xml = xml.Replace( "\\", "\\\\").Replace( "'", "\\'");
					xml = xml.Replace( "\n", "newline");
					xml = xml.Replace( "\r", string.Empty);
					Application.ExternalEval("var x = '" + xml + "'; x = x.replace(/newline/g, '\\n'); location.href = 'data:application/octet-stream,'+encodeURIComponent(x);");
				}
				
			}
			GUILayout.Space( 20);
			if( GUILayout.Button( "Clear")){
				CubeleCubeHolder.i.Clear();
			}
		}
		GUILayout.EndHorizontal();
		GUILayout.Space( 20);
		GUILayout.BeginHorizontal();
		if( GUILayout.Button( "Red")){
			// Each colour button instantiates the prefab with the holder's rotation, adds it, and
			// selects it so that later moves apply to it.
			CubeleCube cc = (CubeleCube)GameObject.Instantiate( prefab, Vector3.zero,CubeleCubeHolder.i.transform.rotation);
			cc.CubeType = CubeleCube.Type.Red;
			CubeleCubeHolder.i.AddCube( cc);
			CubeleCubeHolder.i.Current = cc;
		}
		if( GUILayout.Button( "Green")){
			CubeleCube cc = (CubeleCube)GameObject.Instantiate( prefab, Vector3.zero,CubeleCubeHolder.i.transform.rotation);
			cc.CubeType = CubeleCube.Type.Green;
			CubeleCubeHolder.i.AddCube( cc);
			CubeleCubeHolder.i.Current = cc;
		}
		if( GUILayout.Button( "Blue")){
			CubeleCube cc = (CubeleCube)GameObject.Instantiate( prefab, Vector3.zero,CubeleCubeHolder.i.transform.rotation);
			cc.CubeType = CubeleCube.Type.Blue;
			CubeleCubeHolder.i.AddCube( cc);
			CubeleCubeHolder.i.Current = cc;
		}
		if( GUILayout.Button( "White")){
			CubeleCube cc = (CubeleCube)GameObject.Instantiate( prefab, Vector3.zero,CubeleCubeHolder.i.transform.rotation);
			cc.CubeType = CubeleCube.Type.White;
			CubeleCubeHolder.i.AddCube( cc);
			CubeleCubeHolder.i.Current = cc;
		}
		if( GUILayout.Button( "Centering")){
			List<CubeleCube> cubes = CubeleCubeHolder.i.cubes;
			Commons.CenteringCubes( cubes);
		}
		GUILayout.EndHorizontal();
		GUILayout.EndVertical();
	}
	
	public void Load( string xml){
		Stage stage = Stage.ToStage( xml);
		CubeleIO.StringToCubeleCubes( stage.cubes, this.prefab, CubeleCubeHolder.i);
	}
	
	private void Save(){
		Stage stage = new Stage();
		stage.cubes = CubeleIO.CubeleCubeToArray(CubeleCubeHolder.i.cubes);
		string xml = Stage.ToString(stage);
		Debug.Log( xml);
		PlayerPrefs.SetString( Commons.PREF_STAGE, xml);
		PlayerPrefs.Save();
	}
}
