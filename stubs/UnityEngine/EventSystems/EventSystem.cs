// Stand-in for Unity's UnityEngine.EventSystems.EventSystem: runs the active input module each frame, keeps the
// selected object and casts pointers against the UI.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public partial class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> s_EventSystems = new List<EventSystem>();

        public static EventSystem current
        {
            get { return s_EventSystems.Count > 0 ? s_EventSystems[0] : null; }
            set
            {
                int i = s_EventSystems.IndexOf(value);
                if (i < 0) return;
                s_EventSystems.RemoveAt(i);
                s_EventSystems.Insert(0, value);
            }
        }

        [SerializeField] int m_DragThreshold = 10;
        GameObject m_CurrentSelected;
        bool m_SelectionGuard;

        public int pixelDragThreshold { get { return m_DragThreshold; } set { m_DragThreshold = value; } }
        public BaseInputModule currentInputModule { get; private set; }
        public GameObject currentSelectedGameObject { get { return m_CurrentSelected; } }

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            // Unity sends deselect to the old object and select to the new one, and logs an error
            // on a nested call; this stub only stores the object and ignores pointer.
            if (m_SelectionGuard) return;
            m_SelectionGuard = true;
            m_CurrentSelected = selected;
            m_SelectionGuard = false;
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            SetSelectedGameObject(selected, new BaseEventData(this));
        }

        // Every raycast-target graphic under the pointer, the topmost first.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            // Unity asks every registered raycaster and sorts all their hits; this stub fills the
            // list from one call with the pointer's position only.
            raycastResults.Clear();
            UnityEngine.UI.GraphicRegistry.Raycast(eventData.position, raycastResults);
        }

        public bool IsPointerOverGameObject()
        {
            return IsPointerOverGameObject(PointerInputModule.kMouseLeftId);
        }

        public bool IsPointerOverGameObject(int pointerId)
        {
            return currentInputModule != null && currentInputModule.IsPointerOverGameObject(pointerId);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            s_EventSystems.Add(this);
        }

        protected override void OnDisable()
        {
            if (currentInputModule != null)
            {
                currentInputModule.DeactivateModule();
                currentInputModule = null;
            }
            s_EventSystems.Remove(this);
            base.OnDisable();
        }

        protected virtual void Update()
        {
            if (current != this) return;
            var modules = new List<BaseInputModule>();
            foreach (var m in GetComponents<BaseInputModule>())
                if (m.IsActive() && m.IsModuleSupported()) modules.Add(m);
            foreach (var m in modules) m.UpdateModule();

            BaseInputModule next = null;
            foreach (var m in modules)
                if (m.ShouldActivateModule()) { next = m; break; }
            if (next == null && currentInputModule != null && modules.Contains(currentInputModule)) next = currentInputModule;
            // Unity does not call Process on a frame where the module changes, and falls back to
            // the first supported module when none asks to activate; this stub processes the new
            // module at once and keeps the current one.
            if (next != currentInputModule)
            {
                if (currentInputModule != null) currentInputModule.DeactivateModule();
                currentInputModule = next;
                if (next != null) next.ActivateModule();
            }
            if (currentInputModule != null) currentInputModule.Process();
        }
    }
}
