// Stand-in for Unity's UnityEngine.ResourceRequest: an asynchronous Resources load, done at the next frame.
using System;

namespace UnityEngine
{
    public partial class ResourceRequest : AsyncOperation
    {
        internal Object m_Asset;
        public Object asset { get { return m_Asset; } }
    }
}
