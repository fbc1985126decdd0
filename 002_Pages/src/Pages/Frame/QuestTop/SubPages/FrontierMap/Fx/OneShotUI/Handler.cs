using System;
using UnityEngine;

namespace Pages.Frame.QuestTop.SubPages.FrontierMap.Fx.OneShotUI
{
	/// <summary>
	/// A UI effect played once over the page (stage clear, march start, ...): its animation runs to Hidden, then it is removed and onEnd is called.
	/// </summary>
	[AddComponentMenu("Pages/Frame/QuestTop/SubPages/FrontierMap/Fx/OneShotUI/Handler")]
	public sealed class Handler : MonoBehaviourEx
	{
		#region serialize field

		[SerializeField]
		Animator bodyPrefab_;

		#endregion

		#region field

		Animator body_;
		Action onEnd_;

		#endregion

		#region public

		public void show(Action onEnd = null)
		{
			if (null != body_) {
				Diagnostics.Error.stop(String.Empty);
			}
			body_ = Instantiate(bodyPrefab_, FramePageController.WindowRoot, false);
			onEnd_ = onEnd;
		}

		public void update()
		{
			if (null == body_ || body_.GetCurrentAnimatorStateInfo(0).shortNameHash != Common.AnimNHash.Hidden) {
				return;
			}
			Destroy(body_.gameObject);
			body_ = null;
			// Cleared first, so onEnd may show the effect again.
			var onEnd = onEnd_;
			onEnd_ = null;
			onEnd?.Invoke();
		}

		#endregion
	}
}
