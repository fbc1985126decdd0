/*
 * A paging scroll holder on top of HolderBaseT, where each element is one page as wide as the
 * holder's rect minus its top and bottom margins. When the user lets go, the scroll position eases
 * to a whole page index. snapTgtIndex_ carries the snap state: -2 idle, -1 a target is still to be
 * computed, 0 or more easing toward that page. Update runs the snap step, then base.Update, then
 * reports page changes through onFocusChanged and advances any fade-in. Derived classes must call
 * setupCore before elements are initialized, because firstInitialize receives the texture cluster
 * manager stored there.
 */
using PMath;
using System.Collections.Generic;
using Diagnostics;
using Sub.UI.FastScrollHolder;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UI;
using System;
using UniRx;
using InputSystem;

namespace Sub.UI.PagingScrollHolder
{
    public abstract class HolderBase<ElemInfoIpr> : HolderBaseT<ElemInfoIpr>
		where ElemInfoIpr : ElementInfoBase
    {
		// Public
		public override HolderBase.PivotType Pivot { get { return Sub.UI.FastScrollHolder.HolderBase.PivotType.Bottom; } }
		public override HolderBase.BlanckElementAlignType BlankElementAlign { get { return Sub.UI.FastScrollHolder.HolderBase.BlanckElementAlignType.TopXTopY; } }
		public override ScrollbarBase Scrollbar { get { return scrollbar_; } }
		/// <summary>
		/// True only once setupCore has stored a non-null manager.
		/// </summary>
		public bool IsAlreadySetup { get { return texClusterManager_ != null; } }
		public bool VisibleImage { get; private set; }
		public ElemInfoIpr CurrentPageInfo
		{
			get
			{
				// Null when no element is shown yet, or when the current page index cannot be
				// reached from the shown element.
				InnerElemData data = getInnerElemDataByIndex( CurrentPageIndex );
				return data == null ? null : data.Info;
			}
		}


		// ScrollbarBase側から呼ぶ. ページ送りに関しては画像を表示しなくすることで逆にスクロール感を出している
		public void setVisibleImage( bool visible )
		{
			// Skips walking the whole element list when visibility is unchanged.
			if( VisibleImage == visible ) { return; }
			VisibleImage = visible;
			for( InnerElemData iter = elemDatasFirst_; iter != null; iter = iter.NextElem )
			{
				// Entries with no element object yet are skipped.
				if( iter.GameObject == null ) { continue; }
				( (ElementBase<ElemInfoIpr>)iter.GameObject ).setVisibleImage( VisibleImage );
			}
		}

		// フェードインアニメ開始. 以降はフレーム更新で正しい位置まで戻る
		public void beginFadeIn( float posLength, float timeLength )
		{
			// 完全右端に持っていく
			rangeMovable_.pos = rangeMovable_.Range.RangeTop;

			// リフレッシュ
			additionalOffsetPos_ = posLength;
			// The first refresh puts the elements at the right-end position plus the full
			// posLength offset before any easing step.
			refreshShowElem();

			// 動かす
			float timecount = 0;
			// The subject is only pushed from Update, so the offset moves one step per Update
			// call; calling beginFadeIn again replaces the running subject.
			fadeInRxSbj_ = new Subject<global::UniRx.Unit>();
			fadeInRxSbj_.Subscribe(_=> 
			{
				timecount += Timer.Statics.fixedDeltaT();
				if( timeLength <= timecount ) {
					// At the end the offset is set to exactly 0, so no easing remainder is left,
					// and clearing the subject stops Update from pushing it.
					additionalOffsetPos_ = 0;
					refreshShowElem();
					fadeInRxSbj_ = null;
					return;
				}

				// For example, with posLength 300 and timeLength 0.5, at timecount 0.25 the rate
				// is 0.5 and the offset lies part way from 300 toward 0.
				additionalOffsetPos_ = NTweener.easeOutQuint( posLength, 0, timecount / timeLength );
				refreshShowElem();
			} );
		}

		// 次へスナップ. ジャンプまでやってくれる
		public void snapNext( bool loop = false )
		{
			// スナップ中でない時は現在位置から算出する
			if( snapTgtIndex_ < 0 ) {
				// When idle the page is rounded from position: with an offset of 240 from
				// RangeBottom and width 100, 2.4 + 0.5 truncates to page 2.
				snapTgtIndex_ = (int)( ( rangeMovable_.pos - rangeMovable_.Range.RangeBottom ) / elemWidthCache_ + 0.5f );
			}

			// 目標値を設定
			int showElemNum = ElemNum;
			int newTgtIndex = snapTgtIndex_ + 1;
			// With loop the index wraps from the last page to 0; without it the index is clamped,
			// so on the last page the target stays the same.
			if( loop && showElemNum - 1 < newTgtIndex ) {
				snapTgtIndex_ = 0;
			} else {
				snapTgtIndex_ = Mathf.Clamp( newTgtIndex, 0, showElemNum - 1 );
			}
			// Restarting the timer and source position lets repeated calls chain from the middle
			// of a running snap.
			snapTimecount_ = 0;
			snapSrcPos_ = rangeMovable_.pos;
		}

		// 前へスナップ. ジャンプまでやってくれる
		public void snapPrev( bool loop = false )
		{
			// スナップ中でない時は現在位置から算出する
			if( snapTgtIndex_ < 0 ) {
				snapTgtIndex_ = (int)( ( rangeMovable_.pos - rangeMovable_.Range.RangeBottom ) / elemWidthCache_ + 0.5f );
			}

			// 目標値を設定
			int showElemNum = ElemNum;
			// Mirrors snapNext: with loop, going below page 0 wraps to the last page.
			int newTgtIndex = snapTgtIndex_ - 1;
			if( loop && newTgtIndex < 0 ) {
				snapTgtIndex_ = showElemNum - 1;
			} else {
				snapTgtIndex_ = Mathf.Clamp( newTgtIndex, 0, showElemNum - 1 );
			}
			snapTimecount_ = 0;
			snapSrcPos_ = rangeMovable_.pos;
		}


		// Protected
		protected override float AdditionalOffsetPos { get { return additionalOffsetPos_; } }
		/// <summary>
		/// The scale and line count are fixed so that every element sits on one line and spans
		/// exactly one page.
		/// </summary>
		sealed protected override float DefaultElemLocalScale { get { return 1; } }
		sealed protected override float DefaultLineCount { get { return 1; } }
		sealed protected override float MaxLineCount { get { return 0; } }
		sealed protected override float MinLineCount { get { return 9999; } }
		/// <summary>
		/// Element width follows the cached holder width, which makes each element exactly one
		/// page.
		/// </summary>
		sealed protected override float DefaultElementWidth { get { return elemWidthCache_; } }
		protected override Sub.UI.FastScrollHolder.ElementBase<ElemInfoIpr> ElemObjPrefab { get { return elementPrefab_; } }
		

		// セットアップコア. 派生クラスから呼ばれる
		protected void setupCore( TexClusterForImage.ManagerRoot texClusterManager, ElementBase<ElemInfoIpr> elementPrefab, Action<ElemInfoIpr> onHoldingBegin, Action<ElemInfoIpr> onShortTapped )
		{
			VisibleImage = true;
			texClusterManager_ = texClusterManager;
			elementPrefab_ = elementPrefab;
			onHoldingBegin_ = onHoldingBegin;
			onShortTapped_ = onShortTapped;
		}


		// ビューポイント初期化
		public override void resetViewPos( float posRate )
		{
			// A NaN rate is reported and replaced by 0.
			if( float.IsNaN( posRate ) ) { Diagnostics.Error.warn( "posRate is invalid", null ); posRate = 0; }

			// The cache still holds HUGE_SIZE until Start measures the rect, so the rate is kept
			// and Start applies it.
			if( HUGE_SIZE <= elemWidthCache_ ) { // startが呼ばれてない場合はとっておく
				presetViewPos_ = posRate;
				return;
			}
			base.resetViewPos( posRate );
		}


		// スクロールバー幅リセット
		protected override void resetScrollbarWidth()
		{
			if( scrollbar_ == null ) { return; }
			// The handle size is the visible length divided by the content length: visible 1000,
			// no margins and five fixed elements of 1000 give 5000, so the size is 0.2.
			float marginSum = marginTop_ + marginBottom_;

			// 計算
			float elemSkipNum = 0;
			// With no elements the handle covers the whole bar.
			if( elemDatasLast_ == null ) { // 0個. どうがんばっても1ページ分の長さのみとなる
				elemSkipNum = 0;
			} else if( IsFixedWidth ) { // 固定幅
				// Index / LineCount + 1 counts the rows: a last index of 4 on one line gives 5
				// widths.
				elemSkipNum += DefaultElementWidth * ( elemDatasLast_.Index / (int)LineCount + 1 ) * DefaultElemLocalScale;
			} else { // 可変幅
				elemSkipNum += elemDatasLast_.DefPos + elemDatasLast_.Width;
			}
			if( elemSkipNum <= VisibleAreaWidth - marginSum ) { // スクロール領域が出ない場合
				scrollbar_.setHandleSize( 1 );
			} else {
				scrollbar_.setHandleSize( ( VisibleAreaWidth - marginSum ) / elemSkipNum );
			}
		}


		// 開始
		protected override void Start()
		{
			base.Start();
			// The width is measured after base.Start, and elements that are already active are
			// resized to match.
			elemWidthCache_ = rectTransform.rect.width - marginBottom_ - marginTop_;

			// 調整
			if( elemObjPool_ != null ) {
				LinkedList<Sub.UI.FastScrollHolder.ElementBase<ElemInfoIpr>>.Enumerator enumerator = elemObjPool_.Actives.GetEnumerator();
				while( enumerator.MoveNext() ) {
					( (ElementBase<ElemInfoIpr>)enumerator.Current ).onChangeElementWidth( elemWidthCache_ );
				}
			}
			// The override clears snapTgtIndex_ to -1 as part of this call.
			recalcRangeMovableRange( false );

			// ビューポート初期化
			base.resetViewPos( presetViewPos_ );
		}


		// 更新
		protected override void Update()
		{
			// 横幅が変わったら調整
			if( elemWidthCache_ != rectTransform.rect.width - marginBottom_ - marginTop_ ) {
				// A width change resizes the active elements, then rebuilds the range and the
				// shown elements.
				elemWidthCache_ = rectTransform.rect.width - marginBottom_ - marginTop_;

				// 調整
				if( elemObjPool_ != null ) {
					LinkedList<Sub.UI.FastScrollHolder.ElementBase<ElemInfoIpr>>.Enumerator enumerator = elemObjPool_.Actives.GetEnumerator();
					while( enumerator.MoveNext() ) {
						( (ElementBase<ElemInfoIpr>)enumerator.Current ).onChangeElementWidth( elemWidthCache_ );
					}
				}
				recalcRangeMovableRange( false );
				this.refreshShowElem();
			}

			// スナップ
			int prevCurrentPageIndex = CurrentPageIndex;
			// The page index is taken before both the snap step and base.Update, so a change from
			// either produces one notification.
			updateSnapState();

			// 普段の更新ののちページが変わっていたら通知
			base.Update();
			int cutPageIndex = CurrentPageIndex;
			if( prevCurrentPageIndex != cutPageIndex ) {
				InnerElemData prv = getInnerElemDataByIndex( prevCurrentPageIndex );
				InnerElemData cur = getInnerElemDataByIndex( cutPageIndex );
				// No notification is sent if either page cannot be reached from the shown element.
				if( prv != null && cur != null ) {
					onFocusChanged( prv.Info, cur.Info );
				}
			}

			// フェードイン中なら進める
			if( fadeInRxSbj_ != null ) {
				fadeInRxSbj_.OnNext( global::UniRx.Unit.Default );
			}
		}


		// ElementObj初期化ボディ. 初期化時かプールから引っ張ってきた時にコールされる
		protected override void elementFirstInitializerBody( Sub.UI.FastScrollHolder.ElementBase<ElemInfoIpr> elem )
		{
			// The base initialization runs first, then the element gets the texture cluster
			// manager.
			base.elementFirstInitializerBody( elem );
			( (ElementBase<ElemInfoIpr>)elem ).firstInitialize( texClusterManager_ );
		}


		// フォーカスが変わった時の挙動. 効果音を鳴らす
		protected virtual void onFocusChanged( ElementInfoBase src, ElementInfoBase dst )
		{
			// The sound plays only when a name is set in the inspector.
			if( !string.IsNullOrEmpty( pagingSEName_ ) ) {
				Sound.Player.playSE( pagingSEName_ );
			}
		}
		

		// ホールド開始時に実行される
		protected override void onHoldingBegin( InnerElemData elemData )
		{
			base.onHoldingBegin( elemData );
			// Setting -1 makes the first update after release compute a snap target.
			snapTgtIndex_ = -1;
			if( elemData != null && onHoldingBegin_ != null ) {
				onHoldingBegin_.Invoke( elemData.Info );
			}
		}
		

		// タップ判定
		protected override void onTapped( FingerInput.TappedParam param, InnerElemData elemData )
		{
			base.onTapped( param, elemData );
			if( elemData != null && onShortTapped_ != null ) {
				// The particle plays at the last touch position, and only when a tap handler was
				// given.
				global::Fx.ButtonParticleManager.tryPlay( global::Fx.ButtonParticleManager.ParticleType.Default, param.lastPos );
				onShortTapped_.Invoke( elemData.Info );
			}
		}
		

		// リーチ再計算
		protected override void recalcRangeMovableRange( bool forceKeepPosRate )
		{
			base.recalcRangeMovableRange( forceKeepPosRate );
			// The old target no longer matches the new range; -1 makes the next update that is not
			// holding compute a new target from the current position.
			snapTgtIndex_ = -1;
		}


		// オブジェクトを引っ張ってきた
		protected override Sub.UI.FastScrollHolder.ElementBase<ElemInfoIpr> allocElemObj( ElemInfoIpr elemInfo )
		{
			Sub.UI.FastScrollHolder.ElementBase<ElemInfoIpr> newElem = base.allocElemObj( elemInfo );
			( (ElementBase<ElemInfoIpr>)newElem ).onChangeElementWidth( elemWidthCache_ );
			return newElem;
		}


		// Privates
		private const int HUGE_SIZE = 10000;
		/// <summary>
		/// Snap duration in seconds; at or above SNAP_TRIGGER_SPEED the target is projected ahead
		/// by speed times SNAP_SPEED_RATE.
		/// </summary>
		private const float SNAP_TIME_LENGTH	= 0.8f;
		private const float SNAP_TRIGGER_SPEED	= 600;
		private const float SNAP_SPEED_RATE		= 0.2f;

		[SerializeField]
		protected ScrollbarBase scrollbar_ = null;
		[SerializeField]
		private string pagingSEName_ = null;
		private TexClusterForImage.ManagerRoot texClusterManager_;
		private Action<ElemInfoIpr> onHoldingBegin_ = null;
		private Action<ElemInfoIpr> onShortTapped_ = null;
		private Subject<global::UniRx.Unit> fadeInRxSbj_ = null;
		private float elemWidthCache_ = HUGE_SIZE; // 毎Updateごとにrect.width - (OL+OR) をとっているとかなりの回数Screen.widthをコールされるのでここに保持しておく. この実装の場合はUpdateをオーバーライドする場合は更新自体は行うこと
		/// <summary>
		/// Starts at -2, so there is no snap until the user holds or a snap call is made.
		/// </summary>
		private int snapTgtIndex_ = -2;
		private float presetViewPos_ = 0;		// Startがまだの時はこれを使ってリセットする
		private float additionalOffsetPos_ = 0;	// フェードイン用の追加オフセット
		private float snapTimecount_ = 0;
		private float snapSrcPos_ = 0;
		private ElementBase<ElemInfoIpr> elementPrefab_ = null;


		// 現在のページ. 各Elemが始まる端側の角が先頭にある前提で計算を行うので注意
		private int CurrentPageIndex
		{
			get
			{
				if (elemDatasFirst_ == null)
				{
					return 0;
				}
				// Rounds to the nearest page and clamps to the last index: an offset of 1600 with
				// width 1000 gives 2.1, which truncates to 2.
				int ret = (int)((this.rangeMovable_.pos - this.rangeMovable_.Range.RangeBottom) / this.elemWidthCache_ + 0.5f);
				return Mathf.Clamp(ret, 0, this.elemDatasLast_.Index);
			}
		}


		// ページ送りのアニメーション状態を更新する
		private void updateSnapState()
		{
			// Guards against division by a zero width and against an empty list.
			if( elemWidthCache_ <= 0 ) { return; }
			if( elemDatasFirst_ == null ) { return; }

			// ユーザが持っている時は目標値へのアニメーション中でもなんでも解除
			if( isHoldingNow_ ) {
				// Holding cancels any snap and leaves -1, so a target is computed on release.
				snapTgtIndex_ = -1;
				return;
			}


			// 目標値へのアニメーション実行
			var rangeData = rangeMovable_.Range;

			if( snapTgtIndex_ == -2 ) {
				// なんもなし
			} else if( snapTgtIndex_ == -1 ) { // 手を離したので目標値の算出
				// リーチを最大値超えている場合は動作なし
				if( rangeMovable_.pos < rangeData.RangeBottom || rangeData.RangeTop < rangeMovable_.pos ) {
					// While overscrolled no snap target is set and the state goes idle.
					snapTgtIndex_ = -2;
					return;
				}

				// 移動速度が低い時は座標、高い時は移動方向を加味したものを算出する
				snapSrcPos_ = rangeMovable_.pos;
				if( System.Math.Abs( rangeMovable_.Speed ) < SNAP_TRIGGER_SPEED ) {
					snapTgtIndex_ = (int)( ( snapSrcPos_ - rangeData.RangeBottom ) / elemWidthCache_ + 0.5f );
				} else {
					// Speed 2500 with width 1000 and offset 1000 projects to 1500: 1.5 + 0.5 gives
					// page 2; below speed 600 the position alone decides.
					float targetPos = snapSrcPos_ + rangeMovable_.Speed * SNAP_SPEED_RATE;
					snapTgtIndex_ = (int)( ( targetPos - rangeData.RangeBottom ) / elemWidthCache_ + 0.5f );
				}

				// 範囲内に収める
				snapTgtIndex_ = Mathf.Clamp( snapTgtIndex_, 0, ElemNum - 1 );
				snapTimecount_ = 0;
				// The target is now 0 or more, so this call starts easing in the same frame.
				updateSnapState(); // 再度解析
					
			} else { // 実際にアニメーションする
				// The time counter uses fixedDeltaT, and once the rate reaches 1 the position is
				// set exactly on the page and the state goes idle.
				float targetPos = rangeData.RangeBottom + elemWidthCache_ * snapTgtIndex_; 
				snapTimecount_ += Timer.Statics.fixedDeltaT();
				float rate = snapTimecount_ / SNAP_TIME_LENGTH;
				if( rate >= 1 ) {
					rangeMovable_.pos = targetPos;
					rangeMovable_.Speed = 0;
					snapTgtIndex_ = -2;
				} else {
					rangeMovable_.pos = NTweener.easeOutQuint( snapSrcPos_, targetPos, rate );
					// Speed is zeroed on every step so the base inertia does not fight the easing.
					rangeMovable_.Speed = 0;
					refreshShowElem();
				}
			}
		}

		
		// インデックスからデータを引っ張ってくる
		private InnerElemData getInnerElemDataByIndex( int index )
		{
			// Walks the linked list from the shown element, backward while its index is too high
			// and forward otherwise; running off the end reports an error and returns null.
			InnerElemData curr = currentShowElem_;
			if( curr == null ) { return null; }
			while( index != curr.Index ) {
				curr = (curr.Index >= index) ? curr.PrevElem : curr.NextElem;
				if( curr == null ) {
					Error.stop( "holder system error: index=" + index );
					return null;
				}
			}
			return curr;
		}
	}
}
