namespace Scenario {
using System;
using System.Collections;
using UI;

/// <summary>
/// EffectiveText for a window without a StoryTextPlayer: each page is put into the text at once and
/// its typeface animation shows it.
/// </summary>
public class EffectiveTextEx : EffectiveText {
	private UITextEx text_;
	private Action<string> onWriting_;

	public void setup(UITextEx text, TypefaceAnimator typeface, Func<string, IEnumerator> processNextWait, Func<bool> next, Action<string> onWriting) {
		setup((UI.StoryTextPlayer)null, typeface, processNextWait, next);
		text_ = text;
		onWriting_ = onWriting;
	}

	protected override void setText(string text) {
		if(null != text_) {
			text_.text = text;
		}
		if(null != onWriting_) {
			onWriting_(text);
		}
	}
}

}
