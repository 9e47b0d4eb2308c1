using UnityEngine;

/// <summary>
/// A block of the stage designer. Type names match Cubele.Type, since a design is played as Cubeles.
/// </summary>
public class CubeleCube : MonoBehaviour {
	public enum Type {
		Red,
		Green,
		Blue,
		White
	}

	public Type cubeType;
	public Material[] materials;

	public Type CubeType {
		get { return cubeType; }
		set {
			cubeType = value;
			GetComponent<Renderer>().sharedMaterial = materials[ (int)value];
		}
	}

	// The selected cube is drawn in a lighter tint of its colour.
	public void Solidify(){
		GetComponent<Renderer>().material.color = Color.Lerp( materials[ (int)cubeType].color, Color.white, 0.5f);
	}

	public void UnSolidify(){
		GetComponent<Renderer>().material.color = materials[ (int)cubeType].color;
	}
}
