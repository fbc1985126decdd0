using System.Collections.Generic;
using UniRx;

/// <summary>
/// Web API calls made outside the pages: the relay login hands over the relay hosts, ports and cipher keys.
/// </summary>
public partial class Rpc
{
	private static Rpc instance_g;

	public static Rpc Instance { get { return instance_g ?? (instance_g = new Rpc()); } }

	public IObservable<WebApi.Decoder.Api.Relay.Login> TerminateLogin(string deviceId, string token)
	{
		var param = new Dictionary<string, object> { { "d", deviceId } };
		if (!string.IsNullOrEmpty(token))
		{
			param["token"] = token;
		}
		return WebApi.Caller.api_relay_login(param);
	}
}
