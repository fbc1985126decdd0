/*
 * Opens a profile window for one row's player and wires three buttons to the follow, unfollow and
 * remove-follower calls with that player's user ID. Every call goes through request, which shows
 * the connecting effect. Only on success does it change the row's follow state, redraw the buttons
 * and run the matching callback. The window stays open after an action, and onClose runs from
 * onBeginClosing.
 */
using System;
using System.Collections.Generic;
using Sub.UI.SimpleWindow;
using UI;
using UniRx;
using UnityEngine;

namespace Common.FollowWin
{
	/// <summary>
	/// One player's profile with the follow actions that fit the relation: follow, unfollow, and remove (block) a follower.
	/// Each action asks the server, updates the row's info and calls its callback; onClose runs when the window closes.
	/// </summary>
	public sealed class FollowDetailWindow : SimpleWindow.BodyBase
	{
		[SerializeField] UITextEx nameLbl_ = null;
		[SerializeField] UITextEx lvLbl_ = null;
		[SerializeField] UITextEx commentLbl_ = null;
		[SerializeField] UITextEx lastAccessLbl_ = null;
		[SerializeField] UIButtonEx followBtn_ = null;
		[SerializeField] UIButtonEx unfollowBtn_ = null;
		[SerializeField] UIButtonEx blockBtn_ = null;

		/// <summary>
		/// Its StateFollow decides which buttons show, and each successful action changes it
		/// through changeFollow.
		/// </summary>
		ElemInfo info_;
		Action onClose_;
		Action onFollow_;
		Action onUnfollow_;
		Action onBlock_;

		public static void create(TexClusterForImage.ManagerRoot texManager, RectTransform parent, ElemInfo info, Action onClose, Action onFollow = null, Action onUnfollow = null, Action onBlock = null)
		{
			SimpleWindow.create(parent, "FollowDetailWindow", null, FadingObject.FadeInAnim.ZoomOut1, FadingObject.FadeOutAnim.ZoomOut1,
				sw => sw.close(), true, true,
				body => ((FollowDetailWindow)body).setup(texManager, info, onClose, onFollow, onUnfollow, onBlock));
		}

		void setup(TexClusterForImage.ManagerRoot texManager, ElemInfo info, Action onClose, Action onFollow, Action onUnfollow, Action onBlock)
		{
			info_ = info;
			onClose_ = onClose;
			onFollow_ = onFollow;
			onUnfollow_ = onUnfollow;
			onBlock_ = onBlock;
			nameLbl_.text = info.Name;
			lvLbl_.text = info.LvStr;
			commentLbl_.text = info.Comment;
			lastAccessLbl_.text = info.LastAccessStr;
			// Follow counts as done only for status 1; the unfollow and remove calls count any
			// response as done.
			followBtn_.onClick.AddListener(() => request(WebApi.Caller.api_user_follow(param()).Select(r => r.Result.Status == 1), ElemInfo.FollowAction.Follow, onFollow_));
			unfollowBtn_.onClick.AddListener(() => request(WebApi.Caller.api_user_unfollow(param()).Select(_ => true), ElemInfo.FollowAction.Unfollow, onUnfollow_));
			blockBtn_.onClick.AddListener(() => request(WebApi.Caller.api_user_remove_follower(param()).Select(_ => true), ElemInfo.FollowAction.Block, onBlock_));
			refreshButtons();
		}

		Dictionary<string, object> param()
		{
			return new Dictionary<string, object> { { "target_user_id", info_.UserId } };
		}

		void request(UniRx.IObservable<bool> api, ElemInfo.FollowAction action, Action onDone)
		{
			var hdl = LoadingEffect.play(LoadingEffect.Type.Connecting);
			api.Subscribe(ok => {
				// The loading effect ends on any response. A failure shows a toast and leaves the
				// state and the buttons as they were.
				hdl.Dispose();
				if (!ok) {
					Toast.Root.show(Toast.Mode.Normal, Configs.getMessageStr("FOLLOW_WINDOW_MSG_FAILURE_REASON_0"));
					return;
				}
				// The state changes first, so refreshButtons reads the new relation.
				info_.changeFollow(action);
				refreshButtons();
				onDone?.Invoke();
			}).AddTo(gameObject);
		}

		/// <summary>Follow while not following, unfollow while following, block while followed.</summary>
		void refreshButtons()
		{
			var state = info_.StateFollow;
			// E.g. EachOther shows unfollow and block, Followed shows follow and block, ToFollow
			// only unfollow, and any other state only follow.
			bool isFollowing = state == ElemInfo.FollowState.ToFollow || state == ElemInfo.FollowState.EachOther;
			bool isFollowed = state == ElemInfo.FollowState.Followed || state == ElemInfo.FollowState.EachOther;
			followBtn_.gameObject.SetActive(!isFollowing);
			unfollowBtn_.gameObject.SetActive(isFollowing);
			blockBtn_.gameObject.SetActive(isFollowed);
		}

		protected override void onBeginClosing()
		{
			onClose_?.Invoke();
			// Cleared so that a second closing pass cannot call it again.
			onClose_ = null;
		}
	}
}
