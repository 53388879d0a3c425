/*
 * Runs an in-game tutorial as a step machine whose progress is kept in PlayerPrefs. Start restores
 * the saved main step and the side-tutorial flags, then shows the current step. SetTutoStep and
 * the SetTutoSubStep overloads route into ShowTutoStep(bool), which reads game state from
 * TCDataMgr, UIGame and KitchenMgr to pick a substep number. ShowTutoStep(int) turns that substep
 * into popups, pointers and buttons. When a substep lands in a switch default, the step is
 * incremented, saved and re-shown, so steps run in order from TUTO_Start to TUTO_Prs. Boss,
 * costume and card tutorials are side paths that SetTutoSubStep checks first, and SaveTutoSub
 * saves their flags.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutoMgr : MonoBehaviour {
	
	#region Tuto Constants
	
	/// <summary>
	/// Main step ids. They are stored as the "tutofirst" PlayerPrefs value and used as the first
	/// index into arW_V3pos. ShowTutoStep(int) moves through them by incrementing iTutoStep.
	/// </summary>
	public const int TUTO_Start = 0;
	public const int TUTO_Chef = 1;
	public const int TUTO_Manage = 2;
	public const int TUTO_Kitchen = 3;
	public const int TUTO_Skill = 4;
	public const int TUTO_Res = 5;
	public const int TUTO_Prs = 6;
	/// <summary>
	/// The saved step that marks the main sequence done. Both ShowTutoStep overloads have no case
	/// for 7 or above, so any such step ends the tutorial through their default branches. It shares
	/// the value 7 with TUTO_Boss, which is used only as a side-tutorial id and an array row index.
	/// </summary>
	protected const int TUTO_Finish = 7;
	
	/// <summary>
	/// Side-tutorial ids passed to SetTutoSubStep. TUTO_Boss and TUTO_Costume also index arW_V3pos;
	/// TUTO_Card has no row there, and ShowTutoCard uses no pointer position.
	/// </summary>
	public const int TUTO_Boss = 7;
	public const int TUTO_Costume = 8;
	public const int TUTO_Card = 9;
	
	/// <summary>
	/// The enum value indexes ar_V3PopupPos, so the order of the two must match.
	/// </summary>
	public enum eTutoPopPos {
		Center = 0,
		Top = 1,
		Bottom = 2,
		BottomHigh = 3
	}
	
	/// <summary>
	/// Local positions for trfGroupAll, one per eTutoPopPos value. For example, Bottom (2) places
	/// the popup group at y = -350.
	/// </summary>
	protected static readonly Vector3[] ar_V3PopupPos = {	new Vector3(         0f,           0f, 0f), 	// Center
															new Vector3(         0f,  380.0000f, 0f), 	// Top
															new Vector3(         0f, -350.0000f, 0f), 	// Bottom
															new Vector3(         0f, -230.0000f, 0f)	//BottomHigh
														};
	
	/// <summary>
	/// Pointer positions, indexed first by step id, then by substep or a fixed slot. For example,
	/// arW_V3pos[TUTO_Kitchen][2] = (292, 274) is where tutoPointKitchen1 goes in kitchen substep
	/// 2. Any substep used directly as an index must have an entry in its row. TUTO_Start instead
	/// maps its substeps 2–6 to slots 0–4.
	/// </summary>
	protected static readonly Vector3[][] arW_V3pos = {
		new Vector3[] {	//TUTO_Start
			new Vector3( 200.0000f,  180.0000f, 0f), 	// 0
			new Vector3(-280.0000f,   48.0000f, 0f), 	// 1
			new Vector3(-200.0000f,  320.0000f, 0f), 	// 2
			new Vector3( 120.0000f,  240.0000f, 0f), 	// 3
			new Vector3(  64.0000f,  -64.0000f, 0f)		// 4
		},
		new Vector3[] {	//TUTO_Chef
			new Vector3(-294.0000f, -600.0000f, 0f), 	// 0
			new Vector3( 292.0000f,  132.0000f, 0f), 	// 1
		},
		new Vector3[] {	//TUTO_Manage
			new Vector3(-170.0000f, -600.0000f, 0f), 	// 0
			new Vector3( 292.0000f,  132.0000f, 0f), 	// 1
		},
		new Vector3[] {	//TUTO_Kitchen
			new Vector3( 292.0000f,  418.0000f, 0f), 	// 0
			new Vector3( 306.0000f,  244.0000f, 0f), 	// 1
			new Vector3( 292.0000f,  274.0000f, 0f), 	// 2
			new Vector3(- 64.0000f,  210.0000f, 0f), 	// 3
			new Vector3( 232.0000f,  224.0000f, 0f)		// 4
		},
		new Vector3[] {	//TUTO_Skill
			new Vector3( 270.0000f, -482.0000f, 0f)		// 0
		},
		new Vector3[] {	//TUTO_Res
			new Vector3( 170.0000f, -600.0000f, 0f), 	// 0
			new Vector3( 220.0000f, -194.0000f, 0f),	// 1
		},
		new Vector3[] {	//TUTO_Prs
			new Vector3( 170.0000f, -600.0000f, 0f)		// 0
		},
		new Vector3[] {	//TUTO_Boss
			new Vector3(   0.0000f,   0.0000f, 0f)		// 0
		},
		new Vector3[] {	//TUTO_Costume
			new Vector3( 112.0000f, 44.0000f, 0f),		// 0
			new Vector3( -64.0000f, 210.0000f, 0f),		// 1
			new Vector3( 232.0000f, 224.0000f, 0f),		// 2
			new Vector3( 284.0000f, 532.0000f, 0f)		// 3
		}
	};
	
	#endregion //Tuto Constatns end.
	
	#region Tuto Objects and Variables
	
	// TutoMgr GameObjects
	public GameObject		goGroupTuto;
	/// <summary>
	/// Tap-prompt group. SetRandomTap shows it and places trfLblTap 40 units above trfTutoPointTap.
	/// </summary>
	public GameObject		goGroupTap;
	public Transform		trfLblTap;
	public Transform		trfTutoPointTap;
	public GameObject		goGroupAll;
	/// <summary>
	/// goPop1 shows the text in lblTutoCon, and goPop2 is the alternate popup used by
	/// ShowTutoPopup2. The two show functions keep exactly one of them active.
	/// </summary>
	public GameObject		goPop1;
	public GameObject		goPop2;
	/// <summary>
	/// Confirm buttons for the start, boss and card popups. ShowTutoStep(int) and the side
	/// tutorials hide whichever buttons their current state does not use.
	/// </summary>
	public GameObject		goBtnStart;
	public GameObject		goBtnBoss;
	public GameObject		goBtnCard;
	public Transform		trfGroupAll;
	public Transform		trfFairy;
	
	public TweenScale		twsTutoPopup;
	
	public UILabel			lblTutoCon;
	public UILabel			lblTutoCon2;
    public UILabel          lblTutoCon3;

    //Tuto Private Variables
    protected bool			bTutoFinish		= false;
	/// <summary>
	/// Current main step. Start loads it from PlayerPrefs, SetTutoStep only ever raises it, and
	/// ShowTutoStep(int) increments it when a step completes.
	/// </summary>
	protected int			iTutoStep		= 0;
	/// <summary>
	/// Tap counters within a step. In TUTO_Start, iTutoTap2 counts taps to choose the next tap
	/// position. In Chef and Manage, iTutoTap1 counts up to five taps before the step ends.
	/// </summary>
	protected int			iTutoTap1		= 0;
	protected int			iTutoTap2		= 0;
	/// <summary>
	/// Record the first and second presses of the start button, which select TUTO_Start substep 0,
	/// substep 1 or the tap sequence. They are not saved, so after a restart still in TUTO_Start
	/// the popup begins again at substep 0.
	/// </summary>
	protected bool			bTutoPopup		= false;
	protected bool			bTutoPopup2		= false;
	/// <summary>
	/// Once true, ShowTutoStep(bool) picks the substep that falls into the default branch and
	/// advances the step. bTutoRes is set at Start from CookLevel &gt;= 101 or when Res substep 2
	/// is shown. bTutoPrs is set at Start from a nonzero NewResCount or when Prs substep 1 is
	/// shown.
	/// </summary>
	protected bool			bTutoRes		= false;
	protected bool			bTutoPrs		= false;
	
	/// <summary>
	/// General pointer used by most steps and by the costume tutorial. The per-step pointers below
	/// are disabled whenever it is not their turn and destroyed when the main tutorial finishes.
	/// </summary>
	public TutoPoint		tutoPoint;
	
	public TutoPoint		tutoPointTap;
	public TutoPoint		tutoPointChef;
	public TutoPoint		tutoPointManage;
	public TutoPoint		tutoPointKitchen1;
	public TutoPoint		tutoPointKitchen2;
	public TutoPoint		tutoPointRes;
	
	/// <summary>
	/// Boss stages: bTutoBoss is set after the first popup, bTutoBoss2 after the second, and
	/// bTutoBoss3 when the tutorial is done. Only bTutoBoss3 is written to "tutoboss".
	/// bTutoBossClick keeps the boss button inert until AvailBtnBossClick's delay has passed.
	/// </summary>
	protected bool			bTutoBoss		= false;
	protected bool			bTutoBoss2		= false;
	protected bool			bTutoBoss3		= false;
	protected bool			bTutoBossClick	= false;
	
	/// <summary>
	/// bTutoCostume marks the costume tutorial done and is saved as "tutocostume". bTutoCostume2 is
	/// set once the target accessory is equipped and lives only in memory.
	/// </summary>
	protected bool			bTutoCostume	= false;
	protected bool			bTutoCostume2	= false;
	public TutoPoint		tutoPointCostume;
	
	/// <summary>
	/// Saved as "tutocard"; set only by BtnCheckTutoCard.
	/// </summary>
	protected bool			bTutoCard		= false;

	#endregion
	
	#region Managers
	
	/// <summary>
	/// Scene managers read to decide substeps. cmpKitchenMgr is also told to open a tool when the
	/// skill step completes.
	/// </summary>
	[Header("Manager Component")]
	public KitchenMgr cmpKitchenMgr;
	public CustomMgr cmpCustomMgr;
	public SkillMgr cmpSkillMgr;
	public ATapMgr cmpATapMgr;
	public UIGame cmpUIGame;
	
	#endregion
	
	#region Private Variables
	/// <summary>
	/// Set in Awake and cleared in Start.
	/// </summary>
	protected bool bLoading = true;
	/// <summary>
	/// Random tap target written by SetRandPos during the Chef and Manage tap loops, then read by
	/// their tap substeps.
	/// </summary>
	protected Vector3		v3RandPos		= Vector3.zero;
	#endregion
	
	#region Monobehaviour functions
	
	#region Awake
	void Awake () {
		bLoading = true;
	}
	#endregion
	
	#region Start
	/// <summary>
	/// Runs once the managers exist: restores the saved state, hides the buttons and shows the
	/// saved step.
	/// </summary>
	void Start () {
		bLoading = false;
        
        // Restores the saved main step; this is 0 (TUTO_Start) when nothing is saved.
        iTutoStep = PlayerPrefs.GetInt("tutofirst", 0);
		bTutoRes = TCDataMgr.playData.CookLevel >= 101;
		bTutoPrs = (TCDataMgr.playData.NewResCount != 0);
		// The boss tutorial counts as seen if the maximum cook level has reached 300 or it was
		// saved as done. All three boss flags take this one value, so a returning player skips
		// every boss stage.
		bTutoBoss = (TCDataMgr.playData.CookLevelMax >= 300 || PlayerPrefs.GetInt("tutoboss", 0) == 1);
		bTutoBoss2 = bTutoBoss;
		bTutoBoss3 = bTutoBoss;
		bTutoBossClick = false;
		bTutoCostume = (PlayerPrefs.GetInt("tutocostume", 0) == 1);
		bTutoCard = (PlayerPrefs.GetInt("tutocard", 0) == 1);
		
		// Start with every confirm button and the tap group hidden; only what the current step
		// turns on becomes visible.
		goBtnStart.SetActive(false);
		goBtnBoss.SetActive(false);
		goBtnCard.SetActive(false);
		goGroupTap.SetActive(false);
		// A player who already has a new restaurant skips the main tutorial. The step is saved as
		// TUTO_Finish, and bTutoFinish makes SetTutoStep and the main-step paths return early.
		if (TCDataMgr.playData.NewResCount > 0 && !iTutoStep.Equals(TUTO_Finish)) {
			bTutoFinish = true;
			SaveTutoStep(TUTO_Finish);
		}
		// iTutoStep already equals the argument here, so the lower-step guard in SetTutoStep
		// passes.
		SetTutoStep(iTutoStep);
    }
	
	
	#endregion
	#endregion

	#region Tuto functions
	/// <summary>
	/// Re-reads the localized texts for the second and third labels. lblTutoCon needs no refresh
	/// because it is set each time ShowTutoPopup runs.
	/// </summary>
	public void ReloadLanguage()
    {
        lblTutoCon2.text = LocalizationText.GetText("nrhelp_con");
        lblTutoCon3.text = LocalizationText.GetText("nrhelp_reset");
    }

	// In use TutoMgr
	public bool IsOnTuto() {
		// True whenever the tutorial root is active, which covers both the popups and the tap
		// prompt.
		return goGroupTuto.activeSelf;
	}
	
	// Minor Operations
	protected void SetRandPos () {
		// x falls in [-220, 220] and y in [0, 340], in local units.
		v3RandPos = new Vector3(Random.Range(-220.0000f,220.0000f),Random.Range(0.0000f,340.0000f), 0f);
	}
	
	/// <summary>
	/// Shows the tap prompt without the popup group. It must run after the tap pointer's SetPoint,
	/// because the label copies that pointer's current position.
	/// </summary>
	protected void SetRandomTap () {
        goGroupTuto.SetActive(true);
        goGroupAll.SetActive(false);
		goGroupTap.SetActive(true);
		trfLblTap.localPosition = new Vector3(trfTutoPointTap.localPosition.x, trfTutoPointTap.localPosition.y + 40f, 0f);
	}
	
	/// <summary>
	/// Places the popup group at pos and shows the first popup with strtext, hiding the second
	/// popup and the tap group.
	/// </summary>
	protected void ShowTutoPopup (string strtext, eTutoPopPos pos) {
		trfGroupAll.localPosition = ar_V3PopupPos[(int)pos];
		lblTutoCon.text = strtext;
		goGroupTuto.SetActive(true);
		goGroupAll.SetActive(true);
		goPop1.SetActive(true);
		goPop2.SetActive(false);
		goGroupTap.SetActive(false);
	}
    /// <summary>
    /// Same layout as ShowTutoPopup, but shows the second popup with its own labels and sets no
    /// text.
    /// </summary>
    protected void ShowTutoPopup2(eTutoPopPos pos)
    {
        trfGroupAll.localPosition = ar_V3PopupPos[(int)pos];
        goGroupTuto.SetActive(true);
        goGroupAll.SetActive(true);
        goPop1.SetActive(false);
        goPop2.SetActive(true);
        goGroupTap.SetActive(false);
    }
	/// <summary>
	/// Hiding the root hides the popups and the tap prompt together, and leaves each child's own
	/// active state unchanged.
	/// </summary>
	protected void HideTutoPopup () {
		goGroupTuto.SetActive(false);
	}
	
	// Button Operations
	public void BtnCheckTutoStart () {
		
		if (bTutoPopup) {
			bTutoPopup2 = true;
			goBtnStart.SetActive(false);
		}
		else {
			bTutoPopup = true;
		}
		
		SetTutoStep(TUTO_Start);
	}
	
	/// <summary>
	/// Uses a real-time wait because the boss popup sets Time.timeScale to 0, which would stall a
	/// scaled wait.
	/// </summary>
	protected System.Collections.IEnumerator AvailBtnBossClick (){
		yield return new WaitForSecondsRealtime(1.5f);
		bTutoBossClick = true;
		yield break;
	}
	/// <summary>
	/// Presses are ignored until the delay has passed. Each accepted press clears the gate, so one
	/// press advances the boss tutorial by one stage. SetTutoSubStep only reaches ShowTutoBoss
	/// while CookLevel is exactly 300 and bTutoBoss3 is false.
	/// </summary>
	public void BtnCheckTutoBoss () {
		
		if (!bTutoBossClick)
			return;
		
		bTutoBossClick = false;
		
		SetTutoSubStep(TUTO_Boss);
	}

	/// <summary>
	/// Marks the card tutorial done and saves it before hiding the popup. It then re-shows the
	/// current main step so that step's pointers come back.
	/// </summary>
	public void BtnCheckTutoCard () {
		
		bTutoCard = true;
		SaveTutoSub();
		goBtnCard.SetActive(false);
		
		HideTutoPopup();
		ShowTutoStep();
	}
	
	// STEP CONTROLL
	
	//Show tutos, on Start.
	
	protected void SetTutoStep (int istep) {
		
		if (bTutoFinish)
			return;
		
		if (istep < iTutoStep)
			return;
		
		iTutoStep = istep;
		ShowTutoStep();
	}
	
	/// <summary>
	/// Entry point for game events. Side tutorials take priority in the order boss, costume, card,
	/// and they run even after the main tutorial has finished. Otherwise only an event for the
	/// current step refreshes it. btap marks a tap for the tap-counting substeps.
	/// </summary>
	public void SetTutoSubStep (int istep, bool btap = false) {
		
		if (!bTutoBoss3 && istep == TUTO_Boss && TCDataMgr.playData.CookLevel == 300) {
			ShowTutoBoss();
			return;
		}
		// The costume tutorial starts either when the costume panel is open during any event or
		// when its id is passed.
		if (!bTutoCostume && (cmpUIGame.GetCurPanel() == Global.ePANEL.Costume || istep == TUTO_Costume)) {
			ShowTutoCostume();
			return;
		}
		if (!bTutoCard && (cmpUIGame.GetCurPanel() == Global.ePANEL.Card || istep == TUTO_Card)) {
			ShowTutoCard();
			return;
		}
		
		if (bTutoFinish)
			return;
		
		// Events for any other step are ignored, so a stale event cannot show the wrong step.
		if (!istep.Equals(iTutoStep))
			return;
		
		ShowTutoStep(btap);
	}
	
	/// <summary>
	/// Forces the given substep for the current step, skipping the state checks in
	/// ShowTutoStep(bool).
	/// </summary>
	public void SetTutoSubStep (int istep, int isubstep) {
		
		if (bTutoFinish)
			return;
		
		if (!istep.Equals(iTutoStep))
			return;
		
		ShowTutoStep(isubstep);
	}
	//Next steps.
	//hide exceptions : destroy point, not only disable point, on BOSS, COSTUME, CARD.

	protected void ShowTutoStep (bool btap = false) {
		
		if (bTutoFinish)
			return;
		
		int isubstep = 0;
		
		switch (iTutoStep) {
			
			case TUTO_Start :
				
				if (!cmpUIGame.GetIsPanelFull()) {
					
					if (bTutoPopup && bTutoPopup2) {
						
						// iTutoTap1 reaches 1 on every tap, so each tap increments iTutoTap2 and
						// moves to the next position. Taps 0 to 4 give substeps 2 to 6, and the
						// fifth tap gives 8, which advances the step. For example, after three
						// taps iTutoTap2 is 3, giving substep 5.
						if (btap) {
							iTutoTap1 ++;
							if (iTutoTap1 >= 1) {
								iTutoTap1 = 0;
								iTutoTap2 ++;
							}
						}
						if (iTutoTap2 < 1)	isubstep = 2;
						else if (iTutoTap2 < 2)	isubstep = 3;
						else if (iTutoTap2 < 3)	isubstep = 4;
						else if (iTutoTap2 < 4)	isubstep = 5;
						else if (iTutoTap2 < 5)	isubstep = 6;
						else	isubstep = 8;
					}
					else if (bTutoPopup) {
						isubstep = 1;
						iTutoTap1 = 0;
						iTutoTap2 = 0;
					}
					else {
						isubstep = 0;
						iTutoTap1 = 0;
						iTutoTap2 = 0;
					}
					
				}
				else {
					// While a full-screen panel is open, substep 7 hides the prompt and the
					// counters reset, so taps restart from the first position.
					isubstep = 7;
					iTutoTap1 = 0;
					iTutoTap2 = 0;
				}
				break;
			
			case TUTO_Chef :
				
				// Below CharLevel 2, the pointer aims at the character button, or the chef popup
				// shows while the character panel is open.
				if (TCDataMgr.playData.CharLevel < 2) {
					if (cmpUIGame.GetCurPanel().Equals(Global.ePANEL.Char)) {
						isubstep = 1;
						iTutoTap1 = 0;
						iTutoTap2 = 0;
					}
					else {
						isubstep = 0;
						iTutoTap1 = 0;
						iTutoTap2 = 0;
					}
				}
				else {
					// After the level-up, the player taps to earn money while it is below the
					// first manage item's price. Each tap picks a new random target, and the fifth
					// tap gives substep 4. Once the item is affordable, substep 3 is chosen. Both
					// 3 and 4 fall into the Chef default and advance the step.
					if (TCDataMgr.playData.GameMoney < Singleton<TCDataMgr>.Instance.manageDataList[0].CurPrice) {
						if (btap) {
							iTutoTap1++;
							SetRandPos();
							if (iTutoTap1 >= 5) {
								iTutoTap1 = 0;
								isubstep = 4;
							}
							else {
								isubstep = 2;
							}
						}
						else {
							isubstep = 2;
						}
					}
					else {
						isubstep = 3;
					}
				}
				break;
			
			case TUTO_Manage :
				
				// Once any manage level is bought, the same five-tap loop ends the step through
				// substep 4. Before buying, a shortage of money gives substep 3, which hides
				// everything and waits. Otherwise the pointer aims at the manage button (0), or
				// the popup shows while the manage panel is open (1).
				if (Singleton<TCDataMgr>.Instance.iManageLevelSum > 0) {
					if (btap) {
						iTutoTap1++;
						SetRandPos();
						if (iTutoTap1 >= 5) {
							iTutoTap1 = 0;
							isubstep = 4;
						}
						else {
							isubstep = 2;
						}
					}
					else {
						isubstep = 2;
					}
				}
				else {
					if (TCDataMgr.playData.GameMoney < Singleton<TCDataMgr>.Instance.manageDataList[0].CurPrice) {
						isubstep = 3;
						iTutoTap1 = 0;
						iTutoTap2 = 0;
					}
					else {
						if (cmpUIGame.GetCurPanel().Equals(Global.ePANEL.Manage)) {
							isubstep = 1;
							iTutoTap1 = 0;
							iTutoTap2 = 0;
						}
						else {
							isubstep = 0;
							iTutoTap1 = 0;
							iTutoTap2 = 0;
						}
					}
				}
				break;
			
			case TUTO_Kitchen :
				
				// Unless this entry's IHave is 2, substep 5 is chosen, which only hides things.
				// Substep 6 is the only kitchen value that reaches the default and advances. That
				// needs IHave 2, the kitchen panel open, the tool menu closed, menu 0 and item
				// (0,1) used.
				if (Singleton<TCDataMgr>.Instance.kitchenDataWList[0][Global.OPEN_KITCHEN_NUM[0]].IHave != 2) {
					//Kitchen Open Clear.
					isubstep = 5;
				}
				else {
					// The tool menu is checked before the current menu, so an open tool menu
					// always shows substep 2.
					if (cmpUIGame.GetCurPanel().Equals(Global.ePANEL.Kitchen)) {
						if (cmpKitchenMgr.IsToolMenuOn()) {
							isubstep = 2;	
						}
						else if (cmpKitchenMgr.GetCurMenu().Equals(0)) {
							if (cmpKitchenMgr.IsUsedItem(0, 1)) {
								isubstep = 6;
							}
							else if (cmpKitchenMgr.GetCurItem() == 1) {
								isubstep = 4;
							}
							else {
								isubstep = 3;
							}
						}
						else {
							isubstep = 5;
						}
					}
					
					//Unopend Kitchen panel... OR..
					else if (cmpUIGame.GetIsPanelFull()) {
						isubstep = 5;
					}
					else if (cmpUIGame.GetIsSideMenu()) {
						//Side menu Show.
						isubstep = 1;
					}
					else {
						//Initial state.
						isubstep = 0;
					}
				}
				break;
				
			case TUTO_Skill :
				
				// Using skill entry 3 at least once gives substep 2, whose default opens a tool
				// and advances. Otherwise the pointer shows only when no panel is open.
				if (Singleton<TCDataMgr>.Instance.skillDataList[3].UseCount >= 1) {
					isubstep = 2;
				}
				else if (cmpUIGame.GetIsPanelNone()) {
					isubstep = 0;
				}
				else {
					isubstep = 1;
				}
				break;
			
			case TUTO_Res :
				
				// Substep 3 advances the step. Substep 2 sets bTutoRes when shown, so the next
				// refresh picks 3 and advances.
				if (bTutoRes) {
					
					isubstep = 3;
				}
				//IsNewRestarauntShowed
				else if (cmpUIGame.goPanelNewRestaurant.activeSelf) {
					
					isubstep = 2;
				}
				else if (cmpUIGame.GetCurPanel().Equals(Global.ePANEL.Prestige)) {
					
					isubstep = 1;
				}
				else {
					isubstep = 0;
				}
				break;
			
			case TUTO_Prs :
				
				// Same two-call pattern: showing substep 1 sets bTutoPrs, and the next refresh
				// picks 2, which advances.
				if (bTutoPrs) {
					isubstep = 2;
				}
				else if (cmpUIGame.GetCurPanel().Equals(Global.ePANEL.Prestige)) {
					isubstep = 1;
				}
				else {
					isubstep = 0;
				}
				break;
				
			// Any step after TUTO_Prs ends the tutorial and destroys the per-step pointers.
			// tutoPoint is destroyed only once the costume tutorial is done, because that tutorial
			// still uses it.
			default:
				
				bTutoFinish = true;
				if (bTutoCostume && tutoPoint != null)
					tutoPoint.DestroyPoint();
				
				if (tutoPointTap != null) {
					tutoPointTap.DestroyPoint();
					tutoPointChef.DestroyPoint();
					tutoPointManage.DestroyPoint();
					tutoPointKitchen1.DestroyPoint();
					tutoPointKitchen2.DestroyPoint();
					tutoPointRes.DestroyPoint();
				}
				
				return;//Exit.
		}
		
		ShowTutoStep(isubstep);
	}
	
	//Each steps byStep Tutos.
	
	protected void ShowTutoStep (int isubstep) {
		
		if (bTutoFinish)
			return;
		
		// The card button and the costume pointer belong to side tutorials, so they are hidden
		// whenever a main step is shown.
		goBtnCard.SetActive(false);
		if (tutoPointCostume != null)
			tutoPointCostume.DisablePoint();
		
		switch (iTutoStep) {
			
			#region TUTO_Start
		
			case TUTO_Start :
				goBtnBoss.SetActive(false);
				
				tutoPoint.DisablePoint();
				tutoPointChef.DisablePoint();
				tutoPointManage.DisablePoint();
				tutoPointKitchen1.DisablePoint();
				tutoPointKitchen2.DisablePoint();
				tutoPointRes.DisablePoint();
				
				// A new restaurant cancels this step: it advances, saves and re-shows. Each later
				// step repeats the same check, so the chain runs on to TUTO_Prs, which tests the
				// prestige count instead.
				if (TCDataMgr.playData.NewResCount > 0) {
					//Cancel to New Restaurant.
					HideTutoPopup();
					
					iTutoStep ++;
					SaveTutoStep(iTutoStep);
					SetTutoStep(iTutoStep);
					return;
				}
				
				// Substeps 2–6 move the tap pointer through the five TUTO_Start positions. Substep
				// 7 waits out a full-screen panel, and anything higher ends the step.
				switch (isubstep) {
					
					case 0 :
						goBtnStart.SetActive(true);
						tutoPointTap.DisablePoint();
						
						ShowTutoPopup(LocalizationText.GetText("tuto_start_1"), eTutoPopPos.Center);
						break;
						
					case 1 :
						goBtnStart.SetActive(true);
						tutoPointTap.DisablePoint();
						
						ShowTutoPopup(LocalizationText.GetText("tuto_tap_1"), eTutoPopPos.Center);
						break;
						
					case 2 :
						goBtnStart.SetActive(false);
						goGroupTap.SetActive(true);
						tutoPointTap.SetPoint(arW_V3pos[iTutoStep][0], TutoPoint.PointAngle.Normal);
						SetRandomTap();
						break;
						
					case 3 :
						goBtnStart.SetActive(false);
						goGroupTap.SetActive(true);
						tutoPointTap.SetPoint(arW_V3pos[iTutoStep][1], TutoPoint.PointAngle.Normal);
						SetRandomTap();
						break;
						
					case 4 :
						goBtnStart.SetActive(false);
						goGroupTap.SetActive(true);
						tutoPointTap.SetPoint(arW_V3pos[iTutoStep][2], TutoPoint.PointAngle.Normal);
						SetRandomTap();
						break;
						
					case 5 :
						goBtnStart.SetActive(false);
						goGroupTap.SetActive(true);
						tutoPointTap.SetPoint(arW_V3pos[iTutoStep][3], TutoPoint.PointAngle.Normal);
						SetRandomTap();
						break;
						
					case 6 :
						goBtnStart.SetActive(false);
						goGroupTap.SetActive(true);
						tutoPointTap.SetPoint(arW_V3pos[iTutoStep][4], TutoPoint.PointAngle.Normal);
						SetRandomTap();
						break;
						
					case 7 :
						goBtnStart.SetActive(false);
						HideTutoPopup();
						tutoPointTap.DisablePoint();
						break;
						
					// Reached with substep 8 after the fifth tap. The counters are cleared for the
					// steps that follow.
					default :
						iTutoTap1 = 0;
						iTutoTap2 = 0;
						
						HideTutoPopup();
						goGroupTap.SetActive(false);
						tutoPointTap.DisablePoint();
						
						iTutoStep ++;
						SaveTutoStep(iTutoStep);
						SetTutoStep(iTutoStep);
						break;
				}
				break;
				
			#endregion TUTO_Start
			
			#region TUTO_Chef
				
			case TUTO_Chef :
				
				goBtnStart.SetActive(false);
				goBtnBoss.SetActive(false);
				
				tutoPointManage.DisablePoint();
				tutoPointKitchen1.DisablePoint();
				tutoPointKitchen2.DisablePoint();
				tutoPointRes.DisablePoint();
				
				if (TCDataMgr.playData.NewResCount > 0) {
					//Cancel to New Restaurant.
					HideTutoPopup();
					
					iTutoStep ++;
					SaveTutoStep(iTutoStep);
					SetTutoStep(iTutoStep);
					return;
				}
				
				switch (isubstep) {
					
					case 0 :
						goGroupTap.SetActive(false);
						HideTutoPopup();
						tutoPointTap.DisablePoint();
						tutoPointChef.DisablePoint();
						// The pointer points at the character button; it is repositioned from
						// TUTO_Chef slot 0.
						tutoPoint.SetPoint(arW_V3pos[iTutoStep][isubstep], TutoPoint.PointAngle.BottomLeft);
						
						break;
						
					case 1 :
						goGroupTap.SetActive(false);
						ShowTutoPopup(LocalizationText.GetText("tuto_chef_2"), eTutoPopPos.Center);
						tutoPoint.DisablePoint();
						tutoPointTap.DisablePoint();
						tutoPointChef.SetPoint(arW_V3pos[iTutoStep][isubstep], TutoPoint.PointAngle.Normal);
						break;
						
					case 2 :
						goGroupTap.SetActive(true);
						HideTutoPopup();
						tutoPoint.DisablePoint();
						tutoPointChef.DisablePoint();
						// v3RandPos changes only on a tap in ShowTutoStep(bool). A refresh without
						// a tap reuses the previous target, which is zero before the first tap.
						tutoPointTap.SetPoint(v3RandPos, TutoPoint.PointAngle.Normal);
						SetRandomTap ();
						break;
					
					// Reached with substep 3 (enough money) or 4 (five taps).
					default :
						iTutoTap1 = 0;
						iTutoTap2 = 0;
						
						goGroupTap.SetActive(false);
						HideTutoPopup();
						
						iTutoStep ++;
						SaveTutoStep(iTutoStep);
						SetTutoStep(iTutoStep);
						break;
				}
				break;
				
			#endregion TUTO_Chef
				
			#region TUTO_Manage
				
			case TUTO_Manage :
				goBtnStart.SetActive(false);
				goBtnBoss.SetActive(false);
				tutoPointChef.DisablePoint();
				tutoPointKitchen1.DisablePoint();
				tutoPointKitchen2.DisablePoint();
				tutoPointRes.DisablePoint();
				
				if (TCDataMgr.playData.NewResCount > 0) {
					//Cancel to New Restaurant.
					HideTutoPopup();
					
					iTutoStep ++;
					SaveTutoStep(iTutoStep);
					SetTutoStep(iTutoStep);
					return;
				}
				
				switch (isubstep) {
					
					case 0 :
						goGroupTap.SetActive(false);
						HideTutoPopup();
						tutoPointTap.DisablePoint();
						tutoPointManage.DisablePoint();
						tutoPoint.SetPoint(arW_V3pos[iTutoStep][isubstep], TutoPoint.PointAngle.BottomLeft);
						break;
						
					case 1 :
						goGroupTap.SetActive(false);
						ShowTutoPopup(LocalizationText.GetText("tuto_manage_2"), eTutoPopPos.Center);
						tutoPointTap.DisablePoint();
						tutoPoint.DisablePoint();
						tutoPointManage.SetPoint(arW_V3pos[iTutoStep][isubstep], TutoPoint.PointAngle.Normal);
						break;
						
					case 2 :
						goGroupTap.SetActive(true);
						HideTutoPopup();
						tutoPoint.DisablePoint();
						tutoPointManage.DisablePoint();
						tutoPointTap.SetPoint(v3RandPos, TutoPoint.PointAngle.Normal);
						SetRandomTap ();
						break;
				
					// Waiting for enough money; every tutorial visual stays hidden.
					case 3 :
						goGroupTap.SetActive(false);
						HideTutoPopup();
						tutoPoint.DisablePoint();
						tutoPointTap.DisablePoint();
						tutoPointManage.DisablePoint();
						break;

					// Reached only with substep 4, after five taps.
					default :
						iTutoTap1 = 0;
						iTutoTap2 = 0;
						
						goGroupTap.SetActive(false);
						HideTutoPopup();
						
						iTutoStep ++;
						SaveTutoStep(iTutoStep);
						SetTutoStep(iTutoStep);
						break;
				}
				break;
				
			#endregion TUTO_Manage
				
			#region TUTO_Kitchen
			
			case TUTO_Kitchen :
				goGroupTap.SetActive(false);
				goBtnStart.SetActive(false);
				goBtnBoss.SetActive(false);
				tutoPointTap.DisablePoint();
				tutoPointChef.DisablePoint();
				tutoPointManage.DisablePoint();
				tutoPointRes.DisablePoint();
				
				if (TCDataMgr.playData.NewResCount > 0) {
					//Cancel to New Restaurant.
					HideTutoPopup();
					
					iTutoStep ++;
					SaveTutoStep(iTutoStep);
					SetTutoStep(iTutoStep);
					return;
				}
				
				switch (isubstep) {
					
					case 0 :
						HideTutoPopup();
						tutoPointKitchen1.DisablePoint();
						tutoPointKitchen2.DisablePoint();
						tutoPoint.SetPoint(arW_V3pos[iTutoStep][isubstep], TutoPoint.PointAngle.TopRight);
						break;
						
					case 1 :
						HideTutoPopup();
						tutoPointKitchen1.DisablePoint();
						tutoPointKitchen2.DisablePoint();
						tutoPoint.SetPoint(arW_V3pos[iTutoStep][isubstep], TutoPoint.PointAngle.TopRight);
						break;
						
					case 2 :
						ShowTutoPopup(LocalizationText.GetText("tuto_kit_2"), eTutoPopPos.Bottom);
						tutoPoint.DisablePoint();
						tutoPointKitchen2.DisablePoint();
						tutoPointKitchen1.SetPoint(arW_V3pos[iTutoStep][isubstep], TutoPoint.PointAngle.Normal);
						break;
						
					case 3 :
						ShowTutoPopup(LocalizationText.GetText("tuto_kit_4"), eTutoPopPos.Bottom);//4
						tutoPoint.DisablePoint();
						tutoPointKitchen1.DisablePoint();
						tutoPointKitchen2.SetPoint(arW_V3pos[iTutoStep][isubstep], TutoPoint.PointAngle.Normal);
						break;
						
					case 4 :
						ShowTutoPopup(LocalizationText.GetText("tuto_kit_5"), eTutoPopPos.Center);//5
						tutoPointKitchen1.DisablePoint();
						tutoPointKitchen2.DisablePoint();
						tutoPoint.SetPoint(arW_V3pos[iTutoStep][isubstep], TutoPoint.PointAngle.Normal);
						break;
						
					// Waiting state with every visual hidden, used while the kitchen is not ready
					// or a full panel is open.
					case 5 :
						HideTutoPopup();
						tutoPoint.DisablePoint();
						tutoPointKitchen1.DisablePoint();
						tutoPointKitchen2.DisablePoint();
						break;
						
					// Reached only with substep 6, after item (0,1) is used.
					default :
						HideTutoPopup();
						
						iTutoStep ++;
						SaveTutoStep(iTutoStep);
						SetTutoStep(iTutoStep);
						break;
				}
				break;
				
			#endregion TUTO_Kitchen
				
			#region TUTO_Skill
			
			case TUTO_Skill :
				goGroupTap.SetActive(false);
				goBtnStart.SetActive(false);
				goBtnBoss.SetActive(false);
				tutoPointTap.DisablePoint();
				tutoPointChef.DisablePoint();
				tutoPointManage.DisablePoint();
				tutoPointKitchen1.DisablePoint();
				tutoPointKitchen2.DisablePoint();
				tutoPointRes.DisablePoint();
				
				if (TCDataMgr.playData.NewResCount > 0) {
					//Cancel to New Restaurant.
					HideTutoPopup();
					
					iTutoStep ++;
					SaveTutoStep(iTutoStep);
					SetTutoStep(iTutoStep);
					return;
				}
				
				switch (isubstep) {
					
					case 0 :
					    ShowTutoPopup(LocalizationText.GetText("tuto_skill_1"), eTutoPopPos.BottomHigh);
						tutoPoint.SetPoint(arW_V3pos[iTutoStep][isubstep], TutoPoint.PointAngle.BottomRight);
						break;
						
					case 1 :
						HideTutoPopup();
						tutoPoint.DisablePoint();
						break;
						
					default :
					    HideTutoPopup();
					    
						// Opens a tool for the maximum cook level before leaving the skill step.
						cmpKitchenMgr.OpenTool(TCDataMgr.playData.CookLevelMax);

						iTutoStep ++;
						SaveTutoStep(iTutoStep);
						SetTutoStep(iTutoStep);
						break;
				}
				break;
				
			#endregion TUTO_Skill
				
			#region TUTO_Res
				
			case TUTO_Res :
				goGroupTap.SetActive(false);
				goBtnStart.SetActive(false);
				goBtnBoss.SetActive(false);
				tutoPointTap.DisablePoint();
				tutoPointChef.DisablePoint();
				tutoPointManage.DisablePoint();
				tutoPointKitchen1.DisablePoint();
				tutoPointKitchen2.DisablePoint();
				
				if (TCDataMgr.playData.NewResCount > 0) {
					//Cancel to New Restaurant.
					HideTutoPopup();
					
					iTutoStep ++;
					SaveTutoStep(iTutoStep);
					SetTutoStep(iTutoStep);
					return;
				}
				
				// Below cook level 101, nothing shows and the step waits; the switch is skipped.
				if (TCDataMgr.playData.CookLevel < 101) {
					HideTutoPopup();
					tutoPointRes.DisablePoint();
					tutoPoint.DisablePoint();
					
					return;
				}
				
				switch (isubstep) {
					
					case 0 :
						HideTutoPopup();
						tutoPointRes.DisablePoint();
						tutoPoint.SetPoint(arW_V3pos[iTutoStep][isubstep], TutoPoint.PointAngle.BottomRight);
						break;
						
					case 1 :
						ShowTutoPopup2(eTutoPopPos.Center);
						tutoPointRes.DisablePoint();
						tutoPoint.SetPoint(arW_V3pos[iTutoStep][isubstep], TutoPoint.PointAngle.Normal);
						break;
						
					case 2 :
						
						bTutoRes = true;
						HideTutoPopup();
						tutoPointRes.DisablePoint();
						tutoPoint.DisablePoint();
						break;
						
					default :
						HideTutoPopup();
						tutoPointRes.DisablePoint();
						tutoPoint.DisablePoint();
						
						iTutoStep ++;
						SaveTutoStep(iTutoStep);
						SetTutoStep(iTutoStep);
						break;
				}
				break;
				
			#endregion TUTO_Res
				
			#region TUTO_Prs
				
			case TUTO_Prs :
				goGroupTap.SetActive(false);
				goBtnStart.SetActive(false);
				goBtnBoss.SetActive(false);
				tutoPointTap.DisablePoint();
				tutoPointChef.DisablePoint();
				tutoPointManage.DisablePoint();
				tutoPointKitchen1.DisablePoint();
				tutoPointKitchen2.DisablePoint();
				tutoPointRes.DisablePoint();
				
				// A prestige already done skips this step and ends the main tutorial.
				if (Singleton<TCDataMgr>.Instance.iPrestigeCount > 0) {
					HideTutoPopup();
					
					iTutoStep ++;
					SaveTutoStep(iTutoStep);
					SetTutoStep(iTutoStep);
					
					return;
				}
				
				// Without a new restaurant yet, the step waits with nothing shown.
				if (TCDataMgr.playData.NewResCount < 1) {
					HideTutoPopup();
					tutoPoint.DisablePoint();
					
					return;
				}
				
				switch (isubstep) {
					
					case 0 :
						ShowTutoPopup(LocalizationText.GetText("tuto_newre_3"), eTutoPopPos.Center);
						tutoPoint.SetPoint(arW_V3pos[iTutoStep][isubstep], TutoPoint.PointAngle.BottomRight);
						break;
						
					// Shows the same text as substep 0 but removes the pointer. It sets bTutoPrs
					// so the next refresh advances.
					case 1 :
						
						bTutoPrs = true;
						
						ShowTutoPopup(LocalizationText.GetText("tuto_newre_3"), eTutoPopPos.Center);
						tutoPoint.DisablePoint();
						break;
						
					default :
						HideTutoPopup();
						
						iTutoStep ++;
						SaveTutoStep(iTutoStep);
						SetTutoStep(iTutoStep);
						break;
				}
				break;
				
			#endregion TUTO_Prs
				
			// Reaching step 7 here ends the tutorial. Unlike the default of ShowTutoStep(bool), it
			// also hides the popup and buttons.
			default:
				goGroupTap.SetActive(false);
				goBtnStart.SetActive(false);
				goBtnBoss.SetActive(false);
				bTutoFinish = true;
				HideTutoPopup();
				if (bTutoCostume && tutoPoint != null)
					tutoPoint.DestroyPoint();
				
				if (tutoPointTap != null) {
					tutoPointTap.DestroyPoint();
					tutoPointChef.DestroyPoint();
					tutoPointManage.DestroyPoint();
					tutoPointKitchen1.DestroyPoint();
					tutoPointKitchen2.DestroyPoint();
					tutoPointRes.DestroyPoint();
				}
				break;
		}
	}
	
	#region EXCEPTIONS
	
	/// <summary>
	/// Boss tutorial, staged by flags. At cook level 300 with no full panel open, the first call
	/// pauses time and shows the first popup and boss button. A press after 1.5 seconds shows the
	/// second popup. The next press resumes time and saves the tutorial as done. With a full panel
	/// open, time is paused and the popup stays hidden until a later call.
	/// </summary>
	protected void ShowTutoBoss () {
		
		if (bTutoBoss3)
			return;
		
		goBtnStart.SetActive(false);
		goBtnCard.SetActive(false);
		
		if (tutoPoint != null) {
			tutoPoint.DisablePoint();
		}
		if (tutoPointTap != null) {
			tutoPointTap.DisablePoint();
			tutoPointChef.DisablePoint();
			tutoPointManage.DisablePoint();
			tutoPointKitchen1.DisablePoint();
			tutoPointKitchen2.DisablePoint();
			tutoPointRes.DisablePoint();
		}
		
		// Below level 300, nothing is shown and the button gate is closed.
		if (TCDataMgr.playData.CookLevel < 300) {
			goBtnBoss.SetActive(false);
			bTutoBossClick = false;
			
			HideTutoPopup();
		}
		else if (TCDataMgr.playData.CookLevel > 300) {
			goBtnBoss.SetActive(false);
			bTutoBossClick = false;
			
			HideTutoPopup();
			bTutoBoss = true;
			bTutoBoss2 = true;
			SaveTutoSub();
		}
		else if (!cmpUIGame.GetIsPanelFull()) {
			
			if (bTutoBoss && bTutoBoss2) {
				//Game Start
				Time.timeScale = 1f;
				
				goBtnBoss.SetActive(false);
				bTutoBossClick = false;
				
				HideTutoPopup();
				bTutoBoss3 = true;
				SaveTutoSub();
			}
			else if (bTutoBoss) {
				//BOSS START
				Time.timeScale = 0f;
				
				goBtnBoss.SetActive(true);
				StartCoroutine(AvailBtnBossClick());
				
				ShowTutoPopup(LocalizationText.GetText("tuto_exam_2"), eTutoPopPos.Center);
				bTutoBoss2 = true;
			}
			else {
				//First Time
				Time.timeScale = 0f;
				
				goBtnBoss.SetActive(true);
				StartCoroutine(AvailBtnBossClick());
				
				ShowTutoPopup(LocalizationText.GetText("tuto_exam_1"), eTutoPopPos.Center);
				bTutoBoss = true;
			}
		}
		else {
			//Full Screen
			Time.timeScale = 0f;
			
			goBtnBoss.SetActive(false);
			bTutoBossClick = false;
			
			HideTutoPopup();
		}
	}
	
	/// <summary>
	/// Costume tutorial driven by the current panel, menu and accessory. On menu 4 of the costume
	/// panel, the pointer leads to the target accessory, then to slot 2, until the accessory is
	/// equipped and bTutoCostume2 is set. The next call made away from that menu saves completion
	/// and restores the main step. Leaving the panel before equipping just restores the main step
	/// and keeps the costume tutorial pending.
	/// </summary>
	protected void ShowTutoCostume () {
		
		if (bTutoCostume)
			return;
		
		goBtnStart.SetActive(false);
		goBtnBoss.SetActive(false);
		goBtnCard.SetActive(false);
		
		if (tutoPoint != null) {
			tutoPoint.DisablePoint();
		}
		if (tutoPointTap != null) {
			tutoPointTap.DisablePoint();
			tutoPointChef.DisablePoint();
			tutoPointManage.DisablePoint();
			tutoPointKitchen1.DisablePoint();
			tutoPointKitchen2.DisablePoint();
			tutoPointRes.DisablePoint();
		}
		
		if (cmpUIGame.GetCurPanel() != Global.ePANEL.Costume) {
			
			if (bTutoCostume2) {
				//Clear
				bTutoCostume = true;
				SaveTutoSub();
				
				HideTutoPopup();
				if (!bTutoFinish)
					ShowTutoStep();
				else if (tutoPoint != null)
					tutoPoint.DestroyPoint();
				
				if (tutoPointCostume != null)
					tutoPointCostume.DestroyPoint();
			}
			else {
				//Exceptions Handling.. Stay cur step tutos.
				tutoPoint.DisablePoint();
				tutoPointCostume.DisablePoint();
				
				HideTutoPopup();
				
				ShowTutoStep();
			}
		}
		else if (cmpCustomMgr.GetCurMenu() == 4) {
			
			// Target accessory: the MNum of entry 1 in the Acc list of customPDataWList.
			int itargetacc = Singleton<TCDataMgr>.Instance.customPDataWList[(int)Global.eCUSTOMCHAR.Acc][1].MNum;
			if (TCDataMgr.customizeData.Acc == itargetacc) {
				bTutoCostume2 = true;
				
				tutoPoint.DisablePoint();
				tutoPointCostume.DisablePoint();
				
				ShowTutoPopup(LocalizationText.GetText("tuto_cost_3"), eTutoPopPos.Center);
			}
			else if (cmpCustomMgr.GetCurItem() == itargetacc) {
				tutoPointCostume.DisablePoint();
				tutoPoint.SetPoint(arW_V3pos[TUTO_Costume][2], TutoPoint.PointAngle.Normal);
				
				ShowTutoPopup(LocalizationText.GetText("tuto_cost_2"), eTutoPopPos.Center);
			}
			else {
				tutoPoint.DisablePoint();
				tutoPointCostume.SetPoint(arW_V3pos[TUTO_Costume][1], TutoPoint.PointAngle.Normal);
				
				ShowTutoPopup(LocalizationText.GetText("tuto_cost_2"), eTutoPopPos.Bottom);
			}
		}
		else if (bTutoCostume2) {
			//Clear
			bTutoCostume = true;
			SaveTutoSub();
			
			HideTutoPopup();
			if (!bTutoFinish)
				ShowTutoStep();
			else if (tutoPoint != null)
				tutoPoint.DestroyPoint();
			
			if (tutoPointCostume != null)
				tutoPointCostume.DestroyPoint();
		}
		else {
			// On the costume panel but in another menu: the pointer at slot 0 leads toward menu 4.
			tutoPointCostume.DisablePoint();
			tutoPoint.SetPoint(arW_V3pos[TUTO_Costume][0], TutoPoint.PointAngle.Normal);
			
			ShowTutoPopup(LocalizationText.GetText("tuto_cost_1"), eTutoPopPos.Bottom);
		}
	}
	
	/// <summary>
	/// Shows the card popup and its button. Completion happens only through BtnCheckTutoCard, so
	/// this function keeps returning early only after that press.
	/// </summary>
	protected void ShowTutoCard () {
		
		if (bTutoCard)
			return;
		
		goBtnStart.SetActive(false);
		goBtnBoss.SetActive(false);
		
		if (tutoPoint != null) {
			tutoPoint.DisablePoint();
		}
		if (tutoPointTap != null) {
			tutoPointTap.DisablePoint();
			tutoPointChef.DisablePoint();
			tutoPointManage.DisablePoint();
			tutoPointKitchen1.DisablePoint();
			tutoPointKitchen2.DisablePoint();
			tutoPointRes.DisablePoint();
		}

		ShowTutoPopup(LocalizationText.GetText("tuto_card_1"), eTutoPopPos.Center);
		goBtnCard.SetActive(true);
	}
	
	#endregion EXCEPTIONS end.

	#region Save data.

	/// <summary>
	/// Writes the step and calls PlayerPrefs.Save at once, so progress survives the app closing
	/// right after a step change.
	/// </summary>
	protected void SaveTutoStep (int istep) {
		iTutoStep = istep;
		
		PlayerPrefs.SetInt("tutofirst", iTutoStep);
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Saves all three side-tutorial flags together. For the boss, bTutoBoss3 is what is stored.
	/// </summary>
	protected void SaveTutoSub () {
		
		PlayerPrefs.SetInt("tutoboss", bTutoBoss3 ? 1 : 0);
		PlayerPrefs.SetInt("tutocostume", bTutoCostume ? 1 : 0);
		PlayerPrefs.SetInt("tutocard", bTutoCard ? 1 : 0);
		PlayerPrefs.Save();
	}
	#endregion Save data. end.

	#region Inputs, outputs

	/// <summary>
	/// True once the restaurant step's condition has been met, whether at Start from CookLevel
	/// &gt;= 101 or from Res substep 2 being shown.
	/// </summary>
	public bool GetTutoRes () {
		return bTutoRes;
	}

	#endregion In outputs.

	#endregion Functions.end.
}
