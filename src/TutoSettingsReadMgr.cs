/*
 * Extends the settings loader so that each language change also tells TutorialMgr to reload its
 * text after the base lookup.
 */
using UnityEngine;
using UnityEngine.Audio;

public class TutoSettingsReadMgr : SettingsReadMgr
{
	public TutorialMgr cmpTutorialMgr;

	public override void ChangeLanguage(int ilanguagenum, bool bdetail = true)
	{
		base.ChangeLanguage( ilanguagenum, bdetail);
		cmpTutorialMgr.ReloadLanguage();
	}
}
