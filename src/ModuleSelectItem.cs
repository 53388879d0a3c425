using UnityEngine;

/// <summary>
/// 모듈 셀렉트 아이템 관리
/// </summary>
public class ModuleSelectItem : MonoBehaviour
{
    /// <summary>
    /// 아이템 종류
    /// </summary>
    protected int type;

    /// <summary>
    /// 인덱스
    /// </summary>
    protected int index;

    /// <summary>
    /// 셀렉 아이템 이미지
    /// </summary>
    public UISprite imgSelf;

    /// <summary>
    /// 스킨 이미지
    /// </summary>
    public UISprite imgSkin;

    /// <summary>
    /// 스킨 그림자 이미지
    /// </summary>
    public UISprite imgSkinShadow;

    /// <summary>
    /// 선택 그룹
    /// </summary>
    public GameObject goSelect;

    /// <summary>
    /// 사용 그룹
    /// </summary>
    public GameObject goUse;

    /// <summary>
    /// 막기 그룹
    /// </summary>
    public GameObject goCover;

    /// <summary>
    /// 배지
    /// </summary>
    public GameObject goBadge;

    /// <summary>
    /// 선택 사운드
    /// </summary>
    public PlayAudioSource plasBtnSelectSelf;

    /// <summary>
    /// 너비
    /// </summary>
    protected int iWidth;

    /// <summary>
    /// 높이
    /// </summary>
    protected int iHeight;

    /// <summary>
    /// 커스텀 관리
    /// </summary>
    [HideInInspector]
    public CustomMgr cmpCustomMgr;

    /// <summary>
    /// 활성화 시 넓이와 높이 초기화
    /// </summary>
    private void Awake()
    {
        // Keeps the frame's authored size as the box that icons are fitted into later.
        iWidth = imgSelf.width;
        iHeight = imgSelf.height;
    }

    /// <summary>
    /// 셀렉 아이템 사운드 설정
    /// </summary>
    /// <param name="asCommon">일반 사운드</param>
    public void SetSound(AudioSource asCommon)
    {
        // The select sound uses the common sound.
        plasBtnSelectSelf.audioSource = asCommon;
    }

    /// <summary>
    /// 셀렉 아이템 정보 설정
    /// </summary>
    /// <param name="itype">아이템 종류</param>
    /// <param name="inum">아이템 번호</param>
    /// <param name="path">아이템 주소</param>
    /// <param name="bselected">선택 여부</param>
    /// <param name="bused">사용 여부</param>
    public void SetItemInfo(int itype, int inum, string path, bool bselected, bool bused)
    {
        type = itype;
        index = inum;

        // The sprite form hides the colour swatch. The colour overload does the reverse.
        imgSelf.gameObject.SetActive(true);
        imgSkin.gameObject.SetActive(false);
        // Only types below 7 switch atlas. Other types keep whatever atlas is already set.
        if (itype < 7)
        {
            imgSelf.atlas = cmpCustomMgr.arAtlasIcon[itype];
        }
        imgSelf.spriteName = path;
        // The icon takes its native size first, then is shrunk only if it overflows the box.
        imgSelf.MakePixelPerfect();

        if(imgSelf.width > iWidth || imgSelf.height > iHeight)
        {
            if (!path.Equals("none"))
            {
                // Scales by the smaller ratio to keep the aspect ratio. For a 100×100 box and a
                // 200×150 sprite, the factors are 0.5 and 0.67, so the sprite becomes 100×75.
                float fwidth = (float)iWidth / (float)imgSelf.width;
                float fheight = (float)iHeight / (float)imgSelf.height;

                if(fwidth < fheight)
                {
                    imgSelf.width = (int)(imgSelf.width * fwidth);
                    imgSelf.height = (int)(imgSelf.height * fwidth);
                }
                else
                {
                    imgSelf.width = (int)(imgSelf.width * fheight);
                    imgSelf.height = (int)(imgSelf.height * fheight);
                }
            }
        }

        // "none" always fills the whole box, whatever size the sprite had.
        if (path.Equals("none"))
        {
            imgSelf.width = iWidth;
            imgSelf.height = iHeight;
        }

        goUse.SetActive(bused);
        goSelect.SetActive(bselected);
    }

    /// <summary>
    /// 셀렉 아이템 정보 설정
    /// </summary>
    /// <param name="itype">아이템 종류</param>
    /// <param name="inum">아이템 번호</param>
    /// <param name="skin">아이템 스킨</param>
    /// <param name="skinshadow">아이템 스킨 그림자</param>
    /// <param name="bselected">선택 여부</param>
    /// <param name="bused">사용 여부</param>
    public void SetItemInfo(int itype, int inum, Color skin, Color skinshadow, bool bselected, bool bused)
    {
        type = itype;
        index = inum;

        // The colour overload shows a tinted skin swatch instead of an icon.
        imgSelf.gameObject.SetActive(false);
        imgSkin.gameObject.SetActive(true);

        imgSkin.color = skin;
        imgSkinShadow.color = skinshadow;

        goUse.SetActive(bused);
        goSelect.SetActive(bselected);
    }

    /// <summary>
    /// 셀렉 아이템 사용가능 설정 하는 함수
    /// </summary>
    /// <param name="bavail">사용 여부</param>
    public void SetItemAvailable(bool bavail)
    {
        // The cover is shown when the item is not available.
        goCover.SetActive(!bavail);
    }

    /// <summary>
    /// 셀렉 아이템 배지 설정 하는 함수
    /// </summary>
    /// <param name="bactive">활성화 여부</param>
    public void SetBadge(bool bactive)
    {
        goBadge.SetActive(bactive);
    }

    /// <summary>
    /// 셀렉 아이템 사용 설정 하는 함수
    /// </summary>
    /// <param name="bused">사용 여부</param>
    public void SetItemUsed(bool bused)
    {
        goUse.SetActive(bused);

        if (bused)
        {
            // Using an item clears its badge. Un-using it leaves the badge off.
            goBadge.SetActive(false);
        }
    }

    /// <summary>
    /// 셀렉 아이템 선택 설정 하는 함수
    /// </summary>
    /// <param name="bselected">선택 여부</param>
    public void SetItemSelected(bool bselected)
    {
        goSelect.SetActive(bselected);
    }

    /// <summary>
    /// 셀렉 아이템을 선택한 경우 처리함수
    /// </summary>
    public void BtnSelectedItem()
    {
        // Passes the stored type and index to the manager. These are set by SetItemInfo.
        cmpCustomMgr.BtnSelectItem(type, index);
    }
}
