// Part of the Unity stand-in for UnityEngine.GameObject: the copy of a blank prefab from an asset bundle carries the
// component its user asks for at its root, with the serialized references wired, as the authored prefab would have.
using System;

namespace UnityEngine
{
    public sealed partial class GameObject
    {
        internal bool m_IsBundlePrefab;
        internal bool m_IsBlankCopy;

        Component AddToBlankCopy(Type type)
        {
            bool wasActive = m_ActiveSelf;
            if (wasActive) SetActive(false);
            var c = AddComponent(type);
            m_IsAsset = true;
            Placeholder.Fill(this, 0);
            m_IsAsset = false;
            if (wasActive) SetActive(true);
            return c;
        }
    }
}
