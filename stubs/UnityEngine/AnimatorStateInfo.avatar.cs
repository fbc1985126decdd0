// Stand-in for Unity's UnityEngine.AnimatorStateInfo (the old nameHash the avatar reads): the full path hash.
namespace UnityEngine
{
    public partial struct AnimatorStateInfo
    {
        public int nameHash { get { return m_Hash; } }
    }
}
