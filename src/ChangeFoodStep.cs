/*
 * Relays food step increase and reset calls to the assigned CharacterFSM.
 */
using UnityEngine;

public class ChangeFoodStep : MonoBehaviour {
	public CharacterFSM cmpCharacterFSM;

	public void IncreaseStep() {
		cmpCharacterFSM.IncreaseFoodStep();
	}

	public void ResetStep() {
		cmpCharacterFSM.ResetFoodStep();
	}
}
