using UnityEngine;
using System.Collections;

/// <summary>
/// One skill row in the list, with level-up buttons for 1, 10 and 100 levels; the 10 and 100 group
/// only shows after repeated presses.
/// </summary>
public class SkillItem : MonoBehaviour {

	[HideInInspector] public int			index;
	// Skill Elements in script
	public UISprite			imgSelf;
	public UILabel			lblName;
	public UILabel			lblEffect;
	public UILabel			lblLevel;
	public UILabel			lblUpgradePrice;
	public UILabel			lblAddEfc;
	public UITable			tblPrice;
	public GameObject		goGroupLvUp;
	public UILabel			lblLvUp10;
	public UITable			tblPrice10;
	public PlayAudioSource	plasLvUp10;
	public GameObject		goBtnLv10;
	public GameObject		goBtnLv10Fake;
	public UILabel			lblLvUp100;
	public UITable			tblPrice100;
	public PlayAudioSource	plasLvUp100;
	public GameObject		goBtnLv100;
	public GameObject		goBtnLv100Fake;
	public PlayAudioSource	plasBtnUpgrade;
	public GameObject		goBtnLevelUp;
	public GameObject		goBtnLevelUpFake;
	public TweenAlpha		levelUpEfc;
	
	protected bool			bLoading;
	
	[HideInInspector] public SkillMgr		cmpSkillMgr;
	
	// For MultiLv Btn
	protected bool	bMultiLvOpen;
	protected int	iMultiLvCnt;
	protected float	fMultiLvTick;
	
	#region Self UI (OaO)
	/// <summary>
	/// Each enable starts closed with a fresh tick loop; OnDisable stops the loop, so no second
	/// copy runs.
	/// </summary>
	protected void OnEnable() {
		// Close MultiLv Group
		CloseMultiLv();
		// Start Multi Lv Tick Check
		StartCoroutine(CheckMulitLv());
	}
	
	protected void OnDisable() {
		StopAllCoroutines();
	}
	#endregion
	
	#region Multi Lv Func (OaO)
	/// <summary>
	/// Polls every 0.1 sec; once 2 sec pass with no press, the press count resets and the 10/100
	/// group hides again.
	/// </summary>
	protected IEnumerator CheckMulitLv() {
		while (true) {
			// Wait for 0.1 sec
			yield return new WaitForSeconds(0.1f);
			// If Can Multi Lv
			if (fMultiLvTick > 0) {
				// Float steps of 0.1 can leave a tiny positive remainder, so a 2 sec timer may
				// take one extra tick before it reaches zero.
				fMultiLvTick -= 0.1f;
				if (fMultiLvTick <= 0) {
					// Reset MultiLv Cnt
					iMultiLvCnt = 0;
					// Close If MultiLv Open
					if (bMultiLvOpen) {
						goGroupLvUp.SetActive(false);
						bMultiLvOpen = false;
					}
				}
			}
		}
	}
	
	public bool GetMultiOpen() {
		// Return Multi Lv Is Open?
		return bMultiLvOpen;
	}
	
	/// <summary>
	/// Every press restarts the 2 sec window; the third press inside it opens the group, e.g.
	/// press, 1.5 sec, press, 1.9 sec, press opens it.
	/// </summary>
	protected void InputMultiLv() {
		// If Multi Lv Group Is Open
		if (bMultiLvOpen) {
			// Reset Timer
			fMultiLvTick = 2f;
		}
		else {
			// Reset Timer
			fMultiLvTick = 2f;
			// Add Cnt
			iMultiLvCnt += 1;
			// If Enough Cnt To Open
			if (iMultiLvCnt >= 3) {
				// Open Group
				goGroupLvUp.SetActive(true);
				// Set flag To Open
				bMultiLvOpen = true;
			}
		}
	}
	
	public void CloseMultiLv() {
		// Reset Tick
		fMultiLvTick = 0;
		// Reset Cnt
		iMultiLvCnt = 0;
		// Reset Open Flag
		bMultiLvOpen = false;
		// Close Group
		goGroupLvUp.SetActive(false);
	}
	#endregion
	
	#region Set/Get Elements (OaO)
	public void SetSound(AudioSource asUseGold) {
		// Set Audio
		plasBtnUpgrade.audioSource = asUseGold;
		plasLvUp10.audioSource = asUseGold;
		plasLvUp100.audioSource = asUseGold;
	}
	
	public void SetName(string strname) {
		// Set Name
		lblName.text = strname;
	}
	
	public void SetIcon(string strpath) {
		// Set Icon Sprite Name
		imgSelf.spriteName = strpath;
	}
	
	/// <summary>
	/// Type 0 is stored in thousandths: 25 shows as "+2.5%". Type 1 drops the fraction: 1234.7
	/// shows as "+1,234". Any other type leaves the label unchanged.
	/// </summary>
	public void SetAddEffect(int itype, float faddefc) {
		switch (itype) {
			// Counter
			case 0:
				// Show Down %
				lblAddEfc.text = string.Format("+{0:P1}", faddefc / 1000);
				break;
			// Interval/Time
			case 1:
				// Show Down
				lblAddEfc.text = string.Format("+{0:#,0}", (int)faddefc);
				break;
		}
	}
	
	/// <summary>
	/// Each table is repositioned after its label changes, because a new price width would
	/// otherwise leave the layout stale.
	/// </summary>
	public void SetPrice(string price, string price10, string price100) {
		// Set Upgrade Price 1/10/100
		lblUpgradePrice.text = price;
		tblPrice.repositionNow = true;
		lblLvUp10.text = price10;
		tblPrice10.repositionNow = true;
		lblLvUp100.text = price100;
		tblPrice100.repositionNow = true;
	}
	
	public void SetEffect(string strdesc) {
		// Set Effect Str
		lblEffect.text = strdesc;
	}
	
	public void SetLevel(int ilevel) {
		// Set Grid Level
		lblLevel.text = string.Format("Lv.{0:#,0}", ilevel);
	}
	
	/// <summary>
	/// Each real button has a fake twin shown in its place, so exactly one of each pair is active.
	/// </summary>
	public void SetLevelUpBtn(bool bupgrade, bool bupgrade10, bool bupgrade100) {
		// Set Lv.1 Button
		goBtnLevelUp.SetActive(bupgrade);
		goBtnLevelUpFake.SetActive(!bupgrade);
		// Set Lv.10 Button
		goBtnLv10.SetActive(bupgrade10);
		goBtnLv10Fake.SetActive(!bupgrade10);
		// Set Lv.100 Button
		goBtnLv100.SetActive(bupgrade100);
		goBtnLv100Fake.SetActive(!bupgrade100);
	}
	#endregion
	
	public void ShowLevelUpEfc() {
		levelUpEfc.gameObject.SetActive(true);
		levelUpEfc.ResetToBeginning();
		levelUpEfc.PlayForward();
	}
	
	public void EndLevelUpEfc() {
		levelUpEfc.gameObject.SetActive(false);
	}
	
	#region Btn Listener (OaO)
	/// <summary>
	/// The press is counted toward opening the group before the manager is called, for all three
	/// buttons.
	/// </summary>
	public void BtnUpgradePressed() {
		InputMultiLv();
		
		cmpSkillMgr.BtnLvUpPressed(index);
	}
	
	public void BtnUpgrade10Pressed() {
		InputMultiLv();
		
		cmpSkillMgr.BtnLvUp10Pressed(index);
	}
	
	public void BtnUpgrade100Pressed() {
		InputMultiLv();
		
		cmpSkillMgr.BtnLvUp100Pressed(index);
	}
	#endregion
	
}
