using System.Collections.Generic;

/// <summary>
/// Crash reporting. Here nothing leaves the machine: once enabled, each reported exception is kept
/// with the API request that was running, and nothing is written to the Unity log.
/// </summary>
public static class CrashlyticsReporter
{
	public sealed class Report
	{
		public string message;
		public string stackTrace;
		public string apiRequest;
	}

	static readonly List<Report> reports_g = new List<Report>();

	public static bool IsEnabled { get; private set; }

	public static string APIRequest { get; private set; }

	public static IList<Report> Reports { get { return reports_g.AsReadOnly(); } }

	public static void EnableReport()
	{
		IsEnabled = true;
	}

	public static void SetAPIRequest(string api)
	{
		APIRequest = api;
	}

	public static void ReportException(string message, string stackTrace)
	{
		if (!IsEnabled)
		{
			return;
		}
		lock (reports_g)
		{
			reports_g.Add(new Report { message = message, stackTrace = stackTrace, apiRequest = APIRequest });
		}
	}
}
