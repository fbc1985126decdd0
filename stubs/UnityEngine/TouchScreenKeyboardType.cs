// Stand-in for Unity's UnityEngine.TouchScreenKeyboardType: soft keyboard kind.
namespace UnityEngine
{
    public enum TouchScreenKeyboardType { Default = 0, ASCIICapable = 1, NumbersAndPunctuation = 2, URL = 3, NumberPad = 4 }
}
