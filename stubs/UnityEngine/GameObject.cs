// Stand-in for Unity's UnityEngine.GameObject: holds a Transform and components, active state, tag and layer.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed partial class GameObject : Object
    {
        internal Transform m_Transform;
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_DontDestroy;
        internal bool m_IsAsset;  // a placeholder prefab or asset: never part of a scene, gets no messages
        internal bool m_IsPlaceholder;
        internal bool m_Building;  // made while the host builds a scene: wakes when the scene is loaded
        internal string m_Scene = SceneManagement.SceneManager.s_Active;
        string m_Tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            if (EngineLoop.s_Building > 0) m_IsAsset = m_Building = true;
            m_Transform = new Transform();
            AttachComponent(m_Transform);
            EngineLoop.RegisterGameObject(this);
            foreach (var t in components) AddComponent(t);
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed || m_IsAsset || !m_ActiveSelf) return false;
                var p = m_Transform.m_Parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }
        /// <summary>
        /// Any string is accepted as a tag here; Unity throws for a tag that is not defined in the
        /// project.
        /// </summary>
        public string tag { get { return m_Tag; } set { m_Tag = value; } }
        /// <summary>
        /// Any value is kept; Unity rejects a layer outside 0 to 31 with an error.
        /// </summary>
        public int layer { get; set; }
        /// <summary>The scene the object lies in; an asset lies in none (not valid).</summary>
        public SceneManagement.Scene scene { get { return new SceneManagement.Scene(m_IsAsset ? null : m_Scene); } }
        /// <summary>
        /// An undefined tag simply compares false here, where Unity reports an error.
        /// </summary>
        public bool CompareTag(string tag) { return m_Tag == tag; }

        public void SetActive(bool value)
        {
            if (value == m_ActiveSelf) return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            Life.HierarchyChanged(this, was);
        }

        internal void AttachComponent(Component c) { c.m_GameObject = this; m_Components.Add(c); }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform)) return m_Transform;
            if (componentType == typeof(RectTransform)) return ToRectTransform();
            foreach (var rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in ((RequireComponent)rc).Types()) if (Own(t) == null) AddComponent(t);
            var c = (Component)Activator.CreateInstance(componentType, true);
            ObjectCloner.InitSerializedDefaults(c, 0);
            AttachComponent(c);
            if (activeInHierarchy) Life.Activate(c);
            return c;
        }

        RectTransform ToRectTransform()
        {
            var rt = m_Transform as RectTransform;
            if (rt != null) return rt;
            rt = new RectTransform();
            rt.CopyFrom(m_Transform);
            m_Components[m_Components.IndexOf(m_Transform)] = rt;
            m_Transform.m_Destroyed = true;
            rt.m_GameObject = this;
            m_Transform = rt;
            return rt;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            // Unity gives null when the object has no such component; here a placeholder object
            // can still return one through Carry.
            return Own(type) ?? Carry(type);
        }
        // The component as it is, never carried (for the stand-in's own look-ups).
        internal T Own<T>() where T : Component { return (T)Own(typeof(T)); }
        internal Component Own(Type type)
        {
            foreach (var c in m_Components) if (IsAlive(c) && type.IsInstanceOfType(c)) return c;
            return null;
        }
        // A placeholder (a blank prefab, a copy of one, or a blank part filled into a copy) carries the component its user
        // asks for (GetComponent, or GetComponentInChildren when no child has it).
        Component Carry(Type type)
        {
            if (!m_IsPlaceholder || !typeof(Component).IsAssignableFrom(type)) return null;
            type = Placeholder.Concrete(type, name);
            return type == null ? null : Placeholder.Carried(this, type);
        }
        public Component GetComponent(string type)
        {
            foreach (var c in m_Components) if (IsAlive(c) && c.GetType().Name == type) return c;
            return null;
        }
        public T[] GetComponents<T>() { var l = new List<T>(); GetComponents(l); return l.ToArray(); }
        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            foreach (var c in m_Components) if (IsAlive(c) && c is T) results.Add((T)(object)c);
        }
        public Component[] GetComponents(Type type)
        {
            var l = new List<Component>();
            foreach (var c in m_Components) if (IsAlive(c) && type.IsInstanceOfType(c)) l.Add(c);
            return l.ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            // A scene's root carries nothing for its children: a look-up over the whole scene asks whether a part is there.
            return OwnInChildren(type, includeInactive) ?? ((includeInactive || activeInHierarchy) && transform.m_Parent != null ? Carry(type) : null);
        }
        Component OwnInChildren(Type type, bool includeInactive)
        {
            if (includeInactive || activeInHierarchy)
            {
                var c = Own(type);
                if (c != null) return c;
            }
            foreach (var child in m_Transform.m_Children)
            {
                var c = child.gameObject.OwnInChildren(type, includeInactive);
                if (c != null) return c;
            }
            return null;
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { var l = new List<T>(); GetComponentsInChildren(includeInactive, l); return l.ToArray(); }
        public void GetComponentsInChildren<T>(List<T> results) { GetComponentsInChildren(false, results); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            CollectInChildren(includeInactive, results);
        }
        void CollectInChildren<T>(bool includeInactive, List<T> results)
        {
            if (includeInactive || activeInHierarchy)
                foreach (var c in m_Components) if (IsAlive(c) && c is T) results.Add((T)(object)c);
            foreach (var child in m_Transform.m_Children) child.gameObject.CollectInChildren(includeInactive, results);
        }
        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
        public Component GetComponentInParent(Type type)
        {
            for (var t = m_Transform; t != null; t = t.m_Parent)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                var c = t.gameObject.Own(type);
                if (c != null) return c;
            }
            return null;
        }
        // Calls the method of that name on every script of this object, private or public.
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!activeInHierarchy) return;
            bool received = false;
            foreach (var c in m_Components.ToArray())
                if (c is MonoBehaviour && IsAlive(c)) received |= Messages.Send(c, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public static GameObject Find(string name)
        {
            foreach (var go in EngineLoop.LiveGameObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (name.IndexOf('/') < 0) { if (go.name == name) return go; continue; }
                var path = name.TrimStart('/');
                var first = path.Split('/')[0];
                if (go.transform.m_Parent != null || go.name != first) continue;
                var t = path == first ? go.transform : go.transform.Find(path.Substring(first.Length + 1));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        internal override void DestroyNow() { Life.DestroyGameObject(this); }
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var go = new GameObject(type.ToString());
            // The mesh is empty apart from its name, unlike the built-in primitive meshes Unity
            // assigns.
            go.AddComponent<MeshFilter>().sharedMesh = new Mesh { name = type.ToString() };
            go.AddComponent<MeshRenderer>();
            // Cylinder, Plane and Quad all get a BoxCollider here; Unity gives a cylinder a
            // CapsuleCollider and a plane or quad a MeshCollider.
            if (type == PrimitiveType.Sphere) go.AddComponent<SphereCollider>();
            else if (type == PrimitiveType.Capsule) go.AddComponent<CapsuleCollider>();
            else go.AddComponent<BoxCollider>();
            return go;
        }
    }
}
