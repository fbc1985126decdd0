/*
 * A single scene header reachable through the static Instance, which Awake sets and OnDestroy
 * clears, so callers must check it for null. IsVisible shows or hides the body object, and
 * setTitle hides the title label when given null.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Common.AegisHeader
{
	/// <summary>
	/// 画面上部のヘッダー。シーンに一つ置かれ、Instance から表示とタイトルを切り替える（無い間 Instance は null）
	/// </summary>
	public sealed class Root : MonoBehaviourEx
	{
		public static Root Instance { get; private set; }

		[SerializeField] private GameObject body_ = null;
		[SerializeField] private Text title_ = null;
		[SerializeField] private Clock clock_ = null;

		public Clock Clock { get { return clock_; } }

		public bool IsVisible
		{
			get { return body_.activeSelf; }
			set { body_.SetActive(value); }
		}

		/// <summary>null ならタイトルを隠す</summary>
		public void setTitle(string title = null)
		{
			title_.text = title ?? string.Empty;
			title_.gameObject.SetActive(title != null);
		}

		private void Awake()
		{
			Instance = this;
		}

		private void OnDestroy()
		{
			// A later header's Awake may already have replaced Instance, and clearing only on a
			// match keeps that newer one.
			if (Instance == this) Instance = null;
		}
	}
}
