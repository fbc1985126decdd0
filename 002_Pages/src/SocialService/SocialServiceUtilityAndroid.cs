using UnityEngine;

namespace SocialService
{
	/// <summary>
	/// Social service utility android.
	/// </summary>
	public class SocialServiceUtilityAndroid : SocialServiceUtility
	{
		/// <summary>
		/// Adds nothing: every call behaves as in the base class.
		/// </summary>
		public SocialServiceUtilityAndroid()
		{
		}
	}
}
