/*
 * Lets callers restart an EventSystem by running its OnDisable, then OnEnable handlers.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems
{
    public sealed class EventSystemEx : EventSystem
    {
        public void reset()
        {
            this.OnDisable();
            this.OnEnable();
        }
    }
}
