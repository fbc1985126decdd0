/*
 * Slider whose handle moves around an ellipse fitted to its rect. In each `LateUpdate` it reports
 * to `FingerInput` whether the pointer lies in the ring between the inner and outer ellipses and
 * over `pic_`. While dragged, the pointer angle is mapped onto `minValue_`..`maxValue_` and
 * `onValueChanged` fires. Any change sets `dirty_`, and the next `LateUpdate` moves the handle by
 * its anchors. Setting `value` in code notifies at once, while the handle waits for `LateUpdate`.
 */
namespace UI
{
	using UnityEngine;
	using UnityEngine.Events;
	using UnityEngine.UI;
	using NaughtyAttributes;
	using InputSystem;
	using PMath;

	[ExecuteInEditMode]
	public sealed class CircleSlider : MonoBehaviourEx, ISliderEx
	{
		public bool interactable { get; set; } = true;
		public Slider.SliderEvent onValueChanged { get; set; } = new Slider.SliderEvent();

		[SerializeField]
		private RectTransform handleRect_;

		[SerializeField]
		private UIGraphicPointerInsideChecker pic_;

		[SerializeField]
		private float value_;
		public float value {
			get { return value_; }
			set {
				var check = PMath.Statics.wrap(value, minValue_, maxValue_);		// 最大最小値からはみ出たやつをループさせる
				if ( value_ == check )								// 値が変わらなければ通知しない
				{
					return;
				}

				value_ = check;
				dirty_ = true;

				// The code setter notifies immediately; drag changes notify only from
				// `LateUpdate`.
				onValueChanged.Invoke(value_);
			}
		}

		[SerializeField]
		private float minValue_ = -1.0f;

		public float minValue {
			get { return minValue_; }
			set {
				// Changing the range neither re-wraps `value_` nor notifies; only the handle is
				// redrawn.
				minValue_ = value;
				dirty_ = true;
			}
		}

		[SerializeField]
		private float maxValue_ = 1.0f;

		public float maxValue {
			get { return maxValue_; }
			set {
				maxValue_ = value;
				dirty_ = true;
			}
		}
		
		public RectTransform handleRect {
			get {
				return handleRect_;
			}
			set {
				if( handleRect_ == value ){
					return;
				}
				handleRect_ = value;
				dirty_ = true;
			}
		}

		// ドラッグ中かどうか
		public bool IsDragging { get; private set; }

		// スライダー上か
		private bool IsPointerInside
		{
			get
			{
				var pos = FingerInput.getPointerPosGlobal();
				if (!pos.HasValue || pic_.IsPointerInside == false)
				{
					return false;
				}
				var posLocal = rtt_.ScreenToCanvas( pos.Value );

				//自身のRectTransformからcolliderRを再取得
				var rect = rectTransform.rect;
				// Example: a 200x200 rect with radii factors 0.8 and 1.2 gives 80 and 120, so a
				// pointer 100 from the centre is inside and one 50 away is not.
				var r1 = rect.size / 2.0f * colliderR_.x;
				var r2 = rect.size / 2.0f * colliderR_.y;

				var round = calcCosSin( posLocal );
				var posMin = new Vector2( round.x * r1.x, round.y * r1.y );
				var posMax = new Vector2( round.x * r2.x, round.y * r2.y);

				// Compares against the inner and outer ellipse points in the pointer's own
				// direction, so the test follows the ellipse shape.
				return posMin.sqrMagnitude < posLocal.sqrMagnitude && posLocal.sqrMagnitude < posMax.sqrMagnitude;
			}
		}

		[MinMaxSlider(0.0f,2.0f)]
		[SerializeField]
		private Vector2 colliderR_ = new Vector2( 0.8f, 1.2f );

		FingerInput fi_ = new FingerInput(false);

		private bool dirty_ = true;

		private RectTransTransformer rtt_;
		
		//----------------------------------------------------------------
		// ■ メソッド
		//----------------------------------------------------------------
		private void Awake() {
			rtt_ = new RectTransTransformer( rectTransform );
		}

		private void LateUpdate() {

			// Without a pointer checker or handle, the slider neither reads input nor redraws.
			if( !pic_ || !handleRect_ ){
				return;
			}

			if( !interactable ){
				// Passing false while disabled lets any drag in progress end.
				fi_.update( false );
				return;
			}

			fi_.update( IsPointerInside );
			var needToNotify = false;
			if (fi_.IsLastDragged)
			{
				IsDragging = needToNotify = dirty_ = true;

				var p = fi_.LastDraggedParam;
				var pos = rtt_.ScreenToCanvas( p.dstPos );	// ドラッグ先のキャンバス上の座標

                // 座標を楕円上の単位ベクトルに変換し、その角度を求める
                var circle = calcCosSin(pos);
                // Arguments are swapped so the angle is measured clockwise from up: up 0, right
                // π/2, down ±π.
                var rad = Mathf.Atan2( circle.x, circle.y );					// xとyは90度ずれる

				// Assigned to the field, bypassing the setter, so the notification below fires
				// once per frame.
				value_ = PMath.Statics.wrap( rad / 3.141592f, -1.0f,1.0f );			// -1.0 ~ 1.0にする
	
				// Example: pointer to the right gives 0.5, then a fraction of 0.75; with a -1..1
				// range the value is 0.5.
				value_ = Mathf.Lerp( minValue_, maxValue_, (value_ + 1.0f) / 2.0f );	// -1.0 ~ 1.0 を用途にあった値の範囲に変換
			}
			else
			{
				IsDragging = false;
			}
			// Also set by the property setters, so the handle is redrawn even when nothing is
			// notified.
			if (dirty_)
			{
				dirty_ = false;
				refreshHandle();
				if (needToNotify)
				{
					onValueChanged.Invoke(value_);
				}
			}
		}

		private void refreshHandle()
		{
			// (-1,1)に値を再度戻す
			// -1から1の間の%が、スライダー値の(min,max)に対しての%になる
			var val = (value_ - minValue_) / (maxValue_ - minValue_);
			// Inverse of the drag mapping: value 0.5 on -1..1 gives a fraction of 0.75 and an
			// angle of π/2.
			val = (val * 2.0f - 1.0f) * Mathf.PI;

			//	アンカーの値を再計算
			// 0が上部の時計回り方向の角度として、sin/cosからアンカー位置を求める
			var pos = new Vector2( Mathf.Sin( val ) / 2.0f + 0.5f, Mathf.Cos( val ) / 2.0f + 0.5f );
			handleRect_.anchorMax = pos;
			handleRect_.anchorMin = pos;

			// Zero offset puts the handle pivot exactly on the anchor point.
			handleRect_.anchoredPosition = new Vector2( 0, 0 );
		}


		//----------------------------------------------------------------
		// ▽ private メソッド
		//----------------------------------------------------------------
		/// <summary>
		/// 渡された座標がスライダー上にある時、ベクトルの絶対値が1になる-1～1の範囲で返す
		/// ( xもyも楕円の計算で半径の代替をしているので、半径を先に求めるのではなく、-1～1で計算して後から半径を乗算する )
		/// </summary>
		private Vector2 calcCosSin( Vector2 pos ) {

			//自身のRectTransformからcolliderRを再取得
			var rect = rectTransform.rect;
			var r1 = rect.size / 2.0f * colliderR_.x;
			var r2 = rect.size / 2.0f * colliderR_.y;

			// 原点を中央に移し、楕円の長半径/短半径の比率でxを歪めて円に変換する
			// xに対しての比率で変換しているが、 r1.x > r2.x の時のみ正しく機能する
			var vec = pos - rect.center;			// 原点座標
			// Scaling x by r1.y/r1.x turns the ellipse into a circle. Example: a 200x100 rect has
			// r1 (80,40), so the point (80,0) becomes (40,0) and normalizes to (1,0).
			var mag = new Vector2( vec.x * ( r1.y / r1.x ), vec.y ).magnitude;	

			var x = vec.x * ( r1.y / r1.x ) / mag;
			var y = vec.y / mag;
			
			return new Vector2( x, y );
		}
	}
}
