using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The tutorial's fixed layout, in the z = 0 plane. No three of one colour touch at the start.
/// Dragging Cubele-0 one unit down (-y) pushes its column (Cubele-1, Cubele-2) down and lines
/// Cubele-0, Cubele-3 and Cubele-4 up as three reds along x: the one group that clears.
/// </summary>
public class Tutorial : MonoBehaviour {
	static Cubele.Type[] types = {
		Cubele.Type.Red, Cubele.Type.Green, Cubele.Type.White,
		Cubele.Type.Red, Cubele.Type.Red, Cubele.Type.Blue, Cubele.Type.Green
	};
	static Vector3[] positions = {
		new Vector3( -1, 1, 0), new Vector3( -1, 0, 0), new Vector3( -1, -1, 0),
		new Vector3( 0, 0, 0), new Vector3( 1, 0, 0), new Vector3( 0, -1, 0), new Vector3( 1, -1, 0)
	};

	public List<Cubele> Create( CubeleCreator creator){
		// The camera backs off as CubeleCreateStrategy does for a layout of half-extent 1.
		Camera.main.transform.position = Vector3.forward * -11;

		List<Cubele> list = new List<Cubele>();
		for( int id = 0; id < types.Length; id++){
			Cubele c = (Cubele)Instantiate( creator.cubelePrefab, positions[ id], Quaternion.identity);
			c.CubeType = types[ id];
			c.transform.parent = creator.cubeles.transform;
			c.name = "Cubele-" + id;
			list.Add( c);
		}
		return list;
	}
}
