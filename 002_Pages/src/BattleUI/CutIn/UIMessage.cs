/*
 * Queues messages through a static instance and shows them one after another, each for dispTime_.
 * While the queue is non-empty, onFinish shows the next text instead of hiding.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BattleUI.CutIn
{
	/// <summary>
	/// バトル中のメッセージ。届いた順に一つずつ表示する
	/// </summary>
	public class UIMessage : UICutInBase
	{
		[SerializeField]
		UI.UITextEx text_ = null;

		static UIMessage instance_g = null;

		readonly Queue<string> queue_ = new Queue<string>();

		public static void playMessage(string msg)
		{
			if (instance_g == null || string.IsNullOrEmpty(msg)) {
				return;
			}
			instance_g.queue_.Enqueue(msg);
			// While a message is showing, new ones wait in the queue.
			if (!instance_g.IsPlaying) {
				instance_g.next();
			}
		}

		public override void setup()
		{
			instance_g = this;
			queue_.Clear();
			base.setup();
		}

		public override void cutOut()
		{
			// Cutting out also drops pending messages, so none of them appear afterwards.
			queue_.Clear();
			base.cutOut();
		}

		protected override void onFinish()
		{
			if (0 < queue_.Count) {
				next();
			} else {
				base.onFinish();
			}
		}

		void next()
		{
			text_.text = queue_.Dequeue();
			playCutIn();
		}

		void OnDestroy()
		{
			if (instance_g == this) {
				instance_g = null;
			}
		}
	}
}
