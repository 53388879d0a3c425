using System.Collections;
using UnityEngine;

/// <summary>
/// Boss dish intro: the level number, the restaurant the boss grants and its picture pop in, then
/// hide again once the tween has played.
/// </summary>
public class BossStartEfc : MonoBehaviour
{
	public GameObject goEfc;
	public UILabel lblLevel;
	public UILabel lblName;
	public UI2DSprite ui2dResImg;
	public TweenScale twsEfc;

	// Seconds the effect stays after its tween
	protected const float F_StayTime = 1.0f;

	void Awake()
	{
		goEfc.SetActive(false);
	}

	/// <summary>
	/// spath is the restaurant's Path (Resources CityImg/...), sname its name key.
	/// </summary>
	public void PlayEffect(int ilevel, string spath, string sname)
	{
		lblLevel.text = ilevel.ToString();
		lblName.text = LocalizationText.GetText(sname);
		ui2dResImg.sprite2D = Resources.Load<Sprite>(Singleton<StringCombineMgr>.Instance.CombineCityPath(spath));

		goEfc.SetActive(true);
		// Rewind so a repeated call replays from the start
		twsEfc.ResetToBeginning();
		twsEfc.PlayForward();

		StopAllCoroutines();
		StartCoroutine(HideEffect(twsEfc.delay + twsEfc.duration + F_StayTime));
	}

	protected IEnumerator HideEffect(float ftime)
	{
		yield return new WaitForSeconds(ftime);
		goEfc.SetActive(false);
	}
}
