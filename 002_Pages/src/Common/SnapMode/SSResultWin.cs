/*
 * Builds the result window entirely in code: a label and a button on the same root object, with no
 * prefab. The label shows the size and the seconds taken, and clicking the root's button destroys
 * the whole window.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Common.SnapMode
{
	/// <summary>
	/// Result of a high-resolution capture: file size and time taken; a tap closes it.
	/// </summary>
	[AddComponentMenu("Common/SnapMode/SSResultWin")]
	public sealed class SSResultWin : MonoBehaviourEx
	{
		[SerializeField] private Text				label_;
		[SerializeField] private global::UI.UIButtonEx		closeBtn_;

		public static SSResultWin create(RectTransform parent, long fileSize, float elapsedTime)
		{
			var go = new GameObject("SSResultWin", typeof(RectTransform));
			go.transform.SetParent(parent, false);
			var win = go.AddComponent<SSResultWin>();
			win.label_ = new GameObject("Label", typeof(RectTransform)).AddComponent<Text>();
			win.label_.transform.SetParent(go.transform, false);
			win.closeBtn_ = go.AddComponent<global::UI.UIButtonEx>();
			// Size is shown in MiB with one decimal: 3,145,728 bytes shows as 3.0MB.
			win.label_.text = string.Format("{0:0.0}MB / {1:0.0}s", fileSize / (1024f * 1024f), elapsedTime);
			win.closeBtn_.onClick.AddListener(() => Destroy(go));
			return win;
		}
	}
}
