/*
 * Plays a card-reveal effect: the card zooms in, holds, then shrinks to 0.4 scale while sliding to
 * a destination, and hides. Static counters are shared by all instances. i_PlayingCnt counts
 * effects still zooming in, and i_PlayedCnt counts those still visible. SetDepth uses i_PlayedCnt
 * to layer new cards above older ones. SetCardMgr must come before the index-based StartEffect,
 * which reads atlases from it.
 */
using UnityEngine;
using System.Collections;

public class GetCardEfc : MonoBehaviour {

    protected static int i_PlayingCnt = 0;
    protected static int i_PlayedCnt = 0;
    protected static int i_LastIndex = -1;

    protected static readonly Vector3 v3BeforeScale = new Vector3(0.01f, 0.01f, 1.0f);
    protected static readonly Vector3 v3AfterScale = new Vector3(0.4f, 0.4f, 1.0f);

    protected static readonly Vector3 v3SidePosNone = new Vector3(310.0f, 142.0f, 0.0f);
    protected static readonly Vector3 v3SidePosRes = new Vector3(310.0f, -118.0f, 0.0f);
    protected static readonly Vector3 v3SidePosCard = new Vector3(310.0f, -210.0f, 0.0f);

    //마지막 출력에 쓰일 오브젝트
    public GameObject groupCard;
    public TweenPosition twpCard;
    public TweenScale twsCard;
    public AnimationCurve cvZoomIn;
    public AnimationCurve cvZoomOut;
    public ParticleSystem ptcCardEfc;

    //[0] : back or res, [1] : card or food, [2] : back, [3] : athlete or none
    public UISprite[] arUi2dImg;

    protected bool bPlaying = false;

    protected CardMgr cmpCardMgr;

    public static int GetPlayingCount()
    {
        return i_PlayingCnt;
    }

    public static int GetPlayedCount()
    {
        return i_PlayedCnt;
    }

    public bool GetIsPlaying()
    {
        return bPlaying;
    }

    public void SetCardMgr(CardMgr cmpmgr)
    {
        cmpCardMgr = cmpmgr;
    }

    public void SetDepth()
    {
        // Each card gets a block of depths as long as the image array: with 4 images and 2 cards
        // visible, depths run 8 to 11. The block depends on the count at call time, and
        // StartEffect raises that count.
        int iDepth = i_PlayedCnt * arUi2dImg.Length;

        for (int i = 0; i < arUi2dImg.Length; i++)
        {
            arUi2dImg[i].depth = iDepth + i;
        }
    }

    /// <summary>
    /// itype 0 takes the sprite from the card atlas by index, and 1 takes it from the food atlas
    /// for istep; any other value keeps the current sprite. The destination is the start point when
    /// bfull, a side spot chosen by bcard when bside, and otherwise a fixed upper spot.
    /// </summary>
    public void StartEffect(bool bfull, bool bside, bool bcard, int itype, int index, int istep = 0)
    {
        i_PlayingCnt++;
        i_PlayedCnt++;
        bPlaying = true;

        switch (itype)
        {
            case 0:
                arUi2dImg[1].atlas = cmpCardMgr.atlasCard;
                arUi2dImg[1].spriteName = Singleton<TCDataMgr>.Instance.cardDataList[index].Path;
                break;

            case 1:
                arUi2dImg[1].atlas = cmpCardMgr.arAtlasCardFood[istep];
                arUi2dImg[1].spriteName = Singleton<TCDataMgr>.Instance.cardFoodDataWList[istep][index].Path;
                break;
        }

        twpCard.transform.localPosition = twpCard.from;

        if (bfull)
        {
            twpCard.to = twpCard.from;
        }
        else if (bside)
        {
            if (bcard)
            {
                twpCard.to = v3SidePosCard;
            }
            else
            {
                twpCard.to = v3SidePosRes;
            }
        }
        else
        {
            twpCard.to = v3SidePosNone;
        }

        StartCoroutine(ShowEffect());
    }

    public void StartEffect(bool bfull, bool bside, bool bcard, string strpath)
    {
        i_PlayingCnt++;
        i_PlayedCnt++;
        bPlaying = true;

        // Sets only the sprite name, so the atlas left by any earlier call stays in use.
        arUi2dImg[1].spriteName = strpath;

        twpCard.transform.localPosition = twpCard.from;
        if (bfull)
        {
            twpCard.to = twpCard.from;
        }
        else if (bside)
        {
            if (bcard)
            {
                twpCard.to = v3SidePosCard;
            }
            else
            {
                twpCard.to = v3SidePosRes;
            }
        }
        else
        {
            twpCard.to = v3SidePosNone;
        }

        StartCoroutine(ShowEffect());
    }

    protected IEnumerator ShowEffect()
    {
        groupCard.SetActive(true);
        // Both tweens are stopped while their values are reset; PlayForward starts them again.
        twsCard.enabled = false;
        twpCard.enabled = false;
        twsCard.transform.localScale = v3BeforeScale;

        twsCard.from = v3BeforeScale;
        twsCard.to = Vector3.one;
        twsCard.animationCurve = cvZoomIn;

        ptcCardEfc.gameObject.SetActive(true);
        ptcCardEfc.Play();

        twsCard.PlayForward();

        yield return new WaitForSeconds(0.85f);

        twsCard.from = Vector3.one;
        twsCard.to = v3AfterScale;
        twsCard.animationCurve = cvZoomOut;

        twsCard.ResetToBeginning();
        twpCard.ResetToBeginning();
        twsCard.PlayForward();
        twpCard.PlayForward();
        // Zoom-in ends here; i_PlayedCnt drops only after the card hides 0.35 seconds later.
        i_PlayingCnt--;

        yield return new WaitForSeconds(0.35f);
        groupCard.SetActive(false);

        bPlaying = false;
        i_PlayedCnt--;
    }
}
