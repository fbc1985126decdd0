/*
 * Each frame, scales this icon to zero until the parent ScrollHolder says its order is shown.
 * Without a holder or an info, the icon stays at full size.
 */
using UnityEngine;

namespace Pages.Frame.StageResult.SubPages.Reward.CubeHolder
{
	/// <summary>
	/// キューブのアイコン。並びの順が来るまでは隠れている.
	/// </summary>
	public sealed class Elem : Common.CatalogHolder.ElemBase<ElemInfo, Elem>
	{
		public override void update(float dt)
		{
			base.update(dt);
			var holder = Parent as ScrollHolder;
			bool isShown = null == holder || null == elemInfo_ || holder.isShown(elemInfo_.order);
			transform.localScale = isShown ? Vector3.one : Vector3.zero;
		}
	}
}
