/*
 * Shows a follow-request window for the supporter from the last stage and sends the follow
 * request. create builds a SimpleWindow from the "FollowWindow" prefab; once the body exists,
 * setup fills in the texts and wires the buttons. The follow button shows a connecting effect,
 * calls api_user_follow with target_user_id, and removes the effect when the response arrives. On
 * success it opens a result window; on either follower-limit status it opens an OK dialog. Closing
 * either one runs closeWindow, which calls the caller's callback before closing this window.
 */
namespace Pages.Frame.StageResult.SubPages.Reward
{
	using Sub.UI.SimpleWindow;
	using System;
	using System.Collections.Generic;
	using UI;
	using UniRx;
	using UnityEngine;
	using WebApi.Decoder.Api.User;

	public sealed class FollowWindow	// フォロー申請ウィンドウ
		: SimpleWindow.BodyBase
	{
		[SerializeField]
		private UIButtonEx closeButton_;		// クローズボタン

		[SerializeField]
		private UITextEx title_;					// タイトル
		[SerializeField]
		private UITextEx name_;						// サポーター名


		[SerializeField]
		private UIButtonEx followButton_;	// フォローするボタン

		/// <summary>
		/// The callback casts the created body to FollowWindow, so the "FollowWindow" prefab must
		/// carry this component. The size is fixed at 722x494, and the window zooms in and out.
		/// </summary>
		public static SimpleWindow create(TexClusterForImage.ManagerRoot texMngr, Action<FollowWindow> closeCallback, uint supporterId, string supporterName)	// ウィンドウ作成
		{
			return
				SimpleWindow.create(
					FramePageController.WindowRoot,
					"FollowWindow",
					new Vector2(722f, 494f),
					FadingObject.FadeInAnim.ZoomOut1,
					FadingObject.FadeOutAnim.ZoomOut1,
					a => { },
					false,
					false,
					ret =>
					{
						((FollowWindow)ret).setup(texMngr, supporterId, supporterName,closeCallback);
					});
		}

		/// <summary>
		/// The message table accessor comes from InstanceOrNull and is used without a null check,
		/// so it must already exist when the window opens.
		/// </summary>
		private void setup(TexClusterForImage.ManagerRoot texMngr,uint supporterId,string supporterName,Action<FollowWindow> closeCallback)	// 表示用の情報のセットアップ
		{
			var mt = Singleton<MessageTableAccessor>.InstanceOrNull;
			title_.text = mt.getMessage("FOLLOW_WINDOW_MSG_TITLE");
			name_.text = supporterName;

			// The caller's callback receives this window before close runs. It is called with ?.
			// so a null callback, as Main passes, is allowed.
			Action closeWindow = () => {
				closeCallback?.Invoke(this);
				this.close(null);
			};

			this.followButton_.onClick.AddListener(delegate
			{
				var _handle = Common.LoadingEffect.play(Common.LoadingEffect.Type.Connecting);

				var _param = new Dictionary<string, object>()
				{
					{ "target_user_id",supporterId}
				};

				WebApi.Caller.api_user_follow(_param)
				.Subscribe(
				(Follow follow) =>
				{
					_handle.Dispose();

					// The numeric status maps onto FollowResult: 1 is Success, 2 is MyOverFlow,
					// and 3 is OtherOverFlow.
					FollowResult status = (FollowResult)follow.Result.Status;
					if (status == FollowResult.Success)
					{
						Common.FollowWin.FollowResultWindow.create
										(
											FramePageController.WindowRoot,
											supporterName,
											_ =>
											{
												closeWindow();
											}
										);
					}
					else
					{
						string message;
						if (status == FollowResult.MyOverFlow)
						{
							message = mt.getMessage("FOLLOW_WINDOW_MSG_FAILURE_REASON_0");
						}
						else if (status == FollowResult.OtherOverFlow)
						{
							message = mt.getMessage("FOLLOW_WINDOW_MSG_FAILURE_REASON_1");
						}
						else
						{
							// Any other status only logs a warning and returns. No dialog opens,
							// and this window is not closed from here.
							Diagnostics.Error.warn("api_user_followの戻り値が異常です");
							return;
						}

						// Both dialog callbacks close the follow window and return true, so it
						// closes however the dialog is dismissed.
						SimpleDialog.createOk
							(
								FramePageController.WindowRoot,
								string.Empty,
								message,
								_ =>
								{
									closeWindow();
									return true;
								},
								_ =>
								{
									closeWindow();
									return true;
								});
					}
				});
			});

			this.closeButton_.onClick.AddListener(() => closeWindow());
		}

		private enum FollowResult
		{
			Success = 1,
			MyOverFlow = 2,		// リクエストした自分がフォロワー上限
			/// <summary>
			/// It has no explicit value, so it takes 3, the value after MyOverFlow.
			/// </summary>
			OtherOverFlow		// リクエスト送信先がフォロワー上限
		}

	}
}
