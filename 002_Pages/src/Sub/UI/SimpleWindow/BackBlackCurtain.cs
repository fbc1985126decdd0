/*
 * Instantiates curtains from a prefab loaded once on first use and forwards clicks on a curtain to
 * the callback given at creation.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Sub.UI.SimpleWindow
{
	/// <summary>
	/// ウィンドウの後ろに敷く暗幕。フェードは Title.ResourcesBackBlackCurtain と同じで、タップを onTapped に伝える
	/// </summary>
	public sealed class BackBlackCurtain : Title.ResourcesBackBlackCurtain, IPointerClickHandler
	{
		private class PrefabCache
		{
			/// <summary>
			/// Loaded when Singleton&lt;PrefabCache&gt;.Instance first creates the cache, then
			/// reused for every curtain.
			/// </summary>
			public BackBlackCurtain prefab = SceneResources.load<GameObject>("BackBlackCurtain").GetComponent<BackBlackCurtain>();
		}

		private Action onTapped_;

		public static BackBlackCurtain create(RectTransform parent, Action onTapped)
		{
			var ret = Instantiate(Singleton<PrefabCache>.Instance.prefab);
			// The callback is stored before reset, so it is already in place once the curtain is
			// placed under parent.
			ret.onTapped_ = onTapped;
			ret.reset(parent);
			return ret;
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			if (onTapped_ != null) onTapped_();
		}
	}
}
