using UnityEngine;

/// <summary>
/// Holds the label and click target of one tool button.
/// </summary>
public class ToolButton : MonoBehaviour {

  public UILabel label;
  public UIButtonMessage message;

}
/// <summary>
/// Exposes the bomb and add-time buttons through the static field, which is set in Start.
/// </summary>
public class ToolsController : MonoBehaviour {

  public static ToolsController i;

  public ToolButton bom;
  public ToolButton addTime;

  // Use this for initialization
  void Start () {
    i = this;
	}
	
	// Update is called once per frame
	void Update () {
	}
}
