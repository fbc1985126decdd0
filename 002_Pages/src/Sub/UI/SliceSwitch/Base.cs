/*
 * A horizontal selector that shows only the chosen label until it is dragged. elems_ holds one
 * element per label plus an extra centre element, which copies the chosen label and is the only
 * one shown at rest. Dragging the centre spreads all elements out, and the finger's slot is
 * enlarged. Releasing on a label makes it current and raises onChanged. Raw indices skip the
 * centre slot, and CurrentIndex and setCurrentIndex convert between raw and user indices.
 */
using System;
using InputSystem;
using UI;
using UnityEngine;

namespace Sub.UI.SliceSwitch
{
	[RequireComponent(typeof( UIGraphicPointerInsideChecker ))]
	public abstract class Base : MonoBehaviourEx
	{
		const float HL_IN				= 0.02f;
		const float HL_OUT				= 0.04f;
		
		const float CENTER_SCALE_RATE	= 1.2f;
		const float SELECT_SCALE_RATE	= 1.5f;
		
		[Serializable]
		protected class ElemInfo
		{
			public CanvasGroup				canvasGroup;
			public UIGraphicPointerInsideChecker	singlePIC;
			public UITextEx			label;
			public UIImageEx		bg;
		}
		
		//unity
		[SerializeField] ElemInfo elemInfo_;
		[SerializeField] Sprite selSprite_;
		[SerializeField] Sprite unselSprite_;
		
		//fields
		public Action		onChanged;
		protected Elem[]	elems_;
		/// <summary>
		/// The raw index skips the centre slot, so it never equals elems_.Length/2 when it is
		/// non-negative. For example, with 4 labels (5 elements, centre 2), user index 2 is raw
		/// index 3.
		/// </summary>
		protected int		curRawIndex_;
		
		private UIGraphicPointerInsideChecker mainPIC_;
		private FingerInput fingerInput_ = new FingerInput( false );
		
		private bool			isSelecting_;
		private RectTransTransformer	rtt_;
		private Rect			thisRect_;
		
		private int				lastSelIndex_;
		private RectTransform 	defaultParent_;
		
		protected Base()
		{
		}
		
		/// <summary> ユーザから見たインデックス </summary>
		protected int CurrentIndex { get { return( curRawIndex_ >= elems_.Length/2 ) ? curRawIndex_-1 : curRawIndex_; } }
		
		protected void setCurrentIndex( int currentIndex )
		{
			// Negative indices mean no selection, so the sprite writes are guarded.
			if( 0 <= curRawIndex_ ) elems_[curRawIndex_].info.bg.sprite = unselSprite_;
			curRawIndex_ = ( currentIndex >= elems_.Length/2 ) ? currentIndex+1 : currentIndex;
			
			if( 0 <= curRawIndex_ )
			{
				elems_[curRawIndex_].info.bg.sprite = selSprite_;
				int center = elems_.Length/2;//センターに持ってくる
				// Because refreshTrans runs with isImmediate, the copied position and size are
				// replaced at once. What carries over is the label text.
				elems_[center].copyPos( elems_[curRawIndex_] );
				elems_[center].refreshTrans( true , 0f , HL_OUT , center , CENTER_SCALE_RATE , 1f );
			}
		}
		
		protected void setupCore(string[] labels , int currentIndex) 
		{
			// This equals elems_.Length/2 used elsewhere. With 4 labels it is 2, so the element
			// layout reads L0, L1, copy of current, L2, L3.
			int center = ( labels.Length+1 )/ 2;
			curRawIndex_ = ( currentIndex >= center ) ? currentIndex+1 : currentIndex;
			
			//プレハブを作らずにこれで！
			Elem ee = elemInfo_.singlePIC.gameObject.AddComponent<Elem>();
			ee.info = elemInfo_;
			elems_ = new Elem[labels.Length+1];
			for(int i=0; i < labels.Length+1 ; ++i)
			{
				var e = Instantiate(ee);
				e.rectTransform.SetParent( rectTransform , false );
				string msg  = ( i < center ) ? labels[i] : ( ( i == center ) ? labels[currentIndex] : labels[i-1] );
				e.setup( this , i , msg );
				e.info.bg.sprite = ( i == curRawIndex_ ) ? selSprite_ : unselSprite_;
				elems_[i] = e;
			}
			elems_[center].rectTransform.SetAsLastSibling();//最前面に
			
			//this
			elemInfo_ = null;
			Destroy( ee.gameObject );
			
			mainPIC_	= GetComponent<UIGraphicPointerInsideChecker>();
			rtt_	= new RectTransTransformer( rectTransform );
			thisRect_ = rectTransform.rect;
		}
		
		protected virtual void Update()
		{
			//時間
			float dt = Timer.Statics.fixedDeltaT( 2f , false );
			
			int actIndex = elems_.Length/2;
			if( isSelecting_ )
			{
				//------------------------------------
				//スワイプ中
				fingerInput_.update( mainPIC_.IsPointerInsideLast );
				Vector2 pos = fingerInput_.LastDraggedParam.dstPos;
				Vector2 lp = rtt_.screenToLocal( pos );
				Rect r = mainPIC_.rectTransform.rect;
				Vector2 idp = new Vector2( lp.x/(r.width/2) * (0.5f+actIndex) , lp.y/r.height );
				
				int spIndex = -1;
				// A pointer outside the middle half-height band counts as no slot (-1).
				if( -0.5f < idp.y && idp.y < 0.5f )
				{
					float fsp = idp.x + actIndex + 0.5f;
					spIndex = (int)fsp;
					// The fsp < 0 test is needed because the int cast truncates toward zero: for
					// example, -0.7 would otherwise become slot 0.
					if( elems_.Length <= spIndex || fsp < 0 )
					{
						spIndex = -1;
					}
				}
				if( lastSelIndex_ != spIndex )
				{
					lastSelIndex_ = spIndex;
					if( spIndex != -1 )
					{
						Sound.Player.playSE( "common_slider_tick" );
					}
				}
				
				for(int i=0; i < elems_.Length ; ++i)
				{
					// All elements fade toward full alpha. The slot under the finger is scaled by
					// SELECT_SCALE_RATE, and its neighbours shift aside to make room.
					elems_[i].refreshTrans( false, dt , HL_IN , spIndex , SELECT_SCALE_RATE , 1f );
				}
				
				
				if( fingerInput_.IsLastTapped )
				{
					isSelecting_ = false;
					// Returns to the parent saved when the drag began. OnTransformParentChanged
					// then resets rtt_.
					rectTransform.SetParent( defaultParent_ , true );
					elems_[actIndex].info.bg.sprite = unselSprite_;
					
					if( spIndex == -1 )
					{
						Sound.Player.playSE( "common_close" );
					}
					else if( spIndex == actIndex )
					{
						//閉じる
						Sound.Player.playSE( "common_cancel" );
					}
					else
					{
						// The centre element takes over the chosen element's position and label,
						// so it animates from there back to the middle. The others are hidden at
						// once.
						elems_[actIndex].copyPos( elems_[spIndex] );
						elems_[actIndex].rectTransform.SetAsLastSibling();//最前面に
						for(int i=0; i < elems_.Length ; ++i)
						{
							elems_[i].refreshTrans( (actIndex != i) , 0 , HL_OUT , actIndex , CENTER_SCALE_RATE , (actIndex != i ) ? 0 : 1 );
						}
						// When the chosen raw index is already current, nothing changes and
						// onChanged is not raised.
						if( spIndex == curRawIndex_ )
						{
							//前と後始点が同じ
							Sound.Player.playSE( "common_cancel" );
						}
						else
						{
							if( 0 <= curRawIndex_ ) elems_[curRawIndex_].info.bg.sprite = unselSprite_;
							elems_[spIndex].info.bg.sprite = selSprite_;
							curRawIndex_ = spIndex;
							Sound.Player.playSE( "common_default" );
							global::Fx.ButtonParticleManager.tryPlay(global::Fx.ButtonParticleManager.ParticleType.Default ,fingerInput_.LastDraggedParam.dstPos);
							if( onChanged != null ) onChanged();
						}
					}
				}
			}
			else
			{
				//------------------------------------
				//単体
				fingerInput_.update( elems_[actIndex].info.singlePIC.IsPointerInside );
				if( fingerInput_.IsLastDragged )
				{
					lastSelIndex_ = -1;
					isSelecting_ = true;
					
					elems_[actIndex].info.bg.sprite = selSprite_;
					defaultParent_ = (RectTransform)rectTransform.parent;
					// Keeps its world position while moving under the labels' canvas for the
					// duration of the swipe.
					rectTransform.SetParent( elems_[0].info.label.canvas.transform , true );
				}
				
				for(int i=0; i < elems_.Length ; ++i)
				{
					// At rest, the non-centre elements snap to alpha 0. The centre element eases
					// to full alpha at CENTER_SCALE_RATE.
					elems_[i].refreshTrans( (actIndex != i) , dt , HL_OUT , actIndex , CENTER_SCALE_RATE , (actIndex != i ) ? 0 : 1 );
				}
			}
		}
		
		
		protected virtual void OnTransformParentChanged()
		{
			if( rtt_ != null ) rtt_.reset( rectTransform );
		}
		
		
		
		
		protected class Elem : MonoBehaviourEx
		{
			public ElemInfo info;
			
			
			private int				index_;
			private Base			parent_;
			private Vector2			pos_;
			private Vector2			sd_;
			private float			alpha_;
			
			public Elem()
			{
			}
			
			public void setup(Base parent , int index , string labelMsg)
			{
				parent_ = parent;
				index_ = index;
				
				//label
				info.label.text = labelMsg;
				
				//初期位置
				alpha_ = 0f;
				info.canvasGroup.alpha = alpha_;
				pos_ = new Vector2(0.5f,0.5f);
				rectTransform.anchorMin = pos_;
				rectTransform.anchorMax = pos_;
				
				//size
				Rect r = parent_.rectTransform.rect;
				sd_ = new Vector2( r.width/parent_.elems_.Length , r.height );
				rectTransform.sizeDelta = sd_;
			}
			
			public void refreshTrans(bool isImmediate , float dt , float hl , int spIndex , float spScale , float alpha)
			{
				// rate is the fraction of the old value kept this frame; 0 jumps straight to the
				// target. itemCount rounds an even element count up to an odd one, so the centre
				// slot lands at 0.5. For example, 4 elements give an itemCount of 5, and index 2
				// gives px = 5/10.
				float rate = ( isImmediate ) ? 0f : PMath.Statics.calcRateByHalfLife( hl , dt );
				int itemCount = parent_.elems_.Length/2*2+1;
				
				alpha_ = alpha_*rate + alpha*(1-rate);
				info.canvasGroup.alpha = alpha_;
				// Faded-out elements stop receiving pointer checks.
				info.singlePIC.enabled = ( alpha_>0.5f );
				
				//指定インデックス以下はずらす
				float df = (spScale-1f)/2f;
				// With a spScale of 1.5, df is 0.25. Slots below spIndex move left a quarter slot,
				// and slots above move right.
				if( index_ == spIndex || spIndex == -1 ) df = 0;
				else if( index_ < spIndex ) df = -df;
				float px = ((df+index_)*2+1) / (itemCount*2);
				// At alpha_ 0 the target collapses to the middle (0.5). At alpha_ 1 it is the slot
				// position px.
				pos_ = new Vector2( PMath.NTweener.linear( PMath.NTweener.linear(0.5f,px,alpha_) , pos_.x , rate ) , 0.5f );
				rectTransform.anchorMin = pos_;
				rectTransform.anchorMax = pos_;
				
				//size
				Vector2 dsd = new Vector2( parent_.thisRect_.width/itemCount , parent_.thisRect_.height );
				if( spIndex == index_ ) dsd *= spScale;
				sd_ = sd_*rate + dsd * (1-rate);
				rectTransform.sizeDelta = sd_;
			}
			
			public void copyPos(Elem tgt)
			{
				pos_	= tgt.pos_;
				sd_		= tgt.sd_;
				alpha_	= tgt.alpha_;
				
				info.label.text = tgt.info.label.text;
			}
		}
	}
}
