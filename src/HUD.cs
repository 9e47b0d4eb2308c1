/*
 * Draws three buttons along the bottom-left of the screen. Each sits at Screen.height - 60, so a
 * 40-high button ends 20 pixels above the edge. "Load Design" makes sure a CubeleCreateStrategy
 * exists. The other two buttons remove it before loading.
 */
using UnityEngine;

public class HUD : MonoBehaviour {

	void OnGUI() {
		if (GUI.Button(new Rect(20, Screen.height - 40 - 20, 100, 40), "Load Design")) {
			CubeleCreateStrategy p = FindObjectOfType(typeof(CubeleCreateStrategy)) as CubeleCreateStrategy;
			if (!p) {
				GameObject go = new GameObject();
				go.AddComponent<CubeleCreateStrategy>();
				// DontDestroyOnLoad keeps the new object alive through the LoadLevel below.
				DontDestroyOnLoad(go);
			}
			Application.LoadLevel ("Playing");
		}
		
		if (GUI.Button(new Rect(140, Screen.height - 40 - 20, 100, 40), "Design Stage")) {
			CubeleCreateStrategy p = FindObjectOfType(typeof(CubeleCreateStrategy)) as CubeleCreateStrategy;
			if (p) {
				Destroy(p.gameObject);
			}
			Application.LoadLevel ("StageDesigner");
		}
		
		if (GUI.Button(new Rect(260, Screen.height - 40 - 20, 100, 40), "Play Default")) {
			CubeleCreateStrategy p = FindObjectOfType(typeof(CubeleCreateStrategy)) as CubeleCreateStrategy;
			if (p) {
				Destroy(p.gameObject);
			}
			Application.LoadLevel ("Playing");
		}

	}	
}
