/*
 * Gravity strategy that runs MoveSingles over the game master's Cubele list and then waits a
 * frame. Helpers test positions against the other cubes in a list, skipping one given cube.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class GravityColor : GravityStrategy {
	public float duration = 0.1f;

	public override IEnumerator Gravity (){
		Debug.Log ("Gravity");
		List<Cubele> cl = CubeleGameMaster.i.cubeleList;

		yield return StartCoroutine( MoveSingles( cl));

		yield return new WaitForEndOfFrame ();
	}

	/// <summary>
	/// Returns false when any other cube lies within distance 1 inclusive, so a face neighbour
	/// counts as a connection but a diagonal at about 1.41 does not.
	/// </summary>
	bool NoConnection( List<Cubele> cl, Vector3 pos, Cubele cc){
		foreach( var c in cl){
			if( c == cc) continue;
			Vector3 v = c.transform.localPosition;
			if( Vector3.Distance( pos, v) <= 1){
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Returns true when no other cube sits within 0.1 of pos.
	/// </summary>
	bool CheckNoCube( List<Cubele> cl, Vector3 pos, Cubele cc){
		foreach( var c in cl){
			if( c == cc) continue;
			Vector3 v = c.transform.localPosition;
			if( Vector3.Distance( pos, v) < 0.1f){
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Restarts the scan after each removal because the list changed mid-enumeration. Positions
	/// must match exactly to count as duplicates.
	/// </summary>
	private void Check( List<Cubele> cl){
		bool retry = true;
		while( retry){
			retry = false;
			List<Vector3> vl = new List<Vector3>();
			foreach( var c in cl){
				Vector3 v = c.transform.position;
				if( vl.Contains( v)){
					Debug.Log( "Check : " + c.gameObject.name);
					Debug.Break();
					CubeleGameMaster.i.cubeleList.Remove( c);
					DestroyImmediate( c.gameObject);
					cl = CubeleGameMaster.i.cubeleList;
					retry = true;
					break;
				}
				vl.Add( v);
			}
		}
	}
}
