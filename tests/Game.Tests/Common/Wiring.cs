using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

namespace Game.Tests.Common
{
    // What the Common tests share: serialized fields set as a prefab would, child objects, raw tables.
    static class Wiring
    {
        internal static void set(object o, string field, object value)
        {
            FieldInfo f = null;
            for (var t = o.GetType(); f == null && t != null; t = t.BaseType) f = t.GetField(field, BindingFlags.NonPublic | BindingFlags.Instance);
            f.SetValue(o, value);
        }

        internal static T get<T>(object o, string field)
        {
            return (T)o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        internal static T child<T>(Component parent, string name) where T : Component
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent.transform, false);
            return go.GetComponent<T>() ?? go.AddComponent<T>();
        }

        internal static void table(string name, Dictionary<object, object> rows)
        {
            File.WriteAllBytes(TableAccessor.getFilePath(name + ".json"),
                new JsonTablePacker().Pack(new Dictionary<object, object> { { name, rows } }));
        }
    }
}
