/*
 * Shows a window with a scrollable list of toggles, one per element, so several elements can be
 * picked at once. Each element is wrapped in an Item whose flag holds its selection, and the
 * filtered array reuses the same Item objects, so a selection survives changes to the search
 * pattern. onGUICore can draw a box listing the current selection and a regex search field, then
 * draws only the rows near the scroll position. When a toggle changes, the selection is rebuilt
 * from all elements in their original order and pushed to the observable if one exists.
 */
using System.Linq;
using UnityEngine;
using System.Text.RegularExpressions;
using System;
using UniRx;

/// <summary>
/// <para>複数スクロールウィンドウ</para>
/// </summary>
/// <typeparam name="ElemType">型用</typeparam>
public class GUIMultiSelectScrollWindow<ElemType,OutType> : GUIWindowBase where ElemType : SelectElement<ElemType,OutType> {
    private GUIStyle calcStyle_;
    private GUIContent content_;
    private float boxWidth_;

    /// <summary>
    /// allElems_ keeps every element in construction order, matchElems_ is the subset shown after
    /// filtering, and selectElems_ stays null until the first toggle change.
    /// </summary>
    private Item[] allElems_;
    private Item[] matchElems_;
    private ElemType[] selectElems_;

    private GUIStyle elemStyle_ = GUIStyle.none;
    private Vector2 scrollPos_ = Vector2.zero;
    private Vector2 boxScrollPos_ = Vector2.zero;

    private string surchWord_ = string.Empty;

    /// <summary>
    /// Row virtualization state: showStartIndex_ and showCount_ are refreshed only on Layout
    /// events, from the scroll position, the row height and showMargin_ extra rows.
    /// </summary>
    private int showStartIndex_;
    private int showCount_;
    private float itemAreaHeight_;
    private float itemHeight_;
    private int showMargin_;

    private bool useSurch_;
    private bool showCurrent_;

    /// <summary>
    /// パフォーマンスのため初期化時しか使用できませんぴょん
    /// </summary>
    public GUIMultiSelectScrollWindow(Rect size, string title, ElemType[] items, bool useSurch = false, bool showCurrent = false ) : base(size, title) {
        // A null items array makes Select throw here.
        allElems_ = items.Select(str => new Item(str)).ToArray() ;
        matchElems_ = allElems_;
        useSurch_ = useSurch;
        showCurrent_ = showCurrent;

        calcStyle_ = new GUIStyle();
        calcStyle_.wordWrap = true;
        content_ = new GUIContent();

        boxWidth_ = size.width - 20;

        itemHeight_ = 20;
        itemAreaHeight_ = size.height;
        showMargin_ = 7;
    }

    private ReactiveProperty<OutType[]> onChanged_;
    /// <summary>
    /// The property is created on the first call and seeded with the selection at that moment;
    /// toggle changes before any call update selectElems_ but publish nothing.
    /// </summary>
    public IObservable<OutType[]> onChangedAsObservable()
    {
        if (onChanged_ == null)
        {
            var selectedItems = allElems_.Where(item => item.flag);
            var selectedElems = selectedItems.Select(item => item.elem.output()).ToArray();
            onChanged_ = new ReactiveProperty<OutType[]>(selectedElems);
        }
        return onChanged_;
    }

    public void setElemStyle(GUIStyle style)
    {
        elemStyle_ = style;
    }

    /// <summary>
    /// Excuterから呼ばれる
    /// </summary>
    protected override void onGUICore()
    {
        if (showCurrent_)
        {


            // Joins the selected views into one string, one per line, with no trailing newline.
            int selectedCount = selectElems_ != null ? selectElems_.Length : 0;

            var selectedString = string.Empty;
            if (selectElems_ != null)
            {
                for (int i = 0; i < selectElems_.Length; i++)
                {
                    selectedString += selectElems_[i].view();
                    if (i < selectElems_.Length - 1)
                    {
                        selectedString += "\n";
                    }
                }
            }
            content_.text = selectedString;

            var height = calcStyle_.CalcHeight(content_, boxWidth_);

            const float maxBoxHeight = 59.5f; //1.1で選択項目が多いと一覧が表示されなくなるのを防ぐ　20→59.5くらい必要な模様
            // Example: 2 selected gives 2*15+10 = 40; if the wrapped text is taller than 30 it
            // becomes 52, and the 59.5 cap then applies, so 5 selected (85) is shown at 59.5 and
            // scrolls.
            var tmpBoxHeight = selectedCount * (15) + 10;//ここでの 15はスクロールインジケータの大きさ、10は折り返し分仮とってある
            if (height > selectedCount * 15)//実際より高く出していることがある
            {
                tmpBoxHeight += 12;
            }
            var boxheight = Mathf.Min(tmpBoxHeight, maxBoxHeight);
            boxScrollPos_ = GUILayout.BeginScrollView(boxScrollPos_, GUILayout.Height(boxheight));
            GUILayout.Box(selectedString);
            GUILayout.EndScrollView();


            // The gap is added only when no search field follows the box.
            if ( !(useSurch_) ) { GUILayout.Space(5); }
        }

        if (useSurch_)
        {
            var prev = surchWord_;
            surchWord_ = GUILayout.TextField(surchWord_);
            // Filtering reruns only when the text changed, testing each element's view() against
            // the pattern.
            if (surchWord_ != prev)
            {
                try
                {
                    matchElems_ = allElems_.Where(item => Regex.IsMatch(item.elem.view(), surchWord_)).ToArray();
                }
                catch (ArgumentException)
                {
                    // An incomplete pattern keeps the previous matches until it becomes valid.
                }
            }
        }

        
        // The visible range is recomputed only on Layout. Layout and Repaint events must then
        // emit the same controls, or GUILayout reports a mismatch.
        if (Event.current.type == EventType.Layout)
        {
            // Example: scroll y 400, row height 20 and a 300 high area give start max(0, 20-7) =
            // 13 and count 15+7 = 22, so rows 13 to 34 are drawn.
            showStartIndex_ = (int)Mathf.Max(0,scrollPos_.y / itemHeight_-showMargin_ );
            showCount_ = (int)(itemAreaHeight_ / itemHeight_)+showMargin_;
        } 
        bool changed = false;
        scrollPos_ = GUILayout.BeginScrollView(scrollPos_, GUILayout.Width(size_.width));
        {
            // The spaces before and after the drawn rows stand for the skipped rows at itemHeight_
            // each, so the scroll content keeps the height of the whole filtered list; this holds
            // while each toggle is forced to itemHeight_.
            GUILayout.Space(itemHeight_ * showStartIndex_);
            for( int n=showStartIndex_;n<showStartIndex_+showCount_ && n < matchElems_.Length;n++) 
            {
                var prev = matchElems_[n].flag;
                matchElems_[n].flag = GUILayout.Toggle(matchElems_[n].flag, matchElems_[n].elem.view(), elemStyle_, GUILayout.Height(itemHeight_));
                // changed records whether any drawn toggle flipped during this event.
                changed |= !(prev == matchElems_[n].flag);
            }
            GUILayout.Space(itemHeight_ * Mathf.Max( 0, matchElems_.Length-(showStartIndex_+showCount_) ) );

        } 
        GUILayout.EndScrollView();

        if (changed)
        {
            // Reads allElems_, so elements hidden by the current filter stay in the selection.
            var selectedItems = allElems_.Where(item => item.flag);
            var selectedElems = selectedItems.Select(item => item.elem.output()).ToArray();
            if (onChanged_ != null) { onChanged_.Value = selectedElems; }
            selectElems_ = selectedItems.Select(item => item.elem).ToArray();
        }
    }


    /// <summary>
    /// A class and not a struct, so allElems_ and matchElems_ share each instance and a flag set
    /// through one is seen through the other.
    /// </summary>
    private class Item
    {
        public ElemType elem;
        public bool flag;

        public Item(ElemType s) { elem = s; flag = false; }
    }
}
