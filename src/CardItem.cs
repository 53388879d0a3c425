using UnityEngine;

/// <summary>
/// One card in the card book. itype is CardMgr.Index_Achieve or Index_Food, index the card number
/// (ID, or food Num + 1) and istep the food step page.
/// </summary>
public class CardItem : MonoBehaviour
{
	[HideInInspector]
	public int index;
	[HideInInspector]
	public int itype;
	[HideInInspector]
	public int istep;

	public UISprite imgSelf;
	// Shown while the card is not owned
	public GameObject goCover;
	public GameObject goBadge;
	public PlayAudioSource plasBtnSelf;

	[HideInInspector]
	public CardMgr cmpCardMgr;

	public void SetSound(AudioSource asCommon)
	{
		plasBtnSelf.audioSource = asCommon;
	}

	/// <summary>
	/// Food cards use the atlas of their step, the others the card atlas; cmpCardMgr must be set
	/// first.
	/// </summary>
	public void SetImg(string strpath, int itype, int istep)
	{
		imgSelf.atlas = itype == CardMgr.Index_Food ? cmpCardMgr.arAtlasCardFood[istep] : cmpCardMgr.atlasCard;
		imgSelf.spriteName = strpath;
	}

	// IHave 2 means owned
	public void SetItemHave(int ihave)
	{
		goCover.SetActive(ihave != 2);
	}

	public void SetBadge(bool bactive)
	{
		goBadge.SetActive(bactive);
	}

	public void BtnCardPressed()
	{
		cmpCardMgr.BtnCardPressed(itype, index, istep);
	}
}
