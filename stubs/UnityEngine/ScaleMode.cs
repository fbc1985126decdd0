// Stand-in for Unity's UnityEngine.ScaleMode: how a texture fits a rect.
namespace UnityEngine
{
    public enum ScaleMode { StretchToFill = 0, ScaleAndCrop = 1, ScaleToFit = 2 }
}
