namespace WebApi
{
    /// <summary>
    /// Options of one API request: with IsIgnoreErrors its failures are neither notified nor resent.
    /// </summary>
    public class RequestParam
    {
        public bool IsIgnoreErrors { get; private set; }

        public RequestParam(bool isIgnoreErrors = false)
        {
            IsIgnoreErrors = isIgnoreErrors;
        }
    }
}
