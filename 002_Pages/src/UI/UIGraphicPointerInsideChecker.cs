/*
 * Tracks whether the pointer is over this RectTransform using uGUI enter and exit events, kept in
 * a three-slot history. Update shifts the history once per frame and clears the current slot when
 * no global pointer position exists. IsPointerInside reads only the current slot, while
 * IsPointerInsideLast also accepts either of the two earlier frames. forceBlind4BugUgui clears the
 * whole history and ignores enter events until its frame counter has run down in Update.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
/// <summary>
/// EventSystemsを用いて、ポインタが自分のRectTransform上にあるかチェックします。
/// </summary>
[RequireComponent(typeof(RectTransform))]
public class UIGraphicPointerInsideChecker :
    MonoBehaviourEx,
    UnityEngine.EventSystems.IPointerEnterHandler,
    UnityEngine.EventSystems.IPointerExitHandler
{
    /// <summary>
    /// This counts the remaining Updates during which enter events are ignored, and it stops at
    /// zero.
    /// </summary>
    private int forceBlind4BugUguiFrameLength_;
    /// <summary>
    /// Slot 0 is the current frame, slot 1 is the previous frame and slot 2 is two frames ago.
    /// </summary>
    private bool[] isPointerInside_ = new bool[]{ false, false, false, };
    /// <summary>
    /// ポインタがコンポーネントにアタッチされているGameObject上にあるかどうか。
    /// </summary>
    [NaughtyAttributes.ShowNativeProperty]
    public bool IsPointerInside
    { get { return isPointerInside_[0] && isActiveAndEnabled; } }
    /// <summary>
    /// ポインタがコンポーネントにアタッチされているGameObject上にあるかどうか。
    /// 今のフレームでOffになった時でも、前の二フレームにOnだったらtrue。
    /// </summary>
    [NaughtyAttributes.ShowNativeProperty]
    public bool IsPointerInsideLast
    { get { return isActiveAndEnabled == false ? false : (isPointerInside_[0] || isPointerInside_[1] || isPointerInside_[2]); } }
    /// <summary>
    /// ポインタがコンポーネントにアタッチされているGameObject上にあった時、
    /// Pointerのスクリーン座標を返します。その場ににない場合、最後にあった座標を返します。
    /// </summary>
    [NaughtyAttributes.ShowNativeProperty]
    public Vector2 LastPointerPos { get; private set; }

    /// <summary>
    /// 次の短い期間の間を、強制的にポインタがUI上にないようにします。
    /// </summary>
    /// <description>
    /// 例えば、あるボタンを押したらDialog閉じるようなケースがあったとします。
    /// 閉じればIsPointerInside == falseになるはずですが、閉じる前に、待機状態でDialog
    /// の上をポインタが通り重なったとします。その場合、UIGraphicPointerInsideCheckerには通知
    /// が来ず(※1)、IsPointerInside == trueになったまま、ポインタが動かなくなり、
    /// 通知の来る契機がなくなります。
    /// ユーザが不自然にならない最小の期間、IsPointerInside == false状態にすることで、
    /// ここの不整合の可能性をできるだけなくします。
    /// </description>
    public void forceBlind4BugUgui(int forceBlindFrameLength = 1)
    {
        // Clearing every slot makes both properties false at once, not after the history has
        // shifted out.
        isPointerInside_[0] =
        isPointerInside_[1] =
        isPointerInside_[2] = false;
        
        // With the default of 1, enter events are ignored until this component's next Update
        // lowers the counter to zero.
        forceBlind4BugUguiFrameLength_ = forceBlindFrameLength;
    }

    //Bug? uguiGraphicの中身がdestroyされる前にdestroyするとイベントが飛んでこないよ
    //http://ch.nicovideo.jp/unityjapantv/blomaga/ar776785
    protected virtual void OnDisable()
    {
        //NOTE:destroy前提だけどしておく
        isPointerInside_[0] = isPointerInside_[1] = isPointerInside_[2] = false;
    }

    protected virtual void Update()
    {
        // The history shifts before slot 0 can be cleared, so a true reading stays visible through
        // slots 1 and 2 for two more Updates.
        isPointerInside_[2] = isPointerInside_[1];
        isPointerInside_[1] = isPointerInside_[0];

        if (forceBlind4BugUguiFrameLength_ != 0) --forceBlind4BugUguiFrameLength_;

        // This covers the case where the pointer is gone but no exit event came, so the current
        // slot is cleared.
        if (InputSystem.FingerInput.getPointerPosGlobal() == null)
        {
            //OnPointerExitでExitにならなかったときの保険
            isPointerInside_[0] = false;
        }
    }

    void UnityEngine.EventSystems.IPointerEnterHandler.OnPointerEnter(UnityEngine.EventSystems.PointerEventData eventData)
    {
        // An ignored enter also leaves LastPointerPos unchanged.
        if (forceBlind4BugUguiFrameLength_ != 0) return;
        isPointerInside_[0] = true;
        // The position is stored only on an accepted enter, so it holds the entry point and does
        // not follow later movement.
        LastPointerPos = eventData.position;
    }
    void UnityEngine.EventSystems.IPointerExitHandler.OnPointerExit(UnityEngine.EventSystems.PointerEventData eventData)
    {
        // Exit is still handled during the blind period, and LastPointerPos keeps its last value.
        isPointerInside_[0] = false;
    }
}

}//UI
