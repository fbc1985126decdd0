// Stand-in for the crash reporting plugin's CrashlyticsReporter: no report leaves the machine; the calls are kept.
using System.Collections.Generic;

public static class CrashlyticsReporter
{
    public static bool IsEnabled { get; private set; }
    public static string ApiRequest { get; private set; }
    public static readonly List<KeyValuePair<string, string>> Reports = new List<KeyValuePair<string, string>>();

    public static void EnableReport() { IsEnabled = true; }

    public static void SetAPIRequest(string api) { ApiRequest = api; }

    public static void ReportException(string message, string stackTrace)
    {
        lock (Reports) { Reports.Add(new KeyValuePair<string, string>(message, stackTrace)); }
    }
}
