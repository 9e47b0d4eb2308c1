// Stand-in for the NGUI widgets the game wires (global namespace, as NGUI): UILabel, UIButton, UISlicedSprite,
// UIButtonMessage. Nothing is drawn; the player reads labels and clicks buttons through them.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
	public float alpha { get => color.a; set => color.a = value; }
}

public class UIButton : MonoBehaviour { }

public class UISlicedSprite : MonoBehaviour { }

// A click sends functionName to the target (its own object when none), with its own object as the argument.
public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;
	public void OnClick() => (target ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
}
