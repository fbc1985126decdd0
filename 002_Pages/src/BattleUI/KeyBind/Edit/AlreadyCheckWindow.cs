/*
 * Confirmation window raised when the chosen key is already assigned elsewhere. create forwards to
 * createCore, which has SimpleWindow build the named window at a fixed size with zoom animations.
 * The setup callback then fills in the localized texts and wires the buttons. Yes and No each call
 * their optional callback and then close the window.
 */
namespace BattleUI.KeyBind.Edit {
	using System;
	using UnityEngine;
	using UnityEngine.UI;

	/// <summary>
	/// キーアサイン重複確認ウィンドウ
	/// </summary>
	[AddComponentMenu("BattleUI/KeyBind/AlreadyCheckWindow")]
	public sealed class AlreadyCheckWindow : Sub.UI.SimpleWindow.SimpleWindow.BodyBase
	{
		#region Inspector

		/// <summary>
		/// タイトルテキスト
		/// </summary>
		[SerializeField]
		private UI.UITextEx			titleText_				= null;
		/// <summary>
		/// 選択したキーテキスト
		/// </summary>
		[SerializeField]
		private UI.UITextEx			selectCodeText_			= null;
		/// <summary>
		/// 選択したキー参照テキスト
		/// </summary>
		[SerializeField]
		private UI.UITextEx			selectCodeRefText_		= null;
		/// <summary>
		/// 説明テキスト
		/// </summary>
		[SerializeField]
		private UI.UITextEx			descText_				= null;
		/// <summary>
		/// はいボタン
		/// </summary>
		[SerializeField]
		private UI.UIButtonEx		yseBtn_					= null;
		/// <summary>
		/// いいえボタン
		/// </summary>
		[SerializeField]
		private UI.UIButtonEx		noBtn_					= null;

		#endregion Inspector

		/// <summary>
		/// 生成する.
		/// </summary>
		/// <param name="parent">親.</param>
		/// <param name="selectCodeName">選択したキー名</param>
		/// <param name="alInfoLabel">重複アサイン情報</param>
		/// <param name="onYes">はい時のリスナー</param>
		/// <param name="onNo">いいえ時のリスナー</param>
		public static void create(
			RectTransform	parent,
			string			selectCodeName,
			string			alInfoLabel,
			Action			onYes,
			Action			onNo
		)
		{
			createCore( parent, selectCodeName, alInfoLabel, onYes, onNo );
		}

		private static string getMsg( string key )
		{
			return Configs.getMessageStr( key );
		}

		private static void createCore(
			RectTransform	parent,
			string			selectCodeName,
			string			alInfoLabel,
			Action			onYes,
			Action			onNo
		)
		{
			// A null parent falls back to the page controller's window root, though setup still
			// receives the original parent; the created body is cast with as, so any other body
			// type yields null there.
			Sub.UI.SimpleWindow.SimpleWindow.create
			(
				parent ?? Pages.FramePageController.WindowRoot,
				"KeyBindAlreadyCheckWindow",
				new Vector2( 678.0f, 694.4f ),
				Sub.UI.SimpleWindow.FadingObject.FadeInAnim.ZoomOut1,
				Sub.UI.SimpleWindow.FadingObject.FadeOutAnim.ZoomOut1,
				a =>
				{
					a.close( false );
				},
				false,
				false,
				ret => ( ret as AlreadyCheckWindow ).setup( parent, selectCodeName, alInfoLabel, onYes, onNo )
			);
		}

		private void setup(
			RectTransform	parent,
			string			selectCodeName,
			string			alInfoLabel,
			Action			onYes,
			Action			onNo
		)
		{
			var	userStatus	= UserStatus.Instance;

			// テキスト設定
			titleText_.text			= getMsg( "OPTION_MSG_KEYBIND_ALREADY_CHECK_WIN_TITLE" );
			selectCodeText_.text	= selectCodeName;
			selectCodeRefText_.text	= getMsg( "OPTION_MSG_KEYBIND_ALREADY_CHECK_WIN_SELECT_CODE" );
			// The DESC message is used as a format string, and alInfoLabel is inserted through
			// string.Format.
			descText_.text			= string.Format( getMsg( "OPTION_MSG_KEYBIND_ALREADY_CHECK_WIN_DESC" ), alInfoLabel );

			// ボタンリスナー
			yseBtn_.onClick.AddListener( () =>
			{
				// Either callback may be null; the window closes in both cases.
				onYes?.Invoke();
				close();
			} );
			noBtn_.onClick.AddListener( () =>
			{
				onNo?.Invoke();
				close();
			} );
		}
	}
}
