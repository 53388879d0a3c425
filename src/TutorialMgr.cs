/*
 * Runs a step-by-step tutorial scene. A coroutine started in Awake shows one popup per step, then
 * waits until NextTutorial or PrevTutorial clears bDelay; the Escape key also calls PrevTutorial.
 * It then tweens the current popup out and the target popup in, while flying trfFairy along a
 * Bezier course between the two steps. Steps i and i+1 share arCourse[i], which is travelled
 * forward or backward. Moving forward from the last popup stores gamefirst=1 in PlayerPrefs and
 * changes to GameScene.
 */
using UnityEngine;
using System.Collections;

public class TutorialMgr : MonoBehaviour
{
	public Transform trfFairy;
	public GameObject[] arGoPanelActivate;
	public GameObject[] arGoPopup;
	public TweenScale[] arTwsPopup;
	/// <summary>
	/// True while the fairy is turned 180 degrees about Y, so each flip check in TutorialContinue
	/// fires only once per crossing.
	/// </summary>
	protected bool bReverse = false;
	/// <summary>
	/// Index of the step on screen; -1 before the first popup appears.
	/// </summary>
	protected int iTutorial = 0;
	/// <summary>
	/// arCourse[i] joins step i to step i+1, so it needs at least one entry fewer than arGoPopup.
	/// </summary>
	public BezierCurve[] arCourse;
	/// <summary>
	/// Local position the fairy snaps to once each step is reached.
	/// </summary>
	public Vector3[] arV3FairyPos;
	
	[Header("Language")]
	public UILabel[] arLblTitle;
	public UILabel lblCon0;
	public UILabel lblCon1;
	public UILabel[] arLblName2;
	public UILabel[] arLblCon2;
	public UILabel[] arLblName3;
	public UILabel[] arLblCon3;
	public UILabel lblFoodName;
	
	/// <summary>
	/// bLoading blocks input while true, bDelay holds the coroutine's wait loop, and bNext sets the
	/// direction of the next move.
	/// </summary>
	protected bool bLoading = true;
	protected bool bDelay = true;
	protected bool bNext = true;
	
	void Awake()
	{
		bLoading = true;
		
		Application.targetFrameRate = 30;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Input.multiTouchEnabled = false;
		Time.timeScale = 1f;
		
		// arGoPanelActivate is indexed by arGoPopup's length, so it must be at least as long.
		for (int i = 0; i < arGoPopup.Length; i++)
		{
			arGoPanelActivate[i].SetActive(false);
			arGoPopup[i].SetActive(false);
		}
		
		// StartCoroutine runs the body up to its first yield at once, so popup 0 is already
		// activated here.
		StartCoroutine(TutorialContinue());
		ReloadLanguage();
	}
	
	void Start()
	{
		ChangeSceneEfc.Instance.PlayReverseEfc();
		bLoading = false;
	}
	
	void Update()
	{
		if (bLoading) return;
		
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			PrevTutorial();
		}
		
		return;
	}
	
	void OnDestroy()
	{
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
	}
	
	void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus)
		{
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
		}
		else
		{
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
		}
	}

	/// <summary>
	/// Label counts are fixed: four titles, seven entries in each of the *2 arrays, and six in each
	/// of the *3 arrays.
	/// </summary>
	public void ReloadLanguage()
	{
		arLblTitle[0].text = LocalizationText.GetText("tuto_title0");
		arLblTitle[1].text = LocalizationText.GetText("tuto_title1");
		arLblTitle[2].text = LocalizationText.GetText("tuto_title2");
		arLblTitle[3].text = LocalizationText.GetText("tuto_title3");
		lblCon0.text = LocalizationText.GetText("tuto_desc0");
		lblCon1.text = LocalizationText.GetText("tuto_desc1");
		
		arLblName2[0].text = LocalizationText.GetText("menu_skill");
		arLblName2[1].text = LocalizationText.GetText("menu_kitchen");
		arLblName2[2].text = LocalizationText.GetText("menu_manage");
		arLblName2[3].text = LocalizationText.GetText("menu_cook");
		arLblName2[4].text = LocalizationText.GetText("menu_shop");
		arLblName2[5].text = LocalizationText.GetText("menu_prestige");
		arLblName2[6].text = LocalizationText.GetText("menu_mission");
		
		arLblCon2[0].text = LocalizationText.GetText("tuto_desc_skill");
		arLblCon2[1].text = LocalizationText.GetText("tuto_desc_tool");
		arLblCon2[2].text = LocalizationText.GetText("tuto_desc_manage");
		arLblCon2[3].text = LocalizationText.GetText("tuto_desc_cook");
		arLblCon2[4].text = LocalizationText.GetText("tuto_desc_shop");
		arLblCon2[5].text = LocalizationText.GetText("tuto_desc_prestige");
		arLblCon2[6].text = LocalizationText.GetText("tuto_desc_mission");
		
		arLblName3[0].text = LocalizationText.GetText("tuto_name_menu");
		arLblName3[1].text = LocalizationText.GetText("tuto_name_custom");
		arLblName3[2].text = LocalizationText.GetText("tuto_name_gold");
		arLblName3[3].text = LocalizationText.GetText("tuto_name_dia");
		arLblName3[4].text = LocalizationText.GetText("menu_shop");
		arLblName3[5].text = LocalizationText.GetText("tuto_name_drink");
		
		arLblCon3[0].text = LocalizationText.GetText("tuto_desc_menu");
		arLblCon3[1].text = LocalizationText.GetText("tuto_desc_custom");
		arLblCon3[2].text = LocalizationText.GetText("tuto_desc_gold");
		arLblCon3[3].text = LocalizationText.GetText("tuto_desc_dia");
		arLblCon3[4].text = LocalizationText.GetText("tuto_desc_shop");
		arLblCon3[5].text = LocalizationText.GetText("tuto_desc_drink");
		
		lblFoodName.text = LocalizationText.GetText("cook_eggbacon");
	}
	
	public void NextTutorial()
	{
		if (bLoading) return;
		
		// bLoading is set and cleared in the same call; the net effect is clearing bDelay, which
		// ends the coroutine's wait at its next 0.1 s poll.
		bLoading = true;
		bDelay = false;
		bNext = true;
		bLoading = false;
	}
	
	public void PrevTutorial()
	{
		// Going back is refused at step 0.
		if (bLoading || iTutorial <= 0) return;
		
		bLoading = true;
		bDelay = false;
		bNext = false;
		bLoading = false;
	}
	
	protected IEnumerator TutorialContinue()
	{
		iTutorial = -1;
		bReverse = false;
		trfFairy.localRotation = Quaternion.identity;
		
		// Ends only when the last popup is shown and the request was Next; a Prev request at the
		// last step keeps looping.
		while (iTutorial < arGoPopup.Length - 1 || !bNext)
		{
			bLoading = true;
			
			if (iTutorial >= 0)
			{
				float fadd = 0.02f;
				
				// Fraction of the course moved per tick: at 0.025 a forward run takes about 40
				// ticks, at 0.02 about 50.
				switch (iTutorial)
				{
					case 0:
						fadd = 0.025f;
						break;
					case 1:
						fadd = 0.02f;
						break;
					case 2:
						fadd = 0.02f;
						break;
					default:
						fadd = 0.025f;
						break;
				}
				
				int inext = iTutorial;
				bool bprev = true;
				bool bnext = true;
				float faddtime = 0.02f;
				float fpos = 0f;
				float ftime = 0f;
				// Once this much time has passed, the current popup's reverse tween is over and
				// its object is hidden.
				float fptime = arTwsPopup[iTutorial].duration;
				
				if (bNext)
				{
					inext++;
				}
				else
				{
					inext--;
					fpos = 1f;
				}
				
				// Start time for the next tween, chosen so it ends about when the course does.
				// With fadd 0.025: 0.99/0.025*0.02 = 0.792 s; a 0.3 s tween then starts at 0.492
				// s.
				float fntime = 0.99f / fadd * faddtime - arTwsPopup[inext].duration;
				
				if (bNext)
				{
					arGoPanelActivate[iTutorial].SetActive(false);
					arTwsPopup[iTutorial].PlayReverse();
					
					while (fpos < 0.98f)
					{
						// ftime adds the nominal 0.02 per tick, not measured time.
						ftime += faddtime;
						
						if (bprev && ftime >= fptime)
						{
							bprev = false;
							arGoPopup[iTutorial].SetActive(false);
						}
						
						if (bnext && ftime >= fntime)
						{
							bnext = false;
							arGoPanelActivate[inext].SetActive(true);
							arGoPopup[inext].SetActive(true);
							arTwsPopup[inext].PlayForward();
						}
						
						fpos += fadd;
						
						if (fpos > 0.99f)
						{
							fpos = 0.99f;
						}
						
						trfFairy.position = arCourse[iTutorial].GetPointAt(fpos);
						
						// On course 1 the fairy turns to face the other way once it passes x =
						// -650, and on course 2 it turns back past x = 650.
						if (iTutorial.Equals(1) && !bReverse)
						{
							if (trfFairy.localPosition.x < -650f)
							{
								bReverse = true;
								trfFairy.localRotation = Quaternion.Euler(0f, 180f, 0f);
							}
						}
						
						if (iTutorial.Equals(2) && bReverse)
						{
							if (trfFairy.localPosition.x > 650f)
							{
								bReverse = false;
								trfFairy.localRotation = Quaternion.identity;
							}
						}
						
						yield return new WaitForSeconds(faddtime);
					}
				}
				else
				{
					arGoPanelActivate[iTutorial].SetActive(false);
					arTwsPopup[iTutorial].PlayReverse();
					
					// Going back runs the destination step's course from 1 down toward 0,
					// retracing the forward path.
					while (fpos > 0.02f)
					{
						ftime += faddtime;
						
						if (bprev && ftime >= fptime)
						{
							bprev = false;
							arGoPopup[iTutorial].SetActive(false);
						}
						
						if (bnext && ftime >= fntime)
						{
							bnext = false;
							arGoPanelActivate[inext].SetActive(true);
							arGoPopup[inext].SetActive(true);
							arTwsPopup[inext].PlayForward();
						}
						
						fpos -= fadd;
						
						if (fpos < 0.01f)
						{
							fpos = 0.01f;
						}
						
						trfFairy.position = arCourse[inext].GetPointAt(fpos);
						
						// Mirrors the forward flips, so the fairy's facing matches the direction
						// it travels.
						if (inext.Equals(1) && bReverse)
						{
							if (trfFairy.localPosition.x < -650f)
							{
								bReverse = false;
								trfFairy.localRotation = Quaternion.identity;
							}
						}
						
						if (inext.Equals(2) && !bReverse)
						{
							if (trfFairy.localPosition.x > 650f)
							{
								bReverse = true;
								trfFairy.localRotation = Quaternion.Euler(0f, 180f, 0f);
							}
						}
						
						yield return new WaitForSeconds(faddtime);
					}
				}
			}
			
			if (bNext)
			{
				iTutorial ++;
			}
			else
			{
				iTutorial --;
			}
			
			// Step 0 has no incoming course, so its popup is opened here and the coroutine waits
			// for its delay plus duration.
			if (iTutorial.Equals(0))
			{
				arGoPanelActivate[iTutorial].SetActive(true);
				arGoPopup[iTutorial].SetActive(true);
				arTwsPopup[iTutorial].PlayForward();
				yield return new WaitForSeconds(arTwsPopup[iTutorial].delay + arTwsPopup[iTutorial].duration);
			}
			
			// Snapping to the stored position removes any gap left by the clamped end of the
			// course.
			trfFairy.localPosition = arV3FairyPos[iTutorial];
			
			bDelay = true;
			bLoading = false;
			
			// Polls every 0.1 s until NextTutorial or PrevTutorial clears bDelay.
			while (bDelay)
			{
				yield return new WaitForSeconds(0.1f);
			}
		}
		
		// Setting gamefirst to 1 marks the tutorial as finished before GameScene loads.
		PlayerPrefs.SetInt("gamefirst", 1);
		PlayerPrefs.Save();
		ChangeSceneEfc.Instance.PlayForwardEfc("GameScene");
		
		yield break;
	}
}
