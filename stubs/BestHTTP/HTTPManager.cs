// Stand-in for BestHTTP's BestHTTP.HTTPManager: the global setting the callers set.
namespace BestHTTP
{
    public static class HTTPManager
    {
        /// <summary>Kept only: requests go through the system's TLS.</summary>
        public static bool UseAlternateSSLDefaultValue { get; set; }
    }
}
