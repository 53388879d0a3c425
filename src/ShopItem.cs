using UnityEngine;

/// <summary>
/// 상점 아이템 텍스트, 버튼 관리
/// </summary>
public class ShopItem : MonoBehaviour
{
    /// <summary>
    /// 인덱스
    /// </summary>
    [HideInInspector]
    public int index;

    /// <summary>
    /// 상점 종류
    /// </summary>
    [HideInInspector]
    public int ishoptype;

    /// <summary>
    /// 상점 인덱스
    /// </summary>
    [HideInInspector]
    public int ishopindex;

    /// <summary>
    /// 시간 인덱스
    /// </summary>
    [HideInInspector]
    public int ilefttimeindex;

    /// <summary>
    /// 드래그 스크롤뷰
    /// </summary>
    public UIDragScrollView[] arDragSV;

    /// <summary>
    /// 아이템 아이콘
    /// </summary>
    public UISprite ui2dIcon;

    /// <summary>
    /// 아이템 레벨 텍스트
    /// </summary>
    public UILabel lblLevel;

    /// <summary>
    /// 아이템 이름
    /// </summary>
    public UILabel lblName;

    /// <summary>
    /// 아이템 설명
    /// </summary>
    public UILabel lblDesc;

    /// <summary>
    /// 구매 완료
    /// </summary>
    public UILabel lblBuyComp;

    /// <summary>
    /// 최대 텍스트
    /// </summary>
    public UILabel lblBuyMax;

    /// <summary>
    /// 구매 현금
    /// </summary>
    public UILabel lblBuyCash;

    /// <summary>
    /// 구매 다이아
    /// </summary>
    public UILabel lblBuyDia;

    /// <summary>
    /// 구매 광고 시청
    /// </summary>
    public UILabel lblBuyAds;

    /// <summary>
    /// 광고 시청 남은 시간
    /// </summary>
    public UILabel lblBuyTime;

    /// <summary>
    /// 레벨 업 다이아
    /// </summary>
    public UILabel lblUpgradeDia;

    /// <summary>
    /// 추가 효과
    /// </summary>
    public UILabel lblAddEfcDia;

    /// <summary>
    /// 이름/레벨 테이블
    /// </summary>
    public UITable tblNameLv;

    /// <summary>
    /// 구매 다이아 테이블
    /// </summary>
    public UITable tblBuyDia;

    /// <summary>
    /// 구매 광고 시청 테이블
    /// </summary>
    public UITable tblBuyAds;

    /// <summary>
    /// 레벨 업 테이블
    /// </summary>
    public UITable tblUpgradeDia;

    /// <summary>
    /// 상세보기 버튼
    /// </summary>
    public GameObject goBtnInfo;

    /// <summary>
    /// 구매 현금
    /// </summary>
    public GameObject goBtnCash;

    /// <summary>
    /// 구매 다이아
    /// </summary>
    public GameObject goBtnDia;

    /// <summary>
    /// 구매 광고 시청
    /// </summary>
    public GameObject goBtnAds;

    /// <summary>
    /// 시간 구매
    /// </summary>
    public GameObject goTimeBuy;

    /// <summary>
    /// 버튼 업그레이드 다이아
    /// </summary>
    public GameObject goBtnUpgradeDia;

    /// <summary>
    /// 버튼 업그레이드 다이아 페이크
    /// </summary>
    public GameObject goBtnUpgradeDiaFake;

    /// <summary>
    /// 구매 완료
    /// </summary>
    public GameObject goBuyComp;

    /// <summary>
    /// 최대
    /// </summary>
    public GameObject goBuyMax;

    /// <summary>
    /// 업그레이드 다이아 그룹
    /// </summary>
    public GameObject goGroupUpgradeDia;

    /// <summary>
    /// 상점 숨김 버튼
    /// </summary>
    public GameObject goBtnHide;

    /// <summary>
    /// 준비 페이크
    /// </summary>
    public GameObject goPrepFake;

    /// <summary>
    /// 구매 시 효과
    /// </summary>
    public TweenAlpha buyEfc;

    /// <summary>
    /// 구매 현금 버튼 사운드
    /// </summary>
    public PlayAudioSource plasBtnBuyCash;

    /// <summary>
    /// 구매 다이아 버튼 사운드
    /// </summary>
    public PlayAudioSource plasBtnBuyDia;

    /// <summary>
    /// 구매 광고 시청 버튼 사운드
    /// </summary>
    public PlayAudioSource plasBtnBuyAds;

    /// <summary>
    /// 업그레이드 다이아 버튼 사운드
    /// </summary>
    public PlayAudioSource plasBtnUpgradeDia;

    /// <summary>
    /// 숨김 버튼 사운드
    /// </summary>
    public PlayAudioSource plasBtnHide;

    /// <summary>
    /// 로딩
    /// </summary>
    protected bool bLoading = false;

    /// <summary>
    /// ShopMgr 연결
    /// </summary>
    [HideInInspector]
    public ShopMgr cmpShopMgr;

    /// <summary>
    /// 상점 버튼 사운드를 설정하는 함수
    /// </summary>
    /// <param name="asUseCash">현금 자원 사운드</param>
    /// <param name="asUseDia">다이아 자원 사운드</param>
    /// <param name="asCommon">일반 자원 사운드</param>
    public void SetSound(AudioSource asUseCash, AudioSource asUseDia, AudioSource asCommon)
    {
        // Cash and diamond buttons take their own spend sounds. Ads and hide use the common sound.
        plasBtnBuyCash.audioSource = asUseCash;
        plasBtnBuyDia.audioSource = asUseDia;
        plasBtnBuyAds.audioSource = asCommon;
        plasBtnUpgradeDia.audioSource = asUseDia;
        plasBtnHide.audioSource = asCommon;
    }

    /// <summary>
    /// 버튼 언어 변경
    /// </summary>
    public void ChangeLanguage()
    {
        lblBuyComp.text = LocalizationText.GetText("all_buycomp");
        lblBuyMax.text = LocalizationText.GetText("all_max");
        lblBuyAds.text = LocalizationText.GetText("all_ads");

        // The ads label text changes with the language, so its table is marked for relayout.
        tblBuyAds.repositionNow = true;
    }

    /// <summary>
    /// 아이템 레벨 변경하는 함수
    /// </summary>
    /// <param name="ilevel">레벨</param>
    /// <param name="bshow">레벨 표시 여부</param>
    public void SetLevel(int ilevel, bool bshow)
    {
        // The text is set even when hidden. Levels of 0 or below never show.
        lblLevel.gameObject.SetActive(bshow && ilevel > 0);
        lblLevel.text = string.Format("Lv.{0:#,0}", ilevel);

        // The level label showing or hiding shifts the name, so the table is marked for relayout.
        tblNameLv.repositionNow = true;
    }

    /// <summary>
    /// 아이템 이름 변경하는 함수
    /// </summary>
    /// <param name="strname">이름</param>
    public void SetName(string strname)
    {
        lblName.text = strname;
    }

    /// <summary>
    /// 아이템 설명 변경하는 함수
    /// </summary>
    /// <param name="strdesc">설명</param>
    public void SetDesc(string strdesc)
    {
        lblDesc.text = strdesc;
    }

    /// <summary>
    /// 아이템 아이콘을 설정하는 함수
    /// </summary>
    /// <param name="strpath">경로</param>
    public void SetIcon(string strpath)
    {
        ui2dIcon.spriteName = strpath;
    }

    /// <summary>
    /// 아이템 가격 변경하는 함수
    /// </summary>
    /// <param name="buyprice">구매 가격</param>
    public void SetPrice(float buyprice)
    {
        // One number fills both forms: cash with two decimals, diamonds rounded half up. 4.5 shows
        // as $4.50 and 5.
        lblBuyCash.text = string.Format("${0:#,0.00}", buyprice);
        lblBuyDia.text = string.Format("{0:#,0}", (int)(buyprice + 0.5f));
        // The upgrade price always matches the diamond price.
        lblUpgradeDia.text = lblBuyDia.text;

        tblBuyDia.repositionNow = true;
        tblUpgradeDia.repositionNow = true;
    }

    /// <summary>
    /// 아이템 가격 변경하는 함수
    /// </summary>
    /// <param name="price">구매 가격</param>
    public void SetPrice(string price)
    {
        // A preformatted string goes to all three labels as it is.
        lblBuyCash.text = price;
        lblBuyDia.text = price;
        lblUpgradeDia.text = lblBuyDia.text;

        tblBuyDia.repositionNow = true;
        tblUpgradeDia.repositionNow = true;
    }

    /// <summary>
    /// 아이템 추가 효과 변경하는 함수
    /// </summary>
    /// <param name="addefc">추가 효과</param>
    public void SetEffectAdd(string addefc)
    {
        lblAddEfcDia.text = addefc;
    }

    /// <summary>
    /// 숨김버튼 활성화/비활성화 설정하는 함수
    /// </summary>
    /// <param name="bhide">숨김 여부</param>
    /// <param name="ilevel">아이템 레벨</param>
    public void SetBtnHideAvailable(bool bhide, int ilevel = 0)
    {
        goBtnHide.SetActive(false);
    }

    /// <summary>
    /// 버튼 활성화/비활성화 설정하는 함수
    /// </summary>
    public void SetBtnAvailable(int ibuytype, int ibuymulti, int ibuycount, int ilevel = 0, int imaxlevel = 0)
    {
        // The flag is set for the whole update and blocks button handlers, which check it.
        bLoading = true;

        switch (ibuytype)
        {
            // Type 2 is cash only. If ibuymulti is 0 the item can be bought again and again.
            // Otherwise it is bought once, and a count of 1 or more shows it as purchased.
            case 2:
                goBtnDia.SetActive(false);
                goBtnAds.SetActive(false);
                goTimeBuy.SetActive(false);
                goBtnUpgradeDia.SetActive(false);
                goBtnUpgradeDiaFake.SetActive(false);
                goGroupUpgradeDia.SetActive(false);
                goBuyMax.SetActive(false);

                if (ibuymulti == 0)
                {
                    goBtnCash.SetActive(true);
                    goBtnCash.SetActive(true);
                    goPrepFake.SetActive(false);
                    goBuyComp.SetActive(false);
                }
                else
                {
                    goBtnCash.SetActive(ibuycount < 1);
                    goBuyComp.SetActive(!goBtnCash.activeSelf);
                    goBtnCash.SetActive(ibuycount < 1);
                    goBuyComp.SetActive(!goBtnCash.activeSelf);
                    goPrepFake.SetActive(false);
                }
                break;
            // Type 1 is diamonds. A nonzero imaxlevel makes it a levelled item, with buy, upgrade
            // or max states.
            case 1:
                goBtnCash.SetActive(false);
                goBtnAds.SetActive(false);
                goTimeBuy.SetActive(false);
                goPrepFake.SetActive(false);

                if (imaxlevel != 0)
                {
                    // Not yet owned, so the plain diamond buy button is shown.
                    if (ilevel < 1)
                    {
                        goBuyComp.SetActive(false);
                        goBuyMax.SetActive(false);
                        goBtnDia.SetActive(true);
                        goBtnUpgradeDia.SetActive(false);
                        goBtnUpgradeDiaFake.SetActive(false);
                        goGroupUpgradeDia.SetActive(false);
                    }
                    else if (imaxlevel > 0 && ilevel >= imaxlevel)
                    {
                        goBtnDia.SetActive(false);
                        goBtnUpgradeDia.SetActive(false);
                        goBuyComp.SetActive(false);
                        goBuyMax.SetActive(true);
                        goBtnUpgradeDiaFake.SetActive(false);
                        goGroupUpgradeDia.SetActive(false);
                    }
                    else
                    {
                        goBuyComp.SetActive(false);
                        goBuyMax.SetActive(false);
                        // If owned and below max, ibuymulti chooses between rebuying and the
                        // upgrade group.
                        if (ibuymulti == 0)
                        {
                            goBtnDia.SetActive(true);
                            goBtnUpgradeDia.SetActive(false);
                            goBtnUpgradeDiaFake.SetActive(false);
                            goGroupUpgradeDia.SetActive(false);
                        }
                        else
                        {
                            goBtnDia.SetActive(false);
                            goBtnUpgradeDia.SetActive(true);
                            goBtnUpgradeDiaFake.SetActive(false);
                            goGroupUpgradeDia.SetActive(true);
                        }
                    }
                }
                else
                {
                    goBtnCash.SetActive(false);
                    goBtnUpgradeDia.SetActive(false);
                    goBtnUpgradeDiaFake.SetActive(false);
                    goGroupUpgradeDia.SetActive(false);
                    goBuyMax.SetActive(false);
                    if (ibuymulti == 0)
                    {
                        goBtnDia.SetActive(true);
                        goBuyComp.SetActive(false);
                    }
                    else
                    {
                        // Without a max level, the item can be bought up to ibuymulti times, then
                        // it shows as purchased.
                        goBtnDia.SetActive(ibuycount < ibuymulti);
                        goBuyComp.SetActive(!goBtnDia.activeSelf);
                    }
                }
                break;
            // Type 3 leaves the ads and timer objects as they are, so SetBuyTime controls them.
            case 3:
                goBtnCash.SetActive(false);
                goBtnDia.SetActive(false);
                goBtnUpgradeDia.SetActive(false);
                goBtnUpgradeDiaFake.SetActive(false);
                goGroupUpgradeDia.SetActive(false);
                goBuyComp.SetActive(false);
                goBuyMax.SetActive(false);
                goPrepFake.SetActive(false);
                break;
            // Any other type shows the item only as purchased.
            default:
                goBtnCash.SetActive(false);
                goBtnDia.SetActive(false);
                goBtnAds.SetActive(false);
                goBtnUpgradeDia.SetActive(false);
                goBtnUpgradeDiaFake.SetActive(false);
                goGroupUpgradeDia.SetActive(false);
                goBuyComp.SetActive(true);
                goBuyMax.SetActive(false);
                goPrepFake.SetActive(false);
                break;
        }

        bLoading = false;
    }

    /// <summary>
    /// 상세보기 버튼을 활성화/비활성화 하는 함수
    /// </summary>
    /// <param name="binfo">버튼 활성화 여부</param>
    public void SetBtnInfo(bool binfo)
    {
        goBtnInfo.SetActive(binfo);
    }

    /// <summary>
    /// 드래그 가능 여부를 설정하는 함수
    /// </summary>
    /// <param name="bdraggable">드래그 가능 여부</param>
    public void SetDraggable(bool bdraggable)
    {
        // Turns scroll dragging on or off for every drag area in the row.
        for (int i = 0; i < arDragSV.Length; i++)
        {
            arDragSV[i].enabled = bdraggable;
        }
    }

    /// <summary>
    /// 구매 시간을 설정하는 함수
    /// </summary>
    /// <param name="imin">분</param>
    /// <param name="isec">초</param>
    public void SetBuyTime(int imin, int isec)
    {
        lblBuyTime.text = string.Format("{0:00}:{1:00}", imin, isec);
        // At 00:00 the ad button becomes available. Otherwise the countdown is shown instead.
        if (isec < 1 && imin < 1)
        {
            goBtnAds.SetActive(true);
            goTimeBuy.SetActive(false);
        }
        else
        {
            goBtnAds.SetActive(false);
            goTimeBuy.SetActive(true);
        }
    }

    /// <summary>
    /// 구매 시 효과를 켜주는 함수
    /// </summary>
    public void ShowBuyEfc()
    {
        buyEfc.gameObject.SetActive(true);
        // Restarts the purchase fade if it is playing.
        buyEfc.ResetToBeginning();
        buyEfc.PlayForward();
    }

    /// <summary>
    /// 레벨업 종료 시 효과를 끔
    /// </summary>
    public void EndLevelUpEfc()
    {
        buyEfc.gameObject.SetActive(false);
    }

    /// <summary>
    /// 구매 버튼 누를시 아이템 구매 or 레벨업
    /// </summary>
    public void BtnBuyShopPressed()
    {
        // Taps are ignored while a button state update is running.
        if (bLoading)
        {
            return;
        }

        bLoading = true;

        cmpShopMgr.BtnBuyShopPressed(ishoptype, ishopindex);

        bLoading = false;
    }

    /// <summary>
    /// 숨김 버튼 누를시 처리
    /// </summary>
    public void BtnHideShopPressed()
    {
        if (bLoading)
        {
            return;
        }

        bLoading = true;

        bLoading = false;
    }

    /// <summary>
    /// 상세보기 버튼 눌렀을 때 아이템 정보 창 띄우기
    /// </summary>
    public void BtnInfoPressed()
    {
        // Ignored while the flag is set.
        if (bLoading)
        {
            return;
        }

        bLoading = true;

        cmpShopMgr.BtnItemInfoPressed(ishoptype, ishopindex);

        bLoading = false;
    }
}
