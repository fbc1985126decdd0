/*
 * Keeps a scrollable list of data items as a doubly linked chain of InnerElemData nodes. Each node
 * stores its width, its start position along the scroll axis and its index, and only nodes inside
 * the visible area borrow pooled ElementBase objects. Adding or removing a node relinks and
 * renumbers the chain, then recalcRangeMovableRange resizes the scroll range and scrollbar, and
 * refreshShowElem recomputes visibility from currentShowElem_ and places the objects. Visible
 * nodes are treated as one run starting at currentShowElem_, so per-frame updates, lookups and
 * placement walk forward from it and stop at the first hidden node. Drag, pinch and tap input
 * drive a holding state that is passed to overridable hooks and to the held element, with
 * isHoldingNow_ rechecked after each callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Sub.UI.FastScrollHolder
{
	/// <summary>
	/// ElemInfoは「ElementBase.Info」を定義してほしい場合に引数に指定すればOK。
	/// </summary>
	public abstract class HolderBaseT<ElemInfo> : HolderBase where ElemInfo : class
	{
		//
		// public:
		//

		public IEnumerable<ElemInfo> Elements
		{
			// The head is captured when this property is read, and enumeration then follows
			// NextElem links, so a node pushed to the front later is not reached through an
			// enumerable obtained earlier.
			get{ return new EnumerableElemDatas (elemDatasFirst_); }
		}

		public int ElemNum
		{
			// Relies on indices running from 0 along the chain, which the node constructor,
			// resetLink and breakLink maintain; a tail with Index 4 gives 5, and an empty chain
			// gives 0.
			get { return elemDatasLast_ != null ? elemDatasLast_.Index + 1 : 0; }
		}

		public abstract ScrollbarBase Scrollbar { get; }
		/// <summary>
		/// When true, resetScrollbarWidth hides only the handle while the content fits; when false
		/// it toggles the whole scrollbar object.
		/// </summary>
		public virtual bool IsToggleVisScrollbarHandleOnly{ get { return true; } }

		public virtual void pushFront (ElemInfo elemInfo)
		{
			// A null predecessor makes pushAfterCore insert at the head, which shifts every
			// existing node's DefPos and Index.
			pushAfterCore (null, elemInfo);
		}

		public virtual void pushBack (ElemInfo elemInfo)
		{
			pushAfterCore (elemDatasLast_, elemInfo);
		}

		public virtual void remove (ElemInfo elemInfo)
		{
			// elemInfoならば削除する。
			InnerElemData targetElem = null;
			// Matches by reference, not Equals, so an equal but distinct info object is not found;
			// the first match from the head is removed.
			for (InnerElemData curr=elemDatasFirst_; curr!=null; curr=curr.NextElem) {
				if (!ReferenceEquals (curr.Info, elemInfo)) continue;

				targetElem = curr;
				break;
			}

			// Removing an info that is not in the chain throws instead of being ignored.
			if (targetElem == null) throw new System.Collections.Generic.KeyNotFoundException ();

			// 削除するデータが先頭 or 末尾ならば変更する。
			if (ReferenceEquals(elemDatasFirst_, targetElem)) {
				elemDatasFirst_ = targetElem.NextElem;
			}
			if (ReferenceEquals(elemDatasLast_, targetElem)) {
				elemDatasLast_ = targetElem.PrevElem;
			}

			// breakLink joins the neighbours and renumbers the following nodes, but it leaves the
			// target's own PrevElem and NextElem intact, which the currentShowElem_ reassignment
			// below reads.
			targetElem.breakLink ();
			// tryChangeVisible returns the node's pooled object, either now or deferred when the
			// element is DontFree, and does nothing for a node that is already hidden.
			targetElem.tryChangeVisible (false, 0f);


			recalcRangeMovableRange ();

			// 削除したデータが現在の表示状態なら、表示状態を変更する。
			if (ReferenceEquals (currentShowElem_, targetElem)) {
				// 次のデータへ(なければ前)。
				currentShowElem_ = targetElem.NextElem != null ? targetElem.NextElem : targetElem.PrevElem;
			}
			// currentShowElem_ may now be a hidden neighbour, or null when the chain is empty;
			// refreshShowElem handles both cases.
			refreshShowElem ();
		}

		public virtual void removeAll ()
		{
			// Every node is hidden before the links are dropped, so each borrowed object goes back
			// to the pool; hiding does not touch links, so the walk still works.
			for (InnerElemData curr=elemDatasFirst_; curr!=null; curr=curr.NextElem) {
				curr.tryChangeVisible (false, 0f);
			}

			elemDatasFirst_ = elemDatasLast_ = null;
			recalcRangeMovableRange ();

			// Clearing currentShowElem_ lets the next pushAfterCore make its new node the first
			// visible one.
			currentShowElem_ = null;
		}

		public void haltControl()
		{
			fInput_.reset ();
			fInput_.update (false);

            if (isHoldingNow_) {
                // The object is read before onHoldingEnd, because that call clears
                // holdingElemData_.
                var elem = holdingElemData_ != null ? holdingElemData_.GameObject : null;
                onHoldingEnd (holdingElemData_);
                if (elem != null) Sub.UI.FastScrollHolder.ElemBaseInnerTrick.HolderBaseInnerTrick.callElemHoldingEnd(elem);
            }
		}


		protected IEnumerable<ElementBase<ElemInfo>> AllActiveElemObj
		{
			get {
				// These are the objects currently handed out by the pool, which allocElemObj
				// creates on its first call.
				return elemObjPool_.Actives;
			}
		}
		/// <summary>
		/// The base versions keep isHoldingNow_ and holdingElemData_ in step; updateDragged checks
		/// isHoldingNow_ right after each hook and abandons the frame when it is false.
		/// </summary>
		protected virtual void onHoldingBegin(InnerElemData elemData)
		{
			holdingElemData_ = elemData;
			isHoldingNow_ = true;
		}
		/// <summary>
		/// Called on every drag frame while holding; elemData is null when the hold began over
		/// empty space.
		/// </summary>
		protected virtual void onHolding(InputSystem.FingerInput.DraggedParam param, InnerElemData elemData)
		{}
		protected virtual void onHoldingEnd(InnerElemData elemData)
		{
			holdingElemData_ = null;
			isHoldingNow_ = false;
		}
		protected virtual void onTapped (InputSystem.FingerInput.TappedParam param, InnerElemData elemData)
		{}

		protected override void Update ()
		{
			base.Update ();
						
			// Unity's overloaded equality reports a destroyed component as null, so nothing runs
			// here if the object was destroyed during base.Update.
			if (this == null || this.gameObject == null)
				return;

			var dt = Timer.Statics.unscaledFixedDeltaT ();
			// Only the run starting at currentShowElem_ gets update calls; the loop stops at the
			// first hidden node.
			for (var curr = currentShowElem_; curr != null; curr = curr.NextElem) {
				if (!curr.IsVisible) break;
				curr.GameObject.update (dt);
			}
		}

		protected override void updateDragged (float dt, InputSystem.FingerInput.DraggedParam prm, Vector2 srcLPos, Vector2 dstLPos)
		{
			// Hit testing runs only on the first drag frame of a hold; later frames reuse
			// holdingElemData_.
			if (!isHoldingNow_) {
				// dstLPos位置のElementをholdingの対象にする。
				var p = ScrollDirection == ScrollDirectionType.Horizontal
					? dstLPos
					: new Vector2 (dstLPos.y, dstLPos.x);
				p = p / scale_;
				// Converts the touch point into calcLinedPos coordinates by undoing the placement
				// shift used in refreshShowElem; with pos 500, VisibleAreaWidth 300, scale 1 and
				// touch x -100, the result is 500 + 100 - 150 = 450.
				p.x = rangeMovable_.pos - p.x - VisibleAreaWidth / 2f;

				var halfHeight = DefaultElementHeight / 2f;
				for (var curr = currentShowElem_; curr != null && curr.IsVisible; curr = curr.NextElem) {
					var curPos = calcLinedPos (curr);
					var currW = !IsFixedWidth ? curr.Width : DefaultElementWidth * DefaultElemLocalScale;

                    // The hit box spans curPos.x to curPos.x + width along the scroll axis and
                    // DefaultElementHeight / 2 on either side of the slot centre across it.
                    if (curPos.x <= p.x && p.x <= curPos.x + currW && curPos.y - halfHeight <= p.y && p.y <= curPos.y + halfHeight) {
                        // 見つけたので、holding開始時処理。
                        onHoldingBegin(curr);
                        // The hook or the element callback may end the hold, and in that case this
                        // frame stops before any further processing.
                        if (!isHoldingNow_) return;
                        Sub.UI.FastScrollHolder.ElemBaseInnerTrick.HolderBaseInnerTrick.callElemHoldingBegin (curr.GameObject);
                        if (!isHoldingNow_) return;
						break;
					}
				}
				// もし見つからなかったとしても holding状態としておく。
				if (holdingElemData_ == null) {
                    // With no element under the finger, the hold still starts with null data, so
                    // later frames skip hit testing and go straight to base.updateDragged.
                    onHoldingBegin(null);
                    if (!isHoldingNow_) return;
                }
			}

			// holding時処理。
			// データ。
			onHolding(prm, holdingElemData_);
            if (!isHoldingNow_) return;

            // エレメント個別処理。
            if (holdingElemData_ != null && holdingElemData_.GameObject != null) {
                // base.updateDragged at the end is skipped whenever any callback above ended the
                // hold.
                Sub.UI.FastScrollHolder.ElemBaseInnerTrick.HolderBaseInnerTrick.callElemHolding (prm, holdingElemData_.GameObject);
                if (!isHoldingNow_) return;
            }

            // base。
			base.updateDragged (dt, prm, srcLPos, dstLPos);
		}

		protected override void updatePinched (float dt, InputSystem.FingerInput.PinchedParam prm, Vector2 srcLPos, Vector2 dstLPos, float srcX, float dstX)
		{
			// holding終了時処理(holding開始時処理もおまけ)。
			if (holdingElemData_ != null) {
				var elem = holdingElemData_.GameObject; // 下で null になるので、一時待避。
				onHoldingEnd (holdingElemData_);
				if (elem != null) Sub.UI.FastScrollHolder.ElemBaseInnerTrick.HolderBaseInnerTrick.callElemHoldingEnd (elem);
				onHoldingBegin (null);
			}

			base.updatePinched (dt, prm, srcLPos, dstLPos, srcX, dstX);
		}

		protected override void updateTapped (float dt, InputSystem.FingerInput.TappedParam prm)
		{
			// The base handler runs first. Only a short tap delivers onTapped, but any tap ends
			// the current hold.
			base.updateTapped (dt, prm);

			if (isHoldingNow_) {
				var elem = holdingElemData_ != null ? holdingElemData_.GameObject : null; // 下で null になるので、一時待避。
				if (prm.isShortTap) {
					onTapped (prm, holdingElemData_);
					if (elem != null) Sub.UI.FastScrollHolder.ElemBaseInnerTrick.HolderBaseInnerTrick.callElemTapped (prm, elem);
				}
				onHoldingEnd (holdingElemData_);
				if (elem != null)
					Sub.UI.FastScrollHolder.ElemBaseInnerTrick.HolderBaseInnerTrick.callElemHoldingEnd (elem);
			}

		}


		//
		// elemObjPool_:
		//
		protected void elementFirstInitializer (ElementBase<ElemInfo> elem)
		{
			// ピボットをスクロール方向に合わせる。
			elem.rectTransform.pivot = ScrollDirection != ScrollDirectionType.Horizontal
				? new Vector2 (0.5f, 1f)
				: new Vector2 (1f, 0.5f)
			;

			// まずは、activeになる前にsizeの計算からしちゃう。
			// (エレメント配置には使わないので、rectTransform.parentはなんでもいいけど、一時的にCanvasの下にする。)
			if (elem.gameObject.activeInHierarchy) {
				// The pivot set above is top-centre for vertical scrolling and right-centre for
				// horizontal scrolling. An element that is inactive in the hierarchy is parked
				// under RootCanvas with worldPositionStays false for the body call, then returned
				// to its original parent.
				elementFirstInitializerBody (elem);
			} else {
				var orgPaernt = elem.rectTransform.parent;
				elem.rectTransform.SetParent (RootCanvas.transform, false);
				elementFirstInitializerBody (elem);
				elem.rectTransform.SetParent (orgPaernt, false);
			}
		}
		/// <summary>
		/// Subclass hook, reached through elementFirstInitializer, which is the initializer passed
		/// to the pool; the default does nothing.
		/// </summary>
		protected virtual void elementFirstInitializerBody (ElementBase<ElemInfo> elem)
		{
			// pass
		}


		// エレメントを追加する。
		protected InnerElemData pushAfterCore (InnerElemData beforeElem, ElemInfo elemInfo)
		{
			// Inserts a node after beforeElem (null means the head) and returns it. The width is
			// measured by briefly allocating an object for elemInfo, reading Width scaled by
			// DefaultElemLocalScale, and freeing it again.
			InnerElemData ret;
			{
				{
					// サイズを取得するためインスタンスを作る。(+作ったらコールバック呼ぶ普通のパターン)
					var obj = allocElemObj (elemInfo);
					// For a non-null beforeElem the constructor already splices ret in and
					// renumbers the nodes behind it, leaving only the head and tail pointers to
					// this method.
					ret = new InnerElemData (this, elemInfo, beforeElem, obj.Width * DefaultElemLocalScale);
					// freeElemObjCore also sends the freed callback, so every push produces a
					// reset and a free on some element even before the node is shown.
					freeElemObjCore (obj);
				}
			}

			// beforeElemがnullなら先頭に追加。
			if (beforeElem == null) {
				if (elemDatasFirst_ != null) {
					// Relinks the old head behind ret, which sets ret.NextElem and shifts each old
					// node's DefPos by ret's width and its Index by one.
					elemDatasFirst_.resetLink (ret);
				}
				elemDatasFirst_ = ret;
				if (elemDatasLast_ == null) {
					elemDatasLast_ = ret;
				}
			}

			// beforeElemが末尾なら、末尾を取り替える。
			if (ReferenceEquals (beforeElem, elemDatasLast_)) {
				// For an empty chain, beforeElem and elemDatasLast_ are both null, so this branch
				// also runs and reassigns the same node.
				elemDatasLast_ = ret;
			}

			recalcRangeMovableRange ();

			// 表示データ未設定なら、今追加した要素のデータを表示する。
			if (currentShowElem_ == null) {
				currentShowElem_ = ret;
				// changeVisible is used directly because a new node starts hidden; refreshShowElem
				// then hides it again if it lies outside the window.
				ret.changeVisible (true, 0f);
			}

			refreshShowElem ();

			return ret;
		}

		/// <summary>
		/// Works in three cases based on currentShowElem_. If it is still visible, the run is
		/// refreshed forward and extended backward. If its lined x is below pos, nodes are hidden
		/// while walking forward to the first visible one. Otherwise the old run is hidden and the
		/// walk goes backward. Every case ends by placing the visible objects and updating the
		/// scrollbar.
		/// </summary>
		protected override void refreshShowElem ()
		{
			// currentShowElem がnullならば何もしない。
			if (currentShowElem_ == null)
				return;

			float vis;

			if (isVisible (currentShowElem_)) {
				// currentShowElem から末尾の表示状態をアップデート。
				for (var curr = currentShowElem_; curr != null; curr = curr.NextElem) {
					// Visible nodes keep their objects and only receive the new rate; the first
					// hidden node ends the run, and every node after it that is still visible is
					// released.
					if (isVisible (curr, out vis)) curr.tryChangeVisible (true, vis);
					else {
						// currから末尾まで表示off。
						for (InnerElemData c = curr; c != null && (c.IsVisible); c = c.NextElem)
							c.changeVisible (false, 0f);
						break;
					}
				}

				// 先頭方向に可視な要素があれば表示onの更新。
				for (;;) {
					// Moves currentShowElem_ back while the previous node is visible, so it stays
					// the first node of the run.
					if (currentShowElem_.PrevElem == null)
						break;

					if (!(isVisible (currentShowElem_.PrevElem, out vis)))
						break;

					currentShowElem_ = currentShowElem_.PrevElem;
					currentShowElem_.tryChangeVisible (true, vis);
				}
			} else if (calcLinedPos (currentShowElem_).x < rangeMovable_.pos) {
				// currentShowElem より末尾方向へスクロールした時。
				// 可視な要素が見つかるまで、不可視にしながら末尾方向へ進める。
				for (;;) {
					// Each node passed is hidden. If no later node is visible, currentShowElem_
					// ends at the tail, hidden, and the loops below do nothing.
					currentShowElem_.tryChangeVisible (false, 0f);
					if (currentShowElem_.NextElem == null)
						break;

					currentShowElem_ = currentShowElem_.NextElem;

					if (isVisible (currentShowElem_))
						break;
				}

				// 最初に可視状態になった要素から不可視状態になるまで更新し、
				// その後の状態を不可視にしていく。
				InnerElemData e = currentShowElem_;
				// Shows nodes from the first visible one onward, then releases those that were
				// visible before but now lie past the window.
				for (; e != null && isVisible (e, out vis); e = e.NextElem) {
					e.tryChangeVisible (true, vis);
				}
				for (; e != null && (e.IsVisible); e = e.NextElem) {
					e.changeVisible (false, 0f);
				}
			} else {
				// 先頭方向に可視な要素へ変更しに行くが、それまでの要素は不可視へ変更しておく。
				for (InnerElemData c = currentShowElem_; c != null && (c.IsVisible); c = c.NextElem)
					c.changeVisible (false, 0f);

				// 先頭方向に可視な要素へ変更しに行く。
				for (;;) {
					// If no earlier node is visible, currentShowElem_ ends at the head, hidden.
					if (currentShowElem_.PrevElem == null)
						break;

					currentShowElem_ = currentShowElem_.PrevElem;

					if (isVisible (currentShowElem_, out vis)) {
						for (;;) {
							// changeVisible throws on an unchanged state; these predecessors are
							// hidden at this point because only the old run was visible, and it
							// was released above.
							currentShowElem_.changeVisible (true, vis);
							if (currentShowElem_.PrevElem == null)
								break;

							if (!(isVisible (currentShowElem_.PrevElem, out vis)))
								break;
							currentShowElem_ = currentShowElem_.PrevElem;
						}
						break;
					}
				}
			}

			// 可視要素ならば、位置を更新しに行く。
			for (InnerElemData c = currentShowElem_; c != null && c.IsVisible; c = c.NextElem) {
				var linedPos = calcLinedPos (c);
				linedPos.y = linedPos.y * scale_;
                // Example with pos 500, VisibleAreaWidth 300, scale_ 1, offset 0 and lined x 450:
                // local x = (500 - 450 - 150) = -100. The two axes are swapped for vertical
                // scrolling.
                linedPos.x = AdditionalOffsetPos + (rangeMovable_.pos - linedPos.x - VisibleAreaWidth / 2f) * scale_;

				var rt = c.GameObject.rectTransform;
				rt.localPosition = ScrollDirection == ScrollDirectionType.Horizontal
					? linedPos
					: new Vector2 (linedPos.y, linedPos.x)
				;

				rt.localScale = Vector2.one * scale_ * DefaultElemLocalScale;
			}

			// スクロールバーが有効なら、スクロールバーの値もここで更新する。
			if (Scrollbar != null) {
				var rangeDiff = rangeMovable_.Range.RangeTop - rangeMovable_.Range.RangeBottom;
				if (rangeDiff <= 0.001f) {
					Scrollbar.setValue (0);
				} else {
					// The value is 0 at RangeTop and 1 at RangeBottom; with Top 1000, Bottom 300
					// and pos 650 it is 0.5. A range of 0.001 or less reports 0.
					Scrollbar.setValue ((rangeMovable_.Range.RangeTop - rangeMovable_.pos) / rangeDiff);
				}
			}

		}

		protected override void recalcRangeMovableRange (bool forceKeepPosRate = false)
		{
			PMath.SmoothLimitedRange<float> r = rangeMovable_.Range;
			if (elemDatasFirst_ == null) {
				// データがないので全て0にしておく。
				r.RangeTop = r.RangeBottom = r.OverLimitMarginBottom = r.OverLimitMarginTop = 0f;
			} else {
				// 要素が1つでもある場合。
				// RangeTop は「VisibleAreaWidth分、下げた値を最大値」とする。
				// (elemDatasLast_.DefPos + elemDatasLast_.Width) が RangeTop と等しいとき、末尾の要素が画面の最上部から収まる。
				var topPosValue = marginTop_;
				if (IsFixedWidth) {
					// The length is the row count times the scaled width; for a tail at Index 6
					// with LineCount 3 there are 3 rows, so width 100 at scale 1 gives 300 plus
					// marginTop_.
					topPosValue += DefaultElementWidth * ((elemDatasLast_.Index / (int)LineCount) + 1) * DefaultElemLocalScale;
				} else {
					topPosValue += (elemDatasLast_.DefPos + elemDatasLast_.Width);
				}
				// When the content fits, the range collapses to one point chosen by Pivot, pos is
				// pinned there, and overscroll is disabled.
				if (topPosValue <= VisibleAreaWidth - marginBottom_) {
					switch (Pivot) {
					case PivotType.Top:
						r.RangeTop = VisibleAreaWidth - marginBottom_;
						break;
					case PivotType.Center:
						// Example: topPosValue 200, VisibleAreaWidth 500 and marginBottom_ 0 give
						// 350.
						r.RangeTop = (topPosValue + VisibleAreaWidth - marginBottom_) / 2f;
						break;
					case PivotType.Bottom:
						r.RangeTop = topPosValue;
						break;
					default:
						throw new System.SystemException ();
					}

					rangeMovable_.pos = r.RangeBottom = r.RangeTop;

					r.OverLimitMarginBottom = r.OverLimitMarginTop = 0f;
				} else {
					// 見開いているエレメント数より多い場合。

					// 今から設定する値をもとに、現在のposがどの割合の値か
					var recordedPosRate = 0f;
					if (forceKeepPosRate) {
						var currDiff = r.RangeTop - r.RangeBottom;
						if (-0.0001f < currDiff && currDiff < 0.0001f)
							currDiff = 1f;
						// Records pos as a fraction of the old range, treating a near-zero range
						// as width 1. For an old range of 100..300 with pos 200 the rate is 0.5,
						// and a new range of 100..500 then puts pos at 300.
						recordedPosRate = (rangeMovable_.pos - r.RangeBottom) / currDiff;
					}

					r.RangeTop = topPosValue;
					// Without forceKeepPosRate, pos is left where it was even though the range
					// changes.
					r.RangeBottom = VisibleAreaWidth - marginBottom_;
					r.OverLimitMarginBottom = r.OverLimitMarginTop = ScrollOverLimitMargin;

					// 割合を保持する指定の場合は、現在のposを変更して割合を再現する。
					if (forceKeepPosRate) {
						rangeMovable_.pos = (r.RangeTop - r.RangeBottom) * recordedPosRate + r.RangeBottom;
					}
				}
			}

			resetScrollbarWidth ();
		}

		protected virtual ElementBase<ElemInfo> allocElemObj (ElemInfo elemInfo)
		{
			// Objを確保。
			int initPoolElemNum;
			if (elemObjPool_ == null) {
				// The pool is created on the first allocation and receives the prefab, this
				// rectTransform and elementFirstInitializer.
				initPoolElemNum = 10000;
				elemObjPool_ = new Container.GameObjPoolUGUI<ElementBase<ElemInfo>> ();
				elemObjPool_.setup (0, initPoolElemNum, ElemObjPrefab.gameObject, rectTransform, (e) => elementFirstInitializer (e));
			}
			var ret = elemObjPool_.forceAlloc (ElemObjPrefab.gameObject, false, (e) => elementFirstInitializer(e));

			// Every allocation is reparented under this transform and reset with this holder and
			// the given info before it is returned.
			ret.transform.SetParent (transform, false);

			ret.reset (this, elemInfo);

			return ret;
		}

		protected ElementBase<ElemInfo> getElemObj (ElemInfo info)
		{
			// Searches only the visible run, so a node that exists in the chain but is hidden
			// yields null.
			for (InnerElemData c = currentShowElem_; c != null; c = c.NextElem) {
				if (!c.IsVisible) return null;
				if (ReferenceEquals (c.Info, info)) {
					return c.GameObject;
				}
			}
			return null;
		}

		protected override void resetScrollbarWidth ()
		{
			// スクロールバーが空の場合はreturn。
			var scr = Scrollbar;
			if (scr == null) return;

			var len = marginTop_ + marginBottom_;
			if (elemDatasLast_ == null) {
				// An empty chain gives 0, which drops the margins and hides the handle below.
				len = 0;
			} else if (IsFixedWidth) {
				len += DefaultElementWidth * ((elemDatasLast_.Index / (int)LineCount) + 1) * DefaultElemLocalScale;
			} else {
				len += elemDatasLast_.DefPos + elemDatasLast_.Width;
			}

			if (len <= VisibleAreaWidth) {
				// エレメントが出ていない場合はHandleを消しておく
				scr.setHandleSize (1f);
				if (IsToggleVisScrollbarHandleOnly) {
					if (scr.Handle != null) scr.Handle.SetActive (false);
				} else {
					scr.gameObject.SetActive(false);
				}
			} else {
				
				// それ以外はHandleを再び表示。
				if (IsToggleVisScrollbarHandleOnly) {
					if (scr.Handle != null) scr.Handle.SetActive (true);
				} else {
					scr.gameObject.SetActive(true);
				}
				// Example: VisibleAreaWidth 300 and len 1200 give a handle size of 0.25.
				scr.setHandleSize (VisibleAreaWidth / len);
			}
		}


		/// <summary>
		/// このElemのvisibleを調べて、可視ならtrue、可視でないならfalseを返す。
		/// </summary>
		bool isVisible(InnerElemData elemData)
		{
			// 計算を楽にするため、elemDataのsizeとwindowのsize、そしてelemのposは左側を0固定。
			var rightPos = rangeMovable_.pos + AdditionalOffsetPos;
			// The window is [rightPos - VisibleAreaWidth, rightPos], and an element that only
			// touches an edge still counts as visible.
			var leftPos = rightPos - VisibleAreaWidth;

			// elemData.DefPos をそのままにすると、列が ScrollDirection に対し縦の位置関係の場合、
			// 左右の位置が正しくないので、ここで変換しておく。
			var linedPos = calcLinedPos (elemData);
			var posL = linedPos.x;
			var elemSizeX = !IsFixedWidth ? elemData.Width : DefaultElementWidth * DefaultElemLocalScale;
			var posR = posL + elemSizeX;

			// VisibleAreaの左端(閾値の左端)へ、エレメント右端が入ったら見える。
			return (leftPos <= posR && posL <= rightPos);
		}

		/// <summary>
		/// このElemのvisibleを調べて、可視ならtrue、可視でないならfalseを返す。
		/// 可視の場合、このElemの可視度(0.0fが可視でない、1.0fなら100%可視、それらの中間なら部分的可視)をvisRateに代入する。
		/// visRateに指定する引数の初期値は どんな値でもよい。
		/// </summary>
		bool isVisible(InnerElemData elemData, out float visRate)
		{
			// 計算を楽にするため、elemDataのsizeとwindowのsize、そしてelemのposは左側を0固定。
			var rightPos = rangeMovable_.pos + AdditionalOffsetPos;
			// Example for the window 200..500: a node at 450..550 with width 100 gives (500 - 450)
			// / 100 = 0.5, and a node at 150..250 gives (250 - 200) / 100 = 0.5.
			var leftPos = rightPos - VisibleAreaWidth;

			// elemData.DefPos をそのままにすると、列が ScrollDirection に対し縦の位置関係の場合、
			// 左右の位置が正しくないので、ここで変換しておく
			var linedPos = calcLinedPos (elemData);
			var posL = linedPos.x;
			var elemSizeX = !IsFixedWidth ? elemData.Width : DefaultElementWidth * DefaultElemLocalScale; // スケールを反映したサイズを使う
			var posR = posL + elemSizeX;



			// VisibleAreaの左端(閾値の左端)へ、エレメント右端が入ったら見える。
			if (rightPos < posL || posR < leftPos) {
				visRate = 0f;
				return false;
			} else if (leftPos <= posL && posR <= rightPos) {
				// VisibleAreaにまるっと収まる場合。
				visRate = 1f;
				return true;
			} else if (leftPos <= posL) {
				// posRがrightPosよりも右にはみ出している場合。
				visRate = (rightPos - posL) / elemSizeX;
				return true;
			} else {
				// posLがleftPosより左にいる場合。
				visRate = (posR - leftPos) / elemSizeX;
				return true;
			}
		}

		protected void freeElemObjCore(ElementBase<ElemInfo> tgt)
		{
			elemObjPool_.free (tgt);
			// The pool takes the object back before the element is notified through callElemFreed.
			Sub.UI.FastScrollHolder.ElemBaseInnerTrick.HolderBaseInnerTrick.callElemFreed (tgt);
		}

		Vector2 calcLinedPos (InnerElemData elemData)
		{
			if (IsFixedWidth) {
                // 通常、左上基点で、左上から順に並ぶ。
				int index = elemData.Index;
				int lineCount = (int)LineCount;

				// blankNum is the number of empty slots in the last row and needs a non-empty
				// chain; LineCount 3 with a tail at Index 6 gives 3 - 0 - 1 = 2.
				int blankNum = lineCount - elemDatasLast_.Index % lineCount - 1;

				int centerIndex = 0; // scrollDirection 方向 (例:横並びなら中央の高さの番号)
				int lineIndex = 0; // 左からLineCount以内の番号

				// 次のCenterIndexへ繰り上がるindexはlineCount-blankNum-1の次の要素。
				switch (BlankElementAlign) {
				case BlanckElementAlignType.TopXTopY:
					// Every index is shifted by blankNum, so the blanks sit at the start of row 0;
					// in the example, index 0 lands in slot 2 of row 0 and index 1 in slot 0 of
					// row 1.
					lineIndex = (index + blankNum) % lineCount;
					centerIndex = (index + blankNum) / lineCount;
					break;

				case BlanckElementAlignType.TopXBottomY:
					// The first lineCount - blankNum indices fill row 0 from slot 0, and the rest
					// are shifted; in the example, row 0 holds only index 0, and indices 1 to 3
					// fill row 1.
					if (index < lineCount - blankNum) {
						lineIndex = index % lineCount;
						centerIndex = index / lineCount;
					} else {
						lineIndex = (index + blankNum) % lineCount;
						centerIndex = (index + blankNum) / lineCount;
					}
					break;
				case BlanckElementAlignType.BottomXTopY:

					// 繰り上がる要素数はlineCount
					if (elemDatasLast_.Index + blankNum - lineCount < index) {
						lineIndex = (index + blankNum) % lineCount;
						centerIndex = (index + blankNum) / lineCount;
					} else {
						lineIndex = index % lineCount;
						centerIndex = index / lineCount;
					}
					break;
				case BlanckElementAlignType.BottomXBottomY:
					// No shift is applied, so the last row fills from slot 0.
					lineIndex = index % lineCount;
					centerIndex = index / lineCount;
					break;
				default:
					Diagnostics.Error.stop();
					break;
				}

				var centerPos = centerIndex * DefaultElementWidth * DefaultElemLocalScale;
				// Slot spacing is the cross-axis rect size divided by DefaultLineCount.
				var linePos = 1f / DefaultLineCount;
				if (ScrollDirection == ScrollDirectionType.Horizontal) {
					linePos *= rectTransform.rect.height;
				} else {
					linePos *= rectTransform.rect.width;
				}
				// 0 を中央にして、列の番号に応じてずらす。
				linePos *= lineIndex - (lineCount - 1f) / 2f;


				return new Vector2 (centerPos, linePos);
			} else {
				// 可変なら、順に並ぶので、DefPosで並ぶ。
				return new Vector2(elemData.DefPos, 0f);
			}
		}


		//
		// private:
		//

		protected class InnerElemData
		{
			// 
			// public:
			//

			public InnerElemData(HolderBaseT<ElemInfo> parent, ElemInfo elemInfo, InnerElemData prevElem, float width)
			{
				// Splices the node directly after a non-null prevElem; DefPos becomes prevElem's
				// DefPos plus its width, and Index becomes one more than prevElem's.
				parent_ = parent;
				Info = elemInfo;
				width_ = width;

				GameObject = null;
				IsVisible = false;
				prevElem_ = nextElem_ = null;

				if (prevElem == null) {
					defPos_ = 0f;
					index_ = 0;
				} else {
					defPos_ = prevElem.defPos_ + prevElem.width_;
					index_ = prevElem.index_ + 1;

					prevElem_ = prevElem;
					InnerElemData preNextElem = prevElem.nextElem_;
					prevElem.nextElem_ = this;

					if (preNextElem != null) {
						// The old successor's back link is cleared first because resetLink would
						// otherwise null prevElem's forward link, which now points at this node.
						preNextElem.prevElem_ = null;
						preNextElem.resetLink (this);
					}
				}
			}

			/// <summary>
			/// Non-null only while the node is visible or while a deferred free is pending.
			/// </summary>
			public ElementBase<ElemInfo> GameObject{ get; protected set; }
			public bool IsVisible{ get; protected set; }
			public ElemInfo Info{ get; }
			public float Width{ get { return width_; } }
			public float DefPos{ get { return defPos_; } }
			public int Index{ get { return index_; } }
			public InnerElemData PrevElem{ get { return prevElem_; } }
			public InnerElemData NextElem{ get { return nextElem_; } }

			//
			// 表示状態を切り替える。現在と同じ状態を指定すると例外。
			public virtual void changeVisible (bool visible, float visRate)
			{
				// Showing allocates a missing object. An existing object is reused only when its
				// free was deferred, and the pending free action is cancelled; any other existing
				// object throws.
				if (IsVisible == visible) throw new System.SystemException ();

				if (visible) {
					if (GameObject == null) {
                        GameObject = parent_.allocElemObj(Info);
                    } else if (GameObject.DontFree) {
                        // Freeを遅延させていた場合に発生。
                        // Freeを中止させるため、遅延freeのコールバックを解除する。
                        ElemBaseInnerTrick.HolderBaseInnerTrick.callElemSetFreeAction(GameObject, null);
                    } else {
						throw new System.SystemException ();
                    }
                    ElemBaseInnerTrick.HolderBaseInnerTrick.callElemSetPotisionVisRate(GameObject, visRate);
                    GameObject.gameObject.SetActive(true);
				} else {
                    // A DontFree element is deactivated and given a free action that clears
                    // itself, returns the object and nulls GameObject. GameObject stays set until
                    // that action runs, which lets a later show reuse it.
                    if (GameObject.DontFree) {
                        // Freeを遅延させる場合は、非表示にしてfree時のコールバックを設定する。
                        GameObject.gameObject.SetActive(false);
						ElemBaseInnerTrick.HolderBaseInnerTrick.callElemSetFreeAction (GameObject, () => {
							ElemBaseInnerTrick.HolderBaseInnerTrick.callElemSetFreeAction(GameObject, null);
							parent_.freeElemObjCore(GameObject);
							GameObject = null;
						});
                    } else {
						parent_.freeElemObjCore(GameObject);
						GameObject = null;
                    }
				}
				IsVisible = visible;
			}

			//
			// 表示状態が異なる場合のみ切り替える。表示し続ける場合は可視度だけ更新する。
			public void tryChangeVisible (bool visible, float visRate)
			{
				if (IsVisible != visible) {
					changeVisible (visible, visRate);
				} else {
					if (visible) {
                        // An already visible node only gets its new visibility rate.
                        ElemBaseInnerTrick.HolderBaseInnerTrick.callElemSetPotisionVisRate(GameObject, visRate);
                    }
				}
			}

			/// <summary>
			/// Attaches this node after prevElem, or makes it a head at DefPos 0 and Index 0 when
			/// prevElem is null, then renumbers all following nodes. It clears the old
			/// predecessor's forward link and prevElem's old successor's back link, leaving any
			/// detached node for the caller to relink.
			/// </summary>
			public void resetLink (InnerElemData prevElem)
			{
				// 今までの前の要素とのリンクを切る。
				if (prevElem_ != null) {
					prevElem_.nextElem_ = null;
				}
 
				// 前の要素がなければ、こいつが先頭。
				if (prevElem == null) {
					defPos_ = 0f;
					index_ = 0;
					prevElem_ = null;
				} else { // ついでに、前のデータとの繋ぎ直し。
					prevElem_ = prevElem;
					if (prevElem_.nextElem_ != null) {
						prevElem_.nextElem_.prevElem_ = null;
					}
					prevElem_.nextElem_ = this;
					defPos_ = prevElem_.defPos_ + prevElem_.width_;
					index_ = prevElem_.index_ + 1;
				}

				// リンクを下のすべてに通知。
				for (var curr=nextElem_; curr!=null; curr=curr.nextElem_) {
					curr.defPos_ = curr.prevElem_.defPos_ + curr.prevElem_.width_;
					curr.index_ = curr.prevElem_.index_ + 1;
					// Throws if a follower points back to this node, a loop the walk would never
					// leave.
					if (ReferenceEquals (curr.nextElem_, this))
						throw new System.SystemException ();
				}
			}

			public void breakLink ()
			{
				// 順番を変えないように注意する。

				// prevの繋ぎ直し。繋ぎ直しなしってケースがあり得る。
				if (prevElem_ != null) {
					prevElem_.nextElem_ = nextElem_;
				}

				// nextの繋ぎ直しが走るならば。
				if (nextElem_ != null) {
					nextElem_.prevElem_ = prevElem_;
					// Example: removing a node at DefPos 100 with Index 2 moves its successor to
					// DefPos 100 and Index 2, and the next node to 100 plus that successor's
					// width. The removed node's own links are kept.
					nextElem_.defPos_ = defPos_;
					nextElem_.index_ = index_;
				
					for (var curr=nextElem_.nextElem_; curr!=null; curr=curr.nextElem_) {
						curr.defPos_ = curr.prevElem_.defPos_ + curr.prevElem_.width_;
						curr.index_ = curr.prevElem_.index_ + 1;
					}
				}
			}

			//
			// private:
			//

			InnerElemData prevElem_;
			InnerElemData nextElem_;
			/// <summary>
			/// Used to allocate and free element objects through the holder's pool.
			/// </summary>
			HolderBaseT<ElemInfo> parent_;
			float width_;
			/// <summary>
			/// Start along the scroll axis, equal to the sum of the widths of all earlier nodes.
			/// </summary>
			float defPos_;
			int index_;
		}
		private sealed class EnumerableElemDatas : IEnumerable<ElemInfo>
		{
			public EnumerableElemDatas(InnerElemData first){ head_ = first; }

			IEnumerator<ElemInfo> IEnumerable<ElemInfo>.GetEnumerator (){ return new EnumeratorElemDatas(head_); }
		    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator (){ return new EnumeratorElemDatas(head_); }

			private InnerElemData head_;

			private sealed class EnumeratorElemDatas : IEnumerator<ElemInfo>
			{
				public EnumeratorElemDatas(InnerElemData first){ head_ = first; }

				ElemInfo IEnumerator<ElemInfo>.Current{ get{ return current_.Info; } }
				object System.Collections.IEnumerator.Current{ get{ return current_.Info; } }
				bool System.Collections.IEnumerator.MoveNext (){
					// The first MoveNext yields head_ and later calls follow NextElem; Reset
					// clears current_ so enumeration restarts at head_.
					current_ = current_ != null ? current_.NextElem : head_;
					return current_ != null;
				}
				void System.Collections.IEnumerator.Reset (){
					current_ = null;
				}
				void System.IDisposable.Dispose (){
				}

				private InnerElemData head_;
				private InnerElemData current_;
			}
		}


		protected InnerElemData elemDatasFirst_;
		protected InnerElemData elemDatasLast_;
		/// <summary>
		/// Start of the visible run and starting point of refreshShowElem's search; after removals
		/// or scrolling it can point at a hidden node until the next refresh.
		/// </summary>
		protected InnerElemData currentShowElem_;
		/// <summary>
		/// The node under the current hold; it is null when not holding or when holding over empty
		/// space.
		/// </summary>
		protected InnerElemData holdingElemData_;

		protected abstract ElementBase<ElemInfo> ElemObjPrefab { get; }
		/// <summary>
		/// Created by allocElemObj on its first call and shared by all nodes.
		/// </summary>
		protected Container.GameObjPoolUGUI<ElementBase<ElemInfo>> elemObjPool_;
	}
}
