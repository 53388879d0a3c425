/*
 * Keeps the settings menu for three audio channels, notifications and display language in step
 * with PlayerPrefs, an AudioMixer and the game's managers. Awake loads the saved values, copies
 * them into the Bef snapshot fields and the UI controls, then applies the language and the mixer
 * levels. Slider and toggle handlers change the live volume and mute fields and push them to the
 * mixer at once. CancelSettings rolls these back to the snapshot, while SaveSettings makes them
 * the new snapshot and writes them out. The language choice waits in iSelectedLanguage until
 * SaveSettingsLang commits it to Global.iLanguage and reloads every manager's text.
 */
using UnityEngine;
using UnityEngine.Audio;
using System;

public class SettingsMgr : MonoBehaviour
{
	/// <summary>
	/// Language numbers double as indexes into arStrLangName and arTglLanguage, so each value must
	/// match the position of its code; for example LANG_JA is 8 and arStrLangName[8] is JA.
	/// </summary>
	public const int LANG_EN = 0;
	public const int LANG_KO = 1;
	public const int LANG_ES = 2;
	public const int LANG_PT = 3;
	public const int LANG_DE = 4;
	public const int LANG_FR = 5;
	public const int LANG_RU = 6;
	public const int LANG_IT = 7;
	public const int LANG_JA = 8;
	public const int LANG_CN = 9;
	public const int LANG_TW = 10;
	public const int LANG_IN = 11;

    /// <summary>
    /// Codes passed to LocalizationText.SetLanguage, in the same order as the LANG_ constants.
    /// </summary>
    public static readonly string[] arStrLangName = new string[] { "EN", "KO", "ES", "PT", "DE", "FR", "RU", "IT", "JA", "CN", "TW", "IN" };

	[Header("Sound Settings")]
    [SerializeField] protected AudioMixer amxMaster;
	[SerializeField] protected UIToggle tglMuteBGM;
	[SerializeField] protected UISlider sldVolumeBGM;
	[SerializeField] protected UIToggle tglMuteEFC;
	[SerializeField] protected UISlider sldVolumeEFC;
	[SerializeField] protected UIToggle tglMuteUI;
	[SerializeField] protected UISlider sldVolumeUI;

    /// <summary>
    /// Live values follow the sliders and toggles as they move, and the Bef fields keep the last
    /// saved values so CancelSettings can restore them.
    /// </summary>
    protected float fVolumeBGM;								// BGM Volume (Global Value)
    protected bool bMuteBGM;								// BGM Mute (Global Value)
    protected float fVolumeBGMBef;                          // BGM Volume before Changed
    protected bool bMuteBGMBef;                             // BGM Mute before Changed
    protected float fVolumeEFC;								// EFC Volume (Global Value)
    protected bool bMuteEFC;								// EFC Mute (Global Value)
    protected float fVolumeEFCBef;                          // EFC Volume before Changed
    protected bool bMuteEFCBef;                             // EFC Mute before Changed
    protected float fVolumeUI;								// UI Volume (Global Value)
    protected bool bMuteUI;									// UI Mute (Global Value)
    protected float fVolumeUIBef;                           // UI Volume before Changed
    protected bool bMuteUIBef;                              // UI Mute before Changed

	[Header("Etc Settings")]
	[SerializeField] protected UIToggle[] arTglLanguage;
	[SerializeField] protected UIToggle tglNotification;

	/// <summary>
	/// Language picked in the menu but not yet saved; Global.iLanguage holds the one in use.
	/// </summary>
	protected int iSelectedLanguage;

	[Header("Manager Component")]
	[SerializeField] protected AttendMgr cmpAttendMgr;
	[SerializeField] protected CookMgr cmpCookMgr;
	[SerializeField] protected SkillMgr cmpSkillMgr;
	[SerializeField] protected MissionMgr cmpMissionMgr;
	[SerializeField] protected KitchenMgr cmpKitchenMgr;
	[SerializeField] protected CharMgr cmpCharMgr;
	[SerializeField] protected ManageMgr cmpManageMgr;
	[SerializeField] protected CertMgr cmpCertMgr;
	[SerializeField] protected ContestStartMgr cmpContestStartMgr;
	[SerializeField] protected ResMgr cmpResMgr;
	[SerializeField] protected PrestigeMgr cmpPrestigeMgr;
	[SerializeField] protected ShopMgr cmpShopMgr;
	[SerializeField] protected CustomMgr cmpCustomMgr;
	[SerializeField] protected CardMgr cmpCardMgr;
    [SerializeField] protected AchieveMgr cmpAchieveMgr;
	[SerializeField] protected TutoMgr cmpTutoMgr;
    [SerializeField] protected UIGame cmpUIGame;

	[Header("Language UI")]
    public UILabel lblBGM;
    public UILabel lblEFM;
    public UILabel lblUIM;
	public UILabel lblNoti;
	public UILabel lblOnOff;
	public UILabel[] arLblMute;
	public UILabel[] arLblVolume;
    public UILabel lblBtnRevert;
    public UILabel lblBtnSave;

	void Awake()
	{
		// Missing keys fall back to 0.8 volume and unmuted, and mute flags are stored as 1 or 0.
		fVolumeBGM = PlayerPrefs.GetFloat("fvolumebgm", 0.8f);
		bMuteBGM = PlayerPrefs.GetInt("imutebgm", 0).Equals(1);
		fVolumeEFC = PlayerPrefs.GetFloat("fvolumeefc", 0.8f);
		bMuteEFC = PlayerPrefs.GetInt("imuteefc", 0).Equals(1);
		fVolumeUI = PlayerPrefs.GetFloat("fvolumeui", 0.8f);
		bMuteUI = PlayerPrefs.GetInt("imuteui", 0).Equals(1);
		
		Global.bNotification = PlayerPrefs.GetInt("inotification", 1).Equals(1);
		// On first run no language is stored, so the device language from GetSystemLanguage is
		// used.
		Global.iLanguage = PlayerPrefs.GetInt("ilanguage", GetSystemLanguage());
		
		iSelectedLanguage = 0;

		// The snapshot starts equal to the loaded values, so cancelling before any save returns to
		// what was stored.
		fVolumeBGMBef = fVolumeBGM;
		bMuteBGMBef = bMuteBGM;
		fVolumeEFCBef = fVolumeEFC;
		bMuteEFCBef = bMuteEFC;
		fVolumeUIBef = fVolumeUI;
		bMuteUIBef = bMuteUI;
		
		sldVolumeBGM.value = fVolumeBGM;
		tglMuteBGM.value = bMuteBGM;
		sldVolumeEFC.value = fVolumeEFC;
		tglMuteEFC.value = bMuteEFC;
		sldVolumeUI.value = fVolumeUI;
		tglMuteUI.value = bMuteUI;
        
		tglNotification.value = Global.bNotification;
		
		// iSelectedLanguage is 0 here, so the EN toggle is cleared before the current language's
		// toggle is set; the saved index must lie inside arTglLanguage.
		arTglLanguage[ iSelectedLanguage ].value = false;
		arTglLanguage[ Global.iLanguage ].value = true;
		iSelectedLanguage = Global.iLanguage;
		// False is passed as bdetail to the managers on this first load.
		ChangeLanguage(Global.iLanguage, false);
        
        // Pushes the loaded levels to the mixer, since nothing has set them yet.
        ChangeBGMVolumeMute();
        ChangeEFCVolumeMute();
        ChangeUIVolumeMute();
	}

	/// <summary>
	/// Change the language.
	/// </summary>
	public void ChangeLanguage(int ilanguagenum, bool bdetail = true)
	{
		// The text language comes from Global.iLanguage, not from ilanguagenum, so callers set
		// Global.iLanguage first, as SaveSettingsLang does.
		LocalizationText.SetLanguage (arStrLangName [Global.iLanguage]);
		ReloadLanguage();

		// Each manager refreshes its own labels and receives bdetail, while TutoMgr and UIGame
		// take no flag.
		cmpAttendMgr.ReloadLanguage (bdetail);
		cmpCookMgr.ReloadLanguage (bdetail);
		cmpSkillMgr.ReloadLanguage (bdetail);
		cmpMissionMgr.ReloadLanguage (bdetail);
		cmpKitchenMgr.ReloadLanguage (bdetail);
		cmpManageMgr.ReloadLanguage (bdetail);
		cmpCharMgr.ReloadLanguage (bdetail);
		cmpCertMgr.ReloadLanguage (bdetail);
		cmpContestStartMgr.ReloadLanguage (bdetail);
		cmpResMgr.ReloadLanguage (bdetail);
		cmpPrestigeMgr.ReloadLanguage (bdetail);
		cmpShopMgr.ReloadLanguage (bdetail);
		cmpCustomMgr.ReloadLanguage (bdetail);
		cmpCardMgr.ReloadLanguage (bdetail);
        cmpAchieveMgr.ReloadLanguage (bdetail);
		cmpTutoMgr.ReloadLanguage ();
		cmpUIGame.ReloadLanguage ();
	}

	/// <summary>
	/// Reloads the language.
	/// </summary>
	public void ReloadLanguage()
	{
        lblBGM.text = LocalizationText.GetText("all_bgm");
        lblEFM.text = LocalizationText.GetText("all_efm");
        lblUIM.text = LocalizationText.GetText("all_uim");
        lblNoti.text = LocalizationText.GetText("all_notification");
        lblOnOff.text = LocalizationText.GetText("all_onoff");
        for (int i = 0; i < arLblMute.Length; ++i)
        {
            arLblMute[i].text = LocalizationText.GetText("all_mute");
        }
        for (int i = 0; i < arLblVolume.Length; ++i)
        {
            arLblVolume[i].text = LocalizationText.GetText("all_volume");
        }
		lblBtnRevert.text = LocalizationText.GetText("all_revert");
		lblBtnSave.text = LocalizationText.GetText("all_save");
	}

    /// <summary>
    /// Gets the system language.
    /// </summary>
    /// <returns>The system language.</returns>
	protected int GetSystemLanguage()
	{
		// Maps the device language to a LANG_ number; both Chinese and ChineseSimplified map to
		// CN, and any language not listed, English included, falls through to EN.
		int ireturn = 0;
		switch(Application.systemLanguage)
		{
		case SystemLanguage.Korean:
			ireturn = LANG_KO;
			break;
		case SystemLanguage.Spanish:
			ireturn = LANG_ES;
			break;
		case SystemLanguage.Portuguese:
			ireturn = LANG_PT;
			break;
		case SystemLanguage.German:
			ireturn = LANG_DE;
			break;
		case SystemLanguage.French:
			ireturn = LANG_FR;
			break;
		case SystemLanguage.Russian:
			ireturn = LANG_RU;
			break;
		case SystemLanguage.Italian:
			ireturn = LANG_IT;
			break;
		case SystemLanguage.Japanese:
			ireturn = LANG_JA;
			break;
		case SystemLanguage.ChineseSimplified:
		case SystemLanguage.Chinese:
			ireturn = LANG_CN;
			break;
		case SystemLanguage.ChineseTraditional:
			ireturn = LANG_TW;
			break;
		case SystemLanguage.Indonesian:
			ireturn = LANG_IN;
			break;
		default:
			ireturn = LANG_EN;
			break;
		}
		return ireturn;
	}

    /// <summary>
    /// When Toggled the toggle of Language.
    /// </summary>
	public void TglLanguageSelected(int ilanguagenum, bool btoggle)
	{
		// Only the toggle being switched on is recorded, so the off event from the previously
		// chosen toggle leaves iSelectedLanguage alone; nothing is applied until SaveSettingsLang.
		if (btoggle == true)
        {
            iSelectedLanguage = ilanguagenum;
		}
	}

    /// <summary>
    /// Cancel the Language Settings.
    /// </summary>
	public void CancelSettingsLang()
	{
		// Clears the pending choice's toggle, turns the saved language's toggle back on, then
		// drops the pending choice.
		arTglLanguage[ iSelectedLanguage ].value = false;
		arTglLanguage[ Global.iLanguage ].value = true;
		iSelectedLanguage = Global.iLanguage;
	}

    /// <summary>
    /// Saves the language of Settings.
    /// </summary>
	public void SaveSettingsLang()
	{
		
		// Text is reloaded only when the choice differs, but the language is written to
		// PlayerPrefs either way and the menu closes.
		if (!Global.iLanguage.Equals(iSelectedLanguage))
		{
            Global.iLanguage = iSelectedLanguage;
			ChangeLanguage(Global.iLanguage);
		}
		PlayerPrefs.SetInt("ilanguage", Global.iLanguage);
        PlayerPrefs.Save();
        
        cmpUIGame.BtnMenuClosePressed();
	}

    /// <summary>
    /// Gets the mixer volume.
    /// </summary>
    /// <returns>The mixer volume.</returns>
    protected float GetMixerVolume(float slidervalue)
    {
        // Maps a slider value linearly onto the mixer scale: 0 gives -30, 0.8 gives -6 and 1 gives
        // 0.
        return slidervalue*30 - 30;
    }

    /// <summary>
    /// Changes the BGM Volume Mute.
    /// </summary>
    public void ChangeBGMVolumeMute()
    {
        // Mute sets the exposed parameter to -80 in place of the mapped level, and the volume
        // field is kept, so unmuting restores it. AudioMixer.SetFloat only takes effect if the
        // mixer exposes a parameter with this exact name.
        amxMaster.SetFloat("bgmvolume", bMuteBGM ? -80 : GetMixerVolume(fVolumeBGM));
    }

	/// <summary>
	/// Changes the BGM Volume.
	/// </summary>
	public void ChangeBGMVolume()
	{
        // Reads the slider into the live field and applies it even while muted, in which case the
        // mixer stays at -80 until unmuting.
        fVolumeBGM = sldVolumeBGM.value;
        amxMaster.SetFloat("bgmvolume", bMuteBGM ? -80 : GetMixerVolume(fVolumeBGM));
	}

    /// <summary>
    /// Changes the BGM Mute.
    /// </summary>
    public void ChangeBGMMute()
    {
        // Driven by the mute toggle instead of the slider; the stored volume is reused unchanged.
        bMuteBGM = tglMuteBGM.value;
        amxMaster.SetFloat("bgmvolume", bMuteBGM ? -80 : GetMixerVolume(fVolumeBGM));
    }

    /// <summary>
    /// Changes the EFC Volume Mute.
    /// </summary>
    public void ChangeEFCVolumeMute()
    {
        // Effect channel counterpart of ChangeBGMVolumeMute, writing the efmvolume parameter.
        amxMaster.SetFloat("efmvolume", bMuteEFC ? -80 : GetMixerVolume(fVolumeEFC));
    }

    /// <summary>
    /// Changes the EFC Volume.
    /// </summary>
    public void ChangeEFCVolume()
    {
        // Same flow as ChangeBGMVolume for the effect channel.
        fVolumeEFC = sldVolumeEFC.value;
        amxMaster.SetFloat("efmvolume", bMuteEFC ? -80 : GetMixerVolume(fVolumeEFC));
    }

    /// <summary>
    /// Changes the EFC Mute.
    /// </summary>
    public void ChangeEFCMute()
    {
        bMuteEFC = tglMuteEFC.value;
        amxMaster.SetFloat("efmvolume", bMuteEFC ? -80 : GetMixerVolume(fVolumeEFC));
    }

    /// <summary>
    /// Changes the UI Volume Mute.
    /// </summary>
    public void ChangeUIVolumeMute()
    {
        // UI channel counterpart, writing the uimvolume parameter.
        amxMaster.SetFloat("uimvolume", bMuteUI ? -80 : GetMixerVolume(fVolumeUI));
    }

    /// <summary>
    /// Changes the UI Volume.
    /// </summary>
    public void ChangeUIVolume()
    {
        fVolumeUI = sldVolumeUI.value;
        amxMaster.SetFloat("uimvolume", bMuteUI ? -80 : GetMixerVolume(fVolumeUI));
    }

    /// <summary>
    /// Changes the UI Mute.
    /// </summary>
    public void ChangeUIMute()
    {
        bMuteUI = tglMuteUI.value;
        amxMaster.SetFloat("uimvolume", bMuteUI ? -80 : GetMixerVolume(fVolumeUI));
    }

    /// <summary>
    /// Cancel the Settings.
    /// </summary>
	public void CancelSettings()
	{
        // Restores the live fields from the snapshot, then the controls, then the mixer, so
        // slider, toggle and audio agree again.
        fVolumeBGM = fVolumeBGMBef;
        bMuteBGM = bMuteBGMBef;
        fVolumeEFC = fVolumeEFCBef;
        bMuteEFC = bMuteEFCBef;
        fVolumeUI = fVolumeUIBef;
        bMuteUI = bMuteUIBef;
        
		sldVolumeBGM.value = fVolumeBGM;
		tglMuteBGM.value = bMuteBGM;
		sldVolumeEFC.value = fVolumeEFC;
		tglMuteEFC.value = bMuteEFC;
		sldVolumeUI.value = fVolumeUI;
		tglMuteUI.value = bMuteUI;
        
		// The notification toggle is only reset from Global.bNotification, because it is not
		// applied live.
		tglNotification.value = Global.bNotification;

		ChangeBGMVolumeMute();
		ChangeEFCVolumeMute();
		ChangeUIVolumeMute();
	}

    /// <summary>
    /// Saves the Settings.
    /// </summary>
	public void SaveSettings()
	{
        // Makes the current live values the new snapshot, so a later cancel returns here.
        fVolumeBGMBef = fVolumeBGM;
        bMuteBGMBef = bMuteBGM;
        fVolumeEFCBef = fVolumeEFC;
        bMuteEFCBef = bMuteEFC;
        fVolumeUIBef = fVolumeUI;
        bMuteUIBef = bMuteUI;
        
		// The notification setting takes effect only at this point.
		Global.bNotification = tglNotification.value;

		PlayerPrefs.SetFloat("fvolumebgm", fVolumeBGM);
        PlayerPrefs.SetInt("imutebgm", bMuteBGM ? 1 : 0);
		PlayerPrefs.SetFloat("fvolumeefc", fVolumeEFC);
        PlayerPrefs.SetInt("imuteefc", bMuteEFC ? 1 : 0);
		PlayerPrefs.SetFloat("fvolumeui", fVolumeUI);
        PlayerPrefs.SetInt("imuteui", bMuteUI ? 1 : 0);

		PlayerPrefs.SetInt("inotification", Global.bNotification ? 1 : 0);
        // PlayerPrefs.Save writes the values to disk now rather than waiting for the application
        // to quit.
        PlayerPrefs.Save();
        
        cmpUIGame.BtnMenuClosePressed();
	}

}
