using System.Collections;
using UniRx;
using WebApi;

/// <summary>
/// ID を持たない間にも使える Client の呼び出し（マイクロコルーチン）.
/// </summary>
public sealed class Rpc
{
	/// <summary>
	/// サーバーステータスを取得して observer に渡す.
	/// </summary>
	public static IEnumerator getServerStatus(IObserver<WebApi.Decoder.Api.Server.Status> observer, RequestParam param)
	{
		var wait = ServiceLocator<Client>.Instance.getServerStatus(param.IsIgnoreErrors).ToYieldInstruction(false);
		while (!wait.IsDone)
		{
			yield return null;
		}
		if (wait.HasError)
		{
			observer.OnError(wait.Error);
			yield break;
		}
		observer.OnNext(wait.Result);
		observer.OnCompleted();
	}
}
