/*
 * Opens a modal window that waits for one key or pad button press and reports it as the new
 * binding. create and createCore build the window on the given parent or on the page window root,
 * and the setup callback stores the edit type and result callback and then enables polling. Each
 * frame, Update polls the GameInput service for an assignable peripheral code in Joypad mode, and
 * Unity keyboard input for an assignable KeyCode otherwise. The first match goes to the callback
 * as an int and closes the window. A press matching nothing assignable shows an error toast and
 * keeps waiting.
 */
using System;
using static BattleUI.BattleInput;
using Sub.UI.SimpleWindow;
using UI;
using UnityEngine;

namespace BattleUI.KeyBind.Edit
{
	[AddComponentMenu("BattleUI/KeyBind/CodeSelectWindow")]
	public sealed class CodeSelectWindow : SimpleWindow.BodyBase
	{
		[SerializeField]
		private UITextEx titleText_;
		[SerializeField]
		private UIButtonEx closeBtn_;
		[SerializeField]
		private UITextEx descText_;
		EditType editType_;

		System.Action<EditType, int> onChangeAction_ = null;
		System.Action closeAction_ = null;
		/// <summary>
		/// isUpdate_ gates Update. It is false until setup finishes, and false again once a key is
		/// taken or the close button is pressed, so input is read only while waiting.
		/// </summary>
		bool isUpdate_ = false;

		/// <summary>
		/// 生成
		/// </summary>
		/// <param name="texMngr"></param>
		/// <param name="editType"></param>
		/// <param name="buttonType"></param>
		/// <param name="param"></param>
		/// <param name="onChangeAction"></param>
		/// <param name="parent"></param>
		public static void create(TexClusterForImage.ManagerRoot texMngr, EditType editType, ButtonType buttonType, InputParam param, System.Action<EditType, int> onChangeAction, UnityEngine.RectTransform parent = null)
		{
			CodeSelectWindow.createCore(texMngr, editType, buttonType, param, onChangeAction, parent);
		}

		/// <summary>
		/// メッセージを取得する
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		private static string getMsg(string key)
		{
			return Configs.getMessageStr(key);
		}

		/// <summary>
		/// キー選択ウィンドウ open
		/// </summary>
		/// <param name="onChangeAction"></param>
		/// <param name="parent"></param>
		private static void createCore(TexClusterForImage.ManagerRoot texMngr, EditType editType, ButtonType buttonType, InputParam param, System.Action<EditType, int> onChangeAction, UnityEngine.RectTransform parent)
		{
			// A null parent falls back to the page controller's window root.
			SimpleWindow.create(
				parent ?? Pages.FramePageController.WindowRoot,
				"KeyBindCodeSelectWindow",
                new UnityEngine.Vector2(678.0f, 694.4f),
                FadingObject.FadeInAnim.ZoomOut1,
                FadingObject.FadeOutAnim.ZoomOut1,
                (a) => { a.close(false); },
                false,
				false,
				(ret) =>
				{
					(ret as CodeSelectWindow).setup(texMngr, editType, buttonType, param, onChangeAction, parent);
				}
			);
		}

		/// <summary>
		/// セットアップ
		/// </summary>
		/// <param name="parent"></param>
		private void setup(TexClusterForImage.ManagerRoot texManager, EditType editType, ButtonType buttonType, InputParam param, System.Action<EditType, int> onChangeAction, UnityEngine.RectTransform parent)
		{
			UserStatus SC = UserStatus.Instance;
			this.titleText_.text =  CodeSelectWindow.getMsg("OPTION_MSG_KEYBIND_SELECT_WINDOW_TITLE");
			this.closeBtn_.onClick.AddListener(() =>
			{
				// Clearing isUpdate_ with the close stops Update from reading further input once
				// closing starts.
				this.isUpdate_ = false;
				this.close();
			});

			this.onChangeAction_ = onChangeAction;
			this.editType_ = editType;
			this.descText_.text = CodeSelectWindow.getMsg("OPTION_MSG_KEYBIND_SELECT_WINDOW_LBL");
			// Polling is enabled only after the callback and edit type are stored, so Update never
			// invokes a missing callback for a valid press.
			this.isUpdate_ = true;
		}

		/// <summary>
		/// 更新
		/// </summary>
		private void Update()
		{
			if (!this.isUpdate_)
			{
				return;
			}
			InputSystem.GameInput pad = ServiceLocator<InputSystem.GameInput>.Instance;
			// Joypad mode reads the GameInput service; every other edit type takes the keyboard
			// path below.
			if (this.editType_ == EditType.Joypad)
			{
				// With no GameInput service registered, nothing is read and the window keeps
				// waiting.
				if (null == pad)
				{
					return;
				}
				if (!pad.isAnyKeyDown())
				{
					return;
				}
				bool isAssainFaile = true;
				// Only codes in Manager's assignable list are accepted. The first one found
				// pressed wins, and the loop stops.
				foreach (InputSystem.GameInput.PeripheralCode code in Manager.Instance.getAssainablePeriferalList())
				{
					if (pad.getKeyDown(code))
					{
						// The result is the enum cast to int and tagged with the edit type, so one
						// callback signature serves both pad and keyboard.
						this.onChangeAction_?.Invoke(this.editType_, (int)code);
						Sound.Player.playSE("button_positive");
						this.close();
						this.isUpdate_ = false;
						isAssainFaile = false;
						break;
					}
				}
				// Any pad press that matched no assignable code reaches here and shows the error
				// toast without closing.
				if (isAssainFaile)
				{
					// 割り当て不可能キーの処理
					Common.Toast.Root.show(Common.Toast.Mode.Normal, CodeSelectWindow.getMsg("OPTION_MSG_KEYBIND_ASSAIN_ERROR_TOAST"));
				}
			}
			else
			{
				if (!Input.anyKeyDown)
				{
					return;
				}
				// Input.anyKeyDown is also true for mouse buttons. Frames with a mouse button held
				// or any active touch therefore return early, rather than being treated as an
				// unassignable key and toasted.
				if (Input.GetMouseButton(0))
				{
					return;
				}
				if (Input.GetMouseButton(1))
				{
					return;
				}
				if (Input.GetMouseButton(2))
				{
					return;
				}

				if (0 != Input.touchCount)
				{
					return;
				}

				bool isAssainFaile = true;
				foreach (UnityEngine.KeyCode code in Manager.Instance.getAssainableKeyList())
				{
					if (Input.GetKeyDown(code))
					{
						// The key passes through Manager.convKeyLR2L before the int cast, so the
						// reported code can differ from the KeyCode actually pressed.
						this.onChangeAction_?.Invoke(this.editType_, (int)Manager.convKeyLR2L(code));
						Sound.Player.playSE("button_positive");
						this.close();
						this.isUpdate_ = false;
						isAssainFaile = false;
						break;
					}
				}

				if (isAssainFaile)
				{
					// 割り当て不可能キーの処理
					Common.Toast.Root.show(Common.Toast.Mode.Normal, CodeSelectWindow.getMsg("OPTION_MSG_KEYBIND_ASSAIN_ERROR_TOAST"));
				}
			}
		}
	}
}
