/*
 * A page-indicator scrollbar that draws one dot per page instead of a handle. The holder's
 * setHandleSize sets the dot count, as 1 / size rounded, and setValue picks the highlighted dot.
 * Update rebuilds the dots when the count changes and eases each dot's highlight alpha and scale
 * every frame using half-life rates.
 */
using PMath;
using UI;
using UnityEngine;
using UnityEngine.UI;
using Sub.UI.FastScrollHolder;
using System.Collections.Generic;

namespace Sub.UI.PagingScrollHolder
{
	[AddComponentMenu("Sub/UI/PagingScrollHolder/ScrollbarDots")]
	public sealed class ScrollbarDots : ScrollbarBase
	{
		// Public
		public override float Value { get { return value_; } }
		/// <summary>
		/// There is no draggable handle.
		/// </summary>
		public override GameObject Handle { get { return null; } }
		public override float HandleSize { get { return handleSize_; } }
		public override void setValue( float value )
		{
			value_ = value;

			// Maps the 0..1 value to a dot: with 5 dots, 0.6 * 4 + 0.5 = 2.9 gives dot 2; Max
			// keeps the upper bound at 0 when there are no dots.
			int pageIndex = Mathf.Clamp( (int)( value_ * ( dots_.Count - 1 ) + 0.5f ), 0, System.Math.Max( 0, dots_.Count - 1 ) );
			if( lightIndex_ != pageIndex ) {
				// lightIndex_ can point past the list after a rebuild with fewer dots.
				if( lightIndex_ < dots_.Count ) {
					Dot dot = dots_[lightIndex_];
					dot.baseImg.rectTransform.localScale = new Vector3( DOT_DESELECT_SCALE, DOT_DESELECT_SCALE, DOT_DESELECT_SCALE );
				}
				if( 0 < dots_.Count ) {
					Dot dot = dots_[pageIndex];
					// The scale is set at once; Update then blends it with 1 every frame.
					dot.baseImg.rectTransform.localScale = new Vector3( DOT_SELECT_SCALE, DOT_SELECT_SCALE, DOT_SELECT_SCALE );
				}
				lightIndex_ = pageIndex;
			}
		}
		public override void setHandleSize( float size ) { handleSize_ = size; }


		// Privates
		private const float DOT_CFADE_TIME_LENGTH = 0.08f;
		private float value_ = 0;
		private float handleSize_ = 0;
		[SerializeField]
		private float dotIntervalX_ = 10;
		[SerializeField]
		private float anchorX_ = 0.5f;
		[SerializeField]
		private UIImageEx dotBase_ = null;
		[SerializeField]
		private Sprite dotSpUnlight_ = null;
		[SerializeField]
		private Sprite dotSpLight_ = null;
		private List<Dot> dots_ = new List<Dot>();
		private int lightIndex_ = 0;
		private const float DOT_SFADE_TIME_LENGTH = 0.1f;
		private const float DOT_SELECT_SCALE = 1.7f;
		private const float DOT_DESELECT_SCALE = 0.9f;
		
			
		// 元になるドットは非表示にしておく
		void Start()
		{
			dotBase_.gameObject.SetActive( false );
		}


		// 常時更新を行う
		void Update()
		{
			float at = Timer.Statics.fixedDeltaT();

			// ドットの枚数が変わったら全部いったん消して作り直す
			if( handleSize_ > 0.001f ) {
				int needDodNum = (int)( 1 / handleSize_ + 0.5f );
				if( dots_.Count != needDodNum ) {
					for( int i = 0; i < dots_.Count; ++i ) {
						dots_[i].destory();
					}
					rectTransform.sizeDelta = new Vector2( needDodNum * dotIntervalX_, 0 );
					this.dots_.Clear();
					for( int i = 0; i < needDodNum; ++i ) {
						// Centres the dots around the anchor: anchor 0.5, 4 dots and interval 10
						// put the dots at -15, -5, 5 and 15.
						dots_.Add( new Dot( dotBase_, this, new Vector2( dotIntervalX_ * ( ( -1 + anchorX_ ) * needDodNum + 0.5f + i ), 0 ) ) );
					}
					this.setValue( value_ ); // 描画用のリフレッシュ
				}
			}

			// 各ドットの明るさと大きさを更新
			for( int i = 0; i < dots_.Count; ++i ) {
				var dot = dots_[i];
				Color col = dot.lightImg.color;
				if( lightIndex_ == i ) {
					// The lit dot goes to full alpha at once, and the others fade by a half-life
					// factor.
					col.a = 1;
				} else {
					col.a *= Statics.calcRateByHalfLife( DOT_CFADE_TIME_LENGTH, at );
				}
				dot.lightImg.color = col;


				float val = NTweener.linear( 1, dot.baseImg.rectTransform.localScale.x, Statics.calcRateByHalfLife( DOT_SFADE_TIME_LENGTH, at ) );
				dot.baseImg.rectTransform.localScale = new Vector3( val, val, val );
			}
		}
		private struct Dot
		{
			public UIImageEx baseImg;
			public UIImageEx lightImg;
			public Dot( UIImageEx prefab, ScrollbarDots parent, Vector2 pos ) {
				// The light image is a child of the base image, so it follows the base's position
				// and scale.
				baseImg = GameObject.Instantiate( prefab );
				baseImg.rectTransform.SetParent( parent.rectTransform, false );
				baseImg.rectTransform.anchoredPosition = pos;
				baseImg.sprite = parent.dotSpUnlight_;
				baseImg.gameObject.SetActive( true );
				lightImg = GameObject.Instantiate( prefab );
				lightImg.rectTransform.SetParent( baseImg.rectTransform, false );
				lightImg.rectTransform.anchoredPosition = Vector2.zero;
				lightImg.sprite = parent.dotSpLight_;
				lightImg.gameObject.SetActive( true );
			}
			/// <summary>
			/// Both instantiated images are destroyed and the references are cleared.
			/// </summary>
			public void destory() { GameObject.Destroy( baseImg.gameObject ); GameObject.Destroy( lightImg.gameObject ); baseImg = lightImg = null; }
		}
	}
}
