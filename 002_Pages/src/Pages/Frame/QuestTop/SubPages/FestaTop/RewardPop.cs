/*
 * Lays out the next-reward popup as a row of catalog icons. One slot of width elemW_ is left on
 * the left for the scenario icon when the reward includes festival scenarios. Each refresh
 * destroys the previous icons and rebuilds them, and setup must supply the texture manager first.
 */
using System;
using UnityEngine;

namespace Pages.Frame.QuestTop.SubPages.FestaTop {
	[AddComponentMenu("Pages/Frame/QuestTop/SubPages/FestaTop/RewardPop")]
	public sealed class RewardPop : MonoBehaviourEx {
		//////////////////////////////////////////////////////////////////////////////////////////
		// public class members.
		//////////////////////////////////////////////////////////////////////////////////////////
		// public class members.

		//////////////////////////////////////////////////////////////////////////////////////////
		// public instance members.
		//////////////////////////////////////////////////////////////////////////////////////////
		// public instance members.
		public void setup(TexClusterForImage.ManagerRoot texMngr)
		{
			texMngr_ = texMngr;
		}

		public void refresh(WebApi.Decoder.CommonUserFestaType.NextRewardType rewards)
		{
			// Old icons are destroyed immediately, so the new row never overlaps them.
			if (elem_ != null) {
				foreach (var i in elem_) {
					GameObject.DestroyImmediate(i.gameObject);
				}
			}

			var hasScena = rewards.FestaScenarios.Count != 0;

			// Width counts the scenario slot plus one per reward. Example: one scenario and 3
			// rewards at elemW_ 100 gives 400, with icons at x = 100, 200 and 300; without a
			// scenario, 300 with icons at 0, 100 and 200.
			rectTransform.sizeDelta = new Vector2(((hasScena ? 1 : 0) + rewards.Rewards.Count) * elemW_, rectTransform.sizeDelta.y);
			// A null IsCompleted is treated as not completed.
			compIcon_.SetActive(rewards.IsCompleted == null ? false : rewards.IsCompleted.Value);
			scenaIcon_.SetActive(hasScena);

			elem_ = new Common.CatalogIcon.AutoHandler[rewards.Rewards.Count];
			for(var i = 0; i < rewards.Rewards.Count; ++i) {
				var obj = GameObject.Instantiate(elemPrefab_, elemParent_, false);
				(obj.rectTransform.anchoredPosition) = new Vector2(((hasScena ? 1 : 0) + i) * elemW_, 0.0f);
				obj.setup(texMngr_);
				obj.load(
					PMath.CRC32.compute(rewards.Rewards[i].CatalogId.Trim(), uint.MaxValue),
					rewards.Rewards[i].Amount);

				elem_[i] = obj;
			}
		}

		//////////////////////////////////////////////////////////////////////////////////////////
		// protected instance members.
		//////////////////////////////////////////////////////////////////////////////////////////
		// protected instance members.

		//////////////////////////////////////////////////////////////////////////////////////////
		// private class members.
		//////////////////////////////////////////////////////////////////////////////////////////
		// private class members.

		//////////////////////////////////////////////////////////////////////////////////////////
		// private instance members.
		//////////////////////////////////////////////////////////////////////////////////////////
		[SerializeField]
		private Common.CatalogIcon.AutoHandler elemPrefab_;
		[SerializeField]
		private GameObject scenaIcon_;
		[SerializeField]
		private GameObject compIcon_;
		[SerializeField]
		private RectTransform elemParent_;
		private TexClusterForImage.ManagerRoot texMngr_;
		private Common.CatalogIcon.AutoHandler[] elem_;
		[SerializeField]
		private float elemW_ = 100.0f;
	}
}
