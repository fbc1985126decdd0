namespace BattleUI.KeyBind.AssignIcon
{
	using UnityEngine;

	/// <summary>
	/// アサイン情報アイコンの管理クラス
	/// </summary>
	public class Manager : MonoBehaviourEx
	{
		/// <summary>
		/// 有効かどうかを取得する.
		/// </summary>
		/// <remarks>
		/// ゲームモードでのみ有効.
		/// </remarks>
		public bool IsEnable
		{
			// Icons work only when Game.executeMode_g is 2; otherwise refresh and forceVisible do
			// nothing and pad mode is never updated.
			get { return ( Game.executeMode_g == 2 ); }
		}

		/// <summary>
		/// リフレッシュするかどうか
		/// </summary>
		/// <remarks>
		/// このフラグが切り替わるとアイコンは自身を再描画する.
		/// </remarks>
		public bool IsRefresh { get; private set; }

		/// <summary>
		/// 強制して表示するかどうか
		/// </summary>
		public bool IsForceVisible { get; private set; }

		/// <summary>
		/// パッドモードかどうか
		/// </summary>
		public bool IsPadMode	{ get; private set; }

		/// <summary>
		/// 実行時アサインが更新された処理を行う.
		/// </summary>
		public void refresh()
		{
			if( !IsEnable )
			{
				return;
			}
			// Bodies watch for a change in this flag, not its value, so flipping it is what makes
			// them redraw.
			IsRefresh		= ! IsRefresh;
			IsForceVisible	= false;
		}

		/// <summary>
		/// 設定ウィンドウ表示中に開く場合などに強制的にアイコンを表示する
		/// </summary>
		public void forceVisible()
		{
			if( !IsEnable )
			{
				return;
			}
			IsRefresh		= ! IsRefresh;
			IsForceVisible	= true;
		}

		/// <summary>
		/// Update.
		/// </summary>
		private void Update()
		{
			if( !IsEnable )
			{
				return;
			}

			// パッドモードかどうか
			IsPadMode	= InputSystem.GameInput.getPadCount() > 0;
		}
	}
}
