// Stand-in for Unity's UnityEngine.AnimatorStateInfo: the state an Animator is in; the old nameHash, which the avatar
// reads, is the full path hash.
using System;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal int m_Hash;
        internal float m_Time, m_Length;
        public int shortNameHash { get { return m_Hash; } }
        public int fullPathHash { get { return m_Hash; } }
        public float normalizedTime { get { return m_Length > 0f ? m_Time / m_Length : 1f; } }
        public float length { get { return m_Length; } }
        public bool loop { get { return false; } }
        public bool IsName(string name) { return Animator.StringToHash(name) == m_Hash || Animator.StringToHash("Base Layer." + name) == m_Hash; }

        public int nameHash { get { return m_Hash; } }
    }
}
