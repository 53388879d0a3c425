/*
 * Restores saved audio, notification and language settings in Awake and pushes them to an
 * AudioMixer and the localization system. Each volume is a 0–1 slider value read from PlayerPrefs
 * with 0.8 as its default, and each mute flag is stored as an int where only 1 means muted. Awake
 * fills all the fields before calling the three Change methods, which read those fields to set the
 * mixer parameters.
 */
using UnityEngine;
using UnityEngine.Audio;

public class SettingsReadMgr : MonoBehaviour
{
	[Header("Sound Settings")]
    [SerializeField] protected AudioMixer amxMaster;
	protected float fVolumeBGM;
	protected bool bMuteBGM;
    protected float fVolumeEFC;
	protected bool bMuteEFC;
	protected float fVolumeUI;
	protected bool bMuteUI;

    void Awake()
	{
        fVolumeBGM = PlayerPrefs.GetFloat("fvolumebgm", 0.8f);
        bMuteBGM = PlayerPrefs.GetInt("imutebgm", 0).Equals(1);

		fVolumeEFC = PlayerPrefs.GetFloat("fvolumeefc", 0.8f);
        bMuteEFC = PlayerPrefs.GetInt("imuteefc", 0).Equals(1);

		fVolumeUI = PlayerPrefs.GetFloat("fvolumeui", 0.8f);
        bMuteUI = PlayerPrefs.GetInt("imuteui", 0).Equals(1);

		Global.bNotification = PlayerPrefs.GetInt("inotification", 1).Equals(1);

		// With no saved value, the device language supplies the default, so a first run follows
		// the system setting.
		Global.iLanguage = PlayerPrefs.GetInt("ilanguage", GetSystemLanguage());
		ChangeLanguage(Global.iLanguage, false);

        ChangeBGMVolumeMute();
        ChangeEFCVolumeMute();
        ChangeUIVolumeMute();
	}

	public virtual void ChangeLanguage(int ilanguagenum, bool bdetail = true)
	{
		// The name is looked up by Global.iLanguage, which Awake sets just before calling this.
		LocalizationText.SetLanguage(SettingsMgr.arStrLangName[Global.iLanguage]);
	}

	protected int GetSystemLanguage()
	{
		int ireturn = 0;

		switch(Application.systemLanguage)
		{
		case SystemLanguage.Korean: ireturn = SettingsMgr.LANG_KO; break;
		case SystemLanguage.Spanish: ireturn = SettingsMgr.LANG_ES; break;
		case SystemLanguage.Portuguese: ireturn = SettingsMgr.LANG_PT; break;
		case SystemLanguage.German: ireturn = SettingsMgr.LANG_DE; break;
		case SystemLanguage.French: ireturn = SettingsMgr.LANG_FR; break;
		case SystemLanguage.Russian: ireturn = SettingsMgr.LANG_RU; break;
		case SystemLanguage.Italian: ireturn = SettingsMgr.LANG_IT; break;
		// Both ChineseSimplified and Chinese map to LANG_CN; any language not listed falls through
		// to LANG_EN.
		case SystemLanguage.ChineseSimplified:
		case SystemLanguage.Chinese: ireturn = SettingsMgr.LANG_CN; break;
		case SystemLanguage.ChineseTraditional: ireturn = SettingsMgr.LANG_TW; break;
		case SystemLanguage.Indonesian: ireturn = SettingsMgr.LANG_IN; break;
		default: ireturn = SettingsMgr.LANG_EN; break;
		}

		return ireturn;
	}


    /// <summary>
    /// Maps a 0–1 slider value linearly onto -30..0, e.g. 0.8 gives 0.8*30-30 = -6 and 0 gives -30.
    /// </summary>
    protected float GetMixerVolume(float slidervalue)
    {
        return slidervalue * 30 - 30;
    }

    public void ChangeBGMVolumeMute()
    {
        // Muting sets the parameter to -80, below the -30 floor of the slider range.
        amxMaster.SetFloat( "bgmvolume", bMuteBGM ? -80 : GetMixerVolume(fVolumeBGM));
    }

    public void ChangeEFCVolumeMute()
    {
        amxMaster.SetFloat( "efmvolume", bMuteEFC ? -80 : GetMixerVolume(fVolumeEFC));
    }

    public void ChangeUIVolumeMute()
    {
        amxMaster.SetFloat( "uimvolume", bMuteUI ? -80 : GetMixerVolume(fVolumeUI));
    }
}
