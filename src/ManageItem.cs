using System.Collections;
using UnityEngine;

/// <summary>
/// 매니지먼트 아이템 텍스트, 버튼 관리
/// </summary>
public class ManageItem : MonoBehaviour
{
    /// <summary>
    /// 아이템 번호
    /// </summary>
    [HideInInspector]
    public int index;

    /// <summary>
    /// 아이템 아이콘 이미지
    /// </summary>
    public UISprite sprIcon;

    /// <summary>
    /// 아이템 레벨
    /// </summary>
    public UILabel lblLevel;

    /// <summary>
    /// 아이템 이름
    /// </summary>
    public UILabel lblName;

    /// <summary>
    /// 아이템 현재 보너스 텍스트
    /// </summary>
    public UILabel lblCurBonus;

    /// <summary>
    /// 레벨 업 골드 텍스트
    /// </summary>
    public UILabel lblLevelUpGold;

    /// <summary>
    /// 아이템 추가 보너스 정보
    /// </summary>
    public UILabel lblBonusAdd;

    /// <summary>
    /// 아이템 남은 가동 시간
    /// </summary>
    public UILabel lblBonusTime;

    /// <summary>
    /// 레벨 업 골드 테이블
    /// </summary>
    public UITable tblPrice;

    /// <summary>
    /// 다중 업그레이드 버튼 그룹 
    /// </summary>
    public GameObject goGroupLvUp;

    /// <summary>
    /// 10레벨 업 텍스트
    /// </summary>
    public UILabel lblLvUp10;

    /// <summary>
    /// 10레벨 업 골드 테이블
    /// </summary>
    public UITable tblPrice10;

    /// <summary>
    /// 10레벨 업 버튼 사운드
    /// </summary>
    public PlayAudioSource plasLvUp10;

    /// <summary>
    /// 10레벨 업 버튼
    /// </summary>
    public GameObject goBtnLv10;

    /// <summary>
    /// 10레벨 업 페이크 버튼
    /// </summary>
    public GameObject goBtnLv10Fake;

    /// <summary>
    /// 100레벨 업 텍스트
    /// </summary>
    public UILabel lblLvUp100;

    /// <summary>
    /// 100레벨 업 골드 테이블
    /// </summary>
    public UITable tblPrice100;

    /// <summary>
    /// 100레벨 업 버튼 사운드
    /// </summary>
    public PlayAudioSource plasLvUp100;

    /// <summary>
    /// 100레벨 업 버튼
    /// </summary>
    public GameObject goBtnLv100;

    /// <summary>
    /// 100레벨 업 페이크 버튼
    /// </summary>
    public GameObject goBtnLv100Fake;

    /// <summary>
    /// 10000레벨 업 텍스트
    /// </summary>
    public UILabel lblLvUp10000;

    /// <summary>
    /// 10000레벨 업 골드 테이블
    /// </summary>
    public UITable tblPrice10000;

    /// <summary>
    /// 10000레벨 업 버튼 사운드
    /// </summary>
    public PlayAudioSource plasLvUp10000;

    /// <summary>
    /// 10000레벨 업 버튼
    /// </summary>
    public GameObject goBtnLv10000;

    /// <summary>
    /// 10000레벨 업 페이크 버튼
    /// </summary>
    public GameObject goBtnLv10000Fake;

    /// <summary>
    /// 시간 바
    /// </summary>
    public UIProgressBar prgBonusTime;

    /// <summary>
    /// 골드로 레벨 업 버튼 사운드
    /// </summary>
    public PlayAudioSource plasBtnLevelUpGold;

    /// <summary>
    /// 골드로 레벨 업 버튼
    /// </summary>
    public GameObject goBtnLevelUpGold;

    /// <summary>
    /// 골드로 레벨 업 페이크 버튼
    /// </summary>
    public GameObject goBtnLevelUpGoldFake;

    /// <summary>
    /// 레벨 업 효과
    /// </summary>
    public TweenAlpha levelUpEfc;

    /// <summary>
    /// 잠김 그룹
    /// </summary>
    public GameObject groupLock;

    /// <summary>
    /// 배지
    /// </summary>
    public GameObject goBadge;

    /// <summary>
    /// 메니저 매니지먼트 관리 객체
    /// </summary>
    [HideInInspector]
    public ManageMgr cmpManageMgr;

    /// <summary>
    /// 멀티 레벨업 버튼 열림 유무
    /// </summary>
    protected bool bMultiLvOpen = false;

    /// <summary>
    /// 멀티 레벨 업 버튼 횟수
    /// </summary>
    protected int iMultiLvCnt = 0;

    /// <summary>
    /// 멀티 레벨 업 버튼 틱
    /// </summary>
    protected float fMultiLvTick = 0f;

    /// <summary>
    /// 활성화 함수
    /// </summary>
    protected void OnEnable()
    {
        // Resets the tap counter and hides the bulk buttons each time the row is shown, so a
        // half-built tap streak never carries over from an earlier activation.
        CloseMultiLv();

        // The coroutine drives the idle timeout; OnDisable stops it, so it is started again on
        // every enable.
        StartCoroutine(CheckMulitLv());
    }

    /// <summary>
    /// 비활성화 함수
    /// </summary>
    protected void OnDisable()
    {
        // Stops the timeout loop while the row is hidden; OnEnable starts a fresh one.
        StopAllCoroutines();
    }

    /// <summary>
    /// 멀티 레벨업 버튼 체크
    /// </summary>
    /// <returns>IEnumerator, 0.1초 후 보여주기 or 끄기</returns>
    protected IEnumerator CheckMulitLv()
    {
        // Runs until the object is disabled, polling every 0.1 s rather than every frame.
        while (true)
        {
            yield return new WaitForSeconds(0.1f);

            if (fMultiLvTick > 0f)
            {
                // Each poll takes off the wait time, so a tick of 2 s runs out after about 20
                // polls with no new tap.
                fMultiLvTick -= 0.1f;

                if (fMultiLvTick <= 0f)
                {
                    // The streak is forgotten when the timer expires, whether or not the group was
                    // opened.
                    iMultiLvCnt = 0;

                    if (bMultiLvOpen)
                    {
                        goGroupLvUp.SetActive(false);
                        bMultiLvOpen = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 멀티 레벨업 버튼 열림 유무를 반환한다
    /// </summary>
    public bool GetMultiOpen()
    {
        // Callers can read whether the bulk level-up group is showing.
        return bMultiLvOpen;
    }

    /// <summary>
    /// 멀티 레벨업 버튼을 켠후 유저입력 시 각각 처리된다
    /// </summary>
    protected void InputMultiLv()
    {
        // While open, a tap only renews the 2 s timer and keeps the group visible.
        if (bMultiLvOpen)
        {
            fMultiLvTick = 2f;
        }
        else
        {
            fMultiLvTick = 2f;
            // The third tap in a row, each within 2 s of the last, opens the 10/100/10000 buttons.
            iMultiLvCnt++;
            if (iMultiLvCnt >= 3)
            {
                goGroupLvUp.SetActive(true);
                bMultiLvOpen = true;
            }
        }
    }

    /// <summary>
    /// 멀티 레벨업 버튼을 닫고 입력 상태를 초기화한다
    /// </summary>
    public void CloseMultiLv()
    {
        // Clearing the tick as well keeps the coroutine from running a later timeout on a closed
        // group.
        fMultiLvTick = 0f;
        iMultiLvCnt = 0;
        bMultiLvOpen = false;
        goGroupLvUp.SetActive(false);
    }

    /// <summary>
    /// 골드로 레벨 업 버튼의 위치를 얻는 함수
    /// </summary>
    public Transform GetUpgradeTransform()
    {
        // Returns the single level-up button's transform, so callers can place things relative to
        // it.
        return goBtnLevelUpGold.GetComponent<Transform>();
    }

    /// <summary>
    /// 시간 바 값 변경하는 함수
    /// </summary>
    /// <param name="fvalue">시간 바 값</param>
    public void SetTime(float fvalue)
    {
        prgBonusTime.value = fvalue;
    }

    /// <summary>
    /// 시간 텍스트 변경하는 함수
    /// </summary>
    /// <param name="itime">시간(초 단위)</param>
    public void SetTimeLabel(int itime)
    {
        // Splits seconds into h:m:s, e.g. 3725 gives 1:02:05. Hours use a grouped,
        // two-digit-minimum format, so 12345 hours shows as 12,345.
        int ihour = itime / 3600;
        itime %= 3600;
        int imin = itime / 60;
        int isec = itime % 60;

        lblBonusTime.text = string.Format("{0:#,00}:{1:00}:{2:00}", ihour, imin, isec);
    }

    /// <summary>
    /// 매니지먼트 아이템 버튼 사운드 설정하는 함수
    /// </summary>
    /// <param name="asUseGold">골드 자원 사운드</param>
    public void SetSound(AudioSource asUseGold)
    {
        // All four level-up buttons spend gold, so they share one gold sound.
        plasBtnLevelUpGold.audioSource = asUseGold;
        plasLvUp10.audioSource = asUseGold;
        plasLvUp100.audioSource = asUseGold;
        plasLvUp10000.audioSource = asUseGold;
    }

    /// <summary>
    /// 매니지먼트 아이템 이름 변경하는 함수
    /// </summary>
    /// <param name="name">인력또는 조직 이름</param>
    public void SetName(string name)
    {
        lblName.text = name;
    }

    /// <summary>
    /// 매니지먼트 아이템 레벨 변경하는 함수
    /// </summary>
    /// <param name="level">인력또는 조직 레벨</param>
    public void SetLevel(int level)
    {
        // A level of 0 or below is shown as locked text rather than "Lv.0".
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
    /// 매니지먼트 아이템 아이콘을 설정하는 함수
    /// </summary>
    /// <param name="iconpath">아이콘 경로</param>
    public void SetIcon(string iconpath)
    {
        sprIcon.spriteName = iconpath;
    }

    /// <summary>
    /// 매니지먼트 아이템  현재 보너스 텍스트 변경하는 함수
    /// </summary>
    /// <param name="strcurBonus">설명</param>
    public void SetBonus(string strcurBonus)
    {
        lblCurBonus.text = strcurBonus;
    }

    /// <summary>
    /// 매니지먼트 아이템 추가 보너스 정보를 텍스트 변경하는 함수
    /// </summary>
    /// <param name="strbonusadd">추가 보너스 정보</param>
    public void SetBonusAdd(string strbonusadd)
    {
        lblBonusAdd.text = strbonusadd;
    }

    /// <summary>
    /// 업그레이드 버튼 변경하는 함수
    /// </summary>
    /// <param name="bGold">골드 버튼 입력</param>
    /// <param name="bGold10">10 레벨 업 버튼 입력</param>
    /// <param name="bGold100">100 레벨 업 버튼 입력</param>
    /// <param name="bGold10000">10000 레벨 업 버튼 입력</param>
    public void SetLevelUpBtn(bool bGold, bool bGold10, bool bGold100, bool bGold10000)
    {
        // Each real button has a fake twin, and exactly one of each pair is shown, so the slot
        // never looks empty.
        goBtnLevelUpGold.SetActive(bGold);
        goBtnLevelUpGoldFake.SetActive(!bGold);

        goBtnLv10.SetActive(bGold10);
        goBtnLv10Fake.SetActive(!bGold10);

        goBtnLv100.SetActive(bGold100);
        goBtnLv100Fake.SetActive(!bGold100);

        goBtnLv10000.SetActive(bGold10000);
        goBtnLv10000Fake.SetActive(!bGold10000);
    }

    /// <summary>
    /// 매니지 아이템 가격 설정하는 함수
    /// </summary>
    /// <param name="strGold">골드 텍스트</param>
    /// <param name="strGold10">10 레벨 업 골드 텍스트</param>
    /// <param name="strGold100">100 레벨 업 골드 텍스트</param>
    /// <param name="strGold10000">10000 레벨 업 골드 텍스트</param>
    public void SetPrice(string strGold, string strGold10, string strGold100, string strGold10000)
    {
        lblLevelUpGold.text = strGold;
        // The label widths change with the price, so each table is marked for relayout.
        tblPrice.repositionNow = true;

        lblLvUp10.text = strGold10;
        tblPrice10.repositionNow = true;

        lblLvUp100.text = strGold100;
        tblPrice100.repositionNow = true;

        lblLvUp10000.text = strGold10000;
        tblPrice10000.repositionNow = true;
    }

    /// <summary>
    /// 매니지 아이템 잠김 그룹 설정하는 함수
    /// </summary>
    /// <param name="bavailable">사용 가능 여부</param>
    public void SetAvailableLock(bool bavailable)
    {
        // The lock overlay is the inverse of availability. The name turns white to read over it.
        groupLock.SetActive(!bavailable);

        if (bavailable)
        {
            lblName.color = Global.CLR_VDarkBrown;
        }
        else
        {
            lblName.color = Color.white;
        }
    }

    /// <summary>
    /// 매니지 아이템 배지 설정하는 함수
    /// </summary>
    /// <param name="bbadge">배지 출력 여부</param>
    public void SetBadge(bool bbadge)
    {
        goBadge.SetActive(bbadge);
    }

    /// <summary>
    /// 레벨 업 시 효과를 켜주는 함수
    /// </summary>
    public void ShowLevelUpEfc()
    {
        levelUpEfc.gameObject.SetActive(true);
        // Rewinding before playing restarts the fade when a level-up comes in mid-animation.
        levelUpEfc.ResetToBeginning();
        levelUpEfc.PlayForward();
    }

    /// <summary>
    /// 레벨업 종료 시 효과를 끔
    /// </summary>
    public void EndLevelUpEfc()
    {
        // Turns the effect off again.
        levelUpEfc.gameObject.SetActive(false);
    }

    /// <summary>
    /// 매니지먼트 버튼 골드로 레벨 업 버튼 누릴 경우
    /// 직원 종류, 수에 해당하는 매니지먼트 업그레이드
    /// </summary>
    public void BtnMarketStaffLevelUpGoldPressed()
    {
        // Each level-up tap also counts toward opening the bulk buttons or keeping them open.
        InputMultiLv();
        cmpManageMgr.BtnMarketStaffLevelUpGoldPressed(index);
    }

    /// <summary>
    /// 매니지먼트 버튼 레벨 업 10 버튼 누릴 경우
    /// </summary>
    public void BtnLevelUpGold10Pressed()
    {
        // Bulk taps count too, which keeps the group open while it is in use.
        InputMultiLv();
        cmpManageMgr.BtnLvUp10Pressed(index);
    }

    /// <summary>
    /// 매니지먼트 버튼 레벨 업 100 버튼 누릴 경우
    /// </summary>
    public void BtnLevelUpGold100Pressed()
    {
        InputMultiLv();
        cmpManageMgr.BtnLvUp100Pressed(index);
    }

    /// <summary>
    /// 매니지먼트 버튼 레벨 업 10000 버튼 누릴 경우
    /// </summary>
    public void BtnLevelUpGold100000Pressed()
    {
        InputMultiLv();
        cmpManageMgr.BtnLvUp10000Pressed(index);
    }
}
