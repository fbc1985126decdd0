/*
 * A base for window-like effects such as the pause screen, built on BattleFxBase. setup wires the
 * retire, retreat and retry buttons to yes/no confirmation dialogs, chooses which buttons show
 * from march mode, and fills the titles and drop-item lists. play refreshes the item lists and
 * enables pad input; end releases the content root, runs the base end and disables pad input.
 * Subclasses supply setupButton and may override innerRetire and innerRetry.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UI;
using Common;

namespace BattleUI.Fx
{
	///<remarks>
	///編成・敵情報・ポーズ画面の基底クラス
	///</remarks>
	public abstract class BattleFxWindowBase
		: BattleFxBase
	{
		[SerializeField]
		UITextEx		chapterTitle_;

		[SerializeField]
		UITextEx		sectionTitle_;

		[SerializeField]
		protected UIButtonEx	retireBtn_;

		[SerializeField]
		protected UIButtonEx	retreatBtn_;

		[SerializeField]
		protected UIButtonEx	retryBtn_;

		[SerializeField]
		DropItem.ContentRoot	contentRoot_;

		//ポーズ画面かどうか
		protected bool			isPauseMode_ = false;  

		public override void setup( BattleFxCtrl ctrl ) {
			base.setup( ctrl );
			// retreatBtn_ opens retreat in pause mode and failed otherwise. Both differ only in
			// message and end through innerRetire.
			UnityAction failedRetire = retreat;
			if ( !isPauseMode_ ) {
				failedRetire = failed;
			}
			retireBtn_.onClick.AddListener( retire );
			retreatBtn_.onClick.AddListener( failedRetire );
			retryBtn_.onClick.AddListener( retry );

			// 作戦行動中は非表示
			retireBtn_.gameObject.SetActive( ! Battle.Instance.IsMarchMode );
			retreatBtn_.gameObject.SetActive( Battle.Instance.IsMarchMode );

			// テクスチャ読み込み方
			setupButton();

			//ドロップアイテム
			if ( contentRoot_ != null ) {
				// Skipped when there is no content root, for subclasses that supply one later
				// through setContentRoot.
				contentRoot_.setup( Battle.Instance.TexClusterManager );
			}

			setChapter();
			setSection();
			updateItemList();
		}

		abstract protected void setupButton();

		protected override bool play( FxParam param ) {
			updateItemList();

			InputSystem.PadInput.setModuleActive( true );

			return true;
		}

		protected void setContentRoot( DropItem.ContentRoot root ) {
			contentRoot_ = root;
		}

		protected void setRetireButtonActive( bool active ) {
			retireBtn_.gameObject.SetActive( active );
			retryBtn_.gameObject.SetActive( active );
		}

		protected void setRetryButtonActive( bool active ) {
			retryBtn_.gameObject.SetActive( active );
		}

		/// <summary>
		/// チャプター名反映 Start()じゃ遅い
		/// </summary>
		protected void setChapter() {
			
			if( chapterTitle_ == null ) {
				return ;
			}
			
			chapterTitle_.text = Battle.Instance.Setting.chapterName;
		}

		/// <summary>
		/// セクション名反映 Start()じゃ遅い
		/// </summary>
		protected void setSection() {
			
			if( sectionTitle_ == null ) {
				return ;
			}
			
			sectionTitle_.text = Battle.Instance.Setting.sectionName;
		}

		/// <summary>
		/// Each holder is cleared and refilled from BattleUICtrl's drop items. A missing holder is
		/// skipped, and missing drop items leave it empty.
		/// </summary>
		protected void updateItemList() {
			updateCubeList();
			updateTreasureList();
			updateOthersList();
			contentRoot_.resize();
		}

		void updateCubeList() {
			if ( contentRoot_ == null ) return;
			var h = contentRoot_.CubeHolder;
			if ( h == null ) return;
			h.removeAll();
			if ( BattleUICtrl.Instance == null || BattleUICtrl.Instance.DropItems == null ) return;
			var list = BattleUICtrl.Instance.DropItems.CubeList;
			if ( list == null ) return;
			for ( int i = 0; i < list.Count; i++ ) {
				var e = list[ i ];
				// Copies the entry's catId, amount and tresureType into a holder element; the
				// other two lists do the same for their holders.
				h.push( new DropItem.CubeHolder.ElemInfo( e.catId, e.amount, e.tresureType ) );
			}
		}

		void updateTreasureList() {
			if ( contentRoot_ == null ) return;
			var h = contentRoot_.TreasureHolder;
			if ( h == null ) return;
			h.removeAll();
			if ( BattleUICtrl.Instance == null || BattleUICtrl.Instance.DropItems == null ) return;
			var list = BattleUICtrl.Instance.DropItems.TresureList;
			if ( list == null ) return;
			for ( int i = 0; i < list.Count; i++ ) {
				var e = list[ i ];
				h.push( new DropItem.TreasureHolder.ElemInfo( e.catId, e.amount, e.tresureType ) );
			}
		}

		void updateOthersList() {
			if ( contentRoot_ == null ) return;
			var h = contentRoot_.OthersHolder;
			if ( h == null ) return;
			h.removeAll();
			if ( BattleUICtrl.Instance == null || BattleUICtrl.Instance.DropItems == null ) return;
			// The others holder is filled from NoneMaskList.
			var list = BattleUICtrl.Instance.DropItems.NoneMaskList;
			if ( list == null ) return;
			for ( int i = 0; i < list.Count; i++ ) {
				var e = list[ i ];
				h.push( new DropItem.OthersHolder.ElemInfo( e.catId, e.amount, e.tresureType ) );
			}
		}

		void retire() {
			var obj = Sub.UI.SimpleWindow.SimpleDialog.createYesNo( 
				BattleUICtrl.Instance.getImportantMessageRoot(),
				Configs.getMessageStr( "SYSTEM_MSG_DIALOG_WARNING" ),
				Configs.getMessageStr( "BATTLE_MSG_RETIRE_WIN_NOTE" ),
				( window ) => {
				// Only the yes handler acts; both handlers return true.
				innerRetire();
				return true;
			}, ( window ) => {
				return true;
			}
			);
		}

		void retreat() {
			var obj = Sub.UI.SimpleWindow.SimpleDialog.createYesNo( 
				BattleUICtrl.Instance.getImportantMessageRoot(),
				Configs.getMessageStr( "SYSTEM_MSG_DIALOG_WARNING" ),
				Configs.getMessageStr( "BATTLE_MSG_MARCH_RETIRE_WIN_NOTE" ),
				( window ) => {
				innerRetire();
				return true;
			}, ( window ) => {
				return true;
			}
			);
		}

		void failed() {
			var obj = Sub.UI.SimpleWindow.SimpleDialog.createYesNo( 
				BattleUICtrl.Instance.getImportantMessageRoot(),
				Configs.getMessageStr( "SYSTEM_MSG_DIALOG_WARNING" ),
				Configs.getMessageStr( "BATTLE_MSG_MARCH_FAILED_WIN_NOTE" ),
				( window ) => {
				innerRetire();
				return true;
			}, ( window ) => {
				return true;
			}
			);
		}

		/// <summary>
		/// Subclasses override this to add work before closing; the default just ends the effect.
		/// </summary>
		protected virtual void innerRetire() {
			end();
		}

		void retry() {
			var obj = Sub.UI.SimpleWindow.SimpleDialog.createYesNo( 
				BattleUICtrl.Instance.getImportantMessageRoot(),
				Configs.getMessageStr( "SYSTEM_MSG_DIALOG_WARNING" ),
				Configs.getMessageStr( "BATTLE_MSG_RETRY_WIN_NOTE" ),
				( window ) => {
				innerRetry();
				return true;
			}, ( window ) => {
				return true;
			}
			);
		}

		protected virtual void innerRetry() {
			// Drop items and the content root are reset before end, so the retried battle starts
			// with empty item lists.
			BattleUICtrl.Instance.DropItems.reset();
			contentRoot_.onRetry();
			end();
		}

		protected override void end() {
			// The content root is released before base.end hides the object and runs callbacks.
			// Pad input is switched off last, undoing play.
			contentRoot_.onEnd();
			base.end();

			InputSystem.PadInput.setModuleActive( false );
		}
	}
}
