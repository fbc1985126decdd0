/*
 * Marker that follows the hip object named by TargetObjName, placed at its screen position on each
 * update; setup starts it hidden.
 */
using UnityEngine;

namespace Pages.Frame.HomeTop.CameraHUD.AvatarTracker
{
    /// <summary>
    /// Marker on a character's hips, shown while the character is on screen.
    /// </summary>
    [AddComponentMenu("Pages/Frame/HomeTop/CameraHud/AvatarTracker/Body")]
    public class Body : TrackerBase
    {
        public void setup()
        {
            gameObject.SetActive(false);
        }

        protected override string TargetObjName { get { return "Body_1_hip"; } }

        protected override bool updateCore( float dt, bool isFirst,
                                            Vector3 tgtWPos, Vector2 tgtSPos,
                                            Camera camera, Vector3 camPos, Quaternion camRot)
        {
            // Only the screen position is used; the world position and camera data are ignored,
            // and the placer's result becomes the update result.
            return TrackerPlacer.place(rectTransform, tgtSPos, 0f);
        }
    }
}
