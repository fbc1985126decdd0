/*
 * Shows a read-only scrolling list of text lines, each prefixed with its index. add appends lines,
 * and onGUICore draws only the rows near the scroll position, computed on Layout events. The rest
 * of the list is padded with empty space so the scroll height matches the full list.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// <para>複数スクロールウィンドウ</para>
/// </summary>
internal class GUIScrollWindow : GUIWindowBase {
    
    private List<Item> items_ = new List<Item>();

    private Vector2 scrollPos_ = Vector2.zero;

    private int showStartIndex_;
    private int showCount_;
    private float itemAreaHeight_;
    private float itemHeight_;
    private int showMargin_;

    public GUIScrollWindow(Rect size, string title = "") : base(size, title) {
        itemHeight_ = 20;
        itemAreaHeight_ = size.height;
        showMargin_ = 7;
    }

    /// <summary>
    /// <para>追加</para>
    /// <para>追加順序と番号表示の整合が取れない可能性があります</para>
    /// </summary>
    /// <param name="str"></param>
    public void add(string str) {
        // The index is the count before adding, so the first line shows as "0: text".
        var index = items_.Count;
        items_.Add(new Item(str, index));
    }

    /// <summary>
    /// Excuterから呼ばれる
    /// </summary>
    protected override void onGUICore()
    {
        
        if (Event.current.type == EventType.Layout)
        {
            showStartIndex_ = (int)Mathf.Max(0,scrollPos_.y / itemHeight_-showMargin_ );
            showCount_ = (int)(itemAreaHeight_ / itemHeight_)+showMargin_;
        } 
        scrollPos_ = GUILayout.BeginScrollView(scrollPos_, GUILayout.Width(size_.width));
        {
            // Same virtualization as the multi-select window: 20 high rows plus 7 margin rows,
            // with the padding counting each skipped row as itemHeight_.
            GUILayout.Space(itemHeight_ * showStartIndex_);
            for( int n=showStartIndex_;n<showStartIndex_+showCount_ && n < items_.Count ;n++) 
            {
                GUILayout.Label(items_[n].viewStr);
            }
            GUILayout.Space(itemHeight_ * Mathf.Max( 0, items_.Count-(showStartIndex_+showCount_) ) );

        } 
        GUILayout.EndScrollView();
    }

    private struct Item
    {
        public string originStr;
        public string viewStr;

        public Item(string str,int index) {
            originStr = str;
            viewStr = index.ToString() + ": " + str;
        }
    }
}
