using UnityEngine;

/// <summary>
/// 상점 탭 아이템 관리
/// </summary>
public class ShopTabItem : MonoBehaviour
{
    /// <summary>
    /// 인덱스
    /// </summary>
    public int inum;

    /// <summary>
    /// 상점 관리
    /// </summary>
    public ShopMgr cmpShopMgr;

    /// <summary>
    /// 토글 클릭 여부가 변경되면 처리하는 함수
    /// </summary>
    /// <param name="bItem">토글 선택 여부</param>
    public void ChangeToggleItem(bool bItem)
    {
        // Only the toggle that turns on tells the shop manager, not the one turning off.
        if (bItem)
        {
            cmpShopMgr.BtnSelectTabItem(inum);
        }
    }
}
