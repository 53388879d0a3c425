/*
 * Drives one kitchen tool's sprite parts, optional animator, touch sound and particle effects.
 * SetToolImage selects the step, loads an animator controller and sprites from a Resources path
 * built by StringCombineMgr, and gives each renderer the sprite named after its index.
 * SetToolImagePosition then shifts some parts to hard-coded local offsets, and bPlayable is
 * recomputed. OnMouseDown, also called from ShowBuyEfc, ignores presses over the FrontEfc layer,
 * then plays the touch sound or fires "trgTouch" only while toolState is idle. ChangeState mirrors
 * toolState into the animator's "iState" integer. The FrontEfc camera and mask are static and
 * shared by every instance.
 */
using System;
using UnityEngine;

public class ToolFSM : MonoBehaviour
{
    /// <summary>
    /// Mapped by ChangeState to the animator integer "iState": idle is 0 and active is 1.
    /// </summary>
    public enum eToolState
    {
        idle,
        active
    }

    /// <summary>
    /// Shared by all ToolFSM instances; the first Start to find it null fills it together with
    /// iIgnoreLayerMask.
    /// </summary>
    protected static Camera cameraIgnore;

    [HideInInspector]
    public int iSelectedStep = 0;

    protected eToolState toolState;

    public bool bAnim = false;
    public bool bSoundOnly = false;
    /// <summary>
    /// Set only in SetToolImage: true when the step is above 0 and either animation or sound-only
    /// mode is on.
    /// </summary>
    protected bool bPlayable = false;

    public ParticleSystem ptcLevelUp;
    public ParticleSystem ptcUpgrade;
    public ParticleSystem ptcBuy;
    public AudioSource asToolTouch;
    public Animator animTool;

    public SpriteRenderer[] arSprendTool;
    /// <summary>
    /// Parallel to arSprendTool, so the same sub-index addresses a part's renderer and its
    /// transform.
    /// </summary>
    protected Transform[] arTrfTool;

    public KitchenMgr cmpKitchenMgr;

    protected static int iIgnoreLayerMask = 0;

    private void Start()
    {
        if (cameraIgnore == null)
        {
            // NGUITools.FindCameraForLayer returns the camera that renders the FrontEfc layer;
            // OnMouseDown raycasts through it.
            cameraIgnore = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("FrontEfc"));
            iIgnoreLayerMask = LayerMask.GetMask("FrontEfc");
        }
    }

    private void Awake()
    {
        // Built once from the renderers so SetToolImagePosition can move parts by index; the
        // arrays keep the same length and order.
        arTrfTool = new Transform[arSprendTool.Length];

        for (int i = 0; i < arTrfTool.Length; i++)
        {
            arTrfTool[i] = arSprendTool[i].GetComponent<Transform>();
        }
    }

    public void ShowLevelUpEfc()
    {
        if (iSelectedStep <= 0)
        {
            return;
        }

        // Play(true) also plays child systems; skipping an already playing system keeps repeated
        // calls from restarting it. ShowUpgradeEfc and ShowBuyEfc follow the same pattern.
        if (!ptcLevelUp.isPlaying)
        {
            ptcLevelUp.Play(true);
        }
    }

    public void ShowUpgradeEfc()
    {
        if (iSelectedStep <= 0)
        {
            return;
        }

        if (!ptcUpgrade.isPlaying)
        {
            ptcUpgrade.Play(true);
        }
    }

    public void ShowBuyEfc()
    {
        if (iSelectedStep <= 0)
        {
            return;
        }
        
        if (!ptcBuy.isPlaying)
        {
            ptcBuy.Play(true);
        }

        // Buying also simulates a press, so the tool plays its touch response, still subject to
        // every check in OnMouseDown, including the FrontEfc test at the current mouse position.
        OnMouseDown();
    }

    public void SetToolImage(int itype, int index, bool banim)
    {
        this.iSelectedStep = index;
        this.bAnim = banim;
        // Example: index 2, banim false, bSoundOnly true gives true; index 0 gives false whatever
        // the modes.
        this.bPlayable = index > 0 ? (bAnim || bSoundOnly) : false;

        if (!this.bAnim)
        {
            // With no controller, OnMouseDown and ShowFairyAnim treat the tool as not animated.
            this.animTool.runtimeAnimatorController = null;
        }
        else
        {
            // Resources.Load returns null when nothing matches the path, so Rebind runs only after
            // a controller was actually found.
            this.animTool.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>(Singleton<StringCombineMgr>.Instance.CombineToolPath(itype, index));

            if (this.animTool.runtimeAnimatorController != null)
            {
                this.animTool.Rebind();
            }
        }

        // The same path is used for sprites; LoadAll returns every sprite stored there, for
        // example the slices of one sheet.
        Sprite[] arsprTool = Resources.LoadAll<Sprite>(Singleton<StringCombineMgr>.Instance.CombineToolPath(itype, index));

        for (int i = 0; i < arSprendTool.Length; i++)
        {
            // The sprite named "0" goes to renderer 0, "1" to renderer 1, and so on; when no
            // sprite has that name, Array.Find returns null and the renderer is cleared.
            arSprendTool[i].sprite = Array.Find<Sprite>(arsprTool, sprite => sprite.name.Equals(i.ToString()));
            SetToolImagePosition(i, itype, index);
        }
    }

    /// <summary>
    /// Applies hard-coded offsets per tool type, sub-part and step, keeping z. Sub-index 0 is never
    /// moved. Any combination not listed leaves the position unchanged, so it keeps whatever an
    /// earlier step set. Example: type 0, sub-part 2, step 3 moves the part to (0.178, 0.475).
    /// </summary>
    protected void SetToolImagePosition(int isubindex, int itype, int index)
    {
        if (isubindex <= 0)
        {
            return;
        }

        switch (itype)
        {
            case 0: //곰솥
                {
                    if (isubindex.Equals(1))
                    {
                        switch (index)
                        {
                            case 1:
                            case 2:
                                {
                                    arTrfTool[isubindex].localPosition = new Vector3(0.055f, 0.695f, arTrfTool[isubindex].localPosition.z);
                                }
                                break;
                            case 3:
                                {
                                    arTrfTool[isubindex].localPosition = new Vector3(0.055f, 0.705f, arTrfTool[isubindex].localPosition.z);
                                }
                                break;
                            case 4:
                                {
                                    arTrfTool[isubindex].localPosition = new Vector3(0.07f, 0.71f, arTrfTool[isubindex].localPosition.z);
                                }
                                break;
                        }
                    }
                    else if (isubindex.Equals(2))
                    {
                        switch (index)
                        {
                            case 1:
                                {
                                    arTrfTool[isubindex].localPosition = new Vector3(0.135f, 0.475f, arTrfTool[isubindex].localPosition.z);
                                }
                                break;
                            case 2:
                                {
                                    arTrfTool[isubindex].localPosition = new Vector3(0.175f, 0.455f, arTrfTool[isubindex].localPosition.z);
                                }
                                break;
                            case 3:
                                {
                                    arTrfTool[isubindex].localPosition = new Vector3(0.178f, 0.475f, arTrfTool[isubindex].localPosition.z);
                                }
                                break;
                            case 4:
                                {
                                    arTrfTool[isubindex].localPosition = new Vector3(0.188f, 0.472f, arTrfTool[isubindex].localPosition.z);
                                }
                                break;
                        }
                    }
                }
                break;
            case 1: // 장작
                {
                    if (isubindex.Equals(1))
                    {
                        switch (index)
                        {
                            case 1:
                            case 2:
                            case 4:
                                {
                                    arTrfTool[isubindex].localPosition = new Vector3(-0.135f, 0.12f, arTrfTool[isubindex].localPosition.z);
                                }
                                break;
                            case 3:
                                {
                                    arTrfTool[isubindex].localPosition = new Vector3(-0.15f, 0.1f, arTrfTool[isubindex].localPosition.z);
                                }
                                break;
                        }
                    }
                }
                break;
            case 12:    //주방장비
                {
                    switch (isubindex)
                    {
                        case 3: //생활용품
                            {
                                switch (index)
                                {
                                    case 1: arTrfTool[isubindex].localPosition = new Vector3(-0.26f, -0.48f, arTrfTool[isubindex].localPosition.z);

                                        break;
                                    case 2:
                                    case 3:
                                    case 4: arTrfTool[isubindex].localPosition = new Vector3(-0.2f, -0.37f, arTrfTool[isubindex].localPosition.z);

                                        break;
                                    default: break;
                                }
                            }
                            break;
                        case 4: //가스레인지
                            {
                                switch (index)
                                {
                                    case 1: arTrfTool[isubindex].localPosition = new Vector3(-0.273f, 0.594f, arTrfTool[isubindex].localPosition.z);

                                        break;
                                    case 2: arTrfTool[isubindex].localPosition = new Vector3(-0.328f, 0.6f, arTrfTool[isubindex].localPosition.z);

                                        break;
                                    case 3: arTrfTool[isubindex].localPosition = new Vector3(-0.335f, 0.59f, arTrfTool[isubindex].localPosition.z);

                                        break;
                                    case 4: arTrfTool[isubindex].localPosition = new Vector3(-0.332f, 0.59f, arTrfTool[isubindex].localPosition.z);

                                        break;
                                    default: break;
                                }
                            }
                            break;
                        case 5: //후드 
                            {
                                switch (index)
                                {
                                    case 1: arTrfTool[isubindex].localPosition = new Vector3(-0.27f, 0.63f, arTrfTool[isubindex].localPosition.z);

                                        break;
                                    case 2: arTrfTool[isubindex].localPosition = new Vector3(-0.345f, 0.65f, arTrfTool[isubindex].localPosition.z);

                                        break;
                                    case 3:
                                    case 4: arTrfTool[isubindex].localPosition = new Vector3(-0.345f, 0.635f, arTrfTool[isubindex].localPosition.z);

                                        break;
                                    default: break;
                                }
                            }
                            break;
                        case 6: //LED전력 
                            {
                                switch (index)
                                {
                                    case 1: arTrfTool[isubindex].localPosition = new Vector3(-0.268f, 0.932f, arTrfTool[isubindex].localPosition.z);

                                        break;
                                    case 2: arTrfTool[isubindex].localPosition = new Vector3(-0.336f, 1.15f, arTrfTool[isubindex].localPosition.z);

                                        break;
                                    case 3:
                                    case 4: arTrfTool[isubindex].localPosition = new Vector3(-0.336f, 1.135f, arTrfTool[isubindex].localPosition.z);

                                        break;
                                    default: break;
                                }
                            }
                            break;
						// There is no case 1 here, so at step 1 this part keeps its previous
						// position.
						case 7: //냉장고
							{
								switch (index)
								{
									case 2: arTrfTool[isubindex].localPosition = new Vector3(0.437f, 0.523f, arTrfTool[isubindex].localPosition.z);

										break;
									case 3: arTrfTool[isubindex].localPosition = new Vector3(0.428f, 0.51f, arTrfTool[isubindex].localPosition.z);

										break;
									case 4: arTrfTool[isubindex].localPosition = new Vector3(0.425f, 0.495f, arTrfTool[isubindex].localPosition.z);

										break;
									default: break;
								}
							}
							break;
                        default: break;
                    }
                }
                break;
            default: break;
        }
    }

    /// <summary>
    /// Unity calls this for a press over this object's collider; it uses Input.mousePosition.
    /// </summary>
    private void OnMouseDown()
    {
        Vector2 clickPoint = (Vector2)cameraIgnore.ScreenToWorldPoint(Input.mousePosition);
        RaycastHit2D hit = Physics2D.Raycast(clickPoint, Vector2.zero, 100.0f, iIgnoreLayerMask);

        // A FrontEfc collider at the same point means an effect lies in front of the tool, so the
        // press is ignored.
        if (hit.collider != null)
        {
            return;
        }

        // Returns when the tool is not playable, or when it is not sound-only and has no usable
        // animation. Example: bSoundOnly false, bAnim true, controller null → return.
        if (!bPlayable ||
            (!bSoundOnly && (!bAnim || this.animTool.runtimeAnimatorController == null)))
        {
            return;
        }

        // Sound-only has priority, but if its sound is already playing the else-if is tried, so an
        // animated tool can still trigger its animation.
        if (bSoundOnly &&
            asToolTouch != null &&
            asToolTouch.clip != null &&
            !asToolTouch.isPlaying)
        {
            asToolTouch.Play();
        }
        else if (bAnim)
        {
            if (this.animTool.runtimeAnimatorController != null)
            {
                // The touch animation starts only from idle, and its sound plays only when the
                // trigger was set.
                if (!toolState.Equals(eToolState.idle))
                {
                    return;
                }

                this.animTool.SetTrigger("trgTouch");

                if (asToolTouch != null &&
                    asToolTouch.clip != null &&
                    !asToolTouch.isPlaying)
                {
                    asToolTouch.Play();
                }
            }
        }
    }

    public void ShowFairyAnim()
    {
        if (!bAnim ||
            this.animTool.runtimeAnimatorController == null)
        {
            return;
        }

        // Clearing a pending touch trigger keeps an earlier, unconsumed touch from playing after
        // the fairy animation.
        this.animTool.ResetTrigger("trgTouch");
        this.animTool.SetTrigger("trgFairy");
    }

    public void ChangeState(eToolState state)
    {
        // Setting the same state again changes nothing; toolState starts as idle, the enum's
        // default value.
        if (state.Equals(toolState))
        {
            return;
        }
        
        switch(state)
        {
            case eToolState.idle: this.animTool.SetInteger("iState", 0);
                break;
			case eToolState.active: this.animTool.SetInteger("iState", 1);
                break;
            default:
                break;
        }

        toolState = state;
    }
}
