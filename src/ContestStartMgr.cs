/*
 * Drives the contest start panel: it fills localized labels, shows the player's invitation count
 * and whether the invitation cap can still be raised, and previews the rewards for the next
 * contest round. Awake sets the text while bLoading is raised, and Start fills the invitation and
 * reward widgets and then clears it. The two button handlers check that flag, so presses before
 * setup ends do nothing. All values come from TCDataMgr's shared subData and its data lists.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContestStartMgr : MonoBehaviour
{
	[Header("Contest UI")]
	[SerializeField] private UILabel lblCurRound;
	[SerializeField] private UILabel lblInvitation, lblInvitationFake;
	[SerializeField] private GameObject groupAvail, groupComp;
	[SerializeField] private GameObject goBtnInvitation, goBtnInvitationFake, goBtnInvUp, goBtnInvUpFake;
	
	[SerializeField] private UITable tblConRew;
	[SerializeField] private ContestRewardItem[] arConRewItem = null;
	[SerializeField] private ContestRewardItem diaConRewItem = null;
	
	[Header("Language UI")]
	[SerializeField] private UILabel lblCompMsg1, lblCompMsg2;
	[SerializeField] private UILabel lblContestReset;
	[SerializeField] private UILabel lblBtnContestStart, lblBtnContestStartFake, lblBtnInvUp, lblBtnInvUpFake;
	
	[Header("Manager Component")]
	[SerializeField] private ConnectDBMgr cmpConnectDBMgr = null;
	[SerializeField] private ShopMgr cmpShopMgr = null;
	[SerializeField] private CustomMgr cmpCustomMgr = null;
	[SerializeField] private UIGame cmpUIGame = null;

	/// <summary>
	/// Set from Awake until the end of Start, and again while a button handler runs; any button
	/// press that finds it set returns at once.
	/// </summary>
	private bool bLoading = true;
	
	void Awake()
	{
		bLoading = true;
		ReloadLanguage(false);
	}

	void Start()
	{
		SetInvitationInfo();
		SetRewardInfo();

		bLoading = false;
	}

	public void ReloadLanguage(bool bdetail)
	{
		// The format gets ContestRoundMax + 1 first and ContestRoundMax second, so a value of 3
		// passes 4 and 3.
		lblCurRound.text = string.Format(LocalizationText.GetText("all_round_cur"),
			TCDataMgr.subData.ContestRoundMax + 1, TCDataMgr.subData.ContestRoundMax);

		lblCompMsg1.text = LocalizationText.GetText("contest_compmsg1");
		lblCompMsg2.text = LocalizationText.GetText("contest_compmsg2");
		
		lblContestReset.text = LocalizationText.GetText("contest_msg_init");
		
		lblBtnContestStart.text = LocalizationText.GetText("all_join");
		lblBtnContestStartFake.text = LocalizationText.GetText("all_join");
		lblBtnInvUp.text = LocalizationText.GetText("contest_invup");
		lblBtnInvUpFake.text = LocalizationText.GetText("contest_invupcomp");

		if (!bdetail)
			return;
	}

	public void SetInvitationInfo()
	{
		// Each real button has a fake copy, and exactly one of the pair is active. The real
		// invitation button shows only while at least one invitation remains.
		goBtnInvitation.SetActive(TCDataMgr.subData.ContestInvitation > 0);
		goBtnInvitationFake.SetActive(!goBtnInvitation.activeSelf);
		// "#,0" adds group separators, so 1200 and 5 give "1,200 / 5". The fake label copies the
		// same text.
		lblInvitation.text = string.Format("{0:#,0} / {1:#,0}",
			TCDataMgr.subData.ContestInvitation, TCDataMgr.subData.ContestInvitationMax);
		lblInvitationFake.text = lblInvitation.text;
		
		// The upgrade button shows while the maximum is below 5. At 5 or more the fake button
		// shows instead, with the "invupcomp" text.
		goBtnInvUp.SetActive(TCDataMgr.subData.ContestInvitationMax < 5);
		goBtnInvUpFake.SetActive(!goBtnInvUp.activeSelf);
	}
	
	private void SetRewardInfo()
	{
		int roundMax = TCDataMgr.subData.ContestRoundMax;
		// contestDataList is indexed by ContestRoundMax, so once it reaches the list count there
		// is no next round and only the completion group is shown.
		if (roundMax >= Singleton<TCDataMgr>.Instance.contestDataList.Count)
		{
			groupAvail.SetActive(false);
			groupComp.SetActive(true);
			return;
		}
		
		groupAvail.SetActive(true);
		groupComp.SetActive(false);
		
		// All three slots follow the same rule. A negative RewType hides the slot. Type 11 maps
		// RewNum through NumToIndex: subType 6 takes colors from skinDataList, and any other
		// subType inside arAtlasIcon's range takes an atlas icon and a path from customPDataWList.
		// Any other non-negative type shows the slot without calling SetItemInfo, so the slot
		// keeps its earlier content.
		if (Singleton<TCDataMgr>.Instance.contestDataList[roundMax].RewType1 >= 0)
		{
			arConRewItem[0].gameObject.SetActive(true);
			if (Singleton<TCDataMgr>.Instance.contestDataList[roundMax].RewType1 == 11)
			{
				int subType = Singleton<TCDataMgr>.Instance.contestDataList[roundMax].SubType1;
				int no = cmpCustomMgr.NumToIndex(subType, Singleton<TCDataMgr>.Instance.contestDataList[roundMax].RewNum1);
				if (subType == 6)
					arConRewItem[0].SetItemInfo(Singleton<TCDataMgr>.Instance.skinDataList[no].SkinColor,
						Singleton<TCDataMgr>.Instance.skinDataList[no].ShadowColor);
				else if (subType >= 0 && subType < cmpCustomMgr.arAtlasIcon.Length)
					arConRewItem[0].SetItemInfo(cmpCustomMgr.arAtlasIcon[subType],
						Singleton<TCDataMgr>.Instance.customPDataWList[subType][no].Path);
			}
		}
		else
		{
			arConRewItem[0].gameObject.SetActive(false);
		}
			
		if (Singleton<TCDataMgr>.Instance.contestDataList[roundMax].RewType2 >= 0)
		{
			arConRewItem[1].gameObject.SetActive(true);
			if (Singleton<TCDataMgr>.Instance.contestDataList[roundMax].RewType2 == 11)
			{
				int subType = Singleton<TCDataMgr>.Instance.contestDataList[roundMax].SubType2;
				int no = cmpCustomMgr.NumToIndex(subType, Singleton<TCDataMgr>.Instance.contestDataList[roundMax].RewNum2);
				if (subType == 6)
					arConRewItem[1].SetItemInfo(Singleton<TCDataMgr>.Instance.skinDataList[no].SkinColor,
						Singleton<TCDataMgr>.Instance.skinDataList[no].ShadowColor);
				else if (subType >= 0 && subType < cmpCustomMgr.arAtlasIcon.Length)
					arConRewItem[1].SetItemInfo(cmpCustomMgr.arAtlasIcon[subType],
						Singleton<TCDataMgr>.Instance.customPDataWList[subType][no].Path);
			}
		}
		else
		{
			arConRewItem[1].gameObject.SetActive(false);
		}
			
		if (Singleton<TCDataMgr>.Instance.contestDataList[roundMax].RewType3 >= 0)
		{
			arConRewItem[2].gameObject.SetActive(true);
			if (Singleton<TCDataMgr>.Instance.contestDataList[roundMax].RewType3 == 11)
			{
				int subType = Singleton<TCDataMgr>.Instance.contestDataList[roundMax].SubType3;
				int no = cmpCustomMgr.NumToIndex(subType, Singleton<TCDataMgr>.Instance.contestDataList[roundMax].RewNum3);
				if (subType == 6)
					arConRewItem[2].SetItemInfo(Singleton<TCDataMgr>.Instance.skinDataList[no].SkinColor,
						Singleton<TCDataMgr>.Instance.skinDataList[no].ShadowColor);
				else if (subType >= 0 && subType < cmpCustomMgr.arAtlasIcon.Length)
					arConRewItem[2].SetItemInfo(cmpCustomMgr.arAtlasIcon[subType],
						Singleton<TCDataMgr>.Instance.customPDataWList[subType][no].Path);
			}
		}
		else
		{
			arConRewItem[2].gameObject.SetActive(false);
		}
			
		// The diamond slot shows only for a positive amount, and zero hides it.
		if (Singleton<TCDataMgr>.Instance.contestDataList[roundMax].RewDia > 0)
		{
			diaConRewItem.gameObject.SetActive(true);
			diaConRewItem.SetItemDia(Singleton<TCDataMgr>.Instance.contestDataList[roundMax].RewDia);
		}
		else
		{
			diaConRewItem.gameObject.SetActive(false);
		}

		// Slots may have just been shown or hidden, so the table is asked to repack the visible
		// items.
		tblConRew.repositionNow = true;
	}

	public void BtnInvUpPressed()
	{
		if (bLoading)
			return;
		bLoading = true;
		
		// The shop tab at index 2 is selected first, and then the shop panel is opened.
		cmpShopMgr.BtnSelectTabItem(2);
		cmpUIGame.BtnMenuOpenPressed(Global.ePANEL.Shop);
		
		bLoading = false;
	}

	public void BtnContestPressed()
	{
		if (bLoading)
			return;
		bLoading = true;
		
		// ProcessAtQuit runs before the scene transition starts.
		cmpConnectDBMgr.ProcessAtQuit();
		ChangeSceneEfc.Instance.PlayForwardEfc("ContestScene");
		
		bLoading = false;
	}
}
