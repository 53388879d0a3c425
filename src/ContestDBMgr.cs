using System.Collections;
using UnityEngine;

/// <summary>
/// The database manager of ContestScene. Only the play data, the sub data and the shop ad timers
/// (ShopReadMgr) live in that scene, so the game-scene managers the base class drives are left
/// out. Skill, drink, pet and boost timers stay as saved until GameScene loads again, and the
/// new-day work (attendance, invitations) waits for GameScene too.
/// </summary>
public class ContestDBMgr : ConnectDBMgr
{
	[Header("Contest Component")]
	public ShopReadMgr cmpShopReadMgr = null;

	protected override void Start()
	{
		CalcApplicationTime();

		ChangeSceneEfc.Instance.PlayReverseEfc();
	}

	protected override void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus)
		{
			ProcessAtQuit();
		}
		else
		{
			CalcApplicationTime();
		}
	}

	public override void ProcessAtQuit()
	{
		// Cleared so the next resume counts the time away once
		bCalc = false;

		UpdateCmpInfo();

		UpdateDataAndTime();
	}

	public override void UpdateCmpInfo()
	{
		// Shop ad timers
		cmpShopReadMgr.ProcessAtQuit();
	}

	public override void CalcApplicationTime()
	{
		if (bCalc)
			return;
		bCalc = true;

		TimeUtils.SetDTNowInstant();

		// Time away only runs the shop ad timers down, as in the base class not while an ad plays
		if (!AdsMgr.B_ADS_PLAY)
		{
			cmpShopReadMgr.DecreaseTime(TimeUtils.GetRealTimeStamp());
		}

		// Timer path: only LatestConnect moves
		CheckLatestConnect();
	}

	protected override IEnumerator CheckTimeContinuous()
	{
		while (true)
		{
			yield return new WaitForSeconds(1.0f);

			TCDataMgr.playData.PlayTime++;
		}
	}
}
