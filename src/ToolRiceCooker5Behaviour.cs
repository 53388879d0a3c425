/*
 * On state entry, replaces rice cooker sound 3 with sound 5 on the shared ToolCookSoundFSM found
 * by scene path.
 */
using UnityEngine;

public class ToolRiceCooker5Behaviour : StateMachineBehaviour {
	protected ToolCookSoundFSM cmpTcsFSM;

	private void Awake() {
		if(cmpTcsFSM == null) {
			cmpTcsFSM = GameObject.Find("Place/GroupBack/ToolRiceCooker").GetComponent<ToolCookSoundFSM>();
		}
	}

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		base.OnStateEnter(animator, stateInfo, layerIndex);
		// Stopping first keeps sound 3, started by ToolRiceCooker3Behaviour, from overlapping
		// sound 5.
		cmpTcsFSM.StopSoundCook3();
		cmpTcsFSM.PlaySoundCook5();
	}

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, UnityEngine.Experimental.Director.AnimatorControllerPlayable controller) {
		base.OnStateEnter(animator, stateInfo, layerIndex, controller);
		cmpTcsFSM.StopSoundCook3();
		cmpTcsFSM.PlaySoundCook5();
	}
}
