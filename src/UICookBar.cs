/*
 * Shows a cook's HP as ready-made text and as a progress bar value, both set in one call.
 */
using UnityEngine;

public class UICookBar : MonoBehaviour {
	
	public UILabel				lblCookHP;
	public UIProgressBar		prgCookHP;

	public void SetCookHP(string strhp, float fvalue) {
		// Set Cook HP 
		lblCookHP.text = strhp;
		prgCookHP.value = fvalue;
	}
	
}
