/*
 * Extends ScrollRect and puts its movementType behind a cached value. Each LateUpdate writes
 * Clamped into the base when no scrollbar axis needs scrolling and writes the cached type
 * otherwise, then runs the base LateUpdate. Whether an axis needs scrolling comes from
 * ScrollRect's non-public hScrollingNeeded and vScrollingNeeded properties. The static constructor
 * looks up their getters once, and each instance binds them to delegates.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Reflection;
using ReflectionEx;

namespace UI
{
/// <summary>
/// スクロールバーをハイドしても、Content位置は保存する
/// </summary>
public class UIScrollRectEx : ScrollRect
{
    private ScrollRect.MovementType movementTypeCache_;

    /// <summary>
    /// This hides the base member. Setting it through an UIScrollRectEx reference changes only the
    /// cache, and LateUpdate copies that value into the base before each base LateUpdate.
    /// </summary>
    public new ScrollRect.MovementType movementType
    {
        get { return movementTypeCache_; }
        set { movementTypeCache_ = value; }
    }

    private UIScrollRectEx()
    {
        hScrollingNeededFunc_ = ReflectionEx.ReflectionEx.getDelegate<Func<bool>>(this, hScrollingNeededMI_g);
        vScrollingNeededFunc_ = ReflectionEx.ReflectionEx.getDelegate<Func<bool>>(this, vScrollingNeededMI_g);
    }

    private static MethodInfo hScrollingNeededMI_g;
    private static MethodInfo vScrollingNeededMI_g;
    static UIScrollRectEx()
    {
        // The lookup is for instance, non-public, bool-typed properties with no index parameters,
        // and GetGetMethod(true) also returns non-public getters. If a property is not found,
        // GetProperty returns null and type initialization throws.
        if (hScrollingNeededMI_g == null)
        {
            Type type = typeof(ScrollRect);
            hScrollingNeededMI_g = type.GetProperty("hScrollingNeeded", BindingFlags.Instance | BindingFlags.NonPublic, null, typeof(bool), new Type[0], null).GetGetMethod(true);
            vScrollingNeededMI_g = type.GetProperty("vScrollingNeeded", BindingFlags.Instance | BindingFlags.NonPublic, null, typeof(bool), new Type[0], null).GetGetMethod(true);
        }
    }

    private Func<bool> hScrollingNeededFunc_, vScrollingNeededFunc_;

    private bool HScrollingNeeded
    {
        get { return hScrollingNeededFunc_(); }
    }

    private bool VScrollingNeeded
    {
        get { return vScrollingNeededFunc_(); }
    }

    protected override void Awake()
    {
        // The cache takes the serialized base value before base.Awake, so the first LateUpdate
        // starts from the setting made in the Inspector.
        movementTypeCache_ = base.movementType;
        base.Awake();
    }

    protected override void LateUpdate()
    {
        // A null scrollbar makes its axis false. For example, with only a vertical AutoHide
        // scrollbar, Elastic movement and content that fits, VScrollingNeeded is false, so
        // isNeeded is false and the base gets Clamped.
        bool isNeeded =
        (verticalScrollbar && (movementTypeCache_ == MovementType.Unrestricted || verticalScrollbarVisibility == ScrollbarVisibility.Permanent || VScrollingNeeded)) ||
        (horizontalScrollbar && (movementTypeCache_ == MovementType.Unrestricted || horizontalScrollbarVisibility == ScrollbarVisibility.Permanent || HScrollingNeeded));

        // ScrollRect.CalculateOffsetは、hScrollingNeeded、vScrollingNeededを見ているが、見直しもしないため(Scrollbarが隠れている状態のコンテンツが始めに大きく出た場合のみ)
        // このままだと初期位置を計算間違えるバグがあるので、一時的に解決し、Scrollbarが再演し両軸OKになった時には正しい値を取る実装にした
        base.movementType = (isNeeded == false) ? MovementType.Clamped : movementTypeCache_;

        base.LateUpdate();
    }
}

} //UI
