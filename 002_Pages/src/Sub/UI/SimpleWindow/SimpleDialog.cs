/*
 * Builds a modal message dialog with a title, description text and a row of buttons, shown inside
 * a SimpleWindow. The static create helpers all end in the general create method. That method asks
 * SimpleWindow.create for a "SimpleDialog" body with a random fade pair and passes a setup
 * delegate. The delegate fills in the body once it exists. setup clones template buttons by shape,
 * places them centred in a row, wires their callbacks to close the dialog when they return true,
 * and destroys the templates. It then sizes the window to fit the title, text and buttons, with a
 * minimum size.
 */
namespace Sub.UI.SimpleWindow
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;
	using Ex = global::UI.UITextEx;


	public sealed class SimpleDialog : SimpleWindow.BodyBase
	{
		/**
		 * ボタン情報
		 */
		public sealed class ButtonInfo
		{
			/// <summary>
			/// Selects which template button is cloned; Custom1 to Custom3 map to btnBaseCustom_
			/// entries 0 to 2.
			/// </summary>
			public enum ShapeType : int
			{
				Positive,
				Negative,
				Neutral,

				Custom1,
				Custom2,
				Custom3,
			};

			// Constructors
			public ButtonInfo( string name, Func<SimpleDialog, bool> callback, ShapeType shapeType = ShapeType.Positive, bool changeTappedSE = false, string tappedSEName = null )
			{
				this.Name			= name;
				this.Callback		= callback;
				this.ChangeTappedSE	= changeTappedSE;
				this.TappedSEName	= tappedSEName;
				this.Shape			= shapeType;
			}

			public string					Name			{get; private set;}
			public Func<SimpleDialog, bool>	Callback		{get; private set;}		// SimpleDialogを抜ける場合はtrueを返す事
			public bool						ChangeTappedSE	{get; private set;}		// ボタン生成時にtappedSEを指定可能にするかどうか
			public string					TappedSEName	{get; private set;}		// 上記がtrueの場合に使用するSE名
			public ShapeType				Shape			{get; private set;}		// ボタン形状タイプ
		};

		[SerializeField]
		RectTransform		sizeRoot_;
		[SerializeField]
		Ex					title_;
		[SerializeField]
		Ex					desc_;

		[SerializeField]
		global::UI.UIButtonEx		btnBasePositive_;
		[SerializeField]
		global::UI.UIButtonEx		btnBaseNegative_;
		[SerializeField]
		global::UI.UIButtonEx		btnBaseNeutral_;
		[SerializeField]
		global::UI.UIButtonEx[]		btnBaseCustom_;

		[SerializeField]
		GameObject[]		withTitleObjList_;
		[SerializeField]
		GameObject[]		noTitleObjList_;

		// 単一行の小さいサイズ
		[SerializeField]
		Vector2 minWindowSize_	= new Vector2( 300, 200 );
		// ダイアログ余白
		[SerializeField]
		Vector2 bodyPadding_	= new Vector2( 166, 201 );
		// タイトルが無い時だけ上部に余白を確保する値
		[SerializeField]
		float	noTitleWindowTopPadding_= 45;
		// ボタン間余白
		[SerializeField]
		float	btn2btnMargin_		= 22;
		// ボタンと窓の端との余白
		[SerializeField]
		float	btn2windowEdgeMargin_	= 90;
		// SE名_Btn肯定
		[SerializeField]
		string	seNameBtnYes_	= "system_dialog_push_yes";
		// SE名_Btn否定
		[SerializeField]
		string	seNameBtnNo_	= "system_dialog_push_no";
		// SE名_Btnキャンセル
		[SerializeField]
		string	seNameBtnCancel_	= "system_dialog_push_cancel";


		public static SimpleWindow create( RectTransform parent, string title, string desc, IEnumerable<ButtonInfo> buttons, Func<SimpleDialog, bool> backButtonCallback = null, int layerIdx = -1 )
		{
			// Wraps a fixed list in a lambda that ignores the dialog instance.
			return create( parent, title, desc, a => buttons, backButtonCallback, layerIdx );
		}

		public static SimpleWindow createOk( RectTransform parent, string title, string desc, Func<SimpleDialog, bool> okBtnCallback, Func<SimpleDialog, bool> backButtonCallback = null, int layerIdx = -1 )
		{
			// The button list is a lambda because the SE names come from the dialog instance's
			// serialized fields, which only exist once the body has been created.
			return create(
					parent, title, desc,
					a => new ButtonInfo[] { 
							// OKボタン
							new ButtonInfo( Configs.getMessageStr( "SYSTEM_MSG_DIALOG_OK" ), okBtnCallback, ButtonInfo.ShapeType.Positive, true, a.seNameBtnYes_ ),
											  },
					backButtonCallback,
					layerIdx
				);
		}

		public static SimpleWindow createOkCancel( RectTransform parent, string title, string desc, Func<SimpleDialog, bool> okBtnCallback, Func<SimpleDialog, bool> cancelBtnCallback, Func<SimpleDialog, bool> backButtonCallback = null, int layerIdx = -1 )
		{
			// Buttons are placed left to right in array order, so Cancel sits left of OK.
			return create(
					parent, title, desc,
					a => new ButtonInfo[] { 
							// NGボタン
							new ButtonInfo( Configs.getMessageStr( "SYSTEM_MSG_DIALOG_CANCEL" ), cancelBtnCallback, ButtonInfo.ShapeType.Negative, true, a.seNameBtnNo_ ),
							// OKボタン
							new ButtonInfo( Configs.getMessageStr( "SYSTEM_MSG_DIALOG_OK" ), okBtnCallback, ButtonInfo.ShapeType.Positive, true, a.seNameBtnYes_ )
											  },
					backButtonCallback,
					layerIdx
				);
		}

		public static SimpleWindow createYesNo( RectTransform parent, string title, string desc, Func<SimpleDialog, bool> yesBtnCallback, Func<SimpleDialog, bool> noBtnCallback, Func<SimpleDialog, bool> backButtonCallback = null, int layerIdx = -1 )
		{
			return create(
					parent, title, desc,
					a => new ButtonInfo[] { 
							// NGボタン
							new ButtonInfo( Configs.getMessageStr( "SYSTEM_MSG_DIALOG_NO" ), noBtnCallback, ButtonInfo.ShapeType.Negative, true, a.seNameBtnNo_ ),
							// OKボタン
							new ButtonInfo( Configs.getMessageStr( "SYSTEM_MSG_DIALOG_YES" ), yesBtnCallback, ButtonInfo.ShapeType.Positive, true, a.seNameBtnYes_ )
											  },
					backButtonCallback,
					layerIdx
				);
		}

		public static SimpleWindow createYesNoCancel( RectTransform parent, string title, string desc, Func<SimpleDialog, bool> yesBtnCallback, Func<SimpleDialog, bool> noBtnCallback, Func<SimpleDialog, bool> cancelBtnCallback, Func<SimpleDialog, bool> backButtonCallback = null, int layerIdx = -1 )
		{
			// Three buttons: Cancel, No, Yes from left to right.
			return create(
					parent, title, desc,
					a => new ButtonInfo[] { 
							// Cancelボタン
							new ButtonInfo( Configs.getMessageStr( "SYSTEM_MSG_DIALOG_CANCEL" ), cancelBtnCallback, ButtonInfo.ShapeType.Neutral, true, a.seNameBtnCancel_ ),
							// NGボタン
							new ButtonInfo( Configs.getMessageStr( "SYSTEM_MSG_DIALOG_NO" ), noBtnCallback, ButtonInfo.ShapeType.Negative, true, a.seNameBtnNo_ ),
							// OKボタン
							new ButtonInfo( Configs.getMessageStr( "SYSTEM_MSG_DIALOG_YES" ), yesBtnCallback, ButtonInfo.ShapeType.Positive, true, a.seNameBtnYes_ )
											  },
					backButtonCallback,
					layerIdx
				);
		}


		public static SimpleWindow create( RectTransform parent, string title, string desc, Func<SimpleDialog, IEnumerable<ButtonInfo>> getBtns, Func<SimpleDialog, bool> onBackBtn = null, int layerIdx = -1 )
		{
			// Random.Range with int arguments excludes the upper bound, so only fade variants 0 to
			// 3 are chosen, e.g. SlideUp1 through ZoomOut1; the back-button action closes the
			// window only when onBackBtn returns true.
			return SimpleWindow.create(
					parent,
					"SimpleDialog",
					null,
					(FadingObject.FadeInAnim)UnityEngine.Random.Range( 0, 4 )
				,	(FadingObject.FadeOutAnim)UnityEngine.Random.Range( 0, 4 )
				,	onBackBtn == null ? null : (Action<SimpleWindow>)( a => { if( onBackBtn( (SimpleDialog)a.Body ) ) { a.close( false, null, true ); } } ),
					true,
					false,
					( ret ) => ((SimpleDialog)ret).setup( title, desc, getBtns, onBackBtn, layerIdx ),
					layerIdx
				);
		}

		private void setup( string title, string desc, Func<SimpleDialog, IEnumerable<ButtonInfo>> getBtns, Func<SimpleDialog, bool> backButtonCallback, int layerIdx )
		{
			// The sequence is enumerated three times below (two Count calls and the foreach), so
			// it must give the same items each time.
			IEnumerable<ButtonInfo>	buttons		= getBtns( this );
			Vector2					windowSize	= minWindowSize_;

			// レイヤー
			if( 0 <= layerIdx ) SimpleWindow.setLayer( this.gameObject, layerIdx );

			// タイトル
			if( string.IsNullOrEmpty( title ) ) title = null;
			// The window grows to fit the title's preferred width plus horizontal padding.
			if( null != title_ )
			{
				title_.text			= title;

				Vector2 titleSize	= Ex.calcPreferredSize( title_ );
				windowSize.x		= Math.Max( windowSize.x, bodyPadding_.x + titleSize.x );
			}
			// Without a title, the with-title objects are destroyed; with one, the no-title
			// objects are, so only one set remains.
			if( this.withTitleObjList_ != null && title == null )
			{
				foreach( var obj in this.withTitleObjList_ ) GameObject.Destroy( obj );
			}
			if( this.noTitleObjList_ != null && title != null )
			{
				foreach( var obj in this.noTitleObjList_ ) GameObject.Destroy( obj );
			}

			// 説明文
			if( null != desc_ )
			{
				desc_.text			= desc;
				RectTransform descTrans = desc_.rectTransform;
				Vector2 descSize	= Ex.calcPreferredSize( desc_ );
				// Dividing by localScale makes the scaled rect match the preferred size, e.g.
				// preferred width 400 at scale 0.5 gives sizeDelta 800.
				descTrans.sizeDelta	= new Vector2(	descSize.x / descTrans.localScale.x,
													descSize.y / descTrans.localScale.y );
				windowSize.x		= Math.Max( windowSize.x, bodyPadding_.x + descSize.x );
				windowSize.y		= Math.Max( windowSize.y, bodyPadding_.y + descSize.y );
				if( title == null )
				{
					// タイトルが無いなら上に余裕をあけ、下が広く見えないようにしておく
					descTrans.anchoredPosition += new Vector2( 0, noTitleWindowTopPadding_ / 2 );
					// Example: minimum height 200, padding 201, text height 100 gives max(200,
					// 301) = 301, and with no title 301 - 45 = 256.
					windowSize.y -= noTitleWindowTopPadding_;
				}
			}

			// ボタン
			var	btnTrans		= (RectTransform)btnBasePositive_.transform;
			// The Positive template's width sets the spacing for every shape.
			var	btnItemWidth		= btnTrans.rect.width;
			{
				// Centres the row on zero: 3 buttons 200 wide with margin 22 start at -(2)*222*0.5
				// = -222, giving -222, 0, 222.
				var	btnPosLeft	= -( buttons.Count() - 1 ) * ( btnItemWidth + btn2btnMargin_ ) * 0.5f;
				foreach( var btn in buttons )
				{
					global::UI.UIButtonEx	base1;

					switch( btn.Shape )
					{
						case ButtonInfo.ShapeType.Positive:		base1 = btnBasePositive_;		break;
						case ButtonInfo.ShapeType.Negative:		base1 = btnBaseNegative_;		break;
						case ButtonInfo.ShapeType.Neutral:		base1 = btnBaseNeutral_;		break;
						case ButtonInfo.ShapeType.Custom1:		base1 = btnBaseCustom_[0];		break;
						case ButtonInfo.ShapeType.Custom2:		base1 = btnBaseCustom_[1];		break;
						case ButtonInfo.ShapeType.Custom3:		base1 = btnBaseCustom_[2];		break;
						// Any shape value outside the enum throws.
						default: throw new SystemException();
					}

					// 指定の形状からボタンを生成する
					var btn2		= Instantiate( base1.gameObject ).GetComponent<global::UI.UIButtonEx>();
					// Each clone keeps its template's y and z and only x is set by the row layout.
					var basePos		= base1.rectTransform.localPosition;

					btn2.transform.SetParent( btnTrans.parent, false );
					btn2.transform.localPosition = new Vector3(	btnPosLeft,
																basePos.y,
																basePos.z );

					btnPosLeft		+= btnItemWidth + btn2btnMargin_;
					
					var callback			= btn.Callback;
					// The callback is captured per button; returning true closes the dialog.
					btn2.onClick.AddListener( () => { if( callback( this ) ) close( null, false ); } );
					btn2.GetComponentInChildren<UnityEngine.UI.Text>().text = btn.Name;

					// ボタンタップ音
					if( btn.ChangeTappedSE )
					{
						btn2.setTappedSE( btn.TappedSEName );
					}
				}
				// ベースボタンは利用されないので消す
				Destroy( this.btnBasePositive_			.gameObject );
				Destroy( this.btnBaseNegative_			.gameObject );
				Destroy( this.btnBaseNeutral_			.gameObject );
				foreach( var b in this.btnBaseCustom_ ) Destroy( b						.gameObject );

				// The row needs n*(width+margin) plus the edge margin once, e.g. 3*222+90 = 756.
				windowSize.x		= Math.Max( windowSize.x, buttons.Count() * ( btnItemWidth + btn2btnMargin_ ) + btn2windowEdgeMargin_ );
				sizeRoot_.sizeDelta	= windowSize;
			}
		}
	};
}
