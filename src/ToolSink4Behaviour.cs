/*
 * Starts cook sound 4 on the sink's ToolCookSoundFSM whenever an animator state is entered. The
 * component is found once by scene path and is not stopped here.
 */
using UnityEngine;

public class ToolSink4Behaviour : StateMachineBehaviour {
	protected ToolCookSoundFSM cmpTcsFSM;

	private void Awake() {
		// Resolved only while unset; the object at this path must carry ToolCookSoundFSM.
		if(cmpTcsFSM == null) {
			cmpTcsFSM = GameObject.Find("Place/GroupBack/ToolSink").GetComponent<ToolCookSoundFSM>();
		}
	}

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		base.OnStateEnter(animator, stateInfo, layerIndex);
		cmpTcsFSM.PlaySoundCook4();
	}

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, UnityEngine.Experimental.Director.AnimatorControllerPlayable controller) {
		base.OnStateEnter(animator, stateInfo, layerIndex, controller);
		cmpTcsFSM.PlaySoundCook4();
	}
}
