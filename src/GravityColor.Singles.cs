using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class GravityColor {
	/// <summary>
	/// Each block with no face neighbour falls one cell at a time toward the centre (the local
	/// origin), along the axis of its largest coordinate, until it touches a block or reaches the
	/// centre. Then blocks left sharing a cell are removed.
	/// </summary>
	IEnumerator MoveSingles( List<Cubele> cl){
		foreach( var c in new List<Cubele>( cl)){
			while( c.transform.localPosition != Vector3.zero && NoConnection( cl, c.transform.localPosition, c)){
				Vector3 from = c.transform.localPosition;
				Vector3 to = from;
				float ax = Mathf.Abs( from.x), ay = Mathf.Abs( from.y), az = Mathf.Abs( from.z);
				if( ax >= ay && ax >= az) to.x -= Mathf.Sign( from.x);
				else if( ay >= az) to.y -= Mathf.Sign( from.y);
				else to.z -= Mathf.Sign( from.z);
				if( !CheckNoCube( cl, to, c)) break;

				float t = Time.time + duration;
				while( Time.time < t){
					c.transform.localPosition = Vector3.Lerp( from, to, 1 - (t - Time.time) / duration);
					yield return new WaitForEndOfFrame();
				}
				c.transform.localPosition = to;
			}
		}
		Check( cl);
	}
}
