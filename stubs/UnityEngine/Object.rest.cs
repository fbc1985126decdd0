// Stand-in for Unity's UnityEngine.Object: the old DestroyObject name of Destroy.
namespace UnityEngine
{
    public partial class Object
    {
        public static void DestroyObject(Object obj) { Destroy(obj); }
    }
}
