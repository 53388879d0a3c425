/*
 * Plays a step-by-step prologue of picture cuts, then stores the "gamefirst" preference and moves
 * to "GameScene". Awake hides every cut object and starts three coroutines that share the step
 * index iPrologue and the flags bNext, bSkip and bDelay. PrologueContinue plays cuts in order with
 * pauses, PrologueSkip plays a cut in its finished state when NextPrologue sets bSkip, and
 * PlaySoundC repeats one sound. The input methods only change those flags, and the coroutines read
 * them to pick a direction and to end their waits. PrologueCutN(true) shows cut N, while
 * PrologueCutN(false) undoes cut N+1 when stepping back, and step i always runs PrologueCut(i+1).
 */
using UnityEngine;
using System.Collections;

public class PrologueMgr : MonoBehaviour {

	public static bool	b_FirstPrologue = false;

	// base variable
	protected const int	I_MAX_PROLOGUE = 12;

	/// <summary>
	/// Input gate: while true, Update, NextPrologue, PrevPrologue and BtnSkipPressed do nothing. It
	/// is true from Awake until Start, and again once the scene change to the game has begun.
	/// </summary>
	protected bool		bLoading = true;

	/// <summary>
	/// Set by NextPrologue to ask for the next cut at once. PrologueSkip waits for it, and cuts
	/// receive it as bskip, which makes them jump to their end state instead of animating.
	/// </summary>
	protected bool		bSkip;
	/// <summary>
	/// Marks a wait between cuts; NextPrologue and PrevPrologue clear it to end that wait early.
	/// </summary>
	protected bool		bDelay = true;
	/// <summary>
	/// Direction of the next step: true raises iPrologue, false lowers it and runs the undo branch
	/// of the cut before.
	/// </summary>
	protected bool		bNext = true;

	/// <summary>
	/// Current step, from -1 (before the first cut) to I_MAX_PROLOGUE. Step i is played by
	/// PrologueCut(i+1), so 8 runs PrologueCut9.
	/// </summary>
	protected int		iPrologue;

	[Header("Scene Cut")]
	public GameObject[]	arGoScene;
	/// <summary>
	/// Panel tweens of cuts 1 to 9 at indices 0 to 8, so at least nine entries are needed.
	/// </summary>
	public UITweener[]	arTweenCut1;
	/// <summary>
	/// Panel tweens of cuts 10 to 13 at indices 0 to 3.
	/// </summary>
	public UITweener[]	arTweenCut2;

	[Header("Cut1 Effect")]
	public TweenPosition		twpC1P1;
	public TweenRotation		twrC1P1;

	public AudioSource			asC2;
	public TweenRotation		twrC2;

	public AudioSource			asC3;
	public TweenScale			twsC3P1;
	public TweenPosition		twpC3P2;

	/// <summary>
	/// Shared by cuts 4 and 5; stopped when cut 6 starts or when stepping back from cut 4.
	/// </summary>
	public AudioSource			asC4_5;

	public TweenAlpha			twaC4P1;
	public TweenAlpha			twaC4P2;
	public TweenAlpha			twaC4P3;

	public TweenRotation		twrC5P1;
	public TweenRotation		twrC5P2;
	/// <summary>
	/// Started by PrologueCut5 and frozen by disabling them in PrologueCut6.
	/// </summary>
	public TweenRotation[]		arTwrC5BE;

	public AudioSource			asC6;
	public TweenScale			twsC6P1;

	public AudioSource			asC7;

	public AudioSource			asC8;
	/// <summary>
	/// Started in cut 8, paused in cut 9 and restarted when stepping back from cut 9.
	/// </summary>
	public UISpriteAnimation	spraniC8FE;

	public AudioSource			asC9;
	public TweenRotation		twrC9P1;
	public ParticleSystem		ptcC9FE;

	[Header("Cut2 Effect")]
	public AudioSource			asC10;
	public TweenPosition		twpC10P1;
	public TweenPosition		twpC10P2;
	public TweenPosition		twpC10P3;
	/// <summary>
	/// Flash objects toggled on a timer in PrologueCut10; indices 0 to 4 are used.
	/// </summary>
	public GameObject[]			arGoC10FE;

	public AudioSource			asC11;
	public ParticleSystem		ptcC11FE;

	public AudioSource			asC12;
	public ParticleSystem		ptcC12FE1;
	public ParticleSystem		ptcC12FE2;

	public AudioSource			asC13;
	public GameObject			goC13P1;
	public GameObject			goC13P2;
	public ParticleSystem		ptcC13FE;

	//------------------------------------------------------------------------------
	// initialize
	//------------------------------------------------------------------------------
	void Awake() {
		bLoading = true;

		// Runs at 30 fps, keeps the screen from dimming while the prologue plays, and allows
		// single touch only.
		Application.targetFrameRate = 30;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Input.multiTouchEnabled = false;

		// WaitForSeconds and the tweens use scaled time, so a time scale of 1 keeps every timed
		// wait in this class at its written length.
		Time.timeScale = 1f;

		// Every panel starts hidden; each cut turns on its own panel.
		for ( int i = 0; i < arTweenCut1.Length; i++ ) {
			arTweenCut1[i].gameObject.SetActive( false );
		}

		for ( int i = 0; i < arTweenCut2.Length; i++ ) {
			// Cut-2 tweens are rewound before hiding, so the first frame shows their start values.
			arTweenCut2[i].ResetToBeginning();
			arTweenCut2[i].gameObject.SetActive( false );
		}

		for ( int i = 0; i < arGoScene.Length; i++ ) {
			arGoScene[i].SetActive( false );
		}
		
		// All three coroutines start here, but input stays blocked by bLoading until Start has
		// run.
		StartCoroutine( PrologueContinue() );
		StartCoroutine( PrologueSkip() );
		StartCoroutine( PlaySoundC() );
	}

	//------------------------------------------------------------------------------
	// start
	//------------------------------------------------------------------------------
	void Start () {
		// Plays the scene-in transition and then opens input.
		ChangeSceneEfc.Instance.PlayReverseEfc();
		bLoading = false;
	}

	//------------------------------------------------------------------------------
	// update
	//------------------------------------------------------------------------------
	void Update () {
		if ( bLoading ) return;

		// The back key steps one cut back.
		if ( Input.GetKeyDown( KeyCode.Escape ) ) {
			PrevPrologue();
		}
	}

	void OnDestroy() {
		// Hands screen dimming back to the system once this scene is gone.
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
	}


	void OnApplicationPause(bool pauseStatus) {
		// Follows the pause state: normal dimming while paused, no dimming on resume.
		if ( pauseStatus ) {
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
		}
		else {
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
		}
	}

	/// <summary>
	/// Skips the whole prologue and ends it the same way as the tail of PrologueContinue.
	/// </summary>
	public void BtnSkipPressed() {
		if ( bLoading ) return;
		bLoading = true;

		// The flag is written and saved before the transition starts.
		PlayerPrefs.SetInt( "gamefirst", 1 );
		PlayerPrefs.Save();

		ChangeSceneEfc.Instance.PlayForwardEfc( "GameScene" );
	}

	/// <summary>
	/// Ends the current wait (bDelay) and asks for a forward step in finished form (bSkip).
	/// </summary>
	public void NextPrologue() {
		if ( bLoading ) return;
		bLoading = true;

		bDelay = false;
		bNext = true;
		bSkip = true;

		bLoading = false;
	}

	public void PrevPrologue() {
		// At -1 there is no earlier cut. PrevPrologue leaves bSkip alone, so it does not wake
		// PrologueSkip; PrologueContinue takes the step back when its wait ends.
		if ( bLoading || iPrologue < 0 ) return;
		bLoading = true;

		bDelay = false;
		bNext = false;

		bLoading = false;
	}

	//------------------------------------------------------------------------------
	// continue
	//------------------------------------------------------------------------------
	protected IEnumerator PrologueSkip() {
		// Runs for the scene's lifetime and handles each forward request from NextPrologue.
		while ( true ) {
			while ( !bSkip ) {
				yield return new WaitForSeconds( 0.05f );
			}

			// At the last step moving forward, this holds until PrevPrologue turns the direction
			// around; then 12 steps back to 11.
			while ( iPrologue >= I_MAX_PROLOGUE && bNext ) {
				yield return new WaitForSeconds( 0.1f );
			}


			if ( bNext ) iPrologue++;
			else iPrologue--;

			// The current bSkip is passed as bskip, so a cut started here normally jumps to its
			// end state.
			switch( iPrologue ) {
			case -1: yield return StartCoroutine( PrologueCut0(bNext, bSkip) ); break;
			case 0 : yield return StartCoroutine( PrologueCut1(bNext, bSkip) ); break;
			case 1 : yield return StartCoroutine( PrologueCut2(bNext, bSkip) ); break;
			case 2 : yield return StartCoroutine( PrologueCut3(bNext, bSkip) ); break;
			case 3 : yield return StartCoroutine( PrologueCut4(bNext, bSkip) ); break;
			case 4 : yield return StartCoroutine( PrologueCut5(bNext, bSkip) ); break;
			case 5 : yield return StartCoroutine( PrologueCut6(bNext, bSkip) ); break;
			case 6 : yield return StartCoroutine( PrologueCut7(bNext, bSkip) ); break;
			case 7 : yield return StartCoroutine( PrologueCut8(bNext, bSkip) ); break;
			case 8 : yield return StartCoroutine( PrologueCut9(bNext, bSkip) ); break;
			case 9 : yield return StartCoroutine( PrologueCut10(bNext, bSkip) ); break;
			case 10: yield return StartCoroutine( PrologueCut11(bNext, bSkip) ); break;
			case 11: yield return StartCoroutine( PrologueCut12(bNext, bSkip) ); break;
			case 12: yield return StartCoroutine( PrologueCut13(bNext, bSkip) ); break;
			}

			// Clears the flags and then waits until the next NextPrologue or PrevPrologue call.
			bDelay = true;
			bSkip = false;

			while ( bDelay && !bSkip ) {
				yield return new WaitForSeconds ( 0.05f );
			}

			// After a step back, only bDelay ends the wait; steps 8 and 12 also end on a new skip
			// request.
			if ( !bNext ) {
				while( bDelay ) {
					yield return new WaitForSeconds( 0.05f );
				}
				bSkip = false;
			}
			else if ( iPrologue.Equals( 8 ) ) {
				while ( bDelay && !bSkip ) {
					yield return new WaitForSeconds ( 0.05f );
				}
				bSkip = false;
			}
			else if ( iPrologue.Equals( I_MAX_PROLOGUE ) ) {
				while ( bDelay && !bSkip ) {
					yield return new WaitForSeconds ( 0.05f );
				}
				bSkip = false;
			}
			else if ( !bSkip ) {
				yield return new WaitForSeconds( 0.05f );
			}

			// Clearing bDelay here lets the next wait start from a known state.
			bDelay = false;
		}
	}

	/// <summary>
	/// Plays the cuts automatically, pausing between them, until the last step is passed moving
	/// forward.
	/// </summary>
	protected IEnumerator PrologueContinue() {
		// Starts before the first cut, so the first increment runs PrologueCut1.
		iPrologue = -1;

		yield return new WaitForSeconds( 0.5f );

		// The loop ends only at I_MAX_PROLOGUE with bNext true; stepping back keeps it going.
		// After PrologueCut13 at step 12, the next tap ends the loop.
		while ( iPrologue < I_MAX_PROLOGUE || !bNext ) {
			if ( bNext ) iPrologue++;
			else iPrologue--;

			switch( iPrologue ) {
			case -1: yield return StartCoroutine( PrologueCut0(bNext, bSkip) ); break;
			case 0 : yield return StartCoroutine( PrologueCut1(bNext, bSkip) ); break;
			case 1 : yield return StartCoroutine( PrologueCut2(bNext, bSkip) ); break;
			case 2 : yield return StartCoroutine( PrologueCut3(bNext, bSkip) ); break;
			case 3 : yield return StartCoroutine( PrologueCut4(bNext, bSkip) ); break;
			case 4 : yield return StartCoroutine( PrologueCut5(bNext, bSkip) ); break;
			case 5 : yield return StartCoroutine( PrologueCut6(bNext, bSkip) ); break;
			case 6 : yield return StartCoroutine( PrologueCut7(bNext, bSkip) ); break;
			case 7 : yield return StartCoroutine( PrologueCut8(bNext, bSkip) ); break;
			case 8 : yield return StartCoroutine( PrologueCut9(bNext, bSkip) ); break;
			case 9 : yield return StartCoroutine( PrologueCut10(bNext, bSkip) ); break;
			case 10: yield return StartCoroutine( PrologueCut11(bNext, bSkip) ); break;
			case 11: yield return StartCoroutine( PrologueCut12(bNext, bSkip) ); break;
			case 12: yield return StartCoroutine( PrologueCut13(bNext, bSkip) ); break;
			}

			// bSkip is cleared so the next cut animates unless input arrives.
			bDelay = true;
			bSkip = false;

			// After a step back, play holds until the player presses next or back again.
			if ( !bNext ) {
				while( bDelay ) {
					yield return new WaitForSeconds( 0.1f );
				}
				bSkip = false;
			}
			else if ( iPrologue.Equals( 8 ) ) {
				while ( bDelay && !bSkip ) {
					yield return new WaitForSeconds ( 0.1f );
				}
				bSkip = false;
			}
			else if ( iPrologue.Equals( I_MAX_PROLOGUE ) ) {
				while ( bDelay && !bSkip ) {
					yield return new WaitForSeconds ( 0.1f );
				}
				bSkip = false;
			}
			else if ( !bSkip ) {
				yield return new WaitForSeconds ( 0.5f );
			}

			bDelay = false;
		}

		// Input is blocked for good once the switch to GameScene starts.
		bLoading = true;
		PlayerPrefs.SetInt( "gamefirst", 1 );
		PlayerPrefs.Save();

		ChangeSceneEfc.Instance.PlayForwardEfc( "GameScene" );
	}

	//------------------------------------------------------------------------------
	// sound
	//------------------------------------------------------------------------------
	protected IEnumerator PlaySoundC() {
		// Every 0.3 s while step 7 (PrologueCut8) is showing, asC8 restarts from its beginning, so
		// its sound repeats about three times a second.
		while ( true ) {
			if ( iPrologue.Equals( 7 ) ) {
				asC8.Play();
			}

			yield return new WaitForSeconds( 0.3f );
		}
	}

	//------------------------------------------------------------------------------
	// scene cut
	//------------------------------------------------------------------------------
	protected IEnumerator PrologueCut0( bool bnext, bool bskip ) {
		// Only the backward branch acts: stepping from 0 back to -1 hides the panel of cut 1.
		if ( bnext ) {
		}
		else {
			arTweenCut1[0].gameObject.SetActive( false );
		}
		
		yield break;
	}

	protected IEnumerator PrologueCut1( bool bnext, bool bskip ) {
		// Forward: shows the panel. With bskip it waits 0.05 s and leaves the tweens as they are;
		// otherwise it rewinds the panel tween, waits its delay plus duration, plays the inner
		// tweens and waits again, then adds 0.4 s. Backward: hides cut 2's panel. Later cuts
		// follow this pattern.
		if ( bnext ) {
			// The first cut also turns on scene root 0.
			arGoScene[0].SetActive( true );
			arTweenCut1[0].gameObject.SetActive( true );
			if ( bskip ) {
				yield return new WaitForSeconds( 0.05f );
			}
			else {
				arTweenCut1[0].ResetToBeginning();
				arTweenCut1[0].PlayForward();

				twpC1P1.ResetToBeginning();
				twrC1P1.ResetToBeginning();

				// For example, a delay of 0.2 and a duration of 0.5 give a 0.7 s wait before the
				// inner tweens start.
				yield return new WaitForSeconds( arTweenCut1[0].delay + arTweenCut1[0].duration );

				twpC1P1.PlayForward();
				twrC1P1.PlayForward();
				
				// Only twpC1P1's timing is awaited; twrC1P1 keeps running if it is longer.
				yield return new WaitForSeconds( twpC1P1.delay + twpC1P1.duration );
			}
			
			if ( !bskip ) {
				yield return new WaitForSeconds( 0.4f );
			}
		}
		else {
			arTweenCut1[1].gameObject.SetActive( false );
		}
		
		yield break;
	}

	protected IEnumerator PrologueCut2( bool bnext, bool bskip ) {
		if ( bnext ) {
			arTweenCut1[1].gameObject.SetActive( true );
			// The sound plays on both the skipped and the animated path.
			asC2.Play();
			
			if ( bskip ) {
				yield return new WaitForSeconds( 0.05f );
			}
			else {
				arTweenCut1[1].ResetToBeginning();
				arTweenCut1[1].PlayForward();
				twrC2.ResetToBeginning();
				
				yield return new WaitForSeconds( arTweenCut1[1].delay + arTweenCut1[1].duration );	
				twrC2.PlayForward();

				yield return new WaitForSeconds( twrC2.delay + twrC2.duration );
			}
			
			if ( !bskip ) {
				yield return new WaitForSeconds( 0.4f );
			}
		}
		else {
			arTweenCut1[2].gameObject.SetActive( false );
		}
		
		yield break;
	}

	protected IEnumerator PrologueCut3( bool bnext, bool bskip ) {
		if ( bnext ) {
			arTweenCut1[2].gameObject.SetActive( true );
			asC3.Play();
			
			if ( bskip ) {
				yield return new WaitForSeconds( 0.05f );
			}
			else {
				arTweenCut1[2].ResetToBeginning();
				arTweenCut1[2].PlayForward();
				twsC3P1.ResetToBeginning();
				twpC3P2.ResetToBeginning();

				yield return new WaitForSeconds( arTweenCut1[2].delay + arTweenCut1[2].duration );
				twsC3P1.PlayForward();
				twpC3P2.PlayForward();

				yield return new WaitForSeconds( twsC3P1.delay + twsC3P1.duration );
			}
			
			if ( !bskip ) {
				yield return new WaitForSeconds( 0.4f );
			}
		}
		else {
			// Stepping back from cut 4 also stops the sound that cut 4 started.
			arTweenCut1[3].gameObject.SetActive( false );
			asC4_5.Stop();
		}
		
		yield break;
	}

	protected IEnumerator PrologueCut4( bool bnext, bool bskip ) {
		if ( bnext ) {
			arTweenCut1[3].gameObject.SetActive( true );
			
			asC4_5.Play();
			
			if ( bskip ) {
				yield return new WaitForSeconds( 0.05f );
			}
			else {
				arTweenCut1[3].ResetToBeginning();
				arTweenCut1[3].PlayForward();
				twaC4P1.ResetToBeginning();
				twaC4P2.ResetToBeginning();
				twaC4P3.ResetToBeginning();

				// The three alpha tweens run one after another, each starting when the previous
				// one ends.
				yield return new WaitForSeconds( arTweenCut1[3].delay + arTweenCut1[3].duration );
				twaC4P1.PlayForward();

				yield return new WaitForSeconds( twaC4P1.delay + twaC4P1.duration );
				twaC4P2.PlayForward();
				
				yield return new WaitForSeconds( twaC4P2.delay + twaC4P2.duration );
				twaC4P3.PlayForward();

				yield return new WaitForSeconds( twaC4P3.delay + twaC4P3.duration );
			}
			
			if ( !bskip ) {
				yield return new WaitForSeconds( 0.4f );
			}
		}
		else {
			arTweenCut1[4].gameObject.SetActive( false );
		}
		
		yield break;
	}

	protected IEnumerator PrologueCut5( bool bnext, bool bskip ) {
		if ( bnext ) {
			arTweenCut1[4].gameObject.SetActive( true );

			// The background rotations start even when the cut is skipped.
			for ( int i = 0; i < arTwrC5BE.Length; i++ ) {
				arTwrC5BE[i].PlayForward();
			}
			
			if ( bskip ) {
				yield return new WaitForSeconds( 0.05f );
			}
			else {
				arTweenCut1[4].ResetToBeginning();
				arTweenCut1[4].PlayForward();
				twrC5P1.ResetToBeginning();
				twrC5P2.ResetToBeginning();

				yield return new WaitForSeconds( arTweenCut1[4].delay + arTweenCut1[4].duration );
			}

			// These two rotations start on both paths, and their delay plus duration is awaited
			// even when skipped.
			twrC5P1.PlayForward();
			twrC5P2.PlayForward();

			yield return new WaitForSeconds( twrC5P1.delay + twrC5P1.duration );

			if ( !bskip ) {
				yield return new WaitForSeconds( 0.4f );
			}
		}
		else {
			// Stepping back from cut 6 restarts the rotations and the shared sound that cut 6
			// stopped.
			arTweenCut1[5].gameObject.SetActive( false );

			for ( int i = 0; i < arTwrC5BE.Length; i++ ) {
				arTwrC5BE[i].PlayForward();
			}

			twrC5P1.PlayForward();
			twrC5P2.PlayForward();

			asC4_5.Play();
		}
		
		yield break;
	}

	protected IEnumerator PrologueCut6( bool bnext, bool bskip ) {
		if ( bnext ) {
			arTweenCut1[5].gameObject.SetActive( true );
			// Disabling the tweeners freezes them where they are, and cut 6 takes over the audio
			// from asC4_5.
			twrC5P1.enabled = false;
			twrC5P2.enabled = false;

			for ( int i = 0; i < arTwrC5BE.Length; i++ ) {
				arTwrC5BE[i].enabled = false;
			}

			asC4_5.Stop();

			asC6.Play();
			
			if ( bskip ) {
				yield return new WaitForSeconds( 0.05f );
			}
			else {
				arTweenCut1[5].ResetToBeginning();
				arTweenCut1[5].PlayForward();
				twsC6P1.ResetToBeginning();

				yield return new WaitForSeconds( arTweenCut1[5].delay + arTweenCut1[5].duration );

				twsC6P1.PlayForward();

				yield return new WaitForSeconds( twsC6P1.delay + twsC6P1.duration );
			}
			
			if ( !bskip ) {
				yield return new WaitForSeconds( 0.4f );
			}
		}
		else {
			arTweenCut1[6].gameObject.SetActive( false );
		}
		
		yield break;
	}

	protected IEnumerator PrologueCut7( bool bnext, bool bskip ) {
		if ( bnext ) {
			arTweenCut1[6].gameObject.SetActive( true );

			asC7.Play();

			if ( bskip ) {
				yield return new WaitForSeconds( 0.05f );
			}
			else {
				arTweenCut1[6].ResetToBeginning();
				arTweenCut1[6].PlayForward();
				
				yield return new WaitForSeconds( arTweenCut1[6].delay + arTweenCut1[6].duration );
			}
			
			if ( !bskip ) {
				yield return new WaitForSeconds( 0.4f );
			}
		}
		else {
			arTweenCut1[7].gameObject.SetActive( false );
		}
		
		yield break;
	}

	protected IEnumerator PrologueCut8( bool bnext, bool bskip ) {
		if ( bnext ) {
			arTweenCut1[7].gameObject.SetActive( true );

			spraniC8FE.Play();

			if ( bskip ) {
				yield return new WaitForSeconds( 0.05f );
			}
			else {
				arTweenCut1[7].ResetToBeginning();
				arTweenCut1[7].PlayForward();
				
				yield return new WaitForSeconds( arTweenCut1[7].delay + arTweenCut1[7].duration );
			}
			
			if ( !bskip ) {
				yield return new WaitForSeconds( 0.4f );
			}
		}
		else {
			// Stepping back from cut 9 stops its particles, children included, and restarts the
			// sprite animation that cut 9 paused.
			arTweenCut1[8].gameObject.SetActive( false );
			ptcC9FE.Stop( true );

			spraniC8FE.Play();
		}
		
		yield break;
	}

	protected IEnumerator PrologueCut9( bool bnext, bool bskip ) {
		if ( bnext ) {
			arTweenCut1[8].gameObject.SetActive( true );

			spraniC8FE.Pause();

			if ( bskip ) {
				yield return new WaitForSeconds( 0.05f );
			}
			else {
				arTweenCut1[8].ResetToBeginning();
				arTweenCut1[8].PlayForward();

				twrC9P1.ResetToBeginning();

				// asC9 plays only on the animated path.
				asC9.Play();
				yield return new WaitForSeconds( arTweenCut1[8].delay + arTweenCut1[8].duration );
			}

			// The rotation and particles start on both paths, with no wait for the rotation.
			twrC9P1.PlayForward();
			ptcC9FE.Play( true );
			
			if ( !bskip ) {
				yield return new WaitForSeconds( 0.4f );
			}
		}
		else {
			// Stepping back from cut 10 restores scene root 0 and resumes the particles that cut
			// 10 paused.
			arGoScene[1].SetActive( false );
			arTweenCut2[0].gameObject.SetActive( false );
			arGoScene[0].SetActive( true );
			ptcC9FE.Play( true );
		}
		
		yield break;
	}

	protected IEnumerator PrologueCut10( bool bnext, bool bskip ) {
		if ( bnext ) {
			// Cut 10 swaps scene root 0 for scene root 1.
			arGoScene[0].SetActive( false );
			arGoScene[1].SetActive( true );
			arTweenCut2[0].gameObject.SetActive( true );
			ptcC9FE.Pause( true );

			if ( bskip ) {
				// Sets the flash objects to the final state of the timed sequence below and snaps
				// the panel to its TweenPosition end point, which needs a TweenPosition on the
				// same object.
				arGoC10FE[0].SetActive( false );
				arGoC10FE[1].SetActive( true );
				arGoC10FE[2].SetActive( false );
				arGoC10FE[3].SetActive( false );
				arGoC10FE[4].SetActive( true );
				arTweenCut2[0].transform.localPosition = arTweenCut2[0].GetComponent<TweenPosition>().to;
				yield return new WaitForSeconds( 0.05f );
			}
			else {
				arTweenCut2[0].ResetToBeginning();
				arTweenCut2[0].PlayForward();

				for ( int i = 0; i < arGoC10FE.Length; i++ ) {
					arGoC10FE[i].SetActive( false );
				}

				twpC10P1.ResetToBeginning();
				twpC10P2.ResetToBeginning();
				twpC10P3.ResetToBeginning();

				yield return new WaitForSeconds( arTweenCut2[0].delay+ arTweenCut2[0].duration);

				twpC10P1.PlayForward();

				// Timeline: [0],[4] on; after 0.1 s [0] off; after 0.05 s [2] on, [4] off; after
				// 0.05 s [1],[3] on; then [1],[2] off, on, and finally [2],[3] off, [4] on. This
				// leaves [1] and [4] on, the same as the skip path, after 0.6 s in total.
				arGoC10FE[0].SetActive( true );
				arGoC10FE[4].SetActive( true );
				yield return new WaitForSeconds( 0.1f );
				arGoC10FE[0].SetActive( false );
				yield return new WaitForSeconds( 0.05f );
				arGoC10FE[2].SetActive( true );
				arGoC10FE[4].SetActive( false );
				yield return new WaitForSeconds( 0.05f );

				arGoC10FE[1].SetActive( true );
				arGoC10FE[3].SetActive( true );
				twpC10P3.PlayForward();

				yield return new WaitForSeconds( 0.05f );
				arGoC10FE[1].SetActive( false );
				arGoC10FE[2].SetActive( false );
				yield return new WaitForSeconds( 0.05f );
				arGoC10FE[1].SetActive( true );
				arGoC10FE[2].SetActive( true );
				yield return new WaitForSeconds( 0.1f );
				arGoC10FE[2].SetActive( false );
				arGoC10FE[3].SetActive( false );
				arGoC10FE[4].SetActive( true );
				twpC10P2.PlayForward();

				yield return new WaitForSeconds( 0.2f );
			}
			
			if ( !bskip ) {
				yield return new WaitForSeconds( 0.4f );
			}
		}
		else {
			arTweenCut2[1].gameObject.SetActive( false );
			ptcC11FE.Stop( true );
		}
		
		yield break;
	}

	protected IEnumerator PrologueCut11( bool bnext, bool bskip ) {
		if ( bnext ) {
			arTweenCut2[1].gameObject.SetActive( true );

			asC11.Play();

			if ( bskip ) {
				// Sets the final scale directly instead of tweening to it.
				arTweenCut2[1].transform.localScale = Vector3.one;
				yield return new WaitForSeconds( 0.05f );
			}
			else {
				arTweenCut2[1].ResetToBeginning();
				arTweenCut2[1].PlayForward();

				yield return new WaitForSeconds( arTweenCut2[1].delay + arTweenCut2[1].duration );

				ptcC11FE.Play( true );
				yield return new WaitForSeconds( 0.5f );
			}
			
			if ( !bskip ) {
				yield return new WaitForSeconds( 0.4f );
			}
		}
		else {
			// Stepping back from cut 12 stops its two particle systems and resumes cut 11's.
			arTweenCut2[2].gameObject.SetActive( false );
			ptcC12FE1.Stop( true );
			ptcC12FE2.Stop( true );

			ptcC11FE.Play( true );
		}
		
		yield break;
	}

	protected IEnumerator PrologueCut12( bool bnext, bool bskip ) {
		if ( bnext ) {
			arTweenCut2[2].gameObject.SetActive( true );

			// Cut 11's particles are paused, not stopped, so stepping back can resume them.
			ptcC11FE.Pause( true );

			asC12.Play();

			if ( bskip ) {
				// Sets full opacity directly, which needs a UISprite on the panel object.
				arTweenCut2[2].GetComponent<UISprite>().alpha = 1f;
				yield return new WaitForSeconds( 0.05f );
			}
			else {
				arTweenCut2[2].ResetToBeginning();
				arTweenCut2[2].PlayForward();

				yield return new WaitForSeconds( arTweenCut2[2].delay + arTweenCut2[2].duration );

				ptcC12FE1.Play( true );
				ptcC12FE2.Play( true );

				yield return new WaitForSeconds( 0.8f );
			}
			
			if ( !bskip ) {
				yield return new WaitForSeconds( 0.4f );
			}
		}
		else {
			arTweenCut2[3].gameObject.SetActive( false );
			ptcC13FE.Stop( true );

			ptcC12FE1.Play( true );
			ptcC12FE2.Play( true );
		}
		
		yield break;
	}

	protected IEnumerator PrologueCut13( bool bnext, bool bskip ) {
		// Has no backward branch, so a call with bnext false does nothing.
		if ( bnext ) {
			arTweenCut2[3].gameObject.SetActive( true );

			ptcC12FE1.Pause( true );
			ptcC12FE2.Pause( true );

			if ( bskip ) {
				// The skip path sets the same final state as the animated path: full scale,
				// goC13P1 hidden and goC13P2 shown.
				arTweenCut2[3].transform.localScale = Vector3.one;
				goC13P1.SetActive( false );
				goC13P2.SetActive( true );
				yield return new WaitForSeconds( 0.05f );
			}
			else {
				arTweenCut2[3].ResetToBeginning();
				arTweenCut2[3].PlayForward();

				goC13P1.SetActive( true );
				goC13P2.SetActive( false );

				yield return new WaitForSeconds( arTweenCut2[3].delay + arTweenCut2[3].duration );

				ptcC13FE.Play( true );
				asC13.Play();
				yield return new WaitForSeconds( 0.5f );

				goC13P1.SetActive( false );
				goC13P2.SetActive( true );
				yield return new WaitForSeconds( 0.1f );
			}

			if ( !bskip ) {
				yield return new WaitForSeconds( 0.4f );
			}
		}
		
		yield break;
	}
}
