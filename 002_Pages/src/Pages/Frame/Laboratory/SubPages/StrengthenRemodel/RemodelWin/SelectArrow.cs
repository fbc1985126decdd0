/*
 * Toggles one arrow between its selected and unselected frames, keeping exactly one of the pair
 * active.
 */
using UI;
using UnityEngine;

namespace Pages.Frame.Laboratory.SubPages.StrengthenRemodel.RemodelWin
{
	[AddComponentMenu("Pages/Frame/Laboratory/SubPages/StrengthenRemodel/RemodelWin/SelectArrow")]
	public class SelectArrow : MonoBehaviourEx
	{
		[SerializeField]
		private GameObject selectFrame_;

		[SerializeField]
		private GameObject notSelectFrame_;

		public void selectOn(bool f)
		{
			this.selectFrame_.SetActive(f);
			this.notSelectFrame_.SetActive(!f);
		}
	}
}
