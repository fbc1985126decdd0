// Stand-in for UniRx's UniRx.UnityUIComponentExtensions: a Button's clicks as a stream (listens while subscribed).
using UnityEngine.Events;
using UnityEngine.UI;

namespace UniRx
{
    public static class UnityUIComponentExtensions
    {
        public static IObservable<Unit> OnClickAsObservable(this Button button)
        {
            return Observable.Create<Unit>(o =>
            {
                UnityAction click = () => o.OnNext(Unit.Default);
                button.onClick.AddListener(click);
                return Disposable.Create(() => button.onClick.RemoveListener(click));
            });
        }
    }
}
