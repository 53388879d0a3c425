using UnityEngine;

/// <summary>
///  프티니지 항목 스크립트
/// </summary>
public class PrestigeItem : MonoBehaviour {
	[HideInInspector]
	public int					index;
	public UISprite				imgSelf;
	public UILabel				lblName;
	public UILabel				lblEffect;
	public UILabel				lblNextEffect;
	public UILabel				lblLevel;
	public UILabel				lblEffectAdd;
	public UILabel				lblUpgradePrice;
	public UITable				tblPrice;
	public GameObject			goBorder;
	public UIDragScrollView[]	arDragSV;
	public GameObject			goBtnBuy;
	public GameObject			goBtnUpgrade;
	public GameObject			goBtnUpgradeFake;
	public GameObject			goGroupLock;
	public PlayAudioSource		plasBtnBuy;
	public PlayAudioSource		plasBtnUpgrade;
	public TweenAlpha			levelUpEfc;

	protected bool 			bLoading	= false;

	/// <summary>
	/// 레퍼런스 할당용
	/// </summary>
	[HideInInspector]
	public PrestigeMgr				cmpPrestigeMgr			= null;

	/// <summary>
	/// 구입 버튼 트랜스폼 얻기
	/// </summary>
	/// <returns>버튼 트랜스폼</returns>
	public Transform GetBuyTransform()
	{
		return goBtnBuy.GetComponent<Transform>();
	}

	/// <summary>
	/// 소리 설정
	/// </summary>
	/// <param name="asUsePrestige">프티니지에 사용할 오디오 소스 셋</param>
	public void SetSound(AudioSource asUsePrestige)
	{
		// Both buttons play through the one shared audio source.
		this.plasBtnBuy.audioSource		= asUsePrestige;
		this.plasBtnUpgrade.audioSource	= asUsePrestige;
	}
	/// <summary>
	/// 이름 설정
	/// </summary>
	/// <param name="strname">프티니지 이름</param>
	public void SetName(string strname)
	{
		lblName.text = strname;
	}
	/// <summary>
	/// 레벨 설정
	/// </summary>
	/// <param name="level">레벨</param>
	public void	SetLevel(int level)
	{
		// Level 0 or below shows the localized locked text instead of a number; 1234 shows as
		// "Lv.1,234".
		if (level > 0)
			lblLevel.text = string.Format ("Lv.{0:#,0}", level);
		else
			lblLevel.text = LocalizationText.GetText("all_lock");
	}
	/// <summary>
	///  아이콘 설정
	/// </summary>
	/// <param name="strpath">아이콘 경로</param>
	public void SetIcon(string strpath)
	{
		imgSelf.spriteName = strpath;
	}
	/// <summary>
	/// 프티니지 효과 설정
	/// </summary>
	/// <param name="desc">프티니지 효과 값</param>
	public void SetDesc(string desc, string nextdesc = "")
	{
		this.lblEffect.text		= desc;
		this.lblNextEffect.text	= nextdesc;
	}
	/// <summary>
	///  프티니지 추가량 설정
	/// </summary>
	/// <param name="stradd">프티니지 추가량</param>
	public void SetEffectAdd(string stradd)
	{
		lblEffectAdd.text = stradd;
	}
	/// <summary>
	///  프티니지 가격 설정
	/// </summary>
	/// <param name="strprice">프티니지 가격</param>
	public void SetPrice(string strprice)
    {
		lblUpgradePrice.text	= strprice;
		// Asks the table to lay out again so the price row fits the new label width.
		tblPrice.repositionNow	= true;
    }
	/// <summary>
	///  업그레이드 버튼 설정
	/// </summary>
	/// <param name="bupgrade">업그레이드 가능여부</param>
	public void SetUpgradeBtn(bool bupgrade, bool blevel)
	{
		// Buy shows only when affordable at level 0, upgrade only when affordable at level above
		// 0; buy and upgrade are never shown together.
		goBtnBuy.SetActive (bupgrade && !blevel);
		goBtnUpgrade.SetActive (bupgrade && blevel);
		// The fake upgrade button stands in whenever the item can't be afforded, whatever the
		// level.
		goBtnUpgradeFake.SetActive (!bupgrade);
	}
	/// <summary>
	/// 사용가능 잠금표시
	/// </summary>
	/// <param name="bavailable">사용가능 여부</param>
	public void SetAvailableLock(bool bavailable)
	{
		goGroupLock.SetActive (!bavailable);
	}
	/// <summary>
	/// 드래그 가능설정
	/// </summary>
	/// <param name="bdraggable">드래그 가능여부</param>
	public void SetDraggable(bool bdraggable)
	{
		for (int i = 0; i < this.arDragSV.Length; ++i)
			this.arDragSV [i].enabled	= bdraggable;
	}
	/// <summary>
	/// 프티니지 업그레이드 효과
	/// </summary>
	public void ShowLevelUpEfc()
	{
		this.levelUpEfc.gameObject.SetActive (true);
		// Rewinding before playing lets a repeated upgrade restart the effect from full instead of
		// continuing a half-faded tween.
		this.levelUpEfc.ResetToBeginning ();
		this.levelUpEfc.PlayForward ();
	}
	/// <summary>
	/// 프태니지 업그레이드 효과 종료 시
	/// </summary>
	public void EndLevelUpEfc()
	{
		// Hides the effect object that ShowLevelUpEfc activated, so it stays off until the next
		// level-up.
		this.levelUpEfc.gameObject.SetActive (false);
	}

	//-------- Event Function 
	/// <summary>
	/// 업그레이드 버튼 클릭 이벤트
	/// </summary>
	public void BtnUpgradePressed()
	{
		// Passes this row's index so the manager knows which item to upgrade; cmpPrestigeMgr must
		// be assigned before a tap.
		this.cmpPrestigeMgr.UpgradePrestigeItem (this.index);
	}
}
