using UnityEngine;

public class CubeleRainbow : MonoBehaviour {
	private int idx = 0;
	/// <summary>
	/// Field initialisers run before Time is ready for a component, so the first switch timing
	/// depends on this starting value.
	/// </summary>
	private float nt = Time.time;
	public Material[] materials;
	
	// Use this for initialization
	void Start () {
		idx = 0;
		gameObject.GetComponent<Renderer>().material = materials[idx];
	}
	
	// Update is called once per frame
	void Update () {
		if (nt < Time.time) {
			// Switches material every 0.1 seconds, wrapping round the array; an empty materials
			// array throws.
			nt = Time.time + 0.1f;
			idx = (idx+1) % materials.Length;
			gameObject.GetComponent<Renderer>().material = materials[idx];
		}
	}

	public int GetMaterialIdx() {
		return idx;
	}
}
