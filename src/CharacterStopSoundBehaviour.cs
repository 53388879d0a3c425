/*
 * Stops all of the character's sounds whenever an animator state with this behaviour is entered.
 * It finds CharacterFSM through a fixed scene path.
 */
using UnityEngine;

public class CharacterStopSoundBehaviour : StateMachineBehaviour {
	protected CharacterFSM cmpCharacterFSM;

	private void Awake() {
		// Searched only while unset, so the lookup runs once per instance; the path must reach an
		// object carrying CharacterFSM.
		if(cmpCharacterFSM == null) {
			cmpCharacterFSM = GameObject.Find("CharacterWrapper/Character").GetComponent<CharacterFSM>();
		}
	}

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		base.OnStateEnter(animator, stateInfo, layerIndex);
		cmpCharacterFSM.StopSoundAll();
	}

	/// <summary>
	/// Does the same as the other overload, so the outcome matches whichever entry callback runs.
	/// </summary>
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, UnityEngine.Experimental.Director.AnimatorControllerPlayable controller) {
		base.OnStateEnter(animator, stateInfo, layerIndex, controller);
		cmpCharacterFSM.StopSoundAll();
	}
}
