/*
 * Stops cook sound 2 on entering an animator state. It uses the same gas range object that
 * ToolGasRange234Behaviour starts the sound on, which closes that sound out.
 */
using UnityEngine;

public class ToolGasRange5Behaviour : StateMachineBehaviour {
	protected ToolCookSoundFSM cmpTcsFSM;

	private void Awake() {
		// Found once by scene path; it must be the same object that ToolGasRange234Behaviour uses.
		if(cmpTcsFSM == null) {
			cmpTcsFSM = GameObject.Find("Place/GroupBack/ToolGasRange").GetComponent<ToolCookSoundFSM>();
		}
	}

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		base.OnStateEnter(animator, stateInfo, layerIndex);
		cmpTcsFSM.StopSoundCook2();
	}

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, UnityEngine.Experimental.Director.AnimatorControllerPlayable controller) {
		base.OnStateEnter(animator, stateInfo, layerIndex, controller);
		cmpTcsFSM.StopSoundCook2();
	}
}
