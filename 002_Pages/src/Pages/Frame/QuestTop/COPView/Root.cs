using UI;
using UnityEngine;

namespace Pages.Frame.QuestTop.COPView
{
	/// <summary>
	/// 現在地表示. Shows the name of the story part or chapter the quest sub page stands on.
	/// </summary>
	[AddComponentMenu("Pages/Frame/QuestTop/COPView/Root")]
	public sealed class Root : MonoBehaviourEx
	{
		public sealed class Info
		{
			public enum State
			{
				Part,
				Chapter,
			}

			public readonly uint id;
			public readonly State state;

			public Info(uint id, State state)
			{
				this.id = id;
				this.state = state;
			}
		}

		[SerializeField] private UITextEx label_ = null;

		public Info Current { get; private set; }

		/// <summary>A null info hides the view.</summary>
		public void setup(Info info)
		{
			Current = info;
			gameObject.SetActive(info != null);
			if (info == null) { return; }
			var name = info.state == Info.State.Part
				? Story_Quest_PartTableAccessor.Instance.getName(info.id)
				: Singleton<Story_Quest_ChapterTableAccessor>.Instance.getName(info.id);
			label_.text = Configs.getMessageStr(name);
		}

		public void update()
		{
		}
	}
}
