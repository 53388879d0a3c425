/*
 * On state entry, plays sink sound 4 and schedules it to stop 2.1 seconds later. The schedule uses
 * MonoBehaviour.Invoke on the sink's ToolCookSoundFSM, which is found once by scene path.
 */
using UnityEngine;

public class ToolSink5Behaviour : StateMachineBehaviour {
	protected ToolCookSoundFSM cmpTcsFSM;

	private void Awake() {
		if(cmpTcsFSM == null) {
			cmpTcsFSM = GameObject.Find("Place/GroupBack/ToolSink").GetComponent<ToolCookSoundFSM>();
		}
	}

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		base.OnStateEnter(animator, stateInfo, layerIndex);
		cmpTcsFSM.PlaySoundCook4();
		// Invoke takes the method name as a string, so renaming StopSoundCook4 would not be caught
		// at compile time.
		cmpTcsFSM.Invoke("StopSoundCook4", 2.1f);
	}

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, UnityEngine.Experimental.Director.AnimatorControllerPlayable controller) {
		base.OnStateEnter(animator, stateInfo, layerIndex, controller);
		cmpTcsFSM.PlaySoundCook4();
		cmpTcsFSM.Invoke("StopSoundCook4", 2.1f);
	}
}
