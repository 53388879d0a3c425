using UnityEngine;

public class CharacterIdleBehaviour : StateMachineBehaviour {
	 // OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
	override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		base.OnStateUpdate(animator, stateInfo, layerIndex);
		// Feeds fTime the position within the current loop only, in 0..1; e.g. normalizedTime 3.8
		// gives 0.8.
		animator.SetFloat("fTime", stateInfo.normalizedTime - (int)stateInfo.normalizedTime);
	}
	
	// OnStateUpdate is called before OnStateUpdate is called on any state inside this state machine
	override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, UnityEngine.Experimental.Director.AnimatorControllerPlayable controller) {
		base.OnStateUpdate(animator, stateInfo, layerIndex, controller);
		animator.SetFloat("fTime", stateInfo.normalizedTime - (int)stateInfo.normalizedTime);
	}
}
