namespace Scenario {
using System;
using System.Collections;
using UnityEngine;
using UI;

/// <summary>
/// Shows one message in a message window page by page: each page streams in (a tap shows it whole),
/// then processNextWait waits for the reader before the next page. IsFlushed is false while a
/// message plays.
/// </summary>
public class EffectiveText : MonoBehaviour {
	/// <summary>Ends a page: the reader is waited for, and the text goes on on a new page.</summary>
	public const string PAGE_END = "\r\n";

	protected TypefaceAnimator typeface_;
	protected Func<string, IEnumerator> processNextWait_;
	protected Func<bool> next_;
	private StoryTextPlayer story_;
	private bool isAutoTextClear_ = true;

	public bool IsFlushed { get; private set; } = true;

	/// <summary>Turns the script's wait mark \! into a page end.</summary>
	public static void convMsg(ref string msg) {
		if(string.IsNullOrEmpty(msg)) {
			msg = string.Empty;
			return;
		}
		msg = msg.Replace("\\!", PAGE_END);
	}

	public void setup(StoryTextPlayer story, TypefaceAnimator typeface, Func<string, IEnumerator> processNextWait, Func<bool> next) {
		story_ = story;
		typeface_ = typeface;
		processNextWait_ = processNextWait;
		next_ = next;
	}

	public void setAutoTextClear(bool isClear) {
		isAutoTextClear_ = isClear;
	}

	public IEnumerator playCoroutine(string msg) {
		IsFlushed = false;
		var pages = msg.Split(new[] { PAGE_END }, StringSplitOptions.None);
		// A message that ends with a page end has no text after it to show.
		int count = (1 < pages.Length && pages[pages.Length - 1].Length == 0) ? pages.Length - 1 : pages.Length;
		for(int i = 0; i < count; ++i) {
			setText(pages[i]);
			if(null != typeface_ && typeface_.enabled) {
				typeface_.Play();
			}
			yield return null;
			while(!isShown()) {
				if(null != next_ && next_()) {
					flush();
					// The tap that showed the page whole does not also count as the reader's go.
					yield return null;
					break;
				}
				yield return null;
			}
			if(null != processNextWait_) {
				// The wait is given the page as it shows, without tags, so its length is what is read.
				var wait = processNextWait_(MessageWindow.convTag(pages[i]));
				while(wait.MoveNext()) {
					yield return wait.Current;
				}
			}
		}
		if(isAutoTextClear_) {
			setText(string.Empty);
		}
		IsFlushed = true;
	}

	protected virtual void setText(string text) {
		if(null != story_) {
			story_.Text = text;
		}
	}

	protected virtual bool isShown() {
		return (null == story_ || story_.IsFlushed) && !(null != typeface_ && typeface_.isPlaying);
	}

	protected virtual void flush() {
		if(null != story_) {
			story_.flushUIText();
		}
	}
}

}
