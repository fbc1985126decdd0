namespace Pages.Frame.QuestTop.SubPages.StoryBriefing.AdvWin
{
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;

	/// <summary>
	/// 祭ボーナス一覧: the festival's bonus targets and the party characters that raise them.
	/// </summary>
	[AddComponentMenu("Pages/Frame/QuestTop/SubPages/StoryBriefing/AdvWin/Body")]
	public sealed class Body : MonoBehaviourEx
	{
		[SerializeField] private Holder.ScrollHolder holder_ = null;

		public void setup(TexClusterForImage.ManagerRoot texManager)
		{
			holder_.setup(texManager);
		}

		/// <summary>Rows in ascending pri (a character row follows its target's).</summary>
		public void resetupList(float viewPos, List<Holder.ElemInfo> list)
		{
			holder_.removeAll();
			foreach (var i in list.OrderBy(i => i.pri)) holder_.pushBack(i);
			holder_.resetViewPos(viewPos);
		}

		public void show()
		{
			gameObject.SetActive(true);
		}

		public void hide()
		{
			gameObject.SetActive(false);
		}
	}
}
