/*
 * Extends Image so that its raycast hit test can be switched off, and so that its maskable flag is
 * reapplied from a serialized value each time it is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
public class UIImageEx : Image
{
    [SerializeField]
    private bool forceCutoffRaycast_ = true;
    public bool ForceCutoffRaycast
    {
        get { return forceCutoffRaycast_; }
        set { forceCutoffRaycast_ = value; }
    }

    [SerializeField]
    private bool isMaskable_ = true;

    public override bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
    {
        // This is true by default, so raycasts never hit this image and events go to whatever lies
        // beneath it.
        if (forceCutoffRaycast_)
        {
            return false;
        }
        
        return base.IsRaycastLocationValid(screenPoint, eventCamera);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // It runs after base.OnEnable, so it overrides any maskable change made while the image
        // was disabled.
        this.maskable = isMaskable_;
    }
}

}//UI
