using UnityEngine;

public class CharacterBoostBehaviour : StateMachineBehaviour {
	protected CharacterFSM cmpCharacterFSM;

	/// <summary>
	/// Runs once when the animator creates this behaviour. If CharacterWrapper/Character is absent,
	/// the field stays null.
	/// </summary>
	private void Awake() {
		if(cmpCharacterFSM == null) {
			GameObject cmpGameObject = GameObject.Find("CharacterWrapper/Character");
			if(cmpGameObject != null) {
				cmpCharacterFSM = cmpGameObject.GetComponent<CharacterFSM>();
			}
		}
	}

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		base.OnStateEnter(animator, stateInfo, layerIndex);

		// This null check lets the state play silently when no character was found.
		if(cmpCharacterFSM != null) {
			cmpCharacterFSM.PlaySoundBoost();
		}
	}

	// OnStateEnter is called before OnStateEnter is called on any state inside this state machine
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, UnityEngine.Experimental.Director.AnimatorControllerPlayable controller) {
		base.OnStateEnter(animator, stateInfo, layerIndex, controller);
		
		if(cmpCharacterFSM != null) {
			cmpCharacterFSM.PlaySoundBoost();
		}
	}
	
	// OnStateExit is called when a transition ends and the state machine finishes evaluating this state
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		// Stops the boost sound that OnStateEnter started, so keep both sides paired when changing
		// either.
		base.OnStateExit(animator, stateInfo, layerIndex);

		if(cmpCharacterFSM != null) {
			cmpCharacterFSM.StopSoundBoost();
		}
	}

	// OnStateExit is called before OnStateExit is called on any state inside this state machine
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, UnityEngine.Experimental.Director.AnimatorControllerPlayable controller) {
		base.OnStateExit(animator, stateInfo, layerIndex, controller);
		
		if(cmpCharacterFSM != null) {
			cmpCharacterFSM.StopSoundBoost();
		}
	}
}
