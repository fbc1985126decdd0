/*
 * Streams a script message into a StoryTextPlayer page by page and advances on clicks. play turns
 * \! into a '\b' page break, leaves \@ to become '\r' within a page and turns a literal \n into a
 * newline. A message with neither marker is never shown and counts as finished at once. Otherwise
 * a UniRx coroutine sets each page and enables the player. It flushes the page on a click and, in
 * process only, runs keyWaitCallback while the player is paused. isFinished_ tracks completion,
 * and taskHandle_ holds the running coroutine, which is disposed on replay, stop or destroy; setup
 * must run first.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using UniRx;

namespace Script {
	public class EffectiveText : MonoBehaviour {

		public enum SpeedType {
			Slow,
			Normal,
			Fast,
			Flush
		}

		private const string SPLIT_DELIMITER = @"\@";
		private const string DISPLAY_KEYWORD = @"\!";
		/// <summary>
		/// Per-character streaming delay in seconds, indexed by SpeedType; Flush uses 0.
		/// </summary>
		private readonly float[] delayTime_ = { 0.0664f, 0.0332f, 0.0055f, 0 };
		private UI.StoryTextPlayer text_;
		private string message_;
		private Func<IEnumerator> keyWaitCallback_;
		private IDisposable taskHandle_;
		private bool isFinished_ = true;
		private bool isAutoTextClear_;
		/// <summary>
		/// Polls the left mouse button until setup replaces it.
		/// </summary>
		private Func<bool> isClickCheck_ = () => Input.GetMouseButtonDown(0);
		private string seId_ = string.Empty;

		public string DecideSeId {
			get {
				return seId_;
			}
			set {
				seId_ = value;
			}
		}

		/// <summary>
		/// Exposes the SpeedType ordinals to scripts so they can pass them as speed values.
		/// </summary>
		static public void bind(Environment env) {
			var v = env.Variable;
			v["MessageSlow"] = 0;
			v["MessageNormal"] = 1;
			v["MessageFast"] = 2;
			v["MessageFlush"] = 3;
		}

		public SpeedType Speed {
			set {
				// A value outside 0..3 throws IndexOutOfRangeException.
				text_.streamingDelaySec = delayTime_[(int)value];
			}
		}

		public void setup(UI.StoryTextPlayer text, Func<IEnumerator> keyWaitCallback, Func<bool> isClickCheck) {
			if (null == text) {
				return;
			}
			text_ = text;
			text.Text = string.Empty;
			keyWaitCallback_ = keyWaitCallback;
			isClickCheck_ = isClickCheck;
		}

		void OnDestroy() {
			if (null != taskHandle_) {
				taskHandle_.Dispose();
			}
			taskHandle_ = null;
		}

		public void play(string msg, bool isWait) {
			if (null == text_) {
				return;
			}
			var isRet = false;
			if (msg.IndexOf(DISPLAY_KEYWORD) >= 0) {
				// 改行を消してしまうので改行してあったら倒しておく
				msg = msg.Replace("\\!\n", "\b");
				msg = msg.Replace(DISPLAY_KEYWORD, "\b");
				isRet = true;
			}

			// A message with only \@ markers still counts as displayable.
			if (msg.IndexOf(SPLIT_DELIMITER) >= 0) {
				isRet = true;
			}

			// \n の置換
			if (msg.IndexOf("\\n") >= 0) {
				msg = msg.Replace("\\n", "\n");
			}

			// Leaves text_ unchanged and reports finished without starting a coroutine.
			if (!isRet) {
				isFinished_ = true;
				return;
			}

			message_ = msg;
			text_.Text = string.Empty;
			text_.IsPaused = false;
			// The player stays hidden until the coroutine enables it inside its loop.
			text_.enabled = false;
			isFinished_ = false;

			// Disposes any earlier run so two coroutines never write to text_ at once.
			if (null != taskHandle_) {
				taskHandle_.Dispose();
			}

			Func<IEnumerator> func = processNotWait;
			if (isWait) {
				func = process;
			}
			// Errors are swallowed, and completion clears the handle.
			taskHandle_ = Observable.FromCoroutine(func).Subscribe(Observer.Create<Unit>(u => {}, e => {}, () => {
				taskHandle_ = null;
			}));
		}

		public void play(string msg) {
			play(msg, true);
		}

		public void stop() {
			if (null != taskHandle_) {
				taskHandle_.Dispose();
			}
			taskHandle_ = null;
		}

		public void clearText() {
			text_.Text = string.Empty;
		}

		public bool IsFlushed {
			get {
				return isFinished_;
			}
		}

		public bool IsRendererable {
			get {
				return text_.enabled;
			}
		}

		public void setAutoTextClear(bool isClear) {
			isAutoTextClear_ = isClear;
		}

		private void playClickSe() {
			Sound.Player.playSE(DecideSeId);
		}

		private IEnumerator process() {
			var splitMessages = message_.Split('\b');

			foreach (var msg in splitMessages) {
				// \@ reaches the player as '\r'.
				var messages = msg.Replace(SPLIT_DELIMITER, "\r");
				text_.Text = messages;
				while (!text_.IsFlushed) {
					text_.enabled = true;
					// While the player is paused, clicks are left to keyWaitCallback instead of
					// flushing.
					if (!text_.IsPaused && isClickCheck_()) {
						// タップされたら表示完了まで即行
						text_.flushUIText();
						yield return null;
					}
					if (text_.IsPaused) {
						// Only MoveNext is called, one frame per step, so values the callback
						// yields are not followed.
						var ie = keyWaitCallback_();
						while(ie.MoveNext()) {
							yield return null;
						}
						playClickSe();
						text_.IsPaused = false;
					}
					yield return null;
				}
			}
			// One more frame passes before the optional clear and the finished flag.
			yield return null;
			if (isAutoTextClear_) {
				text_.Text = string.Empty;
			}
			isFinished_ = true;
		}

		/// <summary>
		/// Same as process but ignores pauses, with no key wait and no SE.
		/// </summary>
		private IEnumerator processNotWait() {
			var splitMessages = message_.Split('\b');

			foreach (var msg in splitMessages) {
				var messages = msg.Replace(SPLIT_DELIMITER, "\r");
				text_.Text = messages;
				while (!text_.IsFlushed) {
					text_.enabled = true;
					if (!text_.IsPaused && isClickCheck_()) {
						// タップされたら表示完了まで即行
						text_.flushUIText();
						yield return null;
					}
					yield return null;
				}
			}
			yield return null;
			if (isAutoTextClear_) {
				text_.Text = string.Empty;
			}
			isFinished_ = true;
		}
	}
}
