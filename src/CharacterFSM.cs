/*
 * Drives one animated cook character. It builds the character's look from sprite resources and
 * keeps a cooking state (idle, cook or finish) plus a boost flag. It mirrors both into several
 * Animators, sounds and effect objects. The core step is the protected ChangeState(eCharState,
 * bool), which AnimPanStart, AnimPanEnd, CookFinish, CookFinishAni, SetBooster and
 * UpdateCharMotion all go through; it writes only the animator parameters whose current values
 * differ from the request. charState and bBoost are shared with the sound methods, so
 * PlaySoundTouch picks its clip from whatever ChangeState last set, and the static speed setting
 * is shared by every instance.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class CharacterFSM : MonoBehaviour 
{
  // data path for character customizing
  public const string BODY_BODY = "body";
  /// <summary>
  /// Like BODY_BODY above, each constant is the exact name of a slice inside a skin sheet;
  /// SetModule and SetModuleAll route each loaded slice to its renderers by comparing its name
  /// against these, and slices with any other name are ignored.
  /// </summary>
  public const string BODY_ARM = "arm";
  public const string BODY_LEGS = "legs";
  public const string BODY_BODYBase = "bodybase";
  public const string BODY_FACEBase = "face";
  public const string BODY_FACEDark = "facedark";
  public const string BODY_ARMBase = "armbase";
  public const string BODY_ARMDark = "armdark";
  public const string BODY_LEGSBase = "legsbase";
  public const string BODY_EYESClose = "close";
  public const string BODY_EYESCute = "cute";
  public const string BODY_EYESAngry = "angry";
  public const string BODY_EYESGold = "goldeyes";
  public const string BODY_MOUTHAngry = "lipsangry";

  #region Character Customizing
  /// <summary>
  /// Base and shadow skin layers: SetModule's skin branch replaces their sprites, and
  /// ChangeSkinColor tints the base ones with the skin colour and the shadow ones with the shadow
  /// colour.
  /// </summary>
  [Header("Character Skin")]
  [SerializeField]
  protected SpriteRenderer sprendBodyBase = null;
  [SerializeField]
  protected SpriteRenderer sprendFace = null;
  [SerializeField]
  protected SpriteRenderer sprendFaceShadow = null;
  [SerializeField]
  protected SpriteRenderer sprendArmRightBase = null;
  [SerializeField]
  protected SpriteRenderer sprendArmRightShadow = null;
  [SerializeField]
  protected SpriteRenderer sprendArmLeftBase = null;
  [SerializeField]
  protected SpriteRenderer sprendArmLeftShadow = null;
  [SerializeField]
  protected SpriteRenderer sprendLegsBase = null;

  /// <summary>
  /// Expression renderers whose sprites come only from the skin sheet, through the eye and mouth
  /// constants above.
  /// </summary>
  [Header("Character Change")]
  [SerializeField]
  protected SpriteRenderer sprendEyesClose = null;
  [SerializeField]
  protected SpriteRenderer sprendEyesCute = null;
  [SerializeField]
  protected SpriteRenderer sprendEyesAngry = null;
  [SerializeField]
  protected SpriteRenderer sprendEyesGolden = null;
  [SerializeField]
  protected SpriteRenderer sprendMouthAngry = null;

  [Header("Character Customizing")]
  [SerializeField]
  protected SpriteRenderer sprendEyes = null;
  [SerializeField]
  protected SpriteRenderer sprendMouth = null;
  [SerializeField]
  protected SpriteRenderer sprendHair = null;
  [SerializeField]
  protected SpriteRenderer sprendAcc = null;
  [SerializeField]
  protected SpriteRenderer sprendBody = null;
  [SerializeField]
  protected SpriteRenderer sprendArmRight = null;
  [SerializeField]
  protected SpriteRenderer sprendArmLeft = null;
  [SerializeField]
  protected SpriteRenderer sprendLegs = null;
  [SerializeField]
  protected SpriteRenderer sprendKit = null;
  [SerializeField]
  protected SpriteRenderer sprendFan = null;
  #endregion

  // component - effect
  [Header("Character Effect")]
  [SerializeField]
  protected GameObject goPtcCritical = null;

  [SerializeField]
  protected GameObject goPtcSkill1Plus = null;

  [SerializeField]
  protected GameObject goPtcSkill1Knife = null;

  [SerializeField]
  protected Sprite sprKnifeGold = null;
  /// <summary>
  /// Holds the last knife loaded by SetModule type 5 or SetModuleAll, even while the kit shows
  /// another sprite, so HideEfcSkill2 can put it back.
  /// </summary>
  protected Sprite sprKnife = null;

  [SerializeField]
  protected GameObject goPtcSkill2Paper = null;

  [SerializeField]
  protected GameObject goPtcSkill3Ray = null;

  [SerializeField]
  protected GameObject goGroupEyes = null;

  [SerializeField]
  protected GameObject goEyesGold = null;

  [SerializeField]
  protected ParticleSystem ptcSkill4Orb = null;

  // component - animation
  [Header("Character Animation")]
  [SerializeField]
  protected GameObject goAnimFood = null;
  [SerializeField]
  protected Animator animFood = null;
  [SerializeField]
  protected Animator animEyes = null;
  [SerializeField]
  protected Animator animBurn = null;
  [SerializeField]
  protected GameObject goBoosterEfc = null;
  [SerializeField]
  protected Animator animSelf = null;
  [SerializeField]
  protected RectTransform trfSelf = null;

  // component - sound
  [SerializeField]
  protected AudioSource asCharacterKnife = null;
  [SerializeField]
  protected AudioSource asCharacterKnifeBoost = null;
  [SerializeField]
  protected AudioSource asCharacterPan = null;
  [SerializeField]
  protected AudioSource asCharacterPanBoost = null;
  [SerializeField]
  protected AudioSource asCharacterFinish = null;

  #region Cooking State
  public enum eSpeedState
  {
    normal = 0,
    fast = 1,
  }
  /// <summary>
  /// Static, so one SetSpeed call changes the speed that every CharacterFSM reads in ChangeState;
  /// normal maps to animator speed 1 and fast to 5.
  /// </summary>
  public static eSpeedState spdState = eSpeedState.normal;

  /// <summary>
  /// These numbers are written directly into animSelf's iState, so changing them changes which
  /// animator conditions match.
  /// </summary>
  public enum eCharState
  {
    idle = 0,
    cook = 1,
    finish = 2,
  }
  protected eCharState charState = eCharState.idle;

  /// <summary>
  /// Values for animSelf's iCookType: vegetable, meat and fish all use knife, dough uses roll and
  /// mix uses mix, so roll and mix carry the same numbers as dough and mix in eFoodCookState.
  /// </summary>
  public enum eCharCookState
  {
    knife = 0,
    roll = 3,
    mix = 4,
  }

  public enum eFoodCookState
  {
    vegetable = 0,
    meat = 1,
    fish = 2,
    dough = 3,
    mix = 4,
  }
  /// <summary>
  /// Starts as vegetable, so a first ChangeState(vegetable) returns early and leaves the animators
  /// and food step untouched.
  /// </summary>
  protected eFoodCookState foodState = eFoodCookState.vegetable;

  /// <summary>
  /// Kept between 1 and 6 and written to the food animator's fStep; see IncreaseFoodStep.
  /// </summary>
  protected float fFoodStep = 1f;

  /// <summary>
  /// Food animator iState values; ChangeState maps idle to idle, cook to invisible and finish to
  /// finish.
  /// </summary>
  public enum eFoodState
  {
    idle = 0,
    invisible = 1,
    finish = 2,
  }

  /// <summary>
  /// animBurn's iState; ChangeState reads it back to tell whether the boost visuals are already
  /// showing.
  /// </summary>
  public enum eBurnState
  {
    idle = 0,
    boost = 1,
  }
  /// <summary>
  /// Boost flag as last applied by ChangeState; it is forced false in the finish state, and while
  /// it is true PlaySoundTouch stays silent.
  /// </summary>
  protected bool bBoost = false;

  public enum eEyesState
  {
    idle = 0,
    boost = 1,
    finish = 2,
  }

  /// <summary>
  /// Set true when entering cook and false when entering idle or finish.
  /// </summary>
  protected bool bAnimFan = false;
  #endregion

  #region Manager Component
  /// <summary>
  /// All three references are optional: a null cmpATapMgr adds no auto-tap boost, and a null burner
  /// or fan is skipped on every state change.
  /// </summary>
  [Header("Manager Component")]
  [SerializeField]
  protected ATapMgr cmpATapMgr;
  [SerializeField]
  protected ToolFSM cmpBurnerFSM = null;
  [SerializeField]
  protected GameObject goFanFSM = null;
  #endregion

  #region Set Character Module
  /// <summary>
  /// Applies one customization part by type code: 0 hair, 1 eyes, 2 mouth, 3 skin sheet, 4
  /// accessory, 5 knife and -1 fan; any other code does nothing. Paths are Resources-relative, and
  /// a path that loads nothing leaves the renderer with a null sprite.
  /// </summary>
  public void SetModule(int type, string path)
  {
    switch (type)
    {
      // hair
      case 0:
        sprendHair.sprite = Resources.Load<Sprite>(path);
        break;
      // eyes
      case 1:
        sprendEyes.sprite = Resources.Load<Sprite>(path);
        break;
      // mouth
      case 2:
        sprendMouth.sprite = Resources.Load<Sprite>(path);
        break;
      // skin
      case 3:
        // LoadAll returns every slice of the sheet; each slice is routed by name, and if two
        // slices share a name the later one in the array wins.
        Sprite[] arsprPart = Resources.LoadAll<Sprite>(path);
        for(int i = 0; i < arsprPart.Length; i++)
        {
          switch (arsprPart[i].name)
          {
            case BODY_BODY:
              sprendBody.sprite = arsprPart[i];
              break;
            case BODY_LEGS:
              sprendLegs.sprite = arsprPart[i];
              break;
            case BODY_ARM:
              // A single arm slice feeds both arms, and the base and shadow arm cases below work
              // the same way.
              sprendArmRight.sprite = arsprPart[i];
              sprendArmLeft.sprite = arsprPart[i];
              break;

            case BODY_BODYBase:
              sprendBodyBase.sprite = arsprPart[i];
              break;
            case BODY_FACEBase:
              sprendFace.sprite = arsprPart[i];
              break;
            case BODY_FACEDark:
              sprendFaceShadow.sprite = arsprPart[i];
              break;
            case BODY_ARMBase:
              sprendArmLeftBase.sprite = arsprPart[i];
              sprendArmRightBase.sprite = arsprPart[i];
              break;
            case BODY_ARMDark:
              sprendArmLeftShadow.sprite = arsprPart[i];
              sprendArmRightShadow.sprite = arsprPart[i];
              break;
            case BODY_LEGSBase:
              sprendLegsBase.sprite = arsprPart[i];
              break;
            case BODY_EYESClose:
              sprendEyesClose.sprite = arsprPart[i];
              break;
            case BODY_EYESCute:
              sprendEyesCute.sprite = arsprPart[i];
              break;
            case BODY_EYESAngry:
              sprendEyesAngry.sprite = arsprPart[i];
              break;
            case BODY_EYESGold:
              sprendEyesGolden.sprite = arsprPart[i];
              break;
            case BODY_MOUTHAngry:
              sprendMouthAngry.sprite = arsprPart[i];
              break;
            default:
              break;
          }
        }
        break;
      // acc
      case 4:
        sprendAcc.sprite = Resources.Load<Sprite>(path);
        break;
      // knife
      case 5:
        sprKnife = Resources.Load<Sprite>(path);

        // While CAbilMgr reports the skill as on, the kit keeps its current sprite and the new
        // knife is only stored for HideEfcSkill2.
        if(!Singleton<CAbilMgr>.Instance.GetSkill())
        {
          sprendKit.sprite = sprKnife;
        }
        break;

      // fan
      case -1:
        // Only the first slice is used, and an empty result makes arsprFan[0] throw.
        Sprite[] arsprFan = Resources.LoadAll<Sprite>(path);
        sprendFan.sprite = arsprFan[0];
        break;
      default:
        break;
    }

  }

  /// <summary>
  /// Works like SetModule called with types 0 to 5 in order, taking arpath[0] to arpath[5]. The
  /// array needs at least six entries, and the fan is not touched.
  /// </summary>
  public void SetModuleAll(string[] arpath)
  {
    // hair
    sprendHair.sprite = Resources.Load<Sprite>(arpath[0]);
    // eyes
    sprendEyes.sprite = Resources.Load<Sprite>(arpath[1]);
    // mouth
    sprendMouth.sprite = Resources.Load<Sprite>(arpath[2]);
    // skin
    Sprite[] arsprPart = Resources.LoadAll<Sprite>(arpath[3]);
    for (int i = 0; i < arsprPart.Length; i++)
    {
      switch (arsprPart[i].name)
      {
        case BODY_BODY:
          sprendBody.sprite = arsprPart[i];
          break;
        case BODY_LEGS:
          sprendLegs.sprite = arsprPart[i];
          break;
        case BODY_ARM:
          sprendArmRight.sprite = arsprPart[i];
          sprendArmLeft.sprite = arsprPart[i];
          break;

        case BODY_BODYBase:
          sprendBodyBase.sprite = arsprPart[i];
          break;
        case BODY_FACEBase:
          sprendFace.sprite = arsprPart[i];
          break;
        case BODY_FACEDark:
          sprendFaceShadow.sprite = arsprPart[i];
          break;
        case BODY_ARMBase:
          sprendArmLeftBase.sprite = arsprPart[i];
          sprendArmRightBase.sprite = arsprPart[i];
          break;
        case BODY_ARMDark:
          sprendArmLeftShadow.sprite = arsprPart[i];
          sprendArmRightShadow.sprite = arsprPart[i];
          break;
        case BODY_LEGSBase:
          sprendLegsBase.sprite = arsprPart[i];
          break;
        case BODY_EYESClose:
          sprendEyesClose.sprite = arsprPart[i];
          break;
        case BODY_EYESCute:
          sprendEyesCute.sprite = arsprPart[i];
          break;
        case BODY_EYESAngry:
          sprendEyesAngry.sprite = arsprPart[i];
          break;
        case BODY_EYESGold:
          sprendEyesGolden.sprite = arsprPart[i];
          break;
        case BODY_MOUTHAngry:
          sprendMouthAngry.sprite = arsprPart[i];
          break;
        default:
          break;
      }
    }
    // acc
    sprendAcc.sprite = Resources.Load<Sprite>(arpath[4]);
    // knife
    sprKnife = Resources.Load<Sprite>(arpath[5]);

    if (!Singleton<CAbilMgr>.Instance.GetSkill())
    {
      sprendKit.sprite = sprKnife;
    }
  }

  /// <summary>
  /// Takes an already loaded sprite, unlike SetModule type -1, which loads a sheet.
  /// </summary>
  public void SetModuleFan(Sprite sprfan)
  {
    sprendFan.sprite = sprfan;
  }

  /// <summary>
  /// Tints instead of swapping sprites, since SpriteRenderer.color multiplies the sprite; base
  /// layers get skinColor and shadow layers get shadowColor.
  /// </summary>
  public void ChangeSkinColor(Color skinColor, Color shadowColor)
  {
    sprendBodyBase.color = skinColor;
    sprendFace.color = skinColor;
    sprendFaceShadow.color = shadowColor;
    sprendArmLeftBase.color = skinColor;
    sprendArmLeftShadow.color = shadowColor;
    sprendArmRightBase.color = skinColor;
    sprendArmRightShadow.color = shadowColor;
    sprendLegsBase.color = skinColor;
  }
  #endregion

  #region Sound Method
  /// <summary>
  /// Stops all five character sources; the isPlaying checks only skip needless Stop calls.
  /// </summary>
  public void StopSoundAll()
  {
    if (asCharacterKnifeBoost.isPlaying) 
    {
      asCharacterKnifeBoost.Stop();
    }
    if (asCharacterKnife.isPlaying) 
    {
      asCharacterKnife.Stop();
    }
    if (asCharacterPanBoost.isPlaying) 
    {
      asCharacterPanBoost.Stop();
    }
    if (asCharacterPan.isPlaying) 
    {
      asCharacterPan.Stop();
    }
    if (asCharacterFinish.isPlaying) 
    {
      asCharacterFinish.Stop();
    }
  }

  /// <summary>
  /// Stops every source except asCharacterKnife.
  /// </summary>
  public void StopSoundExcKnife()
  {
    if (asCharacterKnifeBoost.isPlaying)
    {
      asCharacterKnifeBoost.Stop();
    }
    if (asCharacterPanBoost.isPlaying)
    {
      asCharacterPanBoost.Stop();
    }
    if (asCharacterPan.isPlaying)
    {
      asCharacterPan.Stop();
    }
    if (asCharacterFinish.isPlaying)
    {
      asCharacterFinish.Stop();
    }
  }

  /// <summary>
  /// Stops every source except asCharacterPan.
  /// </summary>
  public void StopSoundExcPan()
  {
    if (asCharacterKnifeBoost.isPlaying)
    {
      asCharacterKnifeBoost.Stop();
    }
    if (asCharacterKnife.isPlaying)
    {
      asCharacterKnife.Stop();
    }
    if (asCharacterPanBoost.isPlaying)
    {
      asCharacterPanBoost.Stop();
    }
    if (asCharacterFinish.isPlaying)
    {
      asCharacterFinish.Stop();
    }
  }

  /// <summary>
  /// Tap sound: nothing while boosting, the knife sound in idle, the pan sound in cook, and silence
  /// in finish.
  /// </summary>
  public void PlaySoundTouch()
  {
    if(bBoost)
    {
      return;
    }

    if (charState == eCharState.idle)
    {
      asCharacterKnife.Play();
    }
    else if (charState == eCharState.cook)
    {
      asCharacterPan.Play();
    }
  }

  /// <summary>
  /// Guarded so repeated calls neither restart a finish sound already playing nor play a source
  /// without a clip; the other Play methods below use the same guard.
  /// </summary>
  public void PlaySoundFinish()
  {
    if(asCharacterFinish.clip == null || asCharacterFinish.isPlaying)
    {
      return;
    }

    asCharacterFinish.Play();
  }

  public void StopSoundFinish()
  {
    if(asCharacterFinish.isPlaying)
    {
      asCharacterFinish.Stop();
    }
  }

  public void PlaySoundBoost()
  {
    if (asCharacterKnifeBoost.clip == null || asCharacterKnifeBoost.isPlaying)
    {
      return;
    }

    asCharacterKnifeBoost.Play();
  }

  public void StopSoundBoost()
  {
    if (asCharacterKnifeBoost.isPlaying)
    {
      asCharacterKnifeBoost.Stop();
    }
  }

  public void PlaySoundIdle()
  {
    if(asCharacterKnife.clip == null || asCharacterKnife.isPlaying)
    {
      return;
    }

    asCharacterKnife.Play();
  }

  public void PlaySoundPanBoost()
  {
    if (asCharacterPanBoost.clip == null || asCharacterPanBoost.isPlaying)
    {
      return;
    }

    asCharacterPanBoost.Play();
  }

  public void StopSoundPanBoost()
  {
    if (asCharacterPanBoost.isPlaying)
    {
      asCharacterPanBoost.Stop();
    }
  }

  /// <summary>
  /// Unlike the other Play methods this has no isPlaying check, so each call starts the pan clip
  /// again.
  /// </summary>
  public void PlaySoundPan()
  {
    if(asCharacterPan.clip == null)
    {
      return;
    }

    asCharacterPan.Play();
  }
  #endregion

  #region Change Animation
  /// <summary>
  /// Picks a random opening: Random.Range(0, 4) returns 0 to 3, so one start in four cooks first
  /// for 10 to 11 seconds and then returns to idle. The other three start idle with the knife
  /// sound, burner idle and fan shown. After that it alternates without end, about 10 to 11 seconds
  /// idle and then 10 to 11 seconds cooking, until the coroutine is stopped.
  /// </summary>
  protected IEnumerator UpdateCharMotion()
  {
    // decide initial state
    if (Random.Range(0, 4) == 0)
    {
      asCharacterPan.Play();
      AnimPanStart();
      charState = eCharState.cook;
      yield return new WaitForSeconds(Random.Range(10f, 11f));
      AnimPanEnd();
    }
    else
    {
      asCharacterKnife.Play();
      // charState starts as idle, so AnimPanEnd would return early here; that is why the burner
      // and fan are set directly below.
      ChangeState(eCharState.idle, bBoost);
      charState = eCharState.idle;

      if (cmpBurnerFSM != null)
      {
        cmpBurnerFSM.ChangeState(ToolFSM.eToolState.idle);
      }

      if (goFanFSM != null)
      {
        goFanFSM.SetActive(true);
      }
    }

    // update cooking
    while (true)
    {
      yield return new WaitForSeconds(Random.Range(10f, 11f));
      AnimPanStart();
      yield return new WaitForSeconds(Random.Range(10f, 11f));
      AnimPanEnd();
    }
  }

  /// <summary>
  /// Unity calls this when the character's collider is clicked; it only plays the eyes' touch
  /// reaction, without the body, food or sound.
  /// </summary>
  private void OnMouseDown()
  {
    animEyes.SetTrigger("trgTouch");
  }

  /// <summary>
  /// Tap reaction: it triggers the body, triggers the food only while goAnimFood is active, and
  /// then plays the state-dependent tap sound.
  /// </summary>
  public void AccelAnimation()
  {
    animSelf.SetTrigger("trgTouch");

    if(goAnimFood.activeSelf == true)
    {
      animFood.SetTrigger("trgTouch");
    }

    PlaySoundTouch();
  }

  /// <summary>
  /// Speed 0 freezes the body and food animators and 1 resumes them; the eyes and burner animators
  /// keep running.
  /// </summary>
  public void SetPlaying(bool bplay)
  {
    if(bplay == true)
    {
      animSelf.speed = 1f;
      animFood.speed = 1f;
    }
    else
    {
      animSelf.speed = 0f;
      animFood.speed = 0f;
    }
  }

  /// <summary>
  /// Stores the shared speed and sets fIdleSpd to 1 or 5; the food speed is also written again on
  /// every ChangeState call.
  /// </summary>
  public void SetSpeed(eSpeedState state)
  {
    spdState = state;

    switch (state)
    {
      case eSpeedState.normal:
        animSelf.SetFloat("fIdleSpd", 1f);
        if (goAnimFood.activeSelf == true)
        {
          animFood.SetFloat("fSpeed", 1f);
        }
        break;

      case eSpeedState.fast:
        animSelf.SetFloat("fIdleSpd", 5f);
        if (goAnimFood.activeSelf == true)
        {
          animFood.SetFloat("fSpeed", 5f);
        }
        break;
      default:
        break;
    }
  }

  /// <summary>
  /// Booster is on if CAbilMgr's boost animation, CCRateMgr's GetIncNow or an enabled auto tap says
  /// so. Passing the current charState means only the boost part of ChangeState can change; for
  /// example, idle with the boost already showing returns early.
  /// </summary>
  public void SetBooster()
  {
    bool bbooster = Singleton<CAbilMgr>.Instance.GetBoostAnim() || Singleton<CCRateMgr>.Instance.GetIncNow() ;
    if (cmpATapMgr != null)
    {
      bbooster = bbooster || cmpATapMgr.GetAutoTapEnable();
    }

    ChangeState(charState, bbooster);
  }

  /// <summary>
  /// Does nothing while already cooking. Otherwise it hides the fan, makes the burner active and
  /// switches to cook with the current boost flag.
  /// </summary>
  public void AnimPanStart()               
  {
    if (charState.Equals(eCharState.cook))
    {
      return;
    }

    if (goFanFSM != null)
    {
      goFanFSM.SetActive(false);
    }

    if (cmpBurnerFSM != null)
    {
      cmpBurnerFSM.ChangeState(ToolFSM.eToolState.active);
    }

    ChangeState(eCharState.cook, bBoost);
  }

  /// <summary>
  /// Reverses AnimPanStart: it does nothing while already idle, and otherwise returns to idle, sets
  /// the burner to idle and shows the fan again.
  /// </summary>
  public void AnimPanEnd()              
  {
    if (charState.Equals(eCharState.idle))
    {
      return;
    }

    ChangeState(eCharState.idle, bBoost);

    if (cmpBurnerFSM != null)
    {
      cmpBurnerFSM.ChangeState(ToolFSM.eToolState.idle);
    }

    if (goFanFSM != null)
    {
      goFanFSM.SetActive(true);
    }
  }

  /// <summary>
  /// Shows the finish state with boost forced off, and 0.6 s later CookFinishAni returns to idle.
  /// Invoke finds the method by its name string, so renaming CookFinishAni breaks that return.
  /// </summary>
  public void CookFinish()
  {
    ChangeState(eCharState.finish, false);

    Invoke("CookFinishAni", 0.6f);
  }

  /// <summary>
  /// Works out the booster the same way as SetBooster, because it may have changed during the 0.6 s
  /// delay.
  /// </summary>
  protected void CookFinishAni()
  {
    bool bbooster = Singleton<CAbilMgr>.Instance.GetBoostAnim() || Singleton<CCRateMgr>.Instance.GetIncNow();
    if (cmpATapMgr != null)
    {
      bbooster = bbooster || cmpATapMgr.GetAutoTapEnable();
    }

    ChangeState(eCharState.idle, bbooster);
  }

  /// <summary>
  /// Cycles through 1 to 6: from 6 the increment gives 7, which is over 6, so the step goes back to
  /// 1.
  /// </summary>
  public void IncreaseFoodStep()
  {
    fFoodStep++;

    if (fFoodStep > 6)
    {
      fFoodStep = 1f;
    }

    if(goAnimFood.activeSelf == true)
    {
      animFood.SetFloat("fStep", fFoodStep);
    }

  }

  public void ResetFoodStep()
  {
    fFoodStep = 1f;

    if(goAnimFood.activeSelf == true)
    {
      animFood.SetFloat("fStep", fFoodStep);
    }

  }

  /// <summary>
  /// Writes the burner animator directly without updating bBoost, so the next ChangeState compares
  /// its request against this value.
  /// </summary>
  public void SetBurning(bool bburn)
  {
    if(bburn == true)
    {
      animBurn.SetInteger("iState", (int)eBurnState.boost);
    }
    else
    {
      animBurn.SetInteger("iState", (int)eBurnState.idle);
    }
  }

  /// <summary>
  /// Returns early when the food type is unchanged, so the food step resets only on a real change.
  /// animSelf gets the tool (knife, roll or mix), and the food animator gets the food value itself,
  /// 0 to 4.
  /// </summary>
  public void ChangeState(eFoodCookState state)
  {
    if(state.Equals(foodState))
    {
      return;
    }

    ResetFoodStep();

    switch(state)
    {
      case eFoodCookState.vegetable:
        animSelf.SetInteger("iCookType", (int)eCharCookState.knife);

        if (goAnimFood.activeSelf == true)
        {
          animFood.SetInteger("iCookType", (int)state);
        }
        break;
      case eFoodCookState.meat:
        animSelf.SetInteger("iCookType", (int)eCharCookState.knife);

        if (goAnimFood.activeSelf == true)
        {
          animFood.SetInteger("iCookType", (int)state);
        }
        break;
      case eFoodCookState.fish:
        animSelf.SetInteger("iCookType", (int)eCharCookState.knife);

        if (goAnimFood.activeSelf == true)
        {
          animFood.SetInteger("iCookType", (int)state);
        }
        break;  
      case eFoodCookState.dough:
        animSelf.SetInteger("iCookType", (int)eCharCookState.roll);

        if (goAnimFood.activeSelf == true)
        {
          animFood.SetInteger("iCookType", (int)state);
        }
        break;
      case eFoodCookState.mix:
        animSelf.SetInteger("iCookType", (int)eCharCookState.mix);

        if (goAnimFood.activeSelf == true)
        {
          animFood.SetInteger("iCookType", (int)state);
        }
        break;
      default:
        animSelf.SetInteger("iCookType", (int)eCharCookState.knife);

        if (goAnimFood.activeSelf == true)
        {
          animFood.SetInteger("iCookType", 0);
        }
        break;
    }

    foodState = state;
  }

  /// <summary>
  /// Compares the request with what the animators already hold and returns if both the state and
  /// the boost match. Example: idle without boost, then ChangeState(cook, true). bstate and bbstate
  /// are both false, so burner, eyes, effect and bBoost switch to boost, then the fan flag turns
  /// on, the food becomes invisible and animSelf's iState becomes 1.
  /// </summary>
  protected void ChangeState(eCharState state, bool bbooster)
  {
    bool bstate = animSelf.GetInteger("iState").Equals((int)state);
    // True when animBurn's boost state already equals bbooster; for example, burner idle (0) with
    // bbooster false gives false.Equals(false), which is true.
    bool bbstate = animBurn.GetInteger("iState").Equals((int)eBurnState.boost).Equals(bbooster);


    if (bstate && bbstate)
    {
      return;
    }

    charState = state;
    // The finish state never shows boost, whatever bbooster says.
    bBoost = bbooster && !state.Equals(eCharState.finish);

    // Runs only when the boost part changed: it updates burner, eyes, booster effect and both
    // bBoost parameters together.
    if(bbstate == false)
    {
      if(bBoost)
      {
        animBurn.SetInteger("iState", (int)eBurnState.boost);
        animEyes.SetInteger("iState", (int)eEyesState.boost);  
      } 
      else
      {
        animBurn.SetInteger("iState", (int)eBurnState.idle);
        animEyes.SetInteger("iState", (int)eEyesState.idle);
      }

      if (goBoosterEfc != null)
      {
        goBoosterEfc.SetActive(bBoost);
      }

      animSelf.SetBool("bBoost", bBoost);

      if(goAnimFood.activeSelf == true)
      {
        animFood.SetBool("bBoost", bBoost);
      }

    }

    // Holds the food animator state, not the food type.
    eFoodState foodAnimState = eFoodState.idle;

    // Runs only when the state changed. The eyes are rewritten for finish and idle, but cook keeps
    // the eyes set by the boost block.
    if(bstate == false)
    {
      switch (state)
      {
        case eCharState.finish:
          bAnimFan = false;
          animEyes.SetInteger("iState", (int)eEyesState.finish);
          foodAnimState = eFoodState.finish;
          break;
        case eCharState.idle:
          bAnimFan = false;

          if(bBoost)
          {
            animEyes.SetInteger("iState", (int)eEyesState.boost);
          }
          else
          {
            animEyes.SetInteger("iState", (int)eEyesState.idle);
          }

          foodAnimState = eFoodState.idle;
          break;
        case eCharState.cook:
          bAnimFan = true;
          foodAnimState = eFoodState.invisible;
          break;
        default:
          break;
      }

      animSelf.SetInteger("iState", (int)state);

      if (goAnimFood.activeSelf == true)
      {
        animFood.SetInteger("iState", (int)foodAnimState);
      }
    }

    // The food speed is written again on every call from the static spdState.
    switch (spdState)
    {
      case eSpeedState.normal:
        if (goAnimFood.activeSelf == true)
        {
          animFood.SetFloat("fSpeed", 1f);
        }
        break;

      case eSpeedState.fast:
        if (goAnimFood.activeSelf == true)
        {
          animFood.SetFloat("fSpeed", 5f);
        }
        break;
      default:
        break;
    }

    // Clears pending touch triggers so that a tap queued before the switch does not play in the
    // new state.
    animEyes.ResetTrigger("trgTouch");
    animSelf.ResetTrigger("trgTouch");
    if (goAnimFood.activeSelf == true)
    {
      animFood.ResetTrigger("trgTouch");
    }
  }
  #endregion

  #region Show Effect Function
  /// <summary>
  /// Only turns the effect on; an effect that is already active is left as it is instead of
  /// restarting.
  /// </summary>
  public void ShowEfcCritical()
  {
    if (goPtcCritical.activeSelf)
    {
      return;
    }

    goPtcCritical.SetActive(true);
  }

  /// <summary>
  /// Fires the angry eyes trigger; calling Stop and then Play restarts the orb particles from the
  /// beginning even if they were still playing.
  /// </summary>
  public void ShowEfcSkill1()
  {
    animEyes.SetTrigger("trgAngry");

    ptcSkill4Orb.gameObject.SetActive(true);
    ptcSkill4Orb.Stop();
    ptcSkill4Orb.Play();
  }

  public void HideEfcSkill1()
  {
  }

  /// <summary>
  /// Shows both skill particles and swaps the kit to the gold knife; HideEfcSkill2 hides them and
  /// puts back sprKnife.
  /// </summary>
  public void ShowEfcSkill2()
  {
    goPtcSkill1Plus.SetActive(true);
    goPtcSkill1Knife.SetActive(true);

    sprendKit.sprite = sprKnifeGold;
  }

  public void HideEfcSkill2()
  {
    goPtcSkill1Plus.SetActive(false);
    goPtcSkill1Knife.SetActive(false);

    sprendKit.sprite = sprKnife;
  }

  /// <summary>
  /// The paper effect is optional and skipped when not assigned.
  /// </summary>
  public void ShowEfcSkill3()
  {
    if(goPtcSkill2Paper != null)
    {
      goPtcSkill2Paper.SetActive(true);
    }
  }

  public void HideEfcSkill3()
  {
    if(goPtcSkill2Paper != null)
    {
      goPtcSkill2Paper.SetActive(false);
    }
  }

  /// <summary>
  /// Shows the ray and replaces the normal eye group with the gold eyes; HideEfcSkill4 reverses all
  /// three.
  /// </summary>
  public void ShowEfcSkill4()
  {
    goPtcSkill3Ray.SetActive(true);
    goEyesGold.SetActive(true);
    goGroupEyes.SetActive(false);
  }

  public void HideEfcSkill4()
  {
    goPtcSkill3Ray.SetActive(false);
    goEyesGold.SetActive(false);
    goGroupEyes.SetActive(true);
  }
  #endregion
}
