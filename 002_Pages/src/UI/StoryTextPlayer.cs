namespace UI {
using System;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Streams a story message into its text a character every streamingDelaySec. A '\r' in the
/// message is a page break: the stream pauses there (IsPaused) until the reader resumes it, then
/// the next page replaces the shown one.
/// </summary>
public class StoryTextPlayer : UITextEx {
	/// <summary>Ruby display settings applied to the body text.</summary>
	public class RubySetting {
		public bool IsAnim { get; private set; }
		public float BodyShowSpeed { get; private set; }

		public void setRubyAnim(bool isAnim) { IsAnim = isAnim; }
		public void setBodyShowSpeed(float speed) { BodyShowSpeed = speed; }
	}

	public float streamingDelaySec = 0.0332f;

	public Action<string> onWriting;

	private string message_ = string.Empty;
	private int pageStart_;
	private int shown_;
	private float timer_;
	private RubySetting ruby_ = new RubySetting();

	public RubySetting Ruby { get { return ruby_; } }

	/// <summary>Ruby tags become their body text, as a RubyableText shows them.</summary>
	public static string convertRubyTag(string msg, Action<Match, string> onMatch = null) {
		return Scenario.RubyableText.convertRubyTag(msg, onMatch);
	}

	/// <summary>The whole message; setting it starts the stream from its first character.</summary>
	public string Text {
		get { return message_; }
		set {
			message_ = convertRubyTag(value);
			pageStart_ = 0;
			shown_ = 0;
			timer_ = 0;
			IsPaused = false;
			write();
		}
	}

	public bool IsPaused { get; set; }

	public bool IsFlushed { get { return shown_ >= message_.Length; } }

	/// <summary>Shows the rest of the current page at once.</summary>
	public void flushUIText() {
		while(!IsFlushed && !IsPaused) {
			step();
		}
		write();
	}

	void Update() {
		if(IsFlushed) {
			return;
		}
		if(IsPaused) {
			return;
		}
		timer_ += Time.deltaTime;
		while(!IsFlushed && !IsPaused && timer_ >= streamingDelaySec) {
			timer_ -= streamingDelaySec;
			step();
		}
		write();
	}

	private void step() {
		if(shown_ > pageStart_ && message_[shown_ - 1] == '\r') {
			pageStart_ = shown_;
		}
		if(message_[shown_] == '\r') {
			IsPaused = true;
		}
		++shown_;
	}

	private void write() {
		var body = message_.Substring(pageStart_, shown_ - pageStart_).TrimEnd('\r');
		text = body;
		if(null != onWriting) {
			onWriting(body);
		}
	}
}

}
