/*
 * Builds and runs the perk list. Awake creates one PasvItem row for each entry of TCDataMgr's
 * pasvDataList, so row i always matches data entry i, and it also creates a pool of three tap
 * effects. Unlocking (OpenPasv) and diamond upgrades (BtnUpgradePasv) both raise an entry's Level,
 * redraw that row and pass the level to the timed tap helpers through SetSecTap. Both then apply
 * the bonus through TCDataMgr and save the level through ConnectDBMgr. bLoading stays true from
 * Awake until Start, so any button press in that window is dropped.
 */
using UnityEngine;
using System.Collections.Generic;

using ScottGarland;
public class CertMgr : MonoBehaviour
{
	/// <summary>
	/// Set by SetMoveToFirst and used up once by CheckMoveToFirst, which resets the scroll view to
	/// its start.
	/// </summary>
	protected bool bMoveToFirst;

	[Header("Cert Sound")]
	public AudioSource asUseDia;

	[Header("Cert UI")]
	public GameObject prfPasvItem;
	public UITable tblPasv;
	public UIScrollView svPasv;
	protected UIPanel panelPasv;

	public GameObject prfEfcSecTap;
	public Transform trfEfcWrapper;

	/// <summary>
	/// Same order as pasvDataList; every method indexes both lists with the same i.
	/// </summary>
	protected List<PasvItem> pasvItemList;

	public SecTapItemgr secTap7;
	public SecTapItemgr secTap5;
	public SecTapItemgr secTap3;

	/// <summary>
	/// Pool of three reused effect objects filled by CreateSecTapEfc and picked by ProcessSecTap.
	/// </summary>
	protected List<SecTapEfc> secTapEfcList;
	/// <summary>
	/// Drives the Cert menu badge; OpenPasv sets it and CheckedNewPasv clears it.
	/// </summary>
	protected bool bNewPasv;

	[Header("Manager Component")]
	public ConnectDBMgr cmpConnectDBMgr;

	public CookMgr cmpCookMgr;
	public UIGame cmpUIGame;
	
	/// <summary>
	/// Reentry guard for BtnUpgradePasv, and also true between Awake and Start.
	/// </summary>
	protected bool bLoading = true;

	protected void Awake()
	{
		bLoading = true;
		
		CreateItems();
		CreateSecTapEfc();
		
		// With false this returns at once, because CreateItems has already written every row's
		// text.
		ReloadLanguage(false);
	}

	void Start()
	{
		bLoading = false;
	}

	public void ReloadLanguage(bool bdetail)
	{
		// Only a detailed reload rewrites row text; a call with false changes nothing.
		if (!bdetail) return;

		for (int i = 0; i < pasvItemList.Count; i++)
		{
			pasvItemList[i].ChangeLanguage();
			pasvItemList[i].SetName(LocalizationText.GetText(TCDataMgr.Instance.pasvDataList[i].Name));

			pasvItemList[i].SetOpenLv(TCDataMgr.Instance.pasvDataList[i].OpenLv);

			// Effect values are stored in tenths: BaseEfc 50, AddEfc 5 and Level 3 give (50 + 5*2)
			// / 10 = 6.
			string szefc = string.Format("{0}", (TCDataMgr.Instance.pasvDataList[i].BaseEfc + (TCDataMgr.Instance.pasvDataList[i].AddEfc * (TCDataMgr.Instance.pasvDataList[i].Level - 1))) / 10f);
			pasvItemList[i].SetDesc(string.Format(LocalizationText.GetText(TCDataMgr.Instance.pasvDataList[i].Desc), szefc));
			pasvItemList[i].SetLevel(TCDataMgr.Instance.pasvDataList[i].Level);
		}
	}

	public void SetMoveToFirst()
	{
		bMoveToFirst = true;
	}

	public void CheckMoveToFirst()
	{
		if (bMoveToFirst)
		{
			bMoveToFirst = false;
			svPasv.ResetPosition();
		}
	}

	protected void CreateItems()
	{
		pasvItemList = new List<PasvItem>();
		for (int i = 0; i < TCDataMgr.Instance.pasvDataList.Count; i++)
		{
			GameObject goitem = GameObject.Instantiate(prfPasvItem);
			// Parenting under the table lets the UITable lay the rows out when repositionNow is
			// set below.
			goitem.transform.SetParent(tblPasv.transform);
			goitem.transform.localScale = Vector3.one;
			goitem.transform.localPosition = Vector3.zero;
			
			pasvItemList.Add(goitem.GetComponent<PasvItem>());
			// The index and back-reference let a row identify itself to this manager.
			pasvItemList[i].index = i;
			pasvItemList[i].cmpCertMgr = this;

			pasvItemList[i].ChangeLanguage();
			pasvItemList[i].SetName(LocalizationText.GetText(TCDataMgr.Instance.pasvDataList[i].Name));
			pasvItemList[i].SetIcon(TCDataMgr.Instance.pasvDataList[i].Path);
			pasvItemList[i].SetSound(asUseDia);

			// A locked entry (Level 0) is clamped to step 0, so it shows base effect and base
			// price rather than a negative step.
			int ilv = TCDataMgr.Instance.pasvDataList[i].Level - 1;
			if (ilv < 0) ilv = 0;

			pasvItemList[i].SetAddEffect(TCDataMgr.Instance.pasvDataList[i].EfcType, TCDataMgr.Instance.pasvDataList[i].AddEfc);
			pasvItemList[i].SetOpenLv(TCDataMgr.Instance.pasvDataList[i].OpenLv);
			string szefc = string.Format("{0}", ((TCDataMgr.Instance.pasvDataList[i].BaseEfc + (TCDataMgr.Instance.pasvDataList[i].AddEfc * ilv)) / 10f));
			pasvItemList[i].SetDesc(string.Format(LocalizationText.GetText(TCDataMgr.Instance.pasvDataList[i].Desc), szefc));

			// Price rises linearly with the step: BasePrice 1000, AddPrice 500 and ilv 2 give
			// 2000, shown with digit grouping.
			pasvItemList[i].SetPrice(string.Format("{0:#,0}", TCDataMgr.Instance.pasvDataList[i].BasePrice + (TCDataMgr.Instance.pasvDataList[i].AddPrice * ilv)));
			pasvItemList[i].SetLevel(TCDataMgr.Instance.pasvDataList[i].Level);
			// First flag is true once unlocked; second flag turns true when Level reaches 20.
			pasvItemList[i].SetItemEnable(TCDataMgr.Instance.pasvDataList[i].Level > 0, TCDataMgr.Instance.pasvDataList[i].Level >= 20);

			SetSecTap(TCDataMgr.Instance.pasvDataList[i].ID, TCDataMgr.Instance.pasvDataList[i].Level, TCDataMgr.Instance.pasvDataList[i].BaseEfc, TCDataMgr.Instance.pasvDataList[i].AddEfc);
		}
		
		tblPasv.repositionNow = true;
	}

	/// <summary>
	/// Three instances start hidden; ProcessSecTap reuses whichever one is not playing.
	/// </summary>
	protected void CreateSecTapEfc()
	{
		secTapEfcList = new List<SecTapEfc>();
		for (int i = 0; i < 3; i++)
		{
			GameObject goitem = GameObject.Instantiate(prfEfcSecTap);
			goitem.transform.SetParent(trfEfcWrapper);
			goitem.transform.localScale = Vector3.one;
			
			secTapEfcList.Add(goitem.GetComponent<SecTapEfc>());

			goitem.SetActive(false);
		}
	}

	/// <summary>
	/// Only IDs 2, 4 and 6 drive a helper, passing 7, 5 and 3 through unchanged; other IDs do
	/// nothing. A helper is active only when level &gt; 0, and its value uses the same tenths
	/// formula with level - 1.
	/// </summary>
	protected void SetSecTap(int itemid, int level, int baseefc, int addefc)
	{
		switch (itemid)
		{
		case 2:
			secTap7.SetCertMgr(this);
			secTap7.SetTimeEfc(level > 0, 7, (baseefc + (addefc * (level - 1))) / 10f);
			break;
		case 4:
			secTap5.SetCertMgr(this);
			secTap5.SetTimeEfc(level > 0, 5, (baseefc + (addefc * (level - 1))) / 10f);
			break;
		case 6:
			secTap3.SetCertMgr(this);
			secTap3.SetTimeEfc(level > 0, 3, (baseefc + (addefc * (level - 1))) / 10f);
			break;
		}
	}

	/// <summary>
	/// Cooking is processed first and always, then the first idle effect shows the amount; if all
	/// three are playing, no effect is shown for this tap.
	/// </summary>
	public void ProcessSecTap(BigInteger bicabil)
	{
		cmpCookMgr.ProcessCook(bicabil);

		for (int i = 0; i < secTapEfcList.Count; i++)
		{
			if (!secTapEfcList[i].IsPlaying())
			{
				secTapEfcList[i].PlayEffect(bicabil.ToStringFormat());
				break;
			}
		}
	}

	public void OpenPasv()
	{
		// Once the last entry has been unlocked there is nothing left to open.
		if (TCDataMgr.Instance.iLastPasv >= TCDataMgr.Instance.pasvDataList.Count - 1) return;

		int i = TCDataMgr.Instance.iLastPasv + 1;

		// The next entry opens only when CookLevel has reached its OpenLv and it is still at Level
		// 0, so each call unlocks at most one entry and moves it from 0 to 1.
		if (TCDataMgr.playData.CookLevel < TCDataMgr.Instance.pasvDataList[i].OpenLv || TCDataMgr.Instance.pasvDataList[i].Level > 0) return;

		// Advancing iLastPasv makes the next call check the following entry.
		TCDataMgr.Instance.iLastPasv = i;
		TCDataMgr.Instance.pasvDataList[i].Level++;

		int ilv = TCDataMgr.Instance.pasvDataList[i].Level - 1;
		if (ilv < 0) ilv = 0;

		string szefc = string.Format("{0}", ((TCDataMgr.Instance.pasvDataList[i].BaseEfc + (TCDataMgr.Instance.pasvDataList[i].AddEfc * ilv)) / 10f));
		pasvItemList[i].SetDesc(string.Format(LocalizationText.GetText(TCDataMgr.Instance.pasvDataList[i].Desc), szefc));

		pasvItemList[i].SetPrice(string.Format("{0:#,0}", TCDataMgr.Instance.pasvDataList[i].BasePrice + (TCDataMgr.Instance.pasvDataList[i].AddPrice * ilv)));
		pasvItemList[i].SetLevel(TCDataMgr.Instance.pasvDataList[i].Level);
		pasvItemList[i].SetItemEnable(TCDataMgr.Instance.pasvDataList[i].Level > 0, TCDataMgr.Instance.pasvDataList[i].Level >= 20);

		SetSecTap(TCDataMgr.Instance.pasvDataList[i].ID, TCDataMgr.Instance.pasvDataList[i].Level, TCDataMgr.Instance.pasvDataList[i].BaseEfc, TCDataMgr.Instance.pasvDataList[i].AddEfc);
		TCDataMgr.Instance.SetPasvBonus(TCDataMgr.Instance.pasvDataList[i].ID, TCDataMgr.Instance.pasvDataList[i].Level, TCDataMgr.Instance.pasvDataList[i].EfcType, TCDataMgr.Instance.pasvDataList[i].BaseEfc, TCDataMgr.Instance.pasvDataList[i].AddEfc);
		cmpConnectDBMgr.UpdatePasvData(TCDataMgr.Instance.pasvDataList[i].ID, TCDataMgr.Instance.pasvDataList[i].Level);
		// The badge stays lit until CheckedNewPasv is called.
		bNewPasv = true;
		CheckCertBadge();
			
		cmpUIGame.OpenToastMsgMid(LocalizationText.GetText("msg_newpasv"), true);
	}

	public void BtnUpgradePasv(int index)
	{
		if (bLoading) return;
		bLoading = true;

		// Price of the current level: BasePrice 100, AddPrice 50 and Level 3 give 100 + 50*2 =
		// 200.
		ulong lPric = (ulong)TCDataMgr.Instance.pasvDataList[index].BasePrice + (ulong)(TCDataMgr.Instance.pasvDataList[index].AddPrice * (TCDataMgr.Instance.pasvDataList[index].Level - 1));
		long lDiff = (long)(lPric - TCDataMgr.playData.GameDiamond);

		// A positive difference means diamonds are short; the buy panel opens and nothing changes.
		if (lDiff > 0)
		{
			cmpUIGame.OpenDiaBuyPanel();
		}
		else
		{
			// After the increment, the row shows the effect of the new level and the price of the
			// next upgrade.
			TCDataMgr.Instance.pasvDataList[index].Level++;

			int ilv = TCDataMgr.Instance.pasvDataList[index].Level - 1;
			if (ilv < 0) ilv = 0;

			string szefc = string.Format("{0}", ((TCDataMgr.Instance.pasvDataList[index].BaseEfc + (TCDataMgr.Instance.pasvDataList[index].AddEfc * ilv)) / 10f));
			pasvItemList[index].SetDesc(string.Format(LocalizationText.GetText(TCDataMgr.Instance.pasvDataList[index].Desc), szefc));

			pasvItemList[index].SetPrice(string.Format("{0:#,0}", TCDataMgr.Instance.pasvDataList[index].BasePrice + (TCDataMgr.Instance.pasvDataList[index].AddPrice * ilv)));
			pasvItemList[index].SetLevel(TCDataMgr.Instance.pasvDataList[index].Level);
			pasvItemList[index].SetItemEnable(TCDataMgr.Instance.pasvDataList[index].Level > 0, TCDataMgr.Instance.pasvDataList[index].Level >= 20);

			SetSecTap(TCDataMgr.Instance.pasvDataList[index].ID, TCDataMgr.Instance.pasvDataList[index].Level, TCDataMgr.Instance.pasvDataList[index].BaseEfc, TCDataMgr.Instance.pasvDataList[index].AddEfc);
			TCDataMgr.Instance.SetPasvBonus(TCDataMgr.Instance.pasvDataList[index].ID, TCDataMgr.Instance.pasvDataList[index].Level, TCDataMgr.Instance.pasvDataList[index].EfcType, TCDataMgr.Instance.pasvDataList[index].BaseEfc, TCDataMgr.Instance.pasvDataList[index].AddEfc);
			cmpConnectDBMgr.UpdatePasvData(TCDataMgr.Instance.pasvDataList[index].ID, TCDataMgr.Instance.pasvDataList[index].Level);
			
			// Diamonds are taken only after the new level is applied and sent to the database;
			// play data is saved last.
			GameMoneyMgr.Instance.SubDiamond(lPric);
			cmpUIGame.SetGameDiamond();

			AnalyticsMgr.EventUseDia(TCDataMgr.Instance.pasvDataList[index].Name, (int)lPric);
			cmpConnectDBMgr.UpdatePlayData(TCDataMgr.playData);
		}

		bLoading = false;
	}

	public void CheckedNewPasv()
	{
		bNewPasv = false;
		CheckCertBadge();
	}

	/// <summary>
	/// The Cert menu badge belongs to the perk screen and stays lit until CheckedNewPasv clears it.
	/// </summary>
	public void CheckCertBadge()
	{
		cmpUIGame.SetMenuBadge(Global.ePANEL.Cert, bNewPasv);
	}
}
