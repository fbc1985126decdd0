// Stand-in for BestHTTP's BestHTTP.HTTPMethods: the verbs the callers send.
namespace BestHTTP
{
    public enum HTTPMethods
    {
        Get,
        Post,
    }
}
