using UnityEngine;

public class vehicleControll : MonoBehaviour {

	public Animator carWash;

	public void CarWashProgram (bool isToken) {

		// The token starts the wash's side-roller state; the exit leaves it and completes the level.
		carWash.SetBool ("sideRoller", isToken);
		if (!isToken) {
			GamePlayDesign.instance.LevelComplete ();
		}

	}

}
