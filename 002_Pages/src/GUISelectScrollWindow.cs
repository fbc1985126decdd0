/*
 * Draws a scrollable, selectable list with GUILayout, optionally topped by a box showing the
 * current element and a search field whose text filters the list as a regex. Only rows near the
 * scroll position become buttons, with spacers for the rows before and after so the scroll height
 * still fits the whole list. A click or forceSelect sets the current element and publishes its
 * output on whichever observables have already been requested.
 */
using UnityEngine;
using System.Linq;
using System.Text.RegularExpressions;
using UniRx;

public class GUISelectScrollWindow<ElemType, OutType> : GUIWindowBase where ElemType : SelectElement<ElemType, OutType>
{
	private GUIStyle calcStyle_;
	private GUIContent content_;
	private GUIStyle elemStyle_						= GUIStyle.none;
	private float boxWidth_;
	private ElemType[] allElems_;
	private ElemType[] matchElems_;
	private Vector2 boxScrollPos_					= Vector2.zero;
	private Vector2 scrollPos_						= Vector2.zero;
	private int showStartIndex_;
	private int showCount_;
	private float itemAreaHeight_;
	private float itemHeight_;
	private int showMargin_;
	private ElemType currentElem_;
	private bool useSurch_;
	private string surchWord_						= string.Empty;
	private bool showCurrent_;
	/// <summary>
	/// Lazily created and seeded with the current output; a UniRx ReactiveProperty notifies only
	/// when the value changes, whereas onSelect_ fires on every selection, repeats included.
	/// </summary>
	private ReactiveProperty<OutType> onChanged_;
	private Subject<OutType> onSelect_;

	public GUISelectScrollWindow(Rect size, string title, ElemType[] elems, bool useSurch = false, bool showCurrent = false)
		: base(size, title)
	{
		allElems_				= elems;
		matchElems_				= elems;
		useSurch_				= useSurch;
		showCurrent_			= showCurrent;
		calcStyle_				= new GUIStyle();
		calcStyle_.wordWrap		= true;
		content_				= new GUIContent();
		boxWidth_				= size.width - BOX_MARGIN * 2.0f;

		itemHeight_				= DEFAULT_ITEM_HEIGHT;
		itemAreaHeight_			= size.height;
		showMargin_				= 7;
		// elems must not be empty, since First throws on an empty array.
		currentElem_			= matchElems_.First();
	}

	public IObservable<OutType> onChangedAsObservable()
	{
		return onChanged_ ?? (onChanged_ = new ReactiveProperty<OutType>(currentElem_.output()));
	}

	public IObservable<OutType> onSelectedAsObservable()
	{
		return onSelect_ ?? (onSelect_ = new Subject<OutType>());
	}

	public void setElemStyle(GUIStyle style)
	{
		elemStyle_ = style;
	}


	public void forceSelect(OutType item)
	{
		// Searches all elements, not just the filtered ones, and returns without change when no
		// output Equals item.
		ElemType newElem		= System.Array.Find(allElems_, (elem) => elem.output().Equals(item));
		if (null == newElem)
		{
			return;
		}
		currentElem_	= newElem;
		if (null != onChanged_)
		{
			onChanged_.Value		= currentElem_.output();
		}

		if (null != onSelect_)
		{
			onSelect_.OnNext(currentElem_.output());
		}
	}


	protected override void onGUICore()
	{
		if (showCurrent_)
		{
			content_.text				= currentElem_?.view();
			float height				= calcStyle_.CalcHeight(content_, boxWidth_);
			float boxHeight				= DEFAULT_TEXT_HEIGHT + BOX_MARGIN;
			// Text that wraps past one 15-pixel line gets a 40-pixel box (15 + 10 + 15) instead of
			// 25; anything longer scrolls inside it.
			if (height > DEFAULT_TEXT_HEIGHT)
			{
				boxHeight				+= DEFAULT_TEXT_HEIGHT;
			}

			boxScrollPos_ = GUILayout.BeginScrollView(boxScrollPos_, GUILayout.Height(boxHeight));
			GUILayout.Box(currentElem_?.view());
			GUILayout.EndScrollView();

			if (!useSurch_)
			{
				GUILayout.Space(5.0f);
			}
		}

		if (useSurch_)
		{
			string oldWord		= surchWord_;
			surchWord_			= GUILayout.TextField(surchWord_);

			if (surchWord_ != oldWord)
			{
				// The search word is treated as a regex, and an invalid pattern such as "(" makes
				// Regex.IsMatch throw; the previous results are then kept.
				try
				{
					matchElems_		= allElems_.Where((elem) => Regex.IsMatch(elem.view(), surchWord_)).ToArray();
				}
				catch (System.ArgumentException)
				{
				}
			}
		}

		// The visible range is recomputed only during Layout, so Layout and Repaint see the same
		// number of controls.
		if (Event.current.type == EventType.Layout)
		{
			// For a 200-pixel-high window with 20-pixel rows, scroll 300 gives start 300 / 20 - 7
			// = 8 and count 200 / 20 + 7 = 17, so rows 8 to 24 are drawn below a 160-pixel spacer.
			showStartIndex_ = (int)Mathf.Max(0.0f, scrollPos_.y / itemHeight_ - showMargin_);
			showCount_ = (int)(itemAreaHeight_ / itemHeight_) + showMargin_;
		}

		scrollPos_ = GUILayout.BeginScrollView(scrollPos_, GUILayout.Width(size_.width));

		GUILayout.Space(itemHeight_ * showStartIndex_);
		for (int i = showStartIndex_; i < showStartIndex_ + showCount_ && i < matchElems_.Length; i++)
		{
			if (GUILayout.Button(matchElems_[i].view(), elemStyle_, GUILayout.Height(itemHeight_)))
			{
				currentElem_	= matchElems_[i];
				if (null != onChanged_)
				{
					onChanged_.Value		= currentElem_.output();
				}

				if (null != onSelect_)
				{
					onSelect_.OnNext(currentElem_.output());
				}
			}
		}
		// With 30 matches in that example, 5 rows lie past row 24, so 100 pixels pad the end and
		// the content stays 30 * 20 = 600 pixels tall.
		GUILayout.Space(itemHeight_ * Mathf.Max(0, (matchElems_.Length - (showStartIndex_ + showCount_))));

		GUILayout.EndScrollView();
	}
}
