using UnityEngine;

namespace Pages.Frame.HomeTop.CameraHUD.AvatarTracker
{
    /// <summary>
    /// Marker on a character's head; each slot's marker turns with its own phase so the markers do not move in step.
    /// </summary>
    [AddComponentMenu("Pages/Frame/HomeTop/CameraHud/AvatarTracker/Head")]
    public class Head : TrackerBase
    {
        [SerializeField] private float rotSpeed_ = 90f;

        private float phase_;

        public void setup(float phase)
        {
            phase_ = phase;
        }

        protected override string TargetObjName { get { return "Body_5_head"; } }

        protected override bool updateCore( float dt, bool isFirst,
                                            Vector3 tgtWPos, Vector2 tgtSPos,
                                            Camera camera, Vector3 camPos, Quaternion camRot)
        {
            return TrackerPlacer.place(rectTransform, tgtSPos, (phase_ * 360f + tCnt_ * rotSpeed_) % 360f);
        }
    }

    /// <summary>Pins a tracker to one screen point (anchors at the point, so it keeps its own size).</summary>
    internal static class TrackerPlacer
    {
        public static bool place(RectTransform rt, Vector2 sPos, float rotZ)
        {
            if (sPos.x < 0 || Screen.width < sPos.x || sPos.y < 0 || Screen.height < sPos.y) { return false; }
            var anchor = new Vector2(sPos.x / Screen.width, sPos.y / Screen.height);
            rt.anchorMin = anchor;
            rt.anchorMax = anchor;
            rt.localRotation = Quaternion.Euler(0, 0, rotZ);
            return true;
        }
    }
}
