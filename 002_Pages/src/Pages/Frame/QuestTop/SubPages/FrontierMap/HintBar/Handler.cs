using UnityEngine;
using UI;

namespace Pages.Frame.QuestTop.SubPages.FrontierMap.HintBar
{
	/// <summary>
	/// The hint line over the map (the map table's hint message ids): shown while visible and a hint is set.
	/// </summary>
	[AddComponentMenu("Pages/Frame/QuestTop/SubPages/FrontierMap/HintBar/Handler")]
	public sealed class Handler : MonoBehaviourEx
	{
		[SerializeField] GameObject body_;
		[SerializeField] UITextEx text_;

		string mesId_;

		public bool visible;

		/// <summary>A null or empty id clears the hint.</summary>
		public void show(string mesId)
		{
			mesId_ = string.IsNullOrEmpty(mesId) ? null : mesId;
			text_.text = (mesId_ == null) ? string.Empty : Configs.getMessageStr(mesId_);
		}

		public void update()
		{
			body_.SetActive(visible && mesId_ != null);
		}
	}
}
