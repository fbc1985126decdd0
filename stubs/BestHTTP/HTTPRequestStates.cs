// Stand-in for BestHTTP's BestHTTP.HTTPRequestStates: where a request is; Finished and after mean it has stopped.
namespace BestHTTP
{
    public enum HTTPRequestStates
    {
        Initial,
        Queued,
        Processing,
        Finished,
        Error,
        Aborted,
        ConnectionTimedOut,
        TimedOut,
    }
}
