/*
 * Shows one reward from an analysis: setup passes the texture manager to the catalog icon, load
 * shows a catalog id and amount, and fadeOut replays the fade-out state from its start.
 */
using UnityEngine;

namespace Pages.Frame.HomeTop.AnalyzeWin.Effect
{
	/// <summary>分析で出た報酬1つの演出（アイコンと数、消える時はフェードアウト）.</summary>
	[AddComponentMenu("Pages/Frame/HomeTop/AnalyzeWin/Effect/Reward")]
	public sealed class Reward : MonoBehaviourEx
	{
		[SerializeField] private Common.CatalogIcon.AutoHandler icon_ = null;
		[SerializeField] private Animator anim_ = null;

		public void setup(TexClusterForImage.ManagerRoot texMngr)
		{
			icon_.setup(texMngr);
		}

		public void load(uint catId, long amount)
		{
			icon_.load(catId, amount);
		}

		public void fadeOut()
		{
			anim_.Play(Common.AnimNHash.FadeOut, 0, 0f);
		}
	}
}
