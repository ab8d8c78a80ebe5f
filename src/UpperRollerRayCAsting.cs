/*
 * Moves a car wash's upper roller to follow the top of the player's car while the side roller
 * animation state allows it, and otherwise returns it to this object's position.
 */
using UnityEngine;

public class UpperRollerRayCAsting : MonoBehaviour {

	private	Vector3 direction;
	public GameObject upperRoller;
	public static bool isReady;

	public Transform upperRollerPrevPosition;

	void Start () {
		
		upperRollerPrevPosition.position = upperRoller.transform.position;
		
	}

	void FixedUpdate () {
		
		RaycastHit hit;

		// isReady is set only by carWashSideRollerBehavior while its animator state is active.
		if (Physics.Raycast (transform.position, transform.forward, out hit) && hit.transform.tag == "Player" && isReady) {
			// The roller aims 0.35 units above the hit point and closes 2 × deltaTime of the gap
			// per step, e.g. 4% with a 0.02 s fixed step.
			upperRoller.transform.position = Vector3.Lerp(upperRoller.transform.position, hit.point + new Vector3(0f,0.35f,0f), Time.deltaTime * 2);
			Debug.DrawLine (transform.position, hit.point, Color.red);
		}else{
			upperRoller.transform.position = Vector3.Lerp(upperRoller.transform.position, transform.position, Time.deltaTime * 2);
		}
	}

}
