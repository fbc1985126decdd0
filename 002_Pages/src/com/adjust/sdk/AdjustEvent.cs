// Stand-in for the Adjust SDK's com.adjust.sdk.AdjustEvent: keeps what is set on it.
using System.Collections.Generic;

namespace com.adjust.sdk
{
	/// <summary>
	/// One tracked event: its token, callback parameters and revenue.
	/// </summary>
	public class AdjustEvent
	{
		public string EventToken { get; private set; }
		public readonly Dictionary<string, string> CallbackParameters = new Dictionary<string, string>();
		public double? Revenue { get; private set; }
		public string Currency { get; private set; }

		public AdjustEvent(string eventToken)
		{
			EventToken = eventToken;
		}

		public void addCallbackParameter(string key, string value) { CallbackParameters[key] = value; }

		public void setRevenue(double amount, string currency)
		{
			Revenue = amount;
			Currency = currency;
		}
	}
}
