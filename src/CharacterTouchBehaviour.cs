/*
 * Calls StopSoundExcKnife on the character's CharacterFSM when an animator state with this
 * behaviour is entered. The component is found once by scene path.
 */
using UnityEngine;

public class CharacterTouchBehaviour : StateMachineBehaviour {
	protected CharacterFSM cmpCharacterFSM;

	private void Awake() {
		// Runs only while the field is unset; the object at this path must carry CharacterFSM.
		if(cmpCharacterFSM == null) {
			cmpCharacterFSM = GameObject.Find("CharacterWrapper/Character").GetComponent<CharacterFSM>();
		}
	}

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		base.OnStateEnter(animator, stateInfo, layerIndex);
		cmpCharacterFSM.StopSoundExcKnife();
	}

	/// <summary>
	/// Mirrors the plain overload, so either entry callback gives the same result.
	/// </summary>
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, UnityEngine.Experimental.Director.AnimatorControllerPlayable controller) {
		base.OnStateEnter(animator, stateInfo, layerIndex, controller);
		cmpCharacterFSM.StopSoundExcKnife();
	}
}
