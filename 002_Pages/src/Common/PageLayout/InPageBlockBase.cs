/*
 * Fixed FadeIORootBase settings: the block slides 100 units along x over 0.2 s in both directions,
 * changes alpha as it moves, and is not destroyed when hidden. With fadeDirSign true it enters
 * from +100 and leaves toward -100.
 */
using UnityEngine;

namespace Common.PageLayout
{
	/// <summary>
	/// ページ内の一区画。横にずれながらフェードして出入りし、隠れても消えない。
	/// </summary>
	public abstract class InPageBlockBase : FadeIORootBase
	{
		protected override RectTransform AnimRoot { get { return rectTransform; } }
		protected override float FadeInLength { get { return 100f; } }
		protected override float FadeOutLength { get { return 100f; } }
		protected override float FadeInTimeLength { get { return 0.2f; } }
		protected override float FadeOutTimeLength { get { return 0.2f; } }
		protected override Vector2 FadeDirection { get { return new Vector2(1f, 0f); } }
		protected override bool UseMask { get { return true; } }
		protected override bool DestroyWhenHidden { get { return false; } }
	}
}
