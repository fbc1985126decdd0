// Stand-in for Unity's UnityEngine.MaterialPropertyBlock: per-renderer property values, kept.
using System;

namespace UnityEngine
{
    public partial class MaterialPropertyBlock
    {
        internal readonly System.Collections.Generic.Dictionary<int, object> m_Props = new System.Collections.Generic.Dictionary<int, object>();
        public void Clear() { m_Props.Clear(); }
        public bool isEmpty { get { return m_Props.Count == 0; } }
        public void SetFloat(int nameID, float value) { m_Props[nameID] = value; }
        public void SetFloat(string name, float value) { SetFloat(Shader.PropertyToID(name), value); }
        public void SetColor(int nameID, Color value) { m_Props[nameID] = value; }
        public void SetColor(string name, Color value) { SetColor(Shader.PropertyToID(name), value); }
        public void SetVector(int nameID, Vector4 value) { m_Props[nameID] = value; }
        public void SetVector(string name, Vector4 value) { SetVector(Shader.PropertyToID(name), value); }
        public void SetTexture(int nameID, Texture value) { m_Props[nameID] = value; }
        public void SetTexture(string name, Texture value) { SetTexture(Shader.PropertyToID(name), value); }
        T Get<T>(int id) { object v; return m_Props.TryGetValue(id, out v) && v is T ? (T)v : default(T); }
        public void SetMatrix(int nameID, Matrix4x4 value) { m_Props[nameID] = value; }
        public float GetFloat(int nameID) { return Get<float>(nameID); }
        public Vector4 GetVector(int nameID) { return Get<Vector4>(nameID); }
        public Texture GetTexture(int nameID) { return Get<Texture>(nameID); }
        public Matrix4x4 GetMatrix(int nameID) { return Get<Matrix4x4>(nameID); }
    }
}
