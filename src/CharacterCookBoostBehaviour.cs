using UnityEngine;

public class CharacterCookBoostBehaviour : StateMachineBehaviour {
	protected CharacterFSM cmpCharacterFSM;

	/// <summary>
	/// Looks the character up once by scene path. A missing object leaves the field null, and the
	/// guards below then skip every sound call.
	/// </summary>
	private void Awake() {
		if(cmpCharacterFSM == null) {
			GameObject cmpGameObject = GameObject.Find("CharacterWrapper/Character");
			if(cmpGameObject != null) {
				cmpCharacterFSM = cmpGameObject.GetComponent<CharacterFSM>();
			}
		}
	}

	// OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		base.OnStateEnter(animator, stateInfo, layerIndex);

		// Starts the pan boost sound on entry. It keeps playing until the matching exit callback
		// below stops it.
		if(cmpCharacterFSM != null) {
			cmpCharacterFSM.PlaySoundPanBoost();
		}
	}

	// OnStateEnter is called before OnStateEnter is called on any state inside this state machine
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, UnityEngine.Experimental.Director.AnimatorControllerPlayable controller) {
		base.OnStateEnter(animator, stateInfo, layerIndex, controller);
		
		if(cmpCharacterFSM != null) {
			cmpCharacterFSM.PlaySoundPanBoost();
		}
	}
	
	// OnStateExit is called when a transition ends and the state machine finishes evaluating this state
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		// Stops the pan boost sound on leaving this state, pairing with the enter callbacks above.
		base.OnStateExit(animator, stateInfo, layerIndex);

		if(cmpCharacterFSM != null) {
			cmpCharacterFSM.StopSoundPanBoost();
		}
	}

	// OnStateExit is called before OnStateExit is called on any state inside this state machine
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, UnityEngine.Experimental.Director.AnimatorControllerPlayable controller) {
		base.OnStateExit(animator, stateInfo, layerIndex, controller);
		
		if(cmpCharacterFSM != null) {
			cmpCharacterFSM.StopSoundPanBoost();
		}
	}
}
