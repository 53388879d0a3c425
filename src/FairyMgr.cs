/*
 * Shows a fairy after a random delay and flies it along a random arCourse curve, offering a
 * diamond reward picked by weight. Update moves it back and forth between 0.05 and 0.95; the first
 * end reached reverses it onto a new course, and the second hides it and clears its state.
 * Touching the fairy moves the offer into iSelectedReward and opens the fairy panel. FairyAppear
 * keeps waiting until GetReward or NoReward clears that selection, then schedules the next flight.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FairyMgr : MonoBehaviour
{
	// Reward type
	public const int I_DIA1 = 0; // 다이아 +1
	public const int I_DIA2 = 1; // 다이아 +2
	public const int I_DIA3 = 2; // 다이아 +3
	/// <summary>
	/// Diamond counts per reward type; the Ads table is used when bads is true. arI_RewardRate
	/// holds the weights, which sum to 100.
	/// </summary>
	protected readonly int[] arI_RewardCnt = new int[] { 1, 2, 3 };
	protected readonly int[] arI_RewardCntAds = new int[] { 30, 50, 70 };
	protected readonly int[] arI_RewardRate = new int[] { 45, 35, 20 };

	// GetDiaEfc component
	public GetDiaEfc getDiaEfc;

	[Range(1.0f, 1200.0f)]
	public float fFairyAppearFirstMin = 1.0f;
	[Range(1.0f, 1200.0f)]
	public float fFairyAppearFirstMax = 60.0f;
	[Range(1.0f, 1200.0f)]
	public float fFairyAppearMin = 1.0f;
	[Range(1.0f, 1200.0f)]
	public float fFairyAppearMax = 300.0f;

	public BezierCurve[] arCourse;
	public Transform trfFairy;
	public Transform trfFairySprite;
	public ParticleSystem ptcTrace;

	[Header("Fairy Sound")]
	public AudioSource asFairy;

	/// <summary>
	/// fCurrentPoint is the normalized position on arCourse[iCurrentCourse], and iMoveCount counts
	/// the ends reached in this flight. -1 in either reward field means nothing is offered or
	/// pending.
	/// </summary>
	protected bool bMoveForward = true;
	protected int iCurrentCourse;
	protected float fCurrentPoint;
	protected int iCurReward = -1;
	protected int iSelectedReward = -1;
	protected bool bMoveNow = false;
	protected bool bMoveReverse = false;
	protected Vector3 v3Invisible;
	protected float fForwardY;
	protected float fBackwardY;
	protected int iMoveCount;

	// Manager components
	[Header("Manager Component")]
	public UIGame cmpUIGame;

	// Fairy text
	public GameObject goXmastext;

	private void Awake()
	{
		// The starting position is where FairyMoveStop parks the hidden fairy.
		v3Invisible = trfFairy.position;
		fForwardY = 0.0f;
		fBackwardY = 180.0f;
		ptcTrace.Stop();
	}

	private void Start()
	{
		StartCoroutine(FairyAppear());
	}

	private void Update()
	{
		if (!bMoveNow) {
			return;
		}

		// At 0.08 per second, a pass from 0.05 to 0.95 takes about 11 seconds.
		float inc = 0.0f;
		if (bMoveForward) {
			inc = Time.deltaTime * 0.08f;
		}
		else {
			inc = Time.deltaTime * -0.08f;
		}
		fCurrentPoint += inc;

		if (fCurrentPoint <= 0.05f) {
			fCurrentPoint = 0.05f;
			bMoveReverse = true;
		}
		else if (fCurrentPoint >= 0.95f) {
			fCurrentPoint = 0.95f;
			bMoveReverse = true;
		}
		trfFairy.position = arCourse[iCurrentCourse].GetPointAt(fCurrentPoint);

		if (bMoveReverse) {
			iMoveCount++;
			if (iMoveCount > 1) {
				FairyMoveStop();
				iCurrentCourse = 0;
				fCurrentPoint = 0;
				bMoveForward = true;
				bMoveNow = false;
				bMoveReverse = false;
				iMoveCount = 0;
				iCurReward = -1;
				iSelectedReward = -1;
				fForwardY = 0.0f;
				fBackwardY = 180.0f;
			}
			else {
				FairyMoveReverse();
			}
		}
	}

	public void ResetFairy()
	{
		StopAllCoroutines();
		FairyMoveStop();
		iCurrentCourse = 0;
		fCurrentPoint = 0;
		bMoveForward = true;
		bMoveNow = false;
		bMoveReverse = false;
		iMoveCount = 0;
		iCurReward = -1;
		iSelectedReward = -1;
		fForwardY = 0.0f;
		fBackwardY = 180.0f;
		ptcTrace.Stop();
		StartCoroutine(FairyAppear());
	}

	protected IEnumerator FairyAppear()
	{
		if (Global.bFirstConnect) {
			yield return new WaitForSeconds(Random.Range(fFairyAppearFirstMin, fFairyAppearFirstMax));
		}
		else {
			yield return new WaitForSeconds(Random.Range(fFairyAppearMin, fFairyAppearMax));
		}

		while (true) {
			FairyMove();
			// Polls every 5 seconds, so no new flight starts while one is running or a touched
			// reward is unresolved.
			while (bMoveNow || (iCurReward >= 0 || iSelectedReward >= 0)) {
				yield return new WaitForSeconds(5.0f);
			}
			yield return new WaitForSeconds(Random.Range(fFairyAppearMin, fFairyAppearMax));
		}
	}

	/// <summary>
	/// A touch with no live flight or an out-of-range reward restarts the whole cycle.
	/// iSelectedReward is set before FairyMoveStop clears iCurReward, keeping FairyAppear waiting.
	/// </summary>
	public void OnTouchFairy()
	{
		if (!bMoveNow || iCurReward < 0 || iCurReward >= arI_RewardRate.Length) {
			ResetFairy();
			return;
		}

		bMoveNow = false;
		iSelectedReward = iCurReward;

		cmpUIGame.OpenPanelFairy(iCurReward);

		FairyMoveStop();
	}

	public void FairyMoveStop()
	{
		ptcTrace.Stop();
		asFairy.Stop();
		trfFairy.position = v3Invisible;
		iCurReward = -1;
	}

	public void FairyMoveReverse()
	{
		bMoveReverse = false;
		iCurrentCourse = Random.Range(0, arCourse.Length);
		bMoveForward = !bMoveForward;
		if (bMoveForward) {
			fCurrentPoint = 0.05f;
			trfFairySprite.localRotation = Quaternion.Euler(0.0f, fForwardY, 0.0f);
		}
		else {
			fCurrentPoint = 0.95f;
			trfFairySprite.localRotation = Quaternion.Euler(0.0f, fBackwardY, 0.0f);
		}
		trfFairy.position = arCourse[iCurrentCourse].GetPointAt(fCurrentPoint);
	}

	protected void FairyMove()
	{
		iCurReward = GetRewardType();
		iCurrentCourse = Random.Range(0, arCourse.Length);
		bMoveReverse = false;
		bMoveForward = Random.Range(0, 2).Equals(1);
		if (bMoveForward) {
			fCurrentPoint = 0.05f;
			trfFairySprite.localRotation = Quaternion.Euler(0.0f, fForwardY, 0.0f);
		}
		else {
			fCurrentPoint = 0.95f;
			trfFairySprite.localRotation = Quaternion.Euler(0.0f, fBackwardY, 0.0f);
		}

		trfFairy.position = arCourse[iCurrentCourse].GetPointAt(fCurrentPoint);
		ptcTrace.Play();
		asFairy.Play();
		bMoveNow = true;
	}

	/// <summary>
	/// A roll of 50 is not below 45, leaving 5, which is below 35, so type 1 is returned.
	/// </summary>
	protected int GetRewardType()
	{
		int irewtype = 0;
		int probability = Random.Range(0, 100);
		for (int i = 0; i < arI_RewardRate.Length; i++) {
			if (probability < arI_RewardRate[i]) {
				irewtype = i;
				break;
			}
			probability -= arI_RewardRate[i];
		}
		return irewtype;
	}

	public string GetRewardText(int irewtype, bool bads)
	{
		switch (irewtype) {
			case I_DIA1:
			case I_DIA2:
			case I_DIA3:
				if (bads) {
					return string.Format("{0:#,0}", arI_RewardCntAds[irewtype]);
				}
				else {
					return string.Format("{0:#,0}", arI_RewardCnt[irewtype]);
				}
		}
		return string.Empty;
	}

	/// <summary>
	/// Out-of-range types only clear the pending selection.
	/// </summary>
	public void GetReward(int irewtype, bool bads)
	{
		if (irewtype < 0 || irewtype >= arI_RewardRate.Length) {
			iSelectedReward = -1;
			return;
		}

		switch (irewtype) {
			case I_DIA1:
			case I_DIA2:
			case I_DIA3:
				if (bads) {
					cmpUIGame.SetIncDiamond(getDiaEfc.PlayDiaEffect(), arI_RewardCntAds[irewtype], 1);
					Singleton<GameMoneyMgr>.Instance.AddDiamond((ulong)arI_RewardCntAds[irewtype]);
				}
				else {
					cmpUIGame.SetIncDiamond(getDiaEfc.PlayDiaEffect(), arI_RewardCnt[irewtype], 1);
					Singleton<GameMoneyMgr>.Instance.AddDiamond((ulong)arI_RewardCnt[irewtype]);
				}
				break;
		}

		iSelectedReward = -1;
	}

	public void NoReward()
	{
		iSelectedReward = -1;
	}
}
