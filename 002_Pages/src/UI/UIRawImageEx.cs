/*
 * Extends RawImage with a canvas raycast filter that accepts hits only when forceCutoffRaycast_ is
 * false. Because that field defaults to true, raycasts ignore the image unless the field is
 * changed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
public class UIRawImageEx : RawImage, ICanvasRaycastFilter
{
    [SerializeField]
    private bool forceCutoffRaycast_ = true;
    public bool ForceCutoffRaycast
    {
        get { return forceCutoffRaycast_; }
        set { forceCutoffRaycast_ = value; }
    }

    bool ICanvasRaycastFilter.IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
    {
        return forceCutoffRaycast_ == false;
    }
}

}//UI
