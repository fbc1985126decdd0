// Stand-in for Unity's UnityEngine.Experimental.Director.PlayState: play state of a playable.
namespace UnityEngine.Experimental.Director
{
    public enum PlayState { Paused = 0, Playing = 1 }
}
