using System;
using System.Linq;
using WebApi;

namespace Config
{
    /// <summary>
    /// Fetches the server list from the reception server: the public one in a release build, the
    /// development one otherwise.
    /// </summary>
    public sealed class DestinationReceptor : DestinationReceptorBase
    {
        protected override void getDestinationServerListCore(Client client, Action callback)
        {
            var host = AppInfo.IsRelease ? Configs.PubReceptionServerHost : Configs.DevReceptionServerHost;
            // The client sends relative API paths to the web API host, so the reception host takes its place until a server is chosen.
            Configs.setup(host.Contains("://") ? host : "http://" + host, Configs.AssetHostName);

            client.reception_access_go_through(null, r =>
            {
                var envs = (r == null) ? null : ((WebApi.Decoder.Reception.Access.GoThrough)r).Result.Envs;
                // A failed call leaves an empty list, which stops the start-up.
                setupEnvList(envs == null
                    ? Enumerable.Empty<EnvsType>()
                    : envs.Select(e => new EnvsType(e.Name, e.AssetAddress, e.ApiAddress, e.ApkAddress, e.BootMode, e.DbVersion, e.IsSslPinning)));
                callback();
            }, Configs.IsUseMessagePack);
        }
    }
}
