/*
 * Ties the car wash animator states to the upper roller: entering this state starts roller
 * tracking, leaving it stops tracking and raises the barrier.
 */
using UnityEngine;

public class carWashSideRollerBehavior : StateMachineBehaviour {

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){

		animator.SetBool ("upRoller", true);
		UpperRollerRayCAsting.isReady = true;
		
	}

	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){

		animator.SetBool ("upRoller", false);
		// Leaving the state flips upRoller off and barrier on together.
		animator.SetBool ("barrier", true);
		UpperRollerRayCAsting.isReady = false;
		
	}

}
