// Stand-in for Unity's UnityEngine.UI.Scrollbar: a handle's position (value, 0 to 1) and size; a change of value
// raises onValueChanged.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public partial class Scrollbar : Selectable
    {
        [Serializable]
        public class ScrollEvent : UnityEvent<float> { }

        [SerializeField] RectTransform m_HandleRect;
        [SerializeField] float m_Value;
        [SerializeField] float m_Size = 0.2f;
        [SerializeField] ScrollEvent m_OnValueChanged = new ScrollEvent();

        public ScrollEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        public RectTransform handleRect { get { return m_HandleRect; } set { m_HandleRect = value; } }

        public float value
        {
            get { return m_Value; }
            set
            {
                var v = Mathf.Clamp01(value);
                if (m_Value == v) return;
                // The handle rect is never moved here, unlike Unity, which sets its anchors from
                // value and size.
                m_Value = v;
                m_OnValueChanged.Invoke(v);
            }
        }

        public float size { get { return m_Size; } set { m_Size = Mathf.Clamp01(value); } }
    }
}
