/*
 * Reports whether a short tap began inside this button's screen rectangle, checked only while the
 * button is active in the hierarchy.
 */
using UnityEngine;

using UI;

namespace Defense
{
public class ExitBtn : MonoBehaviourEx
{
    RectTransTransformer rtt_;

    void Awake()
    {
        rtt_ = new RectTransTransformer(rectTransform);
    }

    public bool update(InputSystem.FingerInput fInput)
    {
        if (!gameObject.activeInHierarchy)
        {
            return false;
        }
        if (fInput.IsLastTapped)
        {
            if (fInput.LastTappedParam.isShortTap)
            {
                var tp = fInput.LastTappedParam;
                Vector2 size;
                Vector2 pos;
                rtt_.getSizeAndOffsetPosOfScreen(out size, out pos);
                Vector2 tapPos = tp.beginPos - pos;
                // Strict comparisons exclude taps landing exactly on the border.
                if (0 < tapPos.x && tapPos.x < size.x && 0 < tapPos.y  && tapPos.y < size.y)
                {
                    return true;
                }
            }
        }
        return false;
    }

}
}
