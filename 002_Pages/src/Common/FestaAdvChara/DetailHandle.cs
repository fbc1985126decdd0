using UnityEngine;

namespace Common.FestaAdvChara
{
	/// <summary>The bonus texts of a character that is a bonus character of the festival quest on show.</summary>
	[AddComponentMenu("Common/FestaAdvChara/DetailHandle")]
	public class DetailHandle : MonoBehaviourEx
	{
		[SerializeField] GameObject root_ = null;
		[SerializeField] global::UI.UITextEx text_ = null;

		public void refresh(uint charaId)
		{
			var lines = Common.SelectCatWin.Holder.FestaAdvLine.getLineDatas(charaId);
			root_.SetActive(lines.Count > 0);
			text_.text = string.Join("\n", lines.ToArray());
		}
	}
}
