namespace Pages.Frame.QuestTop.SubPages.StoryBriefing.SubmitFx
{
	using System;
	using UnityEngine;

	/// <summary>
	/// 出撃演出: plays the sally effect and reports its end once its length has passed.
	/// </summary>
	[AddComponentMenu("Pages/Frame/QuestTop/SubPages/StoryBriefing/SubmitFx/Handler")]
	public sealed class Handler : MonoBehaviourEx
	{
		[SerializeField] private Animator anim_ = null;
		[SerializeField] private float length_ = 1f;

		private float rest_ = -1f;
		private Action onEnd_;

		public void show(Action onEnd)
		{
			gameObject.SetActive(true);
			if (anim_ != null) anim_.SetTrigger("Play");
			rest_ = length_;
			onEnd_ = onEnd;
		}

		private void Update()
		{
			if (rest_ < 0f) return;
			rest_ -= Time.deltaTime;
			if (0f <= rest_) return;
			var cb = onEnd_;
			onEnd_ = null;
			cb?.Invoke();
		}
	}
}
