// Part of the Unity stand-in (no Unity type): Object.Instantiate's copy of an object or a GameObject hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class ObjectCloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly s_Engine = typeof(Object).Assembly;

        internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (!Object.IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
            if (srcGo == null) return CloneAsset(original);

            var map = new Dictionary<Object, Object>();
            var root = CloneTree(srcGo, map);
            root.name = srcGo.name + "(Clone)";
            foreach (var kv in map)
                if (kv.Key is Component && !(kv.Key is Transform)) CopyFields(kv.Key, kv.Value, map);

            if (srcGo.m_IsPlaceholder && (srcGo.transform.m_Parent == null || srcGo.m_IsAsset))
            {
                root.m_IsAsset = true;
                Placeholder.Fill(root, 0);
                root.m_IsAsset = false;
            }
            else    // a part taken for a prefab (Placeholder.FillField) stays one in a copy that is not filled
                foreach (var kv in map)
                    if (kv.Key is GameObject && kv.Key != srcGo) ((GameObject)kv.Value).m_IsAsset = ((GameObject)kv.Key).m_IsAsset;
            var t = root.transform;
            if (parent != null)
            {
                t.m_Parent = parent;
                parent.m_Children.Add(t);
                if (worldSpace && !position.HasValue) { t.position = srcGo.transform.position; t.rotation = srcGo.transform.rotation; }
            }
            if (position.HasValue) t.position = position.Value;
            if (rotation.HasValue) t.rotation = rotation.Value;
            bool wasActive = root.m_ActiveSelf;
            root.m_ActiveSelf = false;
            root.m_ActiveSelf = wasActive;
            if (root.activeInHierarchy) Life.HierarchyChanged(root, false);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name);
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.tag = src.tag;
            go.layer = src.layer;
            go.m_IsPlaceholder = src.m_IsPlaceholder;
            if (src.transform is RectTransform) go.AddComponent<RectTransform>();
            go.transform.CopyFrom(src.transform, false);
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (var c in src.m_Components)
            {
                if (c is Transform || !Object.IsAlive(c)) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                var b = c as Behaviour;
                if (b != null) ((Behaviour)copy).m_Enabled = b.m_Enabled;
                go.AttachComponent(copy);
                map[c] = copy;
            }
            foreach (var child in src.transform.m_Children)
            {
                var cgo = CloneTree(child.gameObject, map);
                cgo.transform.m_Parent = go.transform;
                go.transform.m_Children.Add(cgo.transform);
            }
            return go;
        }

        static Object CloneAsset(Object original)
        {
            var copy = (Object)Activator.CreateInstance(original.GetType(), true);
            CopyFields(original, copy, new Dictionary<Object, Object> { { original, copy } });
            copy.name = original.name + "(Clone)";
            return copy;
        }

        // Copies what Unity would serialize: public and [SerializeField] fields of scripts, every field of stand-in types.
        internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            for (var t = src.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                if (t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject)) continue;
                bool standIn = t.Assembly == s_Engine;
                foreach (var f in t.GetFields(Fields))
                {
                    if (!standIn && !IsSerialized(f)) continue;
                    if (f.IsInitOnly && !standIn) continue;
                    f.SetValue(dst, CloneValue(f.GetValue(src), map, 0));
                }
            }
        }

        // As the engine's serializer does for a new script: serialized strings, arrays, lists and classes are never null.
        internal static void InitSerializedDefaults(object obj, int depth)
        {
            if (depth > 7) return;
            for (var t = obj.GetType(); t != null && t.Assembly != s_Engine; t = t.BaseType)
                foreach (var f in t.GetFields(Fields))
                {
                    if (f.FieldType.IsValueType || typeof(Object).IsAssignableFrom(f.FieldType) || !IsSerialized(f) || f.IsInitOnly || f.GetValue(obj) != null) continue;
                    var ft = f.FieldType;
                    if (ft == typeof(string)) f.SetValue(obj, "");
                    else if (ft.IsArray) f.SetValue(obj, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.GetConstructor(Type.EmptyTypes) != null)
                    {
                        var v = Activator.CreateInstance(ft);
                        if (!ft.IsGenericType) InitSerializedDefaults(v, depth + 1);
                        f.SetValue(obj, v);
                    }
                }
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsNotSerialized || f.IsLiteral) return false;
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) return false;
            return IsSerializableType(f.FieldType);
        }

        static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
            return t.IsClass && !t.IsAbstract && t.IsSerializable && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t);
        }

        static object CloneValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            var o = v as Object;
            if (o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
            if (depth > 10) return v;
            var arr = v as Array;
            if (arr != null)
            {
                var copy = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(CloneValue(arr.GetValue(i), map, depth + 1), i);
                return copy;
            }
            var type = v.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var e in (IList)v) list.Add(CloneValue(e, map, depth + 1));
                return list;
            }
            if (!type.IsSerializable || typeof(Delegate).IsAssignableFrom(type) || type.GetConstructor(Type.EmptyTypes) == null) return v;
            // The copy takes the value's runtime type, so a derived instance in a base-typed field
            // keeps its type and fields; Unity's serializer without SerializeReference rebuilds it
            // as the field's declared type.
            var obj = Activator.CreateInstance(type);
            foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (type.Assembly == s_Engine || IsSerialized(f)) f.SetValue(obj, CloneValue(f.GetValue(v), map, depth + 1));
            return obj;
        }
    }
}
