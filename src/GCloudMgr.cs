/*
 * Drives a scene with buttons to save to the cloud, load from the cloud, or restore a local backup
 * file. Both loads go through a confirmation popup, followed by completion or message popups, and
 * Escape closes the topmost layer. The static i_Loading acts as a busy counter: every handler
 * returns while it is above zero and raises it around its work. Popup coroutines hold an extra
 * count until their tween ends. Save and load leave one count raised until OpenCompPopup or
 * OpenMsgPopup releases it.
 */
using UnityEngine;

using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

public class GCloudMgr : MonoBehaviour
{
	protected const int MODE_CLOUD = 0;
	protected const int MODE_BEFORE = 1;

	public const string STR_SaveFileName = "CookingDatabase.bytes";
	public const string STR_BakupFileName = "CookingDatabase_bak.bytes";

	/// <summary>
	/// Being static, the counter survives scene loads; Awake assigns it directly instead of adding
	/// to it.
	/// </summary>
	protected static int i_Loading = 0;

	public GameObject goLoading;
	public AudioSource asPopupOpen;
	public AudioSource asPopupClose;

	// Load confirm popup
	[Header("Load Confirm Popup")]
	public GameObject goPanelConfirm;
	protected TweenScale twsPanelConfirm;

	// Load complete popup
	[Header("Load Complete Popup")]
	public GameObject goPanelComp;
	protected TweenScale twsPanelComp;

	// Message popup
	[Header("Message Popup")]
	public GameObject goPanelMsg;
	protected TweenScale twsPanelMsg;
	public UILabel lblMsg;

	// UI components
	[Header("Language UI")]
	public UILabel lblBtnSave;
	public UILabel lblBtnLoad;
	public UILabel lblBtnReturn;
	public UILabel lblBtnBack;
	public UILabel lblPopupConfTitle;
	public UILabel lblPopupConfMsg1;
	public UILabel lblPopupConfMsg2;
	public UILabel lblPopupConfYes;
	public UILabel lblPopupConfNo;
	public UILabel lblPopupCompMsg;
	public UILabel lblPopupCompOK;
	public UILabel lblPopupMsgOK;

	// Load mode
	protected int iLoadMode;

	private void Awake()
	{
		// Blocks input until Start subtracts the same 100.
		i_Loading = 100;

		twsPanelConfirm = goPanelConfirm.GetComponent<TweenScale>();
		twsPanelComp = goPanelComp.GetComponent<TweenScale>();
		twsPanelMsg = goPanelMsg.GetComponent<TweenScale>();
		LBACGCMgr.Instance.SetGCloudMgr(this);

		lblBtnSave.text = LocalizationText.GetText("cloud_btnsave");
		lblBtnLoad.text = LocalizationText.GetText("cloud_btnload");
		lblBtnReturn.text = LocalizationText.GetText("cloud_btnreturn");
		lblBtnBack.text = LocalizationText.GetText("all_back");
		lblPopupConfTitle.text = LocalizationText.GetText("cloud_loadtitle");
		lblPopupConfMsg1.text = LocalizationText.GetText("cloud_loadmsg1");
		lblPopupConfMsg2.text = LocalizationText.GetText("cloud_loadmsg2");
		lblPopupConfYes.text = LocalizationText.GetText("all_yes");
		lblPopupConfNo.text = LocalizationText.GetText("all_no");
		lblPopupCompMsg.text = LocalizationText.GetText("cloud_loadcomp");
		lblPopupCompOK.text = LocalizationText.GetText("all_ok");
		lblPopupMsgOK.text = LocalizationText.GetText("all_ok");
	}

	private void Start()
	{
		i_Loading -= 100;

		ChangeSceneEfc.Instance.PlayReverseEfc();
	}

	private void Update()
	{
		// Escape closes the message popup first, then the completion popup, then the confirmation
		// popup, and otherwise leaves the scene.
		if (i_Loading > 0 || goLoading.activeSelf) {
			return;
		}

		// Android back button
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if (goPanelMsg.activeSelf) {
				BtnMsgOKPressed();
			}
			else if (goPanelComp.activeSelf) {
				BtnCompOKPressed();
			}
			else if (goPanelConfirm.activeSelf) {
				BtnConfirmNoPressed();
			}
			else {
				BtnBackToScenePressed();
			}
		}
	}

	/// <summary>
	/// Two increments and one decrement leave the counter one higher. Input stays locked until
	/// OpenCompPopup or OpenMsgPopup releases that count.
	/// </summary>
	public void BtnSavePressed()
	{
		if (i_Loading > 0) {
			return;
		}
		i_Loading++;
		goLoading.SetActive(true);
		i_Loading++;

		LBACGCMgr.Instance.SaveToCloud();

		i_Loading--;
	}

	/// <summary>
	/// The coroutine runs to its first yield inside StartCoroutine, so its increment lands before
	/// the decrement below. Input stays locked until the open tween ends.
	/// </summary>
	public void BtnLoadPressed()
	{
		if (i_Loading > 0) {
			return;
		}
		i_Loading++;

		iLoadMode = MODE_CLOUD;
		StartCoroutine(AppearConfirmPopup());

		i_Loading--;
	}

	public void BtnReturnPressed()
	{
		if (i_Loading > 0) {
			return;
		}
		i_Loading++;

		iLoadMode = MODE_BEFORE;
		StartCoroutine(AppearConfirmPopup());

		i_Loading--;
	}

	public void BtnBackToScenePressed()
	{
		if (i_Loading > 0) {
			return;
		}
		i_Loading++;

		ChangeSceneEfc.Instance.PlayForwardEfc("GameScene");

		i_Loading--;
	}

	protected IEnumerator StartLocalLoadData()
	{
		yield return new WaitForSeconds(10.0f);
		OpenCompPopup();
	}

	protected IEnumerator AppearConfirmPopup()
	{
		i_Loading++;
		goPanelConfirm.SetActive(true);
		twsPanelConfirm.PlayForward();
		asPopupOpen.Play();
		yield return new WaitForSeconds(twsPanelConfirm.delay + twsPanelConfirm.duration);
		i_Loading--;
	}

	protected IEnumerator DisappearConfirmPopup()
	{
		twsPanelConfirm.PlayReverse();
		asPopupClose.Play();
		yield return new WaitForSeconds(twsPanelConfirm.delay + twsPanelConfirm.duration);
		goPanelConfirm.SetActive(false);
		i_Loading--;
	}

	/// <summary>
	/// Two counts are taken: DisappearConfirmPopup releases one when its tween ends, and
	/// OpenCompPopup or OpenMsgPopup releases the other. From 0, a missing backup goes 1, 2, then 3
	/// in AppearMsgPopup, back to 2 in OpenMsgPopup, and to 0 once both tweens finish.
	/// </summary>
	public void BtnConfirmYesPressed()
	{
		if (i_Loading > 0) {
			return;
		}
		i_Loading++;
		goLoading.SetActive(true);
		i_Loading++;

		StartCoroutine(DisappearConfirmPopup());
		if (iLoadMode.Equals(MODE_CLOUD)) {
			LBACGCMgr.Instance.LoadFromCloud();
		}
		else if (iLoadMode.Equals(MODE_BEFORE)) {
			// The backup is copied over the save file, and completion is reported 10 seconds
			// later.
			if (File.Exists(Path.Combine(Application.persistentDataPath, STR_BakupFileName))) {
				byte[] bytes = File.ReadAllBytes(Path.Combine(Application.persistentDataPath, STR_BakupFileName));
				File.WriteAllBytes(Path.Combine(Application.persistentDataPath, STR_SaveFileName), bytes);
				StartCoroutine(StartLocalLoadData());
			}
			else {
				OpenMsgPopup(LocalizationText.GetText("cloud_load_nodata"));
			}
		}
	}

	/// <summary>
	/// The count taken here is released by DisappearConfirmPopup after the close tween.
	/// </summary>
	public void BtnConfirmNoPressed()
	{
		if (i_Loading > 0) {
			return;
		}
		i_Loading++;

		StartCoroutine(DisappearConfirmPopup());
	}

	public void OpenCompPopup()
	{
		goLoading.SetActive(false);
		StartCoroutine(AppearCompPopup());
		i_Loading--;
	}

	protected IEnumerator AppearCompPopup()
	{
		i_Loading++;
		goPanelComp.SetActive(true);
		twsPanelComp.PlayForward();
		asPopupOpen.Play();
		yield return new WaitForSeconds(twsPanelComp.delay + twsPanelComp.duration);
		i_Loading--;
	}

	/// <summary>
	/// Resets the load check before returning to the title scene.
	/// </summary>
	public void BtnCompOKPressed()
	{
		if (i_Loading > 0) {
			return;
		}
		i_Loading++;

		Singleton<TCDataMgr>.Instance.ResetCheckLoad();
		ChangeSceneEfc.Instance.PlayForwardEfc("TitleScene");

		i_Loading--;
	}

	public void OpenMsgPopup(string strmsg)
	{
		lblMsg.text = strmsg;
		goLoading.SetActive(false);
		StartCoroutine(AppearMsgPopup());
		i_Loading--;
	}

	protected IEnumerator AppearMsgPopup()
	{
		i_Loading++;
		goPanelMsg.SetActive(true);
		twsPanelMsg.PlayForward();
		asPopupOpen.Play();
		yield return new WaitForSeconds(twsPanelMsg.delay + twsPanelMsg.duration);
		i_Loading--;
	}

	protected IEnumerator DisappearMsgPopup()
	{
		twsPanelMsg.PlayReverse();
		asPopupClose.Play();
		yield return new WaitForSeconds(twsPanelMsg.delay + twsPanelMsg.duration);
		goPanelMsg.SetActive(false);
		i_Loading--;
	}

	public void BtnMsgOKPressed()
	{
		if (i_Loading > 0) {
			return;
		}
		i_Loading++;

		StartCoroutine(DisappearMsgPopup());
	}
}
