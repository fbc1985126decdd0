/*
 * Lazily created singleton with two calls. getServerStatus is a coroutine that polls the Client's
 * status request each frame and passes the outcome to an observer. TerminateLogin builds the relay
 * login parameters and returns the Web API observable.
 */
using System.Collections;
using System.Collections.Generic;
using UniRx;
using WebApi;

/// <summary>
/// ID を持たない間にも使える Client の呼び出し（マイクロコルーチン）と、ページの外で行う Web API 呼び出し（リレーのログイン）.
/// </summary>
public sealed class Rpc
{
	private static Rpc instance_g;

	public static Rpc Instance { get { return instance_g ?? (instance_g = new Rpc()); } }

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
		// An error ends the coroutine right after OnError, so OnNext and OnCompleted are sent only
		// on success.
		if (wait.HasError)
		{
			observer.OnError(wait.Error);
			yield break;
		}
		observer.OnNext(wait.Result);
		observer.OnCompleted();
	}

	public IObservable<WebApi.Decoder.Api.Relay.Login> TerminateLogin(string deviceId, string token)
	{
		var param = new Dictionary<string, object> { { "d", deviceId } };
		// The token is added only when non-empty; otherwise the request carries just the device
		// id.
		if (!string.IsNullOrEmpty(token))
		{
			param["token"] = token;
		}
		return WebApi.Caller.api_relay_login(param);
	}
}
