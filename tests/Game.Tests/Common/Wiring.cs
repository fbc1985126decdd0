using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

namespace Game.Tests.Common
{
    // What the Common tests share: serialized fields set as a prefab would, child objects, tables.
    static class Wiring
    {
        internal static void set(object o, string field, object value)
        {
            FieldInfo f = null;
            for (var t = o.GetType(); f == null && t != null; t = t.BaseType) f = t.GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
            f.SetValue(o, value);
        }

        internal static T get<T>(object o, string field)
        {
            FieldInfo f = null;
            for (var t = o.GetType(); f == null && t != null; t = t.BaseType) f = t.GetField(field, BindingFlags.NonPublic | BindingFlags.Instance);
            return (T)f.GetValue(o);
        }

        // A list as a page holds it (300 x 450, with the pointer checker scroll holders read), wired while inactive.
        internal static T holder<T>(System.Action<T> wire) where T : Component
        {
            var go = new GameObject("holder", typeof(RectTransform));
            go.SetActive(false);
            ((RectTransform)go.transform).sizeDelta = new Vector2(300f, 450f);
            go.AddComponent<global::UI.UIGraphicPointerInsideChecker>();
            var h = go.AddComponent<T>();
            wire(h);
            go.SetActive(true);
            return h;
        }

        internal static T child<T>(Component parent, string name) where T : Component
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent.transform, false);
            return go.GetComponent<T>() ?? go.AddComponent<T>();
        }

    }

    // A test that writes tables: the accessors it reads are dropped when it starts and ends, and its table
    // files go again at its end, so other tests read their own.
    public abstract class TablesTest : System.IDisposable
    {
        readonly List<string> tables_ = new List<string>();
        readonly List<System.Action> drops_ = new List<System.Action>();

        protected void table(string name, Dictionary<object, object> rows)
        {
            File.WriteAllBytes(TableAccessor.getFilePath(name + ".json"),
                new JsonTablePacker().Pack(new Dictionary<object, object> { { name, rows } }));
            tables_.Add(name);
        }

        protected void columns(string name, Dictionary<string, Dictionary<string, object>> rows)
        {
            Tables.TableTests.writeTable(name, rows);
            tables_.Add(name);
        }

        protected void reads<T>() where T : class
        {
            drops_.Add(Tables.GameTableStartupTests.drop<T>);
            Tables.GameTableStartupTests.drop<T>();
        }

        public virtual void Dispose()
        {
            foreach (var drop in drops_) drop();
            foreach (var name in tables_) File.Delete(TableAccessor.getFilePath(name + ".json"));
        }
    }
}
