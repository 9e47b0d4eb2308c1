using UnityEngine;

public class CubeleRainbow : MonoBehaviour {
	private int idx = 0;
	/// <summary>
	/// Time can't be read in a field initialiser, so Start sets it.
	/// </summary>
	private float nextSwitchTime;
	public Material[] materials;
	
	// Use this for initialization
	void Start () {
		idx = 0;
		nextSwitchTime = Time.time;
		gameObject.GetComponent<Renderer>().material = materials[idx];
	}
	
	// Update is called once per frame
	void Update () {
		if (nextSwitchTime < Time.time) {
			// Switches material every 0.1 seconds, wrapping round the array; an empty materials
			// array throws.
			nextSwitchTime = Time.time + 0.1f;
			idx = (idx+1) % materials.Length;
			gameObject.GetComponent<Renderer>().material = materials[idx];
		}
	}

	public int GetMaterialIdx() {
		return idx;
	}
}
