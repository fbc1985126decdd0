// Stand-in for Unity's UnityEngine.AssetBundleCreateRequest: an asynchronous AssetBundle load, done at the next frame.
using System;

namespace UnityEngine
{
    public partial class AssetBundleCreateRequest : AsyncOperation
    {
        internal AssetBundle m_Bundle;
        public AssetBundle assetBundle { get { return m_Bundle; } }
    }
}
