/*
 * Shows a theme picker and rebuilds a 3×3×3 block of randomly colored cubes in the chosen theme. A
 * theme click updates CubeleThemeManager and starts CreateCubes. CreateCubes deletes the old cubes
 * one per frame and spawns new ones under a fresh "Cubeles" parent. It then recolors any cube with
 * too many neighbors of its own color and plays a fly-in animation. The manager singleton must
 * exist by Start, because OnGUI reads its themes every frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CubeleThemeSelector : MonoBehaviour {

  CubeleThemeManager man;

  GameObject cubeles;
  public Cubele cubelePrefab;

  List<Cubele> cubeleList;

  int num;

  /// <summary>
  /// The colors a new cube may get; CreateCubes also uses its length as the size of its per-color
  /// neighbor count array.
  /// </summary>
  Cubele.Type[] types = {
    Cubele.Type.Blue,
    Cubele.Type.Green,
    Cubele.Type.Red,
    Cubele.Type.White
  };

	// Use this for initialization
	void Start () {
    man = CubeleThemeManager.i;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

  /// <summary>
  /// Each frame lays out one button per theme, plus a button at the bottom that loads the Home
  /// scene asynchronously.
  /// </summary>
  void OnGUI() {
    var themes = man.themes;
    GUILayout.BeginVertical( GUILayout.Width(Screen.width) );
    foreach(var theme in themes) {
      GUILayout.BeginHorizontal();
      if(GUILayout.Button( theme.themeName )) {
        man.current = theme;
        man.UpdateTheme();
        // A click stops the rebuild still running, so that rebuilds never overlap.
        StopAllCoroutines();
        StartCoroutine( CreateCubes () );
      }
      GUILayout.EndHorizontal();
    }
    GUILayout.FlexibleSpace();
    if(GUILayout.Button( "Back To Home" )) {
      Application.LoadLevelAsync("Home");
    }
    GUILayout.EndVertical();
  }

  /// <summary>
  /// With num = 3, diff is -1, so cubes sit at integer positions -1 to 1 on each axis around the
  /// parent's origin and the camera ends at z = -9; each step above 3 moves the camera 3 units
  /// further back.
  /// </summary>
  void CreateRandom() {
    num = 3;
    int diff = -num / 2;
    Camera.main.transform.position = Vector3.forward * -9f - Vector3.forward * (num - 3) * 3;
    cubeleList = new List<Cubele>();
    int count = 0;
    for( int i = 0; i < num; i++ ) {
      for( int j = 0; j < num; j++ ) {
        for( int k = 0; k < num; k++ ) {
          Cubele clone = (Cubele)Instantiate( cubelePrefab, new Vector3( i + diff, j + diff, k + diff ), Quaternion.identity );
          var type = Random.Range( 0, types.Length );
          clone.CubeType = types[type];
          clone.transform.parent = cubeles.transform;
          clone.name = "Cubele-" + count;
          cubeleList.Add( clone );
          count ++;
        }
      }
    }
  }

  /// <summary>
  /// Destroys the current cubes one per frame and then their parent; it does nothing when no parent
  /// exists yet, as on the first rebuild.
  /// </summary>
  public IEnumerator DeleteRemainingCubes () {
    if(cubeles) {
      var cs = cubeles.GetComponentsInChildren<Cubele>();
      foreach(var c in cs ) {
        DestroyImmediate(c.gameObject);
        yield return new WaitForEndOfFrame();
      }
      DestroyImmediate( cubeles.gameObject ); 
    }
  }
  public IEnumerator CreateCubes() {
    yield return new WaitForEndOfFrame();
    // Yielding the nested coroutine makes the rebuild wait until every old cube is gone before the
    // new parent is created.
    yield return StartCoroutine( DeleteRemainingCubes () );
    cubeles = new GameObject( "Cubeles" );

    if(CubeleThemeManager.i && CubeleThemeManager.i.current) {
      // The theme's materials are written to the prefab before CreateRandom clones it.
      cubelePrefab.materials = CubeleThemeManager.i.current.cubeMaterials;
    }

    CreateRandom();
    BackGround.target = cubeles;
    BackGround.i.rotCenter = Vector3.zero;
    BackGround.i.Rotate( new Vector3( 1, 0, 1) * 45 );
    if(num % 2 == 0) {
      BackGround.i.rotCenter = Vector3.one * 0.5f; 
    }

    // Only colliders on the Cubele layer take part in the neighbor count.
    var layerMask = 1 << LayerMask.NameToLayer( "Cubele" );
    var list = cubeleList.ToArray();

    // Full passes repeat until one changes no cube, because recoloring a cube can push one of its
    // neighbors over the limit.
    bool countChanged = true;
    while( countChanged ) {
      countChanged = false;
      for( int i = 0; i < list.Length; i++ ) {
        int[] colors = new int[types.Length];
        // Counts cubes by color within 0.55 of this cube's center; the cube's own collider, when
        // found, counts toward its own color.
        Collider[] colliders = Physics.OverlapSphere( list[i].transform.position, 0.55f, layerMask );

        foreach( var collider in colliders ) {
          var neighbor = collider.gameObject.GetComponent<Cubele>();
          colors[(int)neighbor.CubeType] ++;
        }
        // With at least 3 of this cube's color in the count, the cube takes the least-counted
        // color; the strict < picks the lowest index on ties, so counts {3,0,1,0} give index 1.
        if(colors[(int)list[i].CubeType] >= 3) {
          Cubele.Type newType = Cubele.Type.Blue;
          int min = int.MaxValue;
          for(int j = 0; j < colors.Length; j++) {
            if(colors[j] < min) {
              newType = (Cubele.Type)j;
              min = colors[j];
            }
          }
          list[i].CubeType = newType;
          countChanged = true;
        }
      }
    }

    // Appearing animation.
    Vector3[] orgPos = new Vector3[cubeleList.Count];
    // Each cube starts at three times its final local position, so the block begins spread out
    // from the parent's origin; a cube at (1,0,-1) starts at (3,0,-3).
    Vector3[] strPos = new Vector3[cubeleList.Count];
    Cubele[] cs = new Cubele[cubeleList.Count];
    int idx = 0;
    foreach( var c in cubeleList ) {
      cs[idx] = c;
      orgPos[idx] = c.transform.localPosition;
      strPos[idx] = c.transform.localPosition * 3f;
      c.transform.localPosition = strPos[idx];
      idx ++;
    }
    yield return new WaitForSeconds(0.5f);
    float duration = 0.5f;
    float t = Time.time + duration;
    // dt grows from 0 to 1 over the half second, so each cube slerps from its spread-out start to
    // its final spot.
    while( Time.time < t ) {
      for(int i = 0; i < orgPos.Length; i++) {
        float dt = ( duration - (t-Time.time) ) / duration;
        cs[i].transform.localPosition = Vector3.Slerp( strPos[i], orgPos[i], dt );
      }
      yield return new WaitForEndOfFrame();
    }
    // The loop exits before dt reaches 1, so the exact final positions are set here.
    for(int i = 0; i < orgPos.Length; i++) {
        cs[i].transform.localPosition = orgPos[i];
      }
  } 
}
