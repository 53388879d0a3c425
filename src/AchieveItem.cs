using UnityEngine;

/// <summary>
/// One achievement row: name with level, condition text, progress and the diamond reward, with a
/// claim button while the reward is ready.
/// </summary>
public class AchieveItem : MonoBehaviour
{
	[HideInInspector]
	public int index;

	public UILabel lblName;
	public UILabel lblDesc;
	public UILabel lblProgress;
	public UIProgressBar prgProgress;
	public UILabel lblRew;

	// Claim button, its disabled twin and the finished mark
	public GameObject goBtnGetRew;
	public GameObject goBtnGetRewFake;
	public GameObject goSprComp;
	public PlayAudioSource plasBtnGetRew;
	public TweenAlpha twaRewEfc;

	[Header("Language UI")]
	public UILabel lblBtnGetRew;
	public UILabel lblBtnGetRewFake;
	public UILabel lblSprComp;

	[HideInInspector]
	public AchieveMgr cmpAchieveMgr;

	public void ChangeLanguage()
	{
		lblBtnGetRew.text = LocalizationText.GetText("all_comp");
		lblBtnGetRewFake.text = lblBtnGetRew.text;
		lblSprComp.text = LocalizationText.GetText("all_max");
	}

	public void SetSound(AudioSource asGetDia)
	{
		plasBtnGetRew.audioSource = asGetDia;
	}

	public void SetName(string strname)
	{
		lblName.text = strname;
	}

	public void SetDesc(string strdesc)
	{
		lblDesc.text = strdesc;
	}

	public void SetRew(ulong ulcnt)
	{
		lblRew.text = string.Format("{0:#,0}", ulcnt);
	}

	/// <summary>
	/// The shown progress stops at the target, so 12 of 10 reads 10 / 10.
	/// </summary>
	public void SetProgress(ulong ulcur, ulong ultarget)
	{
		if (ulcur > ultarget)
		{
			ulcur = ultarget;
		}
		lblProgress.text = string.Format("{0:#,0} / {1:#,0}", ulcur, ultarget);
		prgProgress.value = ultarget > 0 ? (float)ulcur / ultarget : 1f;
	}

	/// <summary>
	/// ihave is AchieveData.IHave: 0 not reached, 1 reward ready, 2 maxed out.
	/// </summary>
	public void SetBtnAvailable(int ihave)
	{
		goBtnGetRew.SetActive(ihave == 1);
		goBtnGetRewFake.SetActive(ihave == 0);
		goSprComp.SetActive(ihave == 2);
	}

	public void ShowRewEfc()
	{
		twaRewEfc.gameObject.SetActive(true);
		twaRewEfc.ResetToBeginning();
		twaRewEfc.PlayForward();
	}

	// End of the reward tween
	public void EndRewEfc()
	{
		twaRewEfc.gameObject.SetActive(false);
	}

	public void BtnGetRewPressed()
	{
		cmpAchieveMgr.BtnGetRewPressed(index);
	}
}
