/*
 * Builds a small corner mark in code and sets its label from amount on each update. create adds a
 * child label that starts hidden. update sets the text for the mode and changes the active state
 * only when visibility changes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Common.MiniAlertMark
{
	/// <summary>
	/// ボタンの角に付く小さな印。amount が 1 以上のときだけ出る。
	/// AlertMark は件数、NewMark は NEW、ExclaMark は ! を出す。表示は update で反映する。
	/// </summary>
	[AddComponentMenu("Common/MiniAlertMark/Body")]
	public class Body : MonoBehaviourEx
	{
		public enum Mode
		{
			AlertMark,
			NewMark,
			ExclaMark,
		}

		[SerializeField] private Text label_ = null;

		public Mode CurrentMode { get; private set; }
		public int amount { get; set; }
		public bool IsVisible { get { return label_.gameObject.activeSelf; } }

		public static Body create(RectTransform parent, Mode mode)
		{
			var go = new GameObject("MiniAlertMark", typeof(RectTransform));
			go.transform.SetParent(parent, false);
			var body = go.AddComponent<Body>();
			var lbl = new GameObject("Label", typeof(RectTransform));
			lbl.transform.SetParent(go.transform, false);
			body.label_ = lbl.AddComponent<Text>();
			body.CurrentMode = mode;
			lbl.SetActive(false);
			return body;
		}

		public void update(float dt)
		{
			var vis = 0 < amount;
			if (vis)
			{
				// With amount 3, AlertMark shows 3, NewMark shows NEW and ExclaMark shows !. An
				// amount of 0 or below hides the label without touching its text.
				label_.text = CurrentMode == Mode.AlertMark ? amount.ToString()
					: CurrentMode == Mode.NewMark ? "NEW" : "!";
			}
			if (label_.gameObject.activeSelf != vis) label_.gameObject.SetActive(vis);
		}
	}
}
