using UnityEngine;

namespace Common.Avatar
{
    /// <summary>
    /// On a melee weapon: keeps the parent and local pose the weapon was set up with, so that when
    /// an animation has carried it elsewhere, event_parentReturn puts it back.
    /// </summary>
    public class WeaponAnimEventReceiver : MonoBehaviour
    {
        private Transform parent_;
        private Vector3 localPosition_;
        private Quaternion localRotation_;
        private Vector3 localScale_;

        public void setup()
        {
            parent_ = transform.parent;
            localPosition_ = transform.localPosition;
            localRotation_ = transform.localRotation;
            localScale_ = transform.localScale;
        }

        public void event_parentReturn()
        {
            if (parent_ == null) return;
            transform.SetParent(parent_, false);
            transform.localPosition = localPosition_;
            transform.localRotation = localRotation_;
            transform.localScale = localScale_;
        }
    }
}
