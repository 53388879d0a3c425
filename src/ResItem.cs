using UnityEngine;

/// <summary>
/// 자원 아이템 텍스트, 버튼 관리
/// </summary>
public class ResItem : MonoBehaviour
{
    /// <summary>
    /// 아이템 번호
    /// </summary>
    [HideInInspector]
    public int index;

    /// <summary>
    /// 자기 이미지
    /// </summary>
    public UISprite imgSelf;

    /// <summary>
    /// 선택 그룹
    /// </summary>
    public GameObject goSelect;

    /// <summary>
    /// 사용 그룹
    /// </summary>
    public GameObject goUse;

    /// <summary>
    /// 가짐 그룹
    /// </summary>
    public GameObject goCover;

    /// <summary>
    /// 배지
    /// </summary>
    public GameObject goBadge;

    /// <summary>
    /// 선택 버튼 플레이 사운드
    /// </summary>
    public PlayAudioSource plasBtnSelectSelf;

    /// <summary>
    /// ResMgr 연결
    /// </summary>
    [HideInInspector]
    public ResMgr cmpResMgr;

    /// <summary>
    /// 자원 아이템 버튼 사운드 설정하는 함수
    /// </summary>
    /// <param name="asCommon">일반 자원 사운드</param>
    public void SetSound(AudioSource asCommon)
    {
        // Selection uses the common sound.
        plasBtnSelectSelf.audioSource = asCommon;
    }
    /// <summary>
    /// 자원 이미지 설정하는 함수
    /// </summary>
    /// <param name="strpath">경로</param>
    public void SetImg(string strpath)
    {
        imgSelf.spriteName = strpath;
    }

    /// <summary>
    /// 자원 사용가능 설정하는 함수
    /// </summary>
    /// <param name="bavail">사용 여부</param>
    public void SetItemAvailable(bool bavail)
    {
        // Unavailable resources are shown with the cover.
        goCover.SetActive(!bavail);
    }

    /// <summary>
    /// 자원 배지 설정하는 함수
    /// </summary>
    /// <param name="bactive">활성화 여부</param>
    public void SetBadge(bool bactive)
    {
        goBadge.SetActive(bactive);
    }

    /// <summary>
    /// 자원 사용 설정하는 함수
    /// </summary>
    /// <param name="bused">사용 여부</param>
    public void SetItemUsed(bool bused)
    {
        goUse.SetActive(bused);

        if(bused)
        {
            // Putting a resource in use clears its badge.
            goBadge.SetActive(false);
        }
    }

    /// <summary>
    /// 자원 선택 설정하는 함수
    /// </summary>
    /// <param name="bselected">선택 여부</param>
    public void SetItemSelected(bool bselected)
    {
        goSelect.SetActive(bselected);
    }

    /// <summary>
    /// 자원을 선택한 경우 처리함수
    /// </summary>
    public void BtnResPressed()
    {
        // Reports this row's index to the manager.
        cmpResMgr.BtnSelectItem(index);
    }
}
