using System;
using UnityEngine;

namespace Pages.Frame.BattleRoom.Chat.FreeInputChat {
	/// <summary>
	/// Text entry of the free chat: send hands the text on and clears it, then waits sendInterval_ before the next;
	/// close hides the area.
	/// </summary>
	public sealed class InputArea : MonoBehaviourEx {
		[SerializeField] InputBox input_;
		[SerializeField] UI.UIButtonEx sendBtn_;
		[SerializeField] UI.UIButtonEx closeBtn_;
		[SerializeField] float sendInterval_ = 2.0f;

		Action<string> onSubmit_;
		Action onClose_;
		float waitTime_;

		public bool visible {
			get { return gameObject.activeSelf; }
			set { gameObject.SetActive(value); }
		}

		public void setup(Action<string> onSubmit, Action onClose) {
			onSubmit_ = onSubmit;
			onClose_ = onClose;
			sendBtn_.onClick.AddListener(() => {
				var text = input_.Text;
				if(string.IsNullOrEmpty(text) || 0f < waitTime_) {
					return;
				}
				waitTime_ = sendInterval_;
				input_.setText(string.Empty);
				onSubmit_?.Invoke(text);
			});
			closeBtn_.onClick.AddListener(() => {
				visible = false;
				onClose_?.Invoke();
			});
		}

		public void update() {
			waitTime_ = Mathf.Max(0f, waitTime_ - Time.unscaledDeltaTime);
			sendBtn_.interactable = waitTime_ <= 0f && !string.IsNullOrEmpty(input_.Text);
		}
	}
}
