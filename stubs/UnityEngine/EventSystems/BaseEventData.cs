// Stand-in for Unity's UnityEngine.EventSystems.BaseEventData: the data every UI event carries.
namespace UnityEngine.EventSystems
{
    public partial class BaseEventData
    {
        private readonly EventSystem m_EventSystem;

        public BaseEventData(EventSystem eventSystem)
        {
            m_EventSystem = eventSystem;
        }

        public bool used { get; private set; }

        public BaseInputModule currentInputModule
        {
            // A null event system gives null here, while Unity's property reads through it without
            // a check and throws.
            get { return m_EventSystem != null ? m_EventSystem.currentInputModule : null; }
        }

        public void Use()
        {
            used = true;
        }

        public virtual void Reset()
        {
            used = false;
        }
    }
}
