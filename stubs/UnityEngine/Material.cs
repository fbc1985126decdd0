// Stand-in for Unity's UnityEngine.Material: keeps the shader, color, texture and the values set on it.
using System;

namespace UnityEngine
{
    public partial class Material : Object
    {
        readonly System.Collections.Generic.Dictionary<int, object> m_Props = new System.Collections.Generic.Dictionary<int, object>();
        public Material(Shader shader) { this.shader = shader; }
        /// <summary>
        /// Copies only the shader, render queue and set values, not the keywords or override tags
        /// that Unity also copies.
        /// </summary>
        public Material(Material source) { shader = source.shader; renderQueue = source.renderQueue; foreach (var kv in source.m_Props) m_Props[kv.Key] = kv.Value; }
        public Shader shader { get; set; }
        public int renderQueue { get; set; }
        /// <summary>
        /// A property never set, or set with another type, gives the type's default, such as a
        /// fully transparent black, where Unity returns the shader's default value.
        /// </summary>
        T Get<T>(int id) { object v; return m_Props.TryGetValue(id, out v) && v is T ? (T)v : default(T); }
        /// <summary>
        /// True only for properties set on this material; Unity instead asks whether the shader
        /// declares the property.
        /// </summary>
        public bool HasProperty(string name) { return m_Props.ContainsKey(Shader.PropertyToID(name)); }
        public bool HasProperty(int nameID) { return m_Props.ContainsKey(nameID); }
        public void SetFloat(string name, float value) { m_Props[Shader.PropertyToID(name)] = value; }
        public void SetFloat(int nameID, float value) { m_Props[nameID] = value; }
        public float GetFloat(string name) { return Get<float>(Shader.PropertyToID(name)); }
        public float GetFloat(int nameID) { return Get<float>(nameID); }
        public void SetInt(string name, int value) { m_Props[Shader.PropertyToID(name)] = value; }
        public void SetInt(int nameID, int value) { m_Props[nameID] = value; }
        public int GetInt(string name) { return Get<int>(Shader.PropertyToID(name)); }
        public void SetColor(string name, Color value) { m_Props[Shader.PropertyToID(name)] = value; }
        public void SetColor(int nameID, Color value) { m_Props[nameID] = value; }
        public Color GetColor(string name) { return Get<Color>(Shader.PropertyToID(name)); }
        public Color GetColor(int nameID) { return Get<Color>(nameID); }
        public void SetVector(string name, Vector4 value) { m_Props[Shader.PropertyToID(name)] = value; }
        public void SetVector(int nameID, Vector4 value) { m_Props[nameID] = value; }
        public Vector4 GetVector(string name) { return Get<Vector4>(Shader.PropertyToID(name)); }
        public Vector4 GetVector(int nameID) { return Get<Vector4>(nameID); }
        public void SetTexture(string name, Texture value) { m_Props[Shader.PropertyToID(name)] = value; }
        public void SetTexture(int nameID, Texture value) { m_Props[nameID] = value; }
        public Texture GetTexture(string name) { return Get<Texture>(Shader.PropertyToID(name)); }
        public Texture GetTexture(int nameID) { return Get<Texture>(nameID); }
        public Color color { get { return Get<Color>(Shader.PropertyToID("_Color")); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        readonly System.Collections.Generic.Dictionary<string, string> m_Tags = new System.Collections.Generic.Dictionary<string, string>();
        readonly System.Collections.Generic.HashSet<string> m_Keywords = new System.Collections.Generic.HashSet<string>();
        public void SetOverrideTag(string tag, string val) { m_Tags[tag] = val; }
        public void EnableKeyword(string keyword) { m_Keywords.Add(keyword); }
        public void DisableKeyword(string keyword) { m_Keywords.Remove(keyword); }
        public void SetTextureScale(string name, Vector2 value) { m_Props[Shader.PropertyToID(name + "_ST.scale")] = value; }
        public void SetTextureScale(int nameID, Vector2 value) { SetTextureScale("#" + nameID, value); }
        public Vector2 GetTextureScale(string name) { object v; return m_Props.TryGetValue(Shader.PropertyToID(name + "_ST.scale"), out v) ? (Vector2)v : Vector2.one; }
        public void SetTextureOffset(string name, Vector2 value) { m_Props[Shader.PropertyToID(name + "_ST.offset")] = value; }
        public void SetTextureOffset(int nameID, Vector2 value) { SetTextureOffset("#" + nameID, value); }
        public Vector2 GetTextureOffset(string name) { object v; return m_Props.TryGetValue(Shader.PropertyToID(name + "_ST.offset"), out v) ? (Vector2)v : Vector2.zero; }
        /// <summary>
        /// Always reports success without activating any pass, unlike Unity.
        /// </summary>
        public bool SetPass(int pass) { return true; }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
    }
}
