// Stand-in for Unity's UnityEngine.Hash128: 128-bit hash of an asset version; parsed from and printed as 32 hex digits.
using System;

namespace UnityEngine
{
    [Serializable]
    public partial struct Hash128
    {
        ulong m_U0, m_U1;
        public Hash128(uint u32_0, uint u32_1, uint u32_2, uint u32_3) { m_U0 = ((ulong)u32_1 << 32) | u32_0; m_U1 = ((ulong)u32_3 << 32) | u32_2; }
        public bool isValid { get { return m_U0 != 0 || m_U1 != 0; } }
        public static Hash128 Parse(string hashString)
        {
            var h = new Hash128();
            var s = (hashString ?? "").PadRight(32, '0');
            h.m_U0 = Convert.ToUInt64(s.Substring(0, 16), 16);
            h.m_U1 = Convert.ToUInt64(s.Substring(16, 16), 16);
            return h;
        }
        public override string ToString() { return m_U0.ToString("x16") + m_U1.ToString("x16"); }
        public static bool operator ==(Hash128 a, Hash128 b) { return a.m_U0 == b.m_U0 && a.m_U1 == b.m_U1; }
        public static bool operator !=(Hash128 a, Hash128 b) { return !(a == b); }
        public override bool Equals(object obj) { return obj is Hash128 && this == (Hash128)obj; }
        public override int GetHashCode() { return m_U0.GetHashCode() ^ m_U1.GetHashCode(); }
    }
}
