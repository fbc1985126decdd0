using UnityEngine;

/// <summary>
/// MonoBehaviour の共通基底。RectTransform などよく使う参照をキャッシュする。
/// </summary>
public class MonoBehaviourEx : MonoBehaviour
{
	RectTransform rectTransform_;

	/// <summary>自身の RectTransform（UI でないときは null）</summary>
	public RectTransform rectTransform
	{
		get
		{
			if (ReferenceEquals(rectTransform_, null))
			{
				rectTransform_ = transform as RectTransform;
			}
			return rectTransform_;
		}
	}

	/// <summary>自身の Update の通知（UniRx の ObservableMonoBehaviour と同じ呼び方）</summary>
	public UniRx.IObservable<UniRx.Unit> UpdateAsObservable()
	{
		return UniRx.Triggers.ObservableTriggerExtensions.UpdateAsObservable(this);
	}
}
