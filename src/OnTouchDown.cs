using UnityEngine;

/* The main functionality for this script is to make the Phone function more
 * like a traditional computer mouse.
 * It allows you to make an Object more mouse accessible.
 */
public class OnTouchDown : MonoBehaviour
{
	/*
	 * This is boolean value is true when you have clicked on an object with the touch screen
	 */
	public bool isTouchDown = false;
	/* 
	 * Indicate to both the program what last object had a Finger Touch on it
	 * and to the user which item they pressed on.
	 */
	public Transform target;
	/* 
	 * This is used if you need to show the user where they made contact on a Finger Press.
	 */
	public Transform touchMarker;

	public static Vector3 pos = Vector3.zero;
	
	/* This is checked every time the screen is updated, also the code is wrapped up to check for the start
	 * and end of a Single Finger Touch and assignes a function to that action.
	 * This allows you to be sure "OnMouseDown2", "OnMouseDrag", and "OnMouseUp" are called.
	 */
	void Update ()
	{
		// With two or more fingers the whole frame is ignored, leaving pos and target unchanged.
		if (Input.touchCount == 1) {
			pos = Input.touches[0].position;
		} else if (Input.touchCount > 1) {
			return;
		} else {	// touchCount == 0, assume mouse
			// With no touches the mouse position is used only for the marker; the touch events
			// below stop here.
			pos = Input.mousePosition;
		}
		//Trying to show the user where their touch was pressed, may be Buggy in the later version of the script.
		if (touchMarker)
		{
			// Requires a Camera on this same GameObject.
			Ray ray = GetComponent<Camera>().ScreenPointToRay(pos);
			RaycastHit hit = new RaycastHit();
			if (Physics.Raycast(ray,out hit))
			{
				//Put the Marker down in the world.
				touchMarker.position = hit.point;
			}
		}
		//If there is not a valid touch the code will skip this part.
		if (Input.touchCount < 1)
		{
			isTouchDown = false;
			target = null;
			return;
		}
		//This was how I did the casting for a Ray
		RaycastHit mouseDownCheck = new RaycastHit();
		

		//this checks to see if the touch is at the beginning of the touch, this allows you to make sure "OnMouseDown2" is called from other scripts
		if (Input.GetTouch (0).phase.Equals(TouchPhase.Began))
		{
			Ray ray = GetComponent<Camera>().ScreenPointToRay(Input.GetTouch(0).position);
			// The down raycast is limited to 100 units, while the marker ray has no limit.
			if (Physics.Raycast(ray,out mouseDownCheck, 100))
			{
				isTouchDown=true;
				//Logs when a new touch begins before the previous target received "OnMouseUp"
				if (target)
				{
					Debug.Log("MouseUp was not called");
				}
				target = mouseDownCheck.transform;
				Debug.Log("OnMouseDown Sending : " + mouseDownCheck.transform.gameObject);
				// "OnMouseDown2" is sent instead of "OnMouseDown", so receivers must define that
				// name.
				mouseDownCheck.transform.gameObject.SendMessage("OnMouseDown2", SendMessageOptions.DontRequireReceiver);
				// Returning here means the Began frame sends no drag.
				return;
			}
		}
		//This checks to see if a touch has moved, which should only be on a 2nd or greater frame and only if it is pressed down, it makes sure "OnMouseDrag" is called.
		if (Input.GetTouch (0).phase.Equals(TouchPhase.Moved) && isTouchDown && target)
		{
			target.gameObject.SendMessage("OnMouseDrag", SendMessageOptions.DontRequireReceiver);
			return;
		}
		//This checks to see if the touch is stationary on the screen and if it is held down making sure "OnMouseDrag" gets called
		else if (Input.GetTouch (0).phase.Equals(TouchPhase.Stationary) && isTouchDown && target)
		{
			target.gameObject.SendMessage("OnMouseDrag", SendMessageOptions.DontRequireReceiver);
			return;
		}
		//This checks to see when the finger is removed from the screen and makes sure "OnMouseUp" is called.
		else if (Input.GetTouch (0).phase.Equals(TouchPhase.Ended) && isTouchDown) //This is when you let go of the screen
		{
			// isTouchDown is cleared even when the target object was destroyed mid-touch.
			isTouchDown = false;
			if(target)
			{
				target.gameObject.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
				target = null;
				return;
			}
		}
	}
}
