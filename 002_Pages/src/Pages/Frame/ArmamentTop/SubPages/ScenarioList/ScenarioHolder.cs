using System.Linq;
using UnityEngine;

namespace Pages.Frame.ArmamentTop.SubPages.ScenarioList
{
	/// <summary>
	/// One tab's scenario list (main or sub): the holder list, shown and hidden as the tab changes.
	/// </summary>
	[AddComponentMenu("Pages/Frame/ArmamentTop/SubPages/ScenarioList/ScenarioHolder")]
	public sealed class ScenarioHolder : Holder.ScrollHolder
	{
		/// <summary>View position of the first new scenario (0 = the list's start when there is none).</summary>
		public float findNewPos()
		{
			var infos = Elements.ToList();
			var idx = infos.FindIndex(i => i.IsNew);
			return (idx <= 0 || infos.Count <= 1) ? 0f : (float)idx / (infos.Count - 1);
		}

		public void show(bool isImmediate, bool fadeDirSign)
		{
			gameObject.SetActive(true);
		}

		public void hide(bool isImmediate, bool fadeDirSign)
		{
			gameObject.SetActive(false);
		}
	}
}
