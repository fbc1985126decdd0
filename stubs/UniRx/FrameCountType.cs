// Stand-in for UniRx's UniRx.FrameCountType: which point of the frame a frame-counted source ticks at.
namespace UniRx
{
    public enum FrameCountType
    {
        Update,
        EndOfFrame,
    }
}
