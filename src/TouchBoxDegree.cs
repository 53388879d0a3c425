/*
 * Keeps a UIGame reference and takes press events without acting on them.
 */
using UnityEngine;

public class TouchBoxDegree : MonoBehaviour {

	public UIGame	cmpUIGame;
	
	#region UI Botton Events (OaO)
	private void OnPress(bool isPressed) {
	}
	#endregion
}
