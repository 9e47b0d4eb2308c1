/*
 * Rotates the shared target around rotCenter as the pointer drags, and keeps it spinning with
 * decaying momentum after release. A press records the pointer position. Each drag rotates by the
 * change since the last position. Release turns the final change into a spin that Update slows
 * down. All input is ignored while paused, and presses and drags are refused while cubes are
 * moving.
 */
using UnityEngine;

public class BackGround : MonoBehaviour {
	public static GameObject target;
	public float rotSpeed = 90f;
	public static BackGround i;
	
	private Vector3 pos;

	public bool rotating = false;
	private Vector3 rot;
	public Vector3 rotCenter;
	
	void Awake(){
		i = this;
	}

	void Update () {
		if( rotating && target){
			Vector3 nv = rot * rotSpeed * Time.deltaTime;
			// Swaps x and y and negates one, so a horizontal drag turns the target about the
			// vertical axis.
			float tmp = nv.x;
			nv.x = nv.y;
			nv.y = -tmp;
			Rotate( nv);

			// The spin loses about 90% per second, and it stops once its magnitude drops below 10.
			rot -= rot * 0.9f * Time.deltaTime;
			if( rot.magnitude < 10){
				rot = Vector3.zero;
				rotating = false;
			}
		}
	}

	public void OnMouseDown(){
		Debug.Log("OnMouseDown");
		if( Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) return;
		OnMouseDown2();
	}
	
	public void OnMouseDown2(){
		if( CubeleGameMaster.i && CubeleGameMaster.i.pausing) return;
		if( CubeleGameMaster.i && CubeleGameMaster.i.State == CubeleGameMaster.GameState.MovingCubeles) return;
		
		rotating = false;
		pos = OnTouchDown.pos;
	}
	
	public void OnMouseDrag(){
		if( CubeleGameMaster.i && CubeleGameMaster.i.pausing) return;
		
		// While cubes are moving the press was refused, so the drag only follows the pointer.
		if( target && !(CubeleGameMaster.i && CubeleGameMaster.i.State == CubeleGameMaster.GameState.MovingCubeles)){
			Vector3 nv = (OnTouchDown.pos - pos) * rotSpeed;
			float tmp = nv.x;
			nv.x = nv.y;
			nv.y = -tmp;
			Rotate( nv);
		}
		
		pos = OnTouchDown.pos;
	}
	
	public void Rotate( Vector3 vec){
		// Opposite rotCenter shifts bracket the world-space rotation, so the target turns about
		// that offset.
		target.transform.Translate( -rotCenter);
		target.transform.Rotate(vec, Space.World);
		target.transform.Translate( rotCenter);
	}

	public void OnMouseUp(){
		if( CubeleGameMaster.i && CubeleGameMaster.i.pausing) return;
		
		rot = (OnTouchDown.pos - pos) * 20;
		Debug.Log( "Dist:" + Vector3.Distance( OnTouchDown.pos, pos));
		
		// Only movement above Screen.height / 50 starts a spin, for example 20 on a 1000-high
		// screen.
		if( Vector3.Distance( OnTouchDown.pos, pos) > Screen.height / 50f){
			rotating = true;
		}
	}
}
