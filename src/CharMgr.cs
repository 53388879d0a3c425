/*
 * Runs character leveling paid with game money. A price is playData.CurCPrice scaled by
 * TPriceMgr's percent; LevelUpChar pays, advances CurCPrice one level at a time, recomputes
 * CurCAbil and saves playData. The single, 10 and 100 level buttons each have a Fake twin that is
 * shown when the price cannot be paid. The 10/100 group opens after three level-up presses, each
 * within two seconds of the last, and the CheckMulitLv coroutine hides it once that two-second
 * tick runs out. bLoading drops presses from Awake until Start and while a level-up runs.
 */
using UnityEngine;
using System.Collections;
using ScottGarland;

public class CharMgr : MonoBehaviour
{
	protected bool bMoveToFirst;

	[Header("Char Sound")]
	public AudioSource asUpgradeTool;

	[Header("Char UI")]
	protected PlayAudioSource plasBtnLevelUp;

	public GameObject goBtnLevelUp;
	public GameObject goBtnLevelUpFake;

	public TweenAlpha twaLevelUp;

	public UILabel lblCharLevel;

	public UILabel lblCAbil;

	public UILabel lblLevelUpPrice;
	public UILabel lblCAbilAdd;

	public UITable tblLevelUpPrice;

	public GameObject goGroupLvUp;

	public UILabel lblLvUp10;
	public UITable tblPrice10;
	public GameObject goBtnLv10;
	public GameObject goBtnLv10Fake;
	public UILabel lblLvUp100;
	public UITable tblPrice100;
	public GameObject goBtnLv100;
	public GameObject goBtnLv100Fake;

	/// <summary>
	/// Cached prices. The 10 and 100 prices are recomputed on every level-up, but ReInitPrice
	/// recomputes them only while the group is open.
	/// </summary>
	protected BigInteger biLevelUpPrice;
	protected BigInteger biLevelUpPrice10;
	protected BigInteger biLevelUpPrice100;

	/// <summary>
	/// Multi-level state: whether the group is open, presses counted toward opening it, and seconds
	/// left before it closes.
	/// </summary>
	protected bool bMultiLvOpen;
	protected int iMultiLvCnt;
	protected float fMultiLvTick;

	[Header("Manager Component")]
	public MissionMgr cmpMissionMgr;
	public ConnectDBMgr cmpConnectDBMgr;

	public TutoMgr cmpTutoMgr;

	public UIGame cmpUIGame;

	protected bool bLoading = true;

	[Header("Language UI")]
	public UILabel lblTitleCAbil;

	protected void Awake()
	{
		bLoading = true;
		
		// The sound component on the real button is switched with affordability in CheckCharBadge.
		plasBtnLevelUp = goBtnLevelUp.GetComponent<PlayAudioSource>();

		ReInitPrice();

		ReloadLanguage(false);
	}

	void Start()
	{
		SetCurCAbilInfo();

		// Starts with the group hidden and its counters cleared; the coroutine then runs for the
		// object's lifetime.
		CloseMultiLv();
		
		StartCoroutine(CheckMulitLv());

		bLoading = false;
	}

	void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus)
		{
		}
		else
		{
			// On resume the labels and badge are refreshed.
			SetCurCAbilInfo();
		}
	}

	public void ReloadLanguage(bool bdetail)
	{
		lblTitleCAbil.text = LocalizationText.GetText("tool_cabil");
		// The second value is CAbilMgr's total ability minus the base CurCAbil, which is the bonus
		// part.
		lblCAbil.text = string.Format(LocalizationText.GetText("all_someaddpertap"), TCDataMgr.playData.CurCAbil.ToStringFormat(), (Singleton<CAbilMgr>.Instance.GetAbil() - TCDataMgr.playData.CurCAbil).ToStringFormat());

		if (!bdetail) return;
	}

	/// <summary>
	/// Restores fixed starting values, then ReInitPrice rescales the price and refreshes the
	/// buttons.
	/// </summary>
	public void ResetChar()
	{
		TCDataMgr.playData.CharLevel = 1;

        TCDataMgr.playData.CurCAbil = new ScottGarland.BigInteger("100");
        TCDataMgr.playData.CurCPrice = new ScottGarland.BigInteger("1500");
        TCDataMgr.playData.BefCPrice = new ScottGarland.BigInteger("1500");

        lblCharLevel.text = string.Format("Lv.{0:#,0}", TCDataMgr.playData.CharLevel);

		ReInitPrice();
	}

	public void ReInitPrice()
	{
        biLevelUpPrice = ScottGarland.BigInteger.MultiplyFloat(TCDataMgr.playData.CurCPrice, Singleton<TPriceMgr>.Instance.GetTotalPercent());

		// The 10 and 100 prices are refreshed only while their group is open.
		if (bMultiLvOpen)
		{
			biLevelUpPrice10 = GetMultiLvUpPrice(TCDataMgr.playData.CharLevel, 10);
			biLevelUpPrice100 = GetMultiLvUpPrice(TCDataMgr.playData.CharLevel, 100);
		}

		SetLvUpPrice();
        // After this only the single button can be live; the 10 and 100 buttons show their fakes.
        SetLvUpAvail(TCDataMgr.playData.GameMoney >= biLevelUpPrice, false, false);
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
		}
	}

	public void SetCurCAbilInfo()
	{
        lblCharLevel.text = string.Format("Lv.{0:#,0}", TCDataMgr.playData.CharLevel);
        lblCAbil.text = string.Format(LocalizationText.GetText("all_someaddpertap"), TCDataMgr.playData.CurCAbil.ToStringFormat(), (Singleton<CAbilMgr>.Instance.GetAbil() - TCDataMgr.playData.CurCAbil).ToStringFormat());
		
		SetLvUpPrice();

        // The gain shown is the next level's base ability scaled by CAbilMgr's percent, minus the
        // current total ability.
        lblCAbilAdd.text = string.Format("+{0}", (ScottGarland.BigInteger.MultiplyFloat(Singleton<TCDataMgr>.Instance.CalcOrgCAbil(TCDataMgr.playData.CharLevel + 1), Singleton<CAbilMgr>.Instance.GetTotalPercent()) - Singleton<CAbilMgr>.Instance.GetAbil()).ToStringFormat());
        CheckCharBadge();
	}

	/// <summary>
	/// Like SetCurCAbilInfo but leaves the level and price labels alone.
	/// </summary>
	public void SetCurCAbilInfoLite()
	{
		lblCAbil.text = string.Format(LocalizationText.GetText("all_someaddpertap"), TCDataMgr.playData.CurCAbil.ToStringFormat(), (Singleton<CAbilMgr>.Instance.GetAbil() - TCDataMgr.playData.CurCAbil).ToStringFormat());
		lblCAbilAdd.text = string.Format("+{0}", (ScottGarland.BigInteger.MultiplyFloat(Singleton<TCDataMgr>.Instance.CalcOrgCAbil(TCDataMgr.playData.CharLevel + 1), Singleton<CAbilMgr>.Instance.GetTotalPercent()) - Singleton<CAbilMgr>.Instance.GetAbil()).ToStringFormat());
        CheckCharBadge();
	}

	/// <summary>
	/// Like SetCurCAbilInfoLite but without the badge check.
	/// </summary>
	public void SetCurCAbilLite()
	{
        lblCAbil.text = string.Format(LocalizationText.GetText("all_someaddpertap"), TCDataMgr.playData.CurCAbil.ToStringFormat(), (Singleton<CAbilMgr>.Instance.GetAbil() - TCDataMgr.playData.CurCAbil).ToStringFormat());
        lblCAbilAdd.text = string.Format("+{0}", (ScottGarland.BigInteger.MultiplyFloat(Singleton<TCDataMgr>.Instance.CalcOrgCAbil(TCDataMgr.playData.CharLevel + 1), Singleton<CAbilMgr>.Instance.GetTotalPercent()) - Singleton<CAbilMgr>.Instance.GetAbil()).ToStringFormat());
    }

	protected void SetLvUpPrice()
	{
		lblLevelUpPrice.text = biLevelUpPrice.ToStringFormat();
		tblLevelUpPrice.repositionNow = true;
		if (bMultiLvOpen)
		{
			lblLvUp10.text = biLevelUpPrice10.ToStringFormat();
			tblPrice10.repositionNow = true;
			lblLvUp100.text = biLevelUpPrice100.ToStringFormat();
			tblPrice100.repositionNow = true;
		}
	}

	/// <summary>
	/// Each real button is paired with its fake, so exactly one of each pair is visible.
	/// </summary>
	protected void SetLvUpAvail(bool blv1, bool blv10, bool blv100)
	{
		goBtnLevelUp.SetActive(blv1);
		goBtnLevelUpFake.SetActive(!blv1);

		goBtnLv10.SetActive(blv10);
		goBtnLv10Fake.SetActive(!blv10);
		goBtnLv100.SetActive(blv100);
		goBtnLv100Fake.SetActive(!blv100);
	}

	protected void LevelUpChar(int iaddlv)
	{
        // Pays the cached price for the chosen count, so those prices must already be current.
        if (iaddlv == 100)
            Singleton<GameMoneyMgr>.Instance.SubMoney(biLevelUpPrice100);
        else if (iaddlv == 10)
            Singleton<GameMoneyMgr>.Instance.SubMoney(biLevelUpPrice10);
        else
            Singleton<GameMoneyMgr>.Instance.SubMoney(biLevelUpPrice);

        cmpUIGame.SetGameMoney();

		// Trace for CharLevel 5 and iaddlv 1: the loop moves the values to 5 and 6, CurCPrice
		// becomes CalcOrgCPrice(5, 6, old), ability becomes CalcOrgCAbil(6) and CharLevel becomes
		// 6.
		int ibeflv = TCDataMgr.playData.CharLevel - 1;
		int iafttlv = ibeflv + 1;
		for (int i = 0; i < iaddlv; i++)
		{
			ibeflv++;
			iafttlv++;
			var prevPrice = TCDataMgr.playData.CurCPrice;
			TCDataMgr.playData.BefCPrice = TCDataMgr.playData.CurCPrice;
			TCDataMgr.playData.CurCPrice = Singleton<TCDataMgr>.Instance.CalcOrgCPrice(ibeflv, iafttlv, prevPrice);
		}

		// Ability is computed once, for the final level only.
		TCDataMgr.playData.CurCAbil = Singleton<TCDataMgr>.Instance.CalcOrgCAbil(iafttlv);
		TCDataMgr.playData.CharLevel += iaddlv;

		Singleton<CAbilMgr>.Instance.SetPasvLv100Unit(TCDataMgr.playData.CharLevel);

		if (TCDataMgr.playData.CharLevel > TCDataMgr.playData.CharLevelMax)
		{
			TCDataMgr.playData.CharLevelMax = TCDataMgr.playData.CharLevel;
		}

		// Prices for the new level are recomputed here, before the buttons are refreshed below.
		biLevelUpPrice = ScottGarland.BigInteger.MultiplyFloat(TCDataMgr.playData.CurCPrice, Singleton<TPriceMgr>.Instance.GetTotalPercent());

		biLevelUpPrice10 = GetMultiLvUpPrice(TCDataMgr.playData.CharLevel, 10);
		biLevelUpPrice100 = GetMultiLvUpPrice(TCDataMgr.playData.CharLevel, 100);

		cmpConnectDBMgr.UpdatePlayData(TCDataMgr.playData);
		
		asUpgradeTool.Play();
		twaLevelUp.gameObject.SetActive(true);
		twaLevelUp.ResetToBeginning();
		twaLevelUp.PlayForward();

		// TYPE_ChefLevel receives the new level as its progress value.
		cmpMissionMgr.ProcessMission(MissionMgr.TYPE_ChefLevel, TCDataMgr.playData.CharLevel, 0);
		cmpTutoMgr.SetTutoSubStep(TutoMgr.TUTO_Chef, 2);

		SetCurCAbilInfo();
        SetLvUpAvail(TCDataMgr.playData.GameMoney >= biLevelUpPrice, TCDataMgr.playData.GameMoney >= biLevelUpPrice10, TCDataMgr.playData.GameMoney >= biLevelUpPrice100);
    }

	public void EndLevelUpEfc()
	{
		twaLevelUp.gameObject.SetActive(false);
	}

	public void BtnLevelUpPressed()
	{
		if (bLoading) return;
		bLoading = true;

        if (TCDataMgr.playData.GameMoney >= biLevelUpPrice)
        {
			// Counting the press before leveling means that on the third press the group is
			// already open when the labels refresh, so the 10 and 100 prices get drawn.
			InputMultiLv();
			LevelUpChar(1);
		}
		else
			SetLvUpAvail(false, false, false);

		bLoading = false;
	}

	public void BtnLv10Pressed()
	{
		if (bLoading) return;
		bLoading = true;

        if (TCDataMgr.playData.GameMoney >= biLevelUpPrice10)
        {
			InputMultiLv();
			LevelUpChar(10);
		}
		else
			SetLvUpAvail(TCDataMgr.playData.GameMoney >= biLevelUpPrice, false, false);

		bLoading = false;
	}

	public void BtnLv100Pressed()
	{
		if (bLoading) return;
		bLoading = true;

        if (TCDataMgr.playData.GameMoney >= biLevelUpPrice100)
        {
			InputMultiLv();
			LevelUpChar(100);
		}
		else
			SetLvUpAvail(TCDataMgr.playData.GameMoney >= biLevelUpPrice, TCDataMgr.playData.GameMoney >= biLevelUpPrice10, false);

		bLoading = false;
	}

	/// <summary>
	/// Counts the tick down by 0.1 every 0.1 seconds, so two seconds is about 20 steps; at zero the
	/// press count resets and an open group is hidden.
	/// </summary>
	protected IEnumerator CheckMulitLv()
	{
		while (true)
		{
			yield return new WaitForSeconds(0.1f);

			if (fMultiLvTick > 0f)
			{
				fMultiLvTick -= 0.1f;
				if (fMultiLvTick <= 0f)
				{
					iMultiLvCnt = 0;
					if (bMultiLvOpen)
					{
						goGroupLvUp.SetActive(false);
						bMultiLvOpen = false;
					}
				}
			}
		}
	}

	public bool GetMultiOpen()
	{
		return bMultiLvOpen;
	}

	protected void InputMultiLv()
	{
		// While the group is open a press only extends its life; while it is closed each press
		// also counts toward the three needed to open it.
		if (bMultiLvOpen)
			fMultiLvTick = 2f;
		else
		{
			fMultiLvTick = 2f;
			iMultiLvCnt++;
			if (iMultiLvCnt >= 3)
			{
				goGroupLvUp.SetActive(true);
				bMultiLvOpen = true;
			}
		}
	}

	public void CloseMultiLv()
	{
		fMultiLvTick = 0f;
		iMultiLvCnt = 0;
		bMultiLvOpen = false;

		goGroupLvUp.SetActive(false);
	}

	/// <summary>
	/// Sums iaddlv level prices. The first term is CurCPrice as stored, and iaddlv - 1 later prices
	/// are each scaled by the price percent. For iaddlv 10 at level 6 the loop runs 9 times,
	/// starting with CalcOrgCPrice(6, 7, CurCPrice).
	/// </summary>
	protected BigInteger GetMultiLvUpPrice(int ibeflv, int iaddlv)
	{
        BigInteger lcost = TCDataMgr.playData.CurCPrice;
        BigInteger ltcost = lcost;
        
        int inextlv = ibeflv + 1;
		for (int i = 1; i < iaddlv; i++)
		{
			ltcost = Singleton<TCDataMgr>.Instance.CalcOrgCPrice(ibeflv, inextlv, ltcost);
            lcost += ScottGarland.BigInteger.MultiplyFloat(ltcost, Singleton<TPriceMgr>.Instance.GetTotalPercent());

			ibeflv++;
			inextlv++;
		}

		return lcost;
	}

	public void CheckCharBadge()
	{
		// Only the single-level price decides the badge and the live button; the 10 and 100
		// buttons are not touched here.
		bool bcan = TCDataMgr.playData.GameMoney >= biLevelUpPrice;
        goBtnLevelUp.SetActive(bcan);
		goBtnLevelUpFake.SetActive(!bcan);
		
		plasBtnLevelUp.enabled = bcan;

		cmpUIGame.SetMenuBadge(Global.ePANEL.Char, bcan);
	}
}
