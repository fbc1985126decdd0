// Stand-in for Unity's UnityEngine.AssetBundleRequest: an asynchronous load from an AssetBundle, done at the next frame.
using System;

namespace UnityEngine
{
    public partial class AssetBundleRequest : AsyncOperation
    {
        internal Object[] m_Assets = new Object[0];
        public Object asset { get { return m_Assets.Length > 0 ? m_Assets[0] : null; } }
        public Object[] allAssets { get { return m_Assets; } }
    }
}
