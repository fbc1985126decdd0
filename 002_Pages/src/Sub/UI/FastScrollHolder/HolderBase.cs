//
//	HolderBase.cs
//
//	objects and thier parent which receive gestures and play animations are implemented in this.
//

using UnityEngine;
using System;
using RectTransTransformer = global::UI.RectTransTransformer;
using Touch = InputSystem.FingerInput;
using Drag = InputSystem.FingerInput.DraggedParam;
using Pinch = InputSystem.FingerInput.PinchedParam;
using Tap = InputSystem.FingerInput.TappedParam;
using PtrInChkr = global::UI.UIGraphicPointerInsideChecker;
using Nwtnr = PMath.NTweener;
using unity_object = UnityEngine.Object;


namespace Sub.UI.FastScrollHolder
{
	/// <summary>
	/// Implements a scrollable list that turns finger drag, pinch and tap input into scroll
	/// movement and zoom, leaving the layout of elements to subclasses. Each Update polls the
	/// finger input and routes drags to scrolling, pinches to rescaling, and taps to a fling using
	/// the averaged drag speed; when no finger is down, the scale eases toward a whole line count.
	/// Holders can form a doubly linked chain in which only the valid holder is active. Pinching
	/// past one holder's scale limit hides it and shows its neighbour at the matching scale and
	/// view position. Subclasses must supply the scroll range, element refresh and scrollbar width
	/// through the abstract members.
	/// </summary>
	[RequireComponent( typeof( RectTransform ) )]
	public abstract class HolderBase : ElemBaseInnerTrick.HolderBaseInnerTrick
	{
		//----------------------------------------
		//	define
		//

		public enum BlanckElementAlignType {
			TopXTopY,
			TopXBottomY,
			BottomXTopY,
			BottomXBottomY,
		}

		/** スクロールの向き */
		public enum ScrollDirectionType {
			Horizontal,	//!< 横スクロール
			Vertical,	//!< 縦スクロール
		}
		public abstract ScrollDirectionType ScrollDirection { get; }

		/** 一列が画面の高さに収まるようにスケーリング(=1.0)した時の表示位置 */
		public enum PivotType {
			Top,		//!< 上(右)端
			Center,		//!< 中央
			Bottom,		//!< 下(左)端
		}
		public abstract PivotType Pivot { get; }

		public abstract BlanckElementAlignType BlankElementAlign { get; }

		/** 初期化済みか */
		public bool IsInitialized {
			// transformer_ is created in Awake, so this becomes true once Awake has run.
			get { return transformer_ != null; }
		}

		public float Scale { get { return scale_; } }

		public bool IsPointerInside {
			get {
				var x = PtrInChkr;
				return x != null ? x.IsPointerInside : false;
			}
		}

		/** コントロールが有効か */
		public bool IsControllable {
			get { return PtrInChkr?.isActiveAndEnabled ?? false; }
		}

		/** 現在行数
		 *	固定幅を持たず、拡縮に対応しない場合は常に1行となります */
		public float LineCount {
			get {
				// Worked example: with a DefaultLineCount of 3 and scale_ 0.5, the holder shows 6
				// lines; zooming in raises scale_ and lowers the count.
				return IsFixedWidth ? DefaultLineCount / scale_ : 1f;
			}
		}

		/** 現在の表示位置
		 *	左or下が0.0で右or上が1.0 */
		public float ViewPos {
			get {
				// Reads the position of the chain's valid holder, which may not be this one.
				var holder = getValidChainHolder();
				return holder.ThisViewPos;
			}
		}

		public Canvas RootCanvas {
			get {
				// cache - クエリ実行コストが高いため
				if( !isRootCanvasCache_ ) {
					// The cache is cleared in OnTransformParentChanged, so reparenting forces a
					// fresh lookup.
					rootCanvasCache_ = GetComponentInParent<Canvas>()?.rootCanvas;
					isRootCanvasCache_ = true;
				}
				return rootCanvasCache_;
			}
		}

		public virtual void resetViewPos( float posRate = 0f )
		{
			var holder = this.getValidChainHolder();
			holder.resetViewPosCore( posRate );
		}

		public void setScale( float scale )
		{
			// Scales about the rect centre (srcX = dstX = 0) and discards the returned offset; the
			// range is then rebuilt while keeping the position rate.
			this.scalingProcess( scale, 0f, 0f );
			this.recalcRangeMovableRange( true );
			this.refreshShowElem();
		}

		public void setControllable( bool isControllable )
		{
			// Walks the whole chain from its first holder, so every holder is switched, not just
			// this one.
			for( var it = this.getFirstChainHolder(); it != null; it = it.HolderChainNext ) {
				it.PtrInChkr.enabled = isControllable;
			}
		}

		public HolderBase setThisValidHolder()
		{
			// Read before the loop, because the loop changes scales and therefore which holder
			// getValidChainHolder reports.
			var srcPos	= this.ViewPos;
			var firstValidHolder = getFirstChainHolder();

			bool isPassedDst = true;

			for( var it = firstValidHolder; it != null; it = it.HolderChainNext ) {
				if( it == this ) {
					isPassedDst = false;
					this.gameObject.SetActive( true );
					// The lower bound sits just under DefaultLineCount/(MaxLineCount-1). With
					// Default 3 and Max 6 that is about 0.6, or just over 5 lines, which rounds
					// below Max so this holder stays valid.
					scale_ = Mathf.Clamp( scale_,
						DefaultLineCount / (MaxLineCount - 1f) - 0.00001f, MaxScale );
					resetViewPosCore( srcPos );
					recalcRangeMovableRange( true );

					refreshShowElem();
				}
				else if( isPassedDst ) {
					// Holders before this one go just under MinScale. With Default 3 and Max 6, a
					// scale of 0.4999 gives a LineCount of 6.0012, which rounds to Max, so
					// getValidChainHolder skips them when widths are fixed.
					it.scale_ = it.MinScale - 0.0001f;
					it.gameObject.SetActive( false );
				}
				else {
					// Holders after this one go just above MaxScale. Since the search stops at
					// this holder first, they are never chosen.
					it.scale_ = it.MaxScale + 0.0001f;
					it.gameObject.SetActive( false );
				}
			}

			return firstValidHolder;
		}

		/** 有効列を取得 */
		public HolderBase getValidChainHolder()
		{
			var	validHolder = getFirstChainHolder();

			for( var it = validHolder; it != null; it = it.HolderChainNext ) {
				// A holder is skipped when its rounded LineCount reaches its rounded MaxLineCount
				// and a next holder exists. For example, Max 6 and LineCount 5.6 both round to 6,
				// so the search moves on. The last holder is chosen by default.
				if( it.HolderChainNext && (int)(it.MaxLineCount+0.5) <= (int)(it.LineCount+0.5) ) {
					continue;	// もっと先端列を取得
				}
				validHolder = it;
				break;
			}

			return validHolder;
		}



		//----------------------------------------
		//	variables
		//

		[SerializeField] protected float marginTop_;
		[SerializeField] protected float marginBottom_;
		/// <summary>
		/// Holds the scroll position, its allowed range and its inertial speed; subclasses fill the
		/// range in recalcRangeMovableRange.
		/// </summary>
		protected PMath.SmoothLimitedRangeMovable<float>	rangeMovable_;
		protected bool isHoldingNow_ = false;
		protected float	scale_ = 1;

		protected Touch	fInput_ = new Touch( true );
		/// <summary>
		/// Keeps the last 5 drag speeds; their average becomes the fling speed on release.
		/// </summary>
		private PMath.SmoothLinedSamplerFloat	speedSampler_ = new PMath.SmoothLinedSamplerFloat( 5 );
		private RectTransTransformer transformer_;

		private Canvas	rootCanvasCache_ = null;
		private bool	isRootCanvasCache_ = false;
		private bool	isFirstUpd_ = true;
		private PtrInChkr ptrInChkr_ = null;
		/// <summary>
		/// Together with holderChainPrev_, this forms a doubly linked chain kept consistent by
		/// setHolderChainNext.
		/// </summary>
		private HolderBase	holderChainNext_ = null;
		private HolderBase	holderChainPrev_ = null;

		// abstract

		/** 表示要素を更新 */
		protected abstract void refreshShowElem();

		/** 移動可能な範囲を数値で更新 */
		protected abstract void recalcRangeMovableRange( bool forceKeepPosRate = false );

		/** Scrollbar関係の描画も制御 */
		protected abstract void resetScrollbarWidth();

		// virtual

		/** 要素大のオリジナルスケール
		 *	Horizontalの場合は横幅基準のスケール、Verticalなら高さ基準のスケール */
		protected virtual float DefaultElemLocalScale { get { return 1f; } }
		/** デフォルトは表示行数 */
		protected virtual float DefaultLineCount { get { return 1f; } }
		/** 最大表示行数
		 *	0を指定するとスケーリング無効 */
		protected virtual float MaxLineCount { get { return 0f; } }
		protected virtual float MinLineCount { get { return DefaultLineCount; } }
		/// <summary>
		/// Worked example: with Default 3, Min 2 and Max 6, MaxScale is 1.5 and MinScale 0.5. With
		/// the defaults (Max 0), both are 1.
		/// </summary>
		protected float MaxScale { get { return DefaultLineCount / Mathf.Min( MinLineCount, DefaultLineCount ); } }
		protected float MinScale { get { return DefaultLineCount / Mathf.Max( DefaultLineCount, MaxLineCount ); } }

		/** 拡縮が有効か */
		protected bool IsScalingEnabled {
			// With the default line counts this is false, so pinches are ignored.
			get { return DefaultLineCount < MaxLineCount || MinLineCount < DefaultLineCount; }
		}

		/** defaultで-1。0以下にすることを固定幅要素とします。要素を固定幅にしたい場合にオーバーライドして固定値を返します
		 *	localScaleは加味しません */
		protected virtual float DefaultElementWidth { get { return -1f; } }

		/** 要素は固定幅か */
		protected bool IsFixedWidth {
			get { return 0 < DefaultElementWidth; }
		}

		/** 要素の高さ (拡大縮小で変化する行列の幅)
		 *	%defaultElemSideScale% や %DefaultElementWidth% によって算出されます。
		 *	ローカルスケールは加味しません */
		protected float DefaultElementHeight {
			get {
				var	fixedWidthCount = 1f;
				if( IsFixedWidth ) {
					fixedWidthCount = DefaultLineCount;		// 固定幅の場合の行数を元にする
				}
				// Measures across the scroll axis. When widths are fixed it is split by the
				// default line count, so a 300-high horizontal rect with 3 lines gives 100.
				return ScrollDirection == ScrollDirectionType.Horizontal
					? rectTransform.rect.height / fixedWidthCount
					: rectTransform.rect.width / fixedWidthCount;
			}
		}

		/** 表示領域の幅/高さ (拡大縮小で変化する列の行の幅) - ローカルスケール未加味 */
		protected float VisibleAreaWidth {
			get {
				// Worked example: an 800-wide horizontal rect at scale 2 shows 400 units of
				// content.
				return ScrollDirection == ScrollDirectionType.Horizontal
					? 1f * rectTransform.rect.width / scale_
					: 1f * rectTransform.rect.height / scale_;
			}
		}

		/** この列の表示位置
		 *	左or下が0.0で右or上が1.0 */
		protected float ThisViewPos {
			get {
				float distance = rangeMovable_.Range.RangeTop - rangeMovable_.Range.RangeBottom;
				// A range narrower than 0.001 reports 1. Otherwise, with range 0 to 200 and pos
				// 50, the result is 0.25.
				return Math.Abs( distance ) <= 0.001f
					? 1f : (rangeMovable_.pos - rangeMovable_.Range.RangeBottom) / (distance);
			}
		}

		/** スクロールの上限をさらに伸ばす分の空白要素数 */
		protected virtual float ScrollOverLimitMargin {
			get { return 60f; }
		}

		protected virtual float AdditionalOffsetPos { get { return 0f; } }

		protected virtual PtrInChkr PtrInChkr {
			get {
				// Looked up once and cached; it stays null if the component is absent.
				if( this.ptrInChkr_ == null ) {
					this.ptrInChkr_ = this.GetComponent<PtrInChkr>();
				}
				return this.ptrInChkr_;
			}
		}

		protected HolderBase HolderChainNext { get { return holderChainNext_; } }
		protected HolderBase HolderChainPrev { get { return holderChainPrev_; } }



		//----------------------------------------
		//	methods
		//

		/** 拡張列の次列を設定 */
		protected void setHolderChainNext( HolderBase next )
		{
			// Clears the old next holder's back link first, so it cannot still point here.
			if( holderChainNext_ != null ) {
				holderChainNext_.holderChainPrev_ = null;
			}
			holderChainNext_ = next;
			if( holderChainNext_ != null ) {
				holderChainNext_.holderChainPrev_ = this;
			}
		}

		protected virtual void OnTransformParentChanged()
		{
			if( transformer_ != null ) {
				// Rebuilds the screen-to-local conversion for the new parent hierarchy.
				transformer_.reset( rectTransform );
			}
			isRootCanvasCache_ = false;
		}

		protected virtual void Awake()
		{
			// The transformer is created before the range, because IsInitialized and Update's
			// coordinate conversion depend on it.
			transformer_ = new RectTransTransformer( rectTransform );

			speedSampler_.fill( 0f );

			// 見切れ防止
			rangeMovable_ = PMath.SmoothLimitedRangeMovable<float>.create( 0f, 0f, 0f, 0f );
			recalcRangeMovableRange( false );

			// Restores the back link if a next holder was already assigned before Awake.
			if( HolderChainNext ) {
				HolderChainNext.holderChainPrev_ = this;
			}
		}

		protected virtual void Start()
		{
			// 拡張列が存在しない場合はあえて可変スケーリングフラグを設定しない
			// (defaultScaleより大きい時でもスケーリングとらせたくない時とかのため)
			if( HolderChainNext || holderChainPrev_ ) {
				var validHolder = this.getValidChainHolder();
				for( var it = getFirstChainHolder(); it != null; it = it.HolderChainNext ) {
					it.gameObject.SetActive( (it == validHolder) );
					if( it == validHolder ) {
						it.resetScrollbarWidth();
					}
				}
			}
		}

		protected virtual void Update()
		{
			if( isFirstUpd_ ) {	// update()ないでrecalcRangeMovableRange()を呼ぶとranage周りでうまくいかない
				// Runs once on the first frame and keeps the current position rate.
				recalcRangeMovableRange( true );
				isFirstUpd_ = false;
			}

			float	dt = Timer.Statics.unscaledFixedDeltaT();

			// Gestures are recognised only while the pointer checker reports the pointer inside.
			fInput_.update( PtrInChkr.IsPointerInside );
			// 移動処理
			if( fInput_.IsLastDragged ) {
				var prm		= fInput_.LastDraggedParam;
				updateDragged( dt, prm, transformer_.screenToLocal( prm.srcPos ), transformer_.screenToLocal( prm.dstPos ) );
			}
			if( fInput_.IsLastPinched ) {
				var prm		= fInput_.LastPinchedParam;
				// Returning here also skips the tap and easing steps for this frame.
				if( this.IsScalingEnabled == false ) { return; }	// スケーリング無効は処理しない

				var srcPos	= transformer_.screenToLocal( prm.srcPos );
				var dstPos	= transformer_.screenToLocal( prm.dstPos );
				float srcX;
				float dstX;
				// Reduces both pinch points to the coordinate along the scroll axis.
				switch( ScrollDirection ) {
				default:
				case ScrollDirectionType.Horizontal: {
					srcX = srcPos.x;
					dstX = dstPos.x;
					break;
				}
				case ScrollDirectionType.Vertical: {
					srcX = srcPos.y;
					dstX = dstPos.y;
					break;
				}
				}
				updatePinched( dt, prm, srcPos, dstPos, srcX, dstX );
			}

			// タップ時の移動を処理
			if( fInput_.IsLastTapped ) {
				Tap	prm = fInput_.LastTappedParam;
				updateTapped( dt, prm );
			}

			// ドラッグ継続(減速中)の場合
			if( this.fInput_.IsLastDragged == false && this.fInput_.IsLastPinched == false ) {
				// スケーリング処理
				float lcTmp = this.LineCount;
				// Truncation snaps toward fewer lines, but never below the smaller of MinLineCount
				// and DefaultLineCount. For example, 4.6 lines eases toward 4, approaching at a
				// 0.05 s half-life.
				var newLC = Mathf.Max( Mathf.Min( MinLineCount, DefaultLineCount ), (int)LineCount );
				if( lcTmp - newLC > 0.001f ) {
					var	newScale = Nwtnr.linear( DefaultLineCount / newLC, this.scale_, PMath.Statics.calcRateByHalfLife( 0.05f, dt ) );

					var	currLC = (int)LineCount;
					var	dstViewPos = scalingProcess( newScale, 0f, 0f );
					// The offset from scalingProcess is applied as movement, so the content under
					// the pivot stays in place.
					this.rangeMovable_.update( dt, dstViewPos, true );

					// スクロール領域幅を再計算
					recalcRangeMovableRange( (int)LineCount != currLC  );
					// 表示を再計算
					refreshShowElem();

				}
				else {
					// スケール変更でもスクロール値を変更すると、ドラッグ離した時にスクロールが惰性で動き始めてしまうのの対策
					var oldPos = rangeMovable_.pos;

					// A zero offset still lets inertia and range limits act; elements refresh only
					// if the position moved.
					this.rangeMovable_.update( dt, 0f, true );

					// 表示を再計算
					if( oldPos != rangeMovable_.pos ) {
						refreshShowElem();
					}
				}
			}
		}

		/** ドラッグ時の処理 */
		protected virtual void updateDragged( float dt, Drag prm, Vector2 srcLPos, Vector2 dstLPos )
		{
			float dragOffset;
			switch( ScrollDirection ) {
			default:
			case ScrollDirectionType.Horizontal: {
				dragOffset = dstLPos.x - srcLPos.x;
				break;
			}
			case ScrollDirectionType.Vertical: {
				dragOffset = dstLPos.y - srcLPos.y;
				break;
			}
			}
			// At scale 2, a 100-unit finger drag moves the content by 50 units.
			dragOffset /= scale_;	// ドラッグ移動量差分を拡大率によって補正

			speedSampler_.addSample( dragOffset / dt );
			rangeMovable_.update( dt, dragOffset, false );
			refreshShowElem();
		}

		/** ピンチ時の処理 */
		protected virtual void updatePinched( float dt, Pinch prm, Vector2 srcLPos, Vector2 dstLPos, float srcX, float dstX )
		{
			var currLC = (int)LineCount;
			var	newScale = scale_ * prm.scale;
			// Beyond MaxScale with a previous holder, or at or below MinScale with a next one, the
			// gesture switches holders instead of clamping.
			bool gotoPrev = MaxScale < newScale && holderChainPrev_;
			bool gotoNext = newScale <= MinScale && HolderChainNext;
			if( !gotoPrev ) {
				newScale = Mathf.Min( newScale, MaxScale );
			}
			if( !gotoNext ) {
				newScale = Mathf.Max( newScale, MinScale );
			}

			var	dstViewPos = scalingProcess( newScale, srcX, dstX );
			this.rangeMovable_.update( dt, dstViewPos, false );

			// After the clamp, a switching holder sits exactly at its limit, so the new holder
			// starts at its opposite limit (MinScale for prev, MaxScale for next).
			scale_ = Mathf.Clamp( scale_, MinScale, MaxScale );

			// スクロール領域幅を再計算
			recalcRangeMovableRange( (int)LineCount != currLC  );

			// 表示を再計算
			if( !gotoNext && !gotoPrev ) {
				refreshShowElem();
			}

			// 列を入れ替え
			if( gotoNext || gotoPrev ) {
				// Captured before hiding, so the new holder can open at the same relative
				// position.
				var	currPos = ThisViewPos;
				this.gameObject.SetActive( false );		// 自身を非表示に

				var	newHolder = gotoNext ? HolderChainNext : holderChainPrev_;
				newHolder.gameObject.SetActive( true );
				if( gotoPrev ) {
					newHolder.scale_ = scale_ / MaxScale * newHolder.MinScale;
				}
				if( gotoNext ) {
					newHolder.scale_ = scale_ / MinScale * newHolder.MaxScale;
				}
				newHolder.scale_ = Mathf.Clamp( newHolder.scale_,
					newHolder.HolderChainNext ? newHolder.MinScale + 0.0001f : newHolder.MinScale, newHolder.MaxScale );
				newHolder.recalcRangeMovableRange();
				// Clears the sampled speeds so the new holder does not fling with stale ones.
				newHolder.speedSampler_.fill( 0f );
				newHolder.resetViewPosCore( currPos );
			}
		}

		protected virtual void updateTapped( float dt, Tap prm )
		{
			// 移動量はホールド開始からの移動総量
			rangeMovable_.Speed = prm.isShortTap ? 0f : speedSampler_.Average;
			speedSampler_.fill( 0f );
		}

			/// <summary>
		/// 拡張列の先頭列を取得
		/// </summary>
		protected HolderBase getFirstChainHolder()
		{
			var firstHolder = this;
			// Follows the back links until none remain.
			for( ; firstHolder.holderChainPrev_ != null ; ) {
				firstHolder = firstHolder.holderChainPrev_;
			}
			return firstHolder;
		}

		/**
		 *	セットされた範囲内で表示位置を調整
		 *	スクロール座標は現在選択中の列座標系
		 *	@param posRate 左or下が0.0で右or上が1.0
		 */
		protected virtual void resetViewPosCore( float posRate )
		{
			// Worked example: with range 0 to 200 and posRate 0.25, pos becomes 50. Zeroing Speed
			// keeps the view from drifting afterwards.
			rangeMovable_.pos = Nwtnr.linear( rangeMovable_.Range.RangeBottom, rangeMovable_.Range.RangeTop, posRate );
			rangeMovable_.Speed = 0f;
			refreshShowElem();
		}

		/** 拡大処理
		 *	右or下が正方向
		 *	現在の表示中心座標に近づくように補正
		 *	@return 元スケール状態との視覚的整合のために、左or下が正方向へどの程度動かせば良いか */
		private float scalingProcess( float newScale, float srcX, float dstX )
		{
			float oldScale = scale_;

			this.scale_ = newScale;
			float halfWidth;
			if( ScrollDirection == ScrollDirectionType.Horizontal ) {
				halfWidth = rectTransform.rect.width/2;
			}
			else {
				halfWidth = rectTransform.rect.height/2;
			}

			// A zero sample drags the speed average down during scaling.
			this.speedSampler_.addSample( 0f );
			// Worked example: with a halfWidth of 400, both points 0, and scale going from 1 to 2,
			// the result is 400/2 - 400/1 = -200.
			return (dstX+halfWidth)/scale_ - (srcX+(halfWidth))/oldScale;
		}
	}
}
