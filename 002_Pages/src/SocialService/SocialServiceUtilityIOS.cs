using UnityEngine;

namespace SocialService
{
	/// <summary>
	/// Social service utility iOS.
	/// </summary>
	public class SocialServiceUtilityIOS : SocialServiceUtility
	{
		/// <summary>
		/// Adds nothing: every call behaves as in the base class.
		/// </summary>
		public SocialServiceUtilityIOS()
		{

		}
	}
}
