/*
 * Drives one tool-type row in a kitchen menu. SetItemInfo stores the type and picks the icon. The
 * colour and change buttons send that type to cmpKitchenMgr, so both must be set before the
 * buttons are pressed. The other setters only fill labels, tint the icon or toggle GameObjects.
 */
using UnityEngine;

public class ToolMenuItem : MonoBehaviour {

	/// <summary>
	/// Stays 0 until SetItemInfo runs. Both button handlers send this value.
	/// </summary>
	protected int			type;
	public UISprite			imgSelf;
	public UILabel			lblName;
	public UILabel			lblCurHave;
	public UILabel			lblBtnChange;
	public UILabel			lblLock;
	public GameObject		goBtnColor;
	public GameObject		goBtnChange;
	public GameObject		goGroupDisable;
	public GameObject		goBadge;
	
	public PlayAudioSource	plasColor;
	public PlayAudioSource	plasChange;
	
	[HideInInspector] public KitchenMgr		cmpKitchenMgr;
	
	public void ChangeLanguage() {
		lblBtnChange.text = LocalizationText.GetText("all_change");
	}
	
	/// <summary>
	/// Returns the transform of the object holding the change button's sound component.
	/// </summary>
	public Transform GetChangeTransform() {
		return plasChange.GetComponent<Transform>();
	}
	
	public void SetName(string strname) {
		// Set Name
		lblName.text = strname;
	}
	
	/// <summary>
	/// The open level fills the {0} slot of the localized text, so the format text must contain it.
	/// </summary>
	public void SetOpenLv(int openlv) {
		// Set Open Lv Desc
		lblLock.text = string.Format(LocalizationText.GetText("all_ulockcookline"), openlv);
	}
	
	/// <summary>
	/// For example, ihave 1200 and iall 5000 show as "1,200 / 5,000".
	/// </summary>
	public void SetCurHave(int ihave, int iall) {
		// Set Exist Cook Lines
		lblCurHave.text = string.Format("{0:#,0} / {1:#,0}", ihave, iall);
	}
	
	public void SetItemInfo(int itemtype) {
		// Set Item Info
		type = itemtype;
		// The type number is also the sprite name, so type 3 shows the sprite named "3".
		imgSelf.spriteName = itemtype.ToString();
	}
	
	public void SetSound(AudioSource ascommon) {
		// Set Audio Source
		plasColor.audioSource = ascommon;
		plasChange.audioSource = ascommon;
	}
	
	public void SetColorAvail(bool bavail) {
		// Set Color Btn Available
		goBtnColor.SetActive(bavail);
	}
	
	public void SetIconColor(Color clr) {
		// Set Icon Color
		imgSelf.color = clr;
	}
	
	public void SetItemEnable(bool benable) {
		// Set Item If Lock
		goGroupDisable.SetActive(!benable);
		// The change button is always shown when the disabled overlay is hidden, and the other way
		// round.
		goBtnChange.SetActive(benable);
	}
	
	public void SetBadge(bool bbadge) {
		// Set Badge
		goBadge.SetActive(bbadge);
	}
	
	#region Btn Listener (OaO)
	public void BtnColorPressed() {
		cmpKitchenMgr.BtnChangeColorPressed(type);
	}
	
	public void BtnChangePressed() {
		cmpKitchenMgr.BtnToolMenuPressed(type);
	}
	#endregion
}
