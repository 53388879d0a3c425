/*
 * Shows a short text popup that switches between a left and a right placement on each play. Each
 * call sets the start position, tilt and tween endpoints for the chosen side, then restarts the
 * scale and position tweens together. DisableSelf hides the popup and clears the flag that
 * IsPlaying reports.
 */
using UnityEngine;

/// <summary>
/// 합성버튼 터치시 나타나는 머시기
/// </summary>
public class SecTapEfc : MonoBehaviour
{
    protected static readonly Quaternion QTN_Left = Quaternion.Euler(0f, 0f, 30f);
    protected static readonly Quaternion QTN_Right = Quaternion.Euler(0f, 0f, -30f);
    protected static readonly Quaternion QTN_Reverse = Quaternion.Euler(0f, 180f, 0f);

    protected static readonly Vector3 V3_LeftFrom = new Vector3(-18, 128, 0);
    protected static readonly Vector3 V3_LeftTo = new Vector3(-64, 206, 0);
    protected static readonly Vector3 V3_RightFrom = new Vector3(128, 128, 0);
    protected static readonly Vector3 V3_RightTo = new Vector3(174, 206, 0);

    /// <summary>
    /// Static, so all instances share one alternating side. It is flipped before use, so the first
    /// play after load goes left.
    /// </summary>
    protected static bool b_Right = true;
    protected bool bPlaying = false;

    public Transform trfSelf;
    public Transform trfSub;

    public TweenPosition twpSelf;
    public TweenScale twsSelf;

    public UILabel lblText;

    /// <summary>
    /// 이펙트 재생
    /// </summary>
    /// <param name="strtext">텍스트</param>
    public void PlayEffect(string strtext)
    {
        bPlaying = true;
        b_Right = !b_Right;

        lblText.text = strtext;

        if (b_Right)
        {
            trfSelf.localPosition = V3_RightFrom;
            twpSelf.from = V3_RightFrom;
            twpSelf.to = V3_RightTo;

            trfSelf.localRotation = QTN_Right;
            // The right side mirrors the child 180 degrees about Y. The left branch resets it to
            // identity so a reused popup does not stay mirrored.
            trfSub.localRotation = QTN_Reverse;
        }
        else
        {
            trfSelf.localPosition = V3_LeftFrom;
            twpSelf.from = V3_LeftFrom;
            twpSelf.to = V3_LeftTo;

            trfSelf.localRotation = QTN_Left;
            trfSub.localRotation = Quaternion.identity;
        }

        gameObject.SetActive(true);
        // Both tweens restart from their start values, so replaying mid-animation begins over.
        twsSelf.ResetToBeginning();
        twpSelf.ResetToBeginning();
        twsSelf.PlayForward();
        twpSelf.PlayForward();
    }

    /// <summary>
    /// 자신을 끄기
    /// </summary>
    public void DisableSelf()
    {
        gameObject.SetActive(false);
        bPlaying = false;
    }

    /// <summary>
    /// 재생 중 유무
    /// </summary>
    /// <returns>재생 중 유무</returns>
    public bool IsPlaying()
    {
        return bPlaying;
    }
}
