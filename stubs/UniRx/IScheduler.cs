// Stand-in for UniRx's UniRx.IScheduler: where a scheduled action runs.
namespace UniRx
{
    public interface IScheduler
    {
        System.IDisposable Schedule(System.Action action);
    }
}
