/*
 * Abstract scrollbar a holder reads and drives: a value, the handle object and the handle size,
 * changed only through the two setters.
 */
using UnityEngine;

namespace Sub.UI.FastScrollHolder
{
    public abstract class ScrollbarBase : MonoBehaviourEx
    {
        public abstract float Value { get; }
        public abstract GameObject Handle { get; }
        public abstract float HandleSize { get; }

        public abstract void setValue(float value);
        public abstract void setHandleSize(float size);
    }
}
