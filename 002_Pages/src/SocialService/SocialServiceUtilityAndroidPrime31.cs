using UnityEngine;

namespace SocialService
{
	/// <summary>
	/// Social service utility android prime31.
	/// </summary>
	public class SocialServiceUtilityAndroidPrime31 : SocialServiceUtility
	{
		/// <summary>
		/// Adds nothing: every call behaves as in the base class.
		/// </summary>
		public SocialServiceUtilityAndroidPrime31()
		{

		}
	}
}
