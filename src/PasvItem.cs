using UnityEngine;

/// <summary>
/// 유전돌연변이 인덱스 관리
/// </summary>
public class PasvItem : MonoBehaviour
{
    /// <summary>
    /// 인덱스
    /// </summary>
    [HideInInspector]
    public int index;

    /// <summary>
    /// 이미지
    /// </summary>
    public UISprite imgSelf;

    /// <summary>
    /// 레벨 라벨
    /// </summary>
    public UILabel lblLevel;

    /// <summary>
    /// 이름 라벨
    /// </summary>
    public UILabel lblName;

    /// <summary>
    /// 효과 라벨
    /// </summary>
    public UILabel lblEffect;

    /// <summary>
    /// 가격 라벨
    /// </summary>
    public UILabel lblPrice;

    /// <summary>
    /// 추가 효과 라벨
    /// </summary>
    public UILabel lblAddEfc;

    /// <summary>
    /// 최대 라벨
    /// </summary>
    public UILabel lblMax;

    /// <summary>
    /// 잠금 라벨
    /// </summary>
    public UILabel lblLock;

    /// <summary>
    /// 가격 테이블
    /// </summary>
    public UITable tblPrice;

    /// <summary>
    /// 업그레이드 버튼 사운드
    /// </summary>
    public PlayAudioSource plasBtnUpgrade;

    /// <summary>
    /// 업그레이드 버튼
    /// </summary>
    public GameObject goBtnLevelUp;

    /// <summary>
    /// 최대 이미지
    /// </summary>
    public GameObject goSprMax;

    /// <summary>
    /// 사용 그룹
    /// </summary>
    public GameObject goGroupDisable;

    /// <summary>
    /// 변경 효과
    /// </summary>
    public TweenAlpha levelUpEfc;

    /// <summary>
    /// 로딩
    /// </summary>
    protected bool bLoading = false;

    /// <summary>
    /// CertMgr 연결
    /// </summary>
    [HideInInspector]
    public CertMgr cmpCertMgr;

    /// <summary>
    /// 언어 변경하는 함수
    /// </summary>
    public void ChangeLanguage()
    {
        // The max label is the only fixed text here, so it is the only one set on a language
        // change.
        lblMax.text = LocalizationText.GetText("all_max");
    }

    /// <summary>
    /// 버튼 사운드를 설정하는 함수
    /// </summary>
    /// <param name="asUseDia">다이아 자원 사운드</param>
    public void SetSound(AudioSource asUseDia)
    {
        // The upgrade spends diamonds, so it uses the diamond sound.
        plasBtnUpgrade.audioSource = asUseDia;
    }

    /// <summary>
    /// 레벨을 변경하는 함수
    /// </summary>
    /// <param name="level">레벨</param>
    public void SetLevel(int level)
    {
        // Zero or below shows the locked text.
        if(level > 0)
        {
            lblLevel.text = string.Format("Lv.{0:#,0}", level);
        }
        else
        {
            lblLevel.text = LocalizationText.GetText("all_lock");
        }
    }

    /// <summary>
    /// 오픈 레벨을 변경하는 함수
    /// </summary>
    /// <param name="openlv">오픈 레벨</param>
    public void SetOpenLv(int openlv)
    {
        // The localized string is a format pattern and takes the unlock level as its argument.
        lblLock.text = string.Format(LocalizationText.GetText("all_ulockcookline"), openlv);
    }

    /// <summary>
    /// 유전돌연변이 이름 변경하는 함수
    /// </summary>
    /// <param name="strname">이름</param>
    public void SetName(string strname)
    {
        lblName.text = strname;
    }

    /// <summary>
    /// 유전돌연변이 아이콘 변경하는 함수
    /// </summary>
    /// <param name="strpath">경로</param>
    public void SetIcon(string strpath)
    {
        imgSelf.spriteName = strpath;
    }

    /// <summary>
    /// 유전돌연변이 설명을 변경하는 함수
    /// </summary>
    /// <param name="strdesc">설명</param>
    public void SetDesc(string strdesc)
    {
        lblEffect.text = strdesc;
    }

    /// <summary>
    /// 유전돌연변이 추가 효과을 변경하는 함수
    /// </summary>
    /// <param name="itype">종류</param>
    /// <param name="addefc">추가 효과</param>
    public void SetAddEffect(int itype, int addefc)
    {
        // The type picks the scale. Type 0 is stored in thousandths and shown as a percent: 25
        // gives +2.5%. Type 1 is stored in tenths: 25 gives +2.5. Other types leave the label
        // unchanged.
        switch (itype)
        {
            case 0:
                lblAddEfc.text = string.Format("+{0:P1}", addefc / 1000f);
                break;
            case 1:
                lblAddEfc.text = string.Format("+{0}", addefc / 10f);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 유전돌연변이 가격 변경하는 함수
    /// </summary>
    /// <param name="price">레벨 업 가격</param>
    public void SetPrice(string price)
    {
        lblPrice.text = price;
        // The price text width changes, so the table is marked for relayout.
        tblPrice.repositionNow = true;
    }

    /// <summary>
    /// 유전돌연변이 사용 가능 유무 변경하는 함수
    /// </summary>
    /// <param name="benable">사용 여부</param>
    /// <param name="bmax">최대 레벨 여부</param>
    public void SetItemEnable(bool benable, bool bmax)
    {
        // A disabled item hides both the button and the max mark. An enabled one shows exactly one
        // of them, depending on bmax.
        goGroupDisable.SetActive(!benable);
        goBtnLevelUp.SetActive(benable && !bmax);
        goSprMax.SetActive(benable && bmax);
    }

    /// <summary>
    /// 유전돌연변이 변경 시 효과를 켜주는 함수
    /// </summary>
    public void ShowLevelUpEfc()
    {
        levelUpEfc.gameObject.SetActive(true);
        // Restarts the fade if it is already playing.
        levelUpEfc.ResetToBeginning();
        levelUpEfc.PlayForward();
    }

    /// <summary>
    /// 변경 종료 시 효과를 끔
    /// </summary>
    public void EndLevelUpEfc()
    {
        levelUpEfc.gameObject.SetActive(false);
    }

    /// <summary>
    /// 강화 버튼 누를시 업그레이드함수 실행
    /// </summary>
    public void BtnUpgradePressed()
    {
        cmpCertMgr.BtnUpgradePasv(index);
    }
}
