/*
 * Shows the current sort type and order by moving a cursor under the chosen button and lets the
 * player change both. The choice goes to onDecide only through the decide button; cancel closes
 * and drops it.
 */
using System;
using Sub.UI.SimpleWindow;
using UI;
using UnityEngine;

namespace Common.FollowWin
{
	/// <summary>
	/// Picks the sort type and order of a follow list; onDecide runs only on the decide button.
	/// </summary>
	public sealed class FollowSortWindow : SimpleWindow.BodyBase
	{
		[SerializeField] RectTransform typeCursor_ = null;
		[SerializeField] UIButtonEx newerBtn_ = null;
		[SerializeField] UIButtonEx accessBtn_ = null;
		[SerializeField] UIButtonEx lvBtn_ = null;
		[SerializeField] RectTransform orderCursor_ = null;
		[SerializeField] UIButtonEx ascendBtn_ = null;
		[SerializeField] UIButtonEx descendBtn_ = null;
		[SerializeField] UIButtonEx cancelBtn_ = null;
		[SerializeField] UIButtonEx decideBtn_ = null;

		/// <summary>
		/// The selections are held here until decide; they start from the values passed to create.
		/// </summary>
		Body.SortType sortType_;
		Body.SortOrder sortOrder_;

		public static void create(RectTransform parent, Body.SortType type, Body.SortOrder order, Action<Body.SortType, Body.SortOrder> onDecide)
		{
			SimpleWindow.create(parent, "FollowSortWindow", null, FadingObject.FadeInAnim.ZoomOut1, FadingObject.FadeOutAnim.ZoomOut1,
				sw => sw.close(false, null, true), false, false,
				body => ((FollowSortWindow)body).setup(type, order, onDecide));
		}

		void setup(Body.SortType type, Body.SortOrder order, Action<Body.SortType, Body.SortOrder> onDecide)
		{
			var typeBtns = new[] { newerBtn_, accessBtn_, lvBtn_ };
			var orderBtns = new[] { ascendBtn_, descendBtn_ };
			// (int)t indexes the button array, so the enum values must be 0, 1 and 2 in the order
			// Newer, Access, Level, and Ascending 0 and Descending 1. Reparenting with false keeps
			// the cursor's local position, so it sits at the same spot on each button.
			Action<Body.SortType> selType = t => { sortType_ = t; typeCursor_.SetParent(typeBtns[(int)t].rectTransform, false); };
			Action<Body.SortOrder> selOrder = o => { sortOrder_ = o; orderCursor_.SetParent(orderBtns[(int)o].rectTransform, false); };
			// These are applied before the listeners are added, so the cursors start on the given
			// type and order.
			selType(type);
			selOrder(order);
			newerBtn_.onClick.AddListener(() => selType(Body.SortType.Newer));
			accessBtn_.onClick.AddListener(() => selType(Body.SortType.Access));
			lvBtn_.onClick.AddListener(() => selType(Body.SortType.Level));
			ascendBtn_.onClick.AddListener(() => selOrder(Body.SortOrder.Ascending));
			descendBtn_.onClick.AddListener(() => selOrder(Body.SortOrder.Descending));
			cancelBtn_.onClick.AddListener(() => close(null, false));
			decideBtn_.onClick.AddListener(() =>
			{
				// onDecide is called directly, so it must not be null.
				onDecide(sortType_, sortOrder_);
				close(null, false);
			});
		}
	}
}
