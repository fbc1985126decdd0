/*
 * Turns the camera's view around its own vertical axis by value degrees on every render, and
 * offers the same rotation, optionally mirrored, as a matrix.
 */
using UnityEngine;

using Common;


namespace Pages.Frame.GachaTop.SubPages.GachaView
{
  [AddComponentMenu("Pages/Frame/GachaTop/SubPages/GachaView/CameraShifter")]
  [RequireComponent(typeof(Camera))]
  public class CameraShifter : MonoBehaviourEx
  {
    private Camera cam_;
    public float value;

    public Matrix4x4 getRotMatrix(bool isMirror = false)
    {
      var rot = Quaternion.AngleAxis(isMirror ? -value : value, new Vector3(0.0f, 1, 0.0f));
      return Matrix4x4.TRS(new Vector3(0, 0, 0), rot, new Vector3(1, 1, 1));
    }

    private void OnPreCull()
    {
      if (cam_ == null)
      {
        cam_ = GetComponent<Camera>();//カメラとったら次回以降取得行わない				
      }
      // Resetting first rebuilds the matrix from the transform, so the rotation does not pile up
      // across frames.
      cam_.ResetWorldToCameraMatrix();
      cam_.worldToCameraMatrix = getRotMatrix() * cam_.worldToCameraMatrix;	//横に
    }
  }
}
