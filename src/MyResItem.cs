using UnityEngine;

/// <summary>
/// 내 자원 아이템 텍스트, 버튼 관리
/// </summary>
public class MyResItem : MonoBehaviour
{
    /// <summary>
    /// 아이템 이미지
    /// </summary>
    public UISprite imgSelf;

    /// <summary>
    /// 보더
    /// </summary>
    public GameObject goBorder;

    /// <summary>
    /// 가림막
    /// </summary>
    public GameObject goCover;

    /// <summary>
    /// 아이템 이미지 설정하는 함수
    /// </summary>
    /// <param name="strpath">경로</param>
    public void SetImg(string strpath)
    {
        imgSelf.spriteName = strpath;
    }

    /// <summary>
    /// 아이템 소유 설정하는 함수
    /// </summary>
    /// <param name="ihave">소유 여부</param>
    public void SetItemHave(int ihave)
    {
        // Only the value 2 counts as owned and shows the border. Any other value shows the cover.
        goCover.SetActive(!ihave.Equals(2));
        // The border is always the opposite of the cover.
        goBorder.SetActive(!goCover.activeSelf);
    }
}
