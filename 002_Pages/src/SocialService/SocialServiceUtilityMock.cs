/*
 * Stands in for the platform service: login and achievement updates call the callback at once with
 * true, without contacting Social, and leave IsLogin false after the constructor clears every
 * flag.
 */
using System;

using UnityEngine;

namespace SocialService
{
	/// <summary>
	/// Social service utility mock.
	/// </summary>
	public class SocialServiceUtilityMock : SocialServiceUtility
	{
		public SocialServiceUtilityMock()
		{
			this.clear();
		}

		public override bool login(Action<bool> callback)
		{
			if (callback != null)
			{
				callback(true);
			}

			return true;
		}

		public override bool updateAchievement(string id, double ratio, Action<bool> callback)
		{
			if (callback != null)
			{
				callback(true);
			}

			return true;
		}
	}
}
