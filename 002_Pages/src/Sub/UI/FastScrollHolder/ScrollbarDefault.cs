/*
 * Adapts a Unity UI Scrollbar to the holder's scrollbar base by mapping each member straight onto
 * the serialized Scrollbar's value, size and handle rect.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Sub.UI.FastScrollHolder
{
    /// <summary>
    /// Runs in edit mode as well as play mode.
    /// </summary>
    [ExecuteInEditMode]
    [AddComponentMenu("Sub/UI/FastScrollHolder/ScrollbarDefault")]
    public sealed class ScrollbarDefault : ScrollbarBase
    {
        [SerializeField]
        private Scrollbar scrollbar_;

        public override float Value { get { return scrollbar_.value; } }
        /// <summary>
        /// Returns the GameObject that owns the Scrollbar's handle rect.
        /// </summary>
        public override GameObject Handle { get { return scrollbar_.handleRect.gameObject; } }
        public override float HandleSize { get { return scrollbar_.size; } }

        public override void setValue(float value)
        {
            scrollbar_.value = value;
        }

        public override void setHandleSize(float size)
        {
            scrollbar_.size = size;
        }
    }
}
