/*
 * Extensions that turn callback-taking actions into observables. Each subscription calls func
 * once, and the callback emits its value and completes. The onCancel variants record whether the
 * callback has run and call onCancel only if the subscription is disposed before it does.
 */
using System;
using UniRx;

/// <summary>
/// UniRx の補助.
/// </summary>
public static class RxEx
{
	/// <summary>
	/// コールバックを受け取る処理をストリームにする: 購読で処理を始め、コールバックで値を流して完了する.
	/// </summary>
	public static IObservable<Unit> makeFromCB(this Action<Action> func)
	{
		return makeFromCB<Unit>(cb => func(() => cb(Unit.Default)));
	}

	public static IObservable<T> makeFromCB<T>(this Action<Action<T>> func)
	{
		return Observable.Create<T>(obs =>
		{
			func(r =>
			{
				obs.OnNext(r);
				obs.OnCompleted();
			});
			// Disposing cannot stop func; only the onCancel overloads react to disposal.
			return Disposable.Empty;
		});
	}

	/// <summary>
	/// onCancel: コールバック前に購読が破棄されたときに呼ぶ（null なら何もしない）.
	/// </summary>
	public static IObservable<Unit> makeFromCB(this Action<Action> func, Action onCancel)
	{
		return makeFromCB<Unit>(cb => func(() => cb(Unit.Default)), onCancel);
	}

	public static IObservable<T> makeFromCB<T>(this Action<Action<T>> func, Action onCancel)
	{
		return Observable.Create<T>(obs =>
		{
			var done = false;
			func(r =>
			{
				done = true;
				obs.OnNext(r);
				obs.OnCompleted();
			});
			// done is set before OnNext, so disposal triggered by completion does not fire
			// onCancel.
			return Disposable.Create(() => { if (!done && onCancel != null) onCancel(); });
		});
	}

	/// <summary>
	/// ストリームが止まったとき（完了・エラー・途中の破棄）に onStop を呼ぶ.
	/// </summary>
	public static IObservable<T> fookStopStream<T>(this IObservable<T> source, Action onStop)
	{
		return source.Finally(onStop);
	}
}
