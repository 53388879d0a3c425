using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 누르는 동안 크기를 줄이고 놓으면 이벤트를 전달하는 버튼
/// </summary>
public class PressingBtn : MonoBehaviour
{
    /// <summary>
    /// 눌렀는지 상태여부
    /// </summary>
    protected bool bPress = false;

    /// <summary>
    /// 눌려있는 시간
    /// </summary>
    protected float fPressTime = 0f;

    /// <summary>
    /// 스케일 변경을 위한 self 변수
    /// </summary>
    protected Transform trfSelf = null;

    /// <summary>
    /// 누르고 놨을 때 전달할 이벤트
    /// </summary>
    public UnityEvent eventPressed;

    /// <summary>
    /// 시작시 주소 설정
    /// </summary>
    private void Start()
    {
        // The transform is cached in Start, so a press before Start has run would find it null.
        trfSelf = GetComponent<Transform>();
    }

    /// <summary>
    /// 업데이트 문
    /// </summary>
    private void Update()
    {
        // The press time only builds up while the button is held.
        if(!bPress)
        {
            return;
        }

        Press();
    }

    /// <summary>
    /// 누르고 있을 때 마다 처리
    /// </summary>
    protected void Press()
    {
        fPressTime += Time.deltaTime;
    }

    /// <summary>
    /// 눌림 상테 여부에 따라 처리
    /// </summary>
    /// <param name="isPressed">눌림 상태 여부</param>
    private void OnPress(bool isPressed)
    {
        // NGUI calls OnPress with true on touch down and false on release.
        if(isPressed)
        {
            bPress = true;

            trfSelf.localScale = V3_Pressed;
        }
        else
        {
            // The event fires on every release. The held time is cleared before it fires and is
            // not passed on.
            fPressTime = 0f;
            bPress = false;

            trfSelf.localScale = Vector3.one;

            eventPressed.Invoke();
        }
    }

    /// <summary>
    /// 버튼 눌림에 따른 스케일 변경
    /// </summary>
    protected static readonly Vector3 V3_Pressed = new Vector3(0.95f, 0.95f, 1f);
}
