using System;
using UnityEngine;

namespace SimpleSpring
{
    /// <summary>
    /// The older spring manager that <see cref="SpringManagerList"/> still switches, sets up and resets beside
    /// PhysBone.Body: setup takes the local rotations of the bones under it as their rest pose, reset puts the
    /// bones back to it.
    /// </summary>
    public class Manager : MonoBehaviour
    {
        Transform[] bones_;
        Quaternion[] restRotations_;

        public void setup()
        {
            bones_ = GetComponentsInChildren<Transform>(true);
            restRotations_ = Array.ConvertAll(bones_, b => b.localRotation);
        }

        public void reset()
        {
            if (bones_ == null) { return; }
            for (int i = 0; i < bones_.Length; ++i)
            {
                bones_[i].localRotation = restRotations_[i];
            }
        }
    }
}
