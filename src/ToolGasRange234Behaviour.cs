/*
 * Starts cook sound 2 on the gas range's ToolCookSoundFSM when an animator state is entered.
 * Nothing here stops the sound; ToolGasRange5Behaviour stops it on the same object.
 */
using UnityEngine;

public class ToolGasRange234Behaviour : StateMachineBehaviour {
	protected ToolCookSoundFSM cmpTcsFSM;

	private void Awake() {
		// Resolved once by scene path, only while the field is unset.
		if(cmpTcsFSM == null) {
			cmpTcsFSM = GameObject.Find("Place/GroupBack/ToolGasRange").GetComponent<ToolCookSoundFSM>();
		}
	}

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		base.OnStateEnter(animator, stateInfo, layerIndex);
		cmpTcsFSM.PlaySoundCook2();
	}

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, UnityEngine.Experimental.Director.AnimatorControllerPlayable controller) {
		base.OnStateEnter(animator, stateInfo, layerIndex, controller);
		cmpTcsFSM.PlaySoundCook2();
	}
}
