using UnityEngine;

public class CharacterCookBehaviour : StateMachineBehaviour {
	 // OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
	override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		base.OnStateUpdate(animator, stateInfo, layerIndex);
		// Keeps only the fractional part of normalizedTime, so fTime restarts at 0 on every loop;
		// e.g. 2.35 gives 0.35.
		animator.SetFloat("fTime", stateInfo.normalizedTime - (int)stateInfo.normalizedTime);
	}
	
	// OnStateUpdate is called before OnStateUpdate is called on any state inside this state machine
	override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, UnityEngine.Experimental.Director.AnimatorControllerPlayable controller) {
		base.OnStateUpdate(animator, stateInfo, layerIndex, controller);
		animator.SetFloat("fTime", stateInfo.normalizedTime - (int)stateInfo.normalizedTime);
	}
}
