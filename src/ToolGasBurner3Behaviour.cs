/*
 * Ties cook sound 3 on the gas burner to the lifetime of an animator state. Entering the state
 * starts the sound on the burner's ToolCookSoundFSM, and leaving the state stops it. The component
 * is looked up once by scene path and cached in the field.
 */
using UnityEngine;

public class ToolGasBurner3Behaviour : StateMachineBehaviour {
	protected ToolCookSoundFSM cmpTcsFSM;

	private void Awake() {
		// Searched only while unassigned; the path must lead to an object holding
		// ToolCookSoundFSM.
		if(cmpTcsFSM == null) {
			cmpTcsFSM = GameObject.Find("Place/GroupMid/ToolGasBurner").GetComponent<ToolCookSoundFSM>();
		}
	}

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		base.OnStateEnter(animator, stateInfo, layerIndex);
		cmpTcsFSM.PlaySoundCook3();
	}

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, UnityEngine.Experimental.Director.AnimatorControllerPlayable controller) {
		base.OnStateEnter(animator, stateInfo, layerIndex, controller);
		cmpTcsFSM.PlaySoundCook3();
	}
	
	/// <summary>
	/// Matches the entry call, so the sound lasts only while the state is active.
	/// </summary>
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		base.OnStateExit(animator, stateInfo, layerIndex);
		cmpTcsFSM.StopSoundCook3();
	}

	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, UnityEngine.Experimental.Director.AnimatorControllerPlayable controller) {
		base.OnStateExit(animator, stateInfo, layerIndex, controller);
		cmpTcsFSM.StopSoundCook3();
	}
}
