using UnityEngine;

/// <summary>
/// 모듈 탭 아이템 관리
/// </summary>
public class ModuleTabItem : MonoBehaviour
{
    /// <summary>
    /// 인덱스
    /// </summary>
    public int inum;

    /// <summary>
    /// 커스텀 관리
    /// </summary>
    public CustomMgr cmpCustomMgr;

    /// <summary>
    /// 토글 클릭 여부가 변경되면 처리하는 함수
    /// </summary>
    /// <param name="bItem">토글 선택 여부</param>
    public void ChangeToggleItem(bool bItem)
    {
        // Toggle groups fire for both the item turning off and the one turning on, so only the
        // selected one is passed on.
        if (bItem)
        {
            cmpCustomMgr.BtnSelectTabItem(inum);
        }
    }
}
