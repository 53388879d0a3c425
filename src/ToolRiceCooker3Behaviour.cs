/*
 * Starts cook sound 3 on the rice cooker's ToolCookSoundFSM when an animator state is entered.
 * ToolRiceCooker5Behaviour stops this sound later on the same object.
 */
using UnityEngine;

public class ToolRiceCooker3Behaviour : StateMachineBehaviour {
	protected ToolCookSoundFSM cmpTcsFSM;

	private void Awake() {
		// Looked up once by scene path while unset; the path must match the other rice cooker
		// behaviours.
		if(cmpTcsFSM == null) {
			cmpTcsFSM = GameObject.Find("Place/GroupBack/ToolRiceCooker").GetComponent<ToolCookSoundFSM>();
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
}
