/*
 * Full-screen follow list with two tabs, users the player follows and users following the player,
 * each backed by a SequentialHolderManager that fetches pages through getFollow or getFollower.
 * show requests the first follow page and hands it to setup, which loads labels and level-based
 * maxima, seeds the follow list and wires the tab, sort, add-friend and mode buttons. Sort type
 * and order are kept separately per tab and sent with every page request. Counts are cached per
 * tab and adjusted by detail-window callbacks; on close the new-follower and unread-message counts
 * are packed into one int for the badge callback.
 */
#region Namespaces

using System;
using System.Collections.Generic;
using Common.FullscreenWindow;
using static Extensions;
using TexClusterForImage;
using UI;
using UniRx;
using UnityEngine;
using WebApi;
using WebApi.Decoder;
using WebApi.Decoder.Api;
using WebApi.Decoder.Api.User;
#endregion

namespace Common.FollowWin
{
	[AddComponentMenu("Common/FollowWin")]
	public sealed class Body : BodyBaseT<Body, GetFollow>
	{				
		#region Serialize Fields
		[SerializeField]
		UITextEx		numTitleLbl_	= default(UITextEx);
		[SerializeField]
		UITextEx		numLbl_			= default(UITextEx);
		[SerializeField]
		UITextEx		maxLbl_			= default(UITextEx);

		[SerializeField]
		Common.UI.TabButton.Root	tabBtn_			= null;
		[SerializeField]
		SequentialHolderManager 		followMng_		= default(SequentialHolderManager); 
		[SerializeField]
		SequentialHolderManager 		followerMng_	= default(SequentialHolderManager); 

		[SerializeField]
		GameObject 		newMsgMark_			= default(GameObject);
		[SerializeField]
		GameObject 		newFollowerMark_ 	= default(GameObject);

		[SerializeField]
		UIButtonEx sortBtn_ 	= default(UIButtonEx);
		[SerializeField]
		UITextEx sortLbl_		= default(UITextEx);

		[SerializeField]
		UIButtonEx addFriendBtn_ 	= default(UIButtonEx);

        [SerializeField]
        UIButtonEx changeInfoBtn_   = default(UIButtonEx);
		#endregion

		#region Constants

		public enum SortOrder
		{
			Ascending,
			Descending,
		}

		public enum SortType
		{
			Newer,
			Access,
			Level,
		}

		enum State
		{
			Follow,
			Follower,
		}
		#endregion

		#region Fields

		State			currentState_		= default(State);
		SortOrder		followSortOrder_	= SortOrder.Descending;
		SortOrder		followerSortOrder_	= SortOrder.Descending;
		SortType		followSortType_     = default(SortType);
		SortType		followerSortType_	= default(SortType);

		string			followMaxStr_		= string.Empty;
		string			followerMaxStr_		= string.Empty;

		string			followText_    = string.Empty;
		string			followerText_  = string.Empty;

		string			sortNewerText_ = string.Empty;
		string			sortAccessText_= string.Empty;
		string			sortLvText_	   = string.Empty;

		string			ascendText_  = string.Empty;
		string			descendText_ = string.Empty;

		int				newFollowerCnt_			= 0;
		System.Action<int>	badgeRefresh_		= null;

        bool			isRequestFollow_		= false;
        bool			isRequestFollower_  	= false;

		int				followCntCache_      	= 0;
		int				followerCntCache_      	= 0;
		#endregion

		#region Creaters

		public static RootFrame show(ManagerRoot texClusterManager, int badgeCount, Action<int> badgeRefresh)
		{
			// These defaults match the field initialisers: sort_type 0 is SortType.Newer and
			// sort_order 1 is SortOrder.Descending, so the first page agrees with what the sort
			// button shows.
			var param = new Dictionary<string,object> {
				{"page", 0},
				{"per_page", 30},
				{"sort_type",0},
				{"sort_order",1}
			};

			return showCore("FollowFullWindow", Configs.getMessageStr("FOLLOW_WINDOW_MSG_TITLE"), toLazyLoading(WebApi.Caller.api_user_get_follow(param), 1f),
				(body, prm) => {
					body.setup(prm, texClusterManager, badgeCount, badgeRefresh);
				});
		}
		#endregion

		#region UnityMethods
		/// <summary>
		/// Set in OnDestroy so page responses that arrive after the window is gone are ignored.
		/// </summary>
		bool isDestroy_ = false;
		void OnDestroy()
		{
			// UserInfoCache is the shared store that ElemInfo reads from, so closing this window
			// drops every cached user entry.
			UserInfoCache.clear ();
			isDestroy_ = true;
		}
		#endregion

		#region ViewLogic	

		void setup(GetFollow rpm, ManagerRoot texManager, int badgeCount, Action<int> badgeRefresh)
		{
			var messageAccessor = Singleton<MessageTableAccessor>.Instance;
			followText_   = messageAccessor.getMessage("FOLLOW_WINDOW_MSG_FOLLOW_LABEL");
			followerText_ = messageAccessor.getMessage("FOLLOW_WINDOW_MSG_FOLLOWER_LABEL");

			sortNewerText_ 	= messageAccessor.getMessage("FOLLOW_WINDOW_MSG_SORT_NEWER");
			sortAccessText_	= messageAccessor.getMessage("FOLLOW_WINDOW_MSG_SORT_ACCESS");
			sortLvText_		= messageAccessor.getMessage("FOLLOW_WINDOW_MSG_SORT_LEVEL");

			ascendText_  = "▲";
			descendText_ = "▼";



			//現在の自分のレベルのMAX値を取得
			var myLevel = UserStatus.Instance.userData.Level;
			// Maximum follow and follower counts come from the level table row for the player's
			// current level and are shown as text in maxLbl_.
			var user_lvAccessor = Singleton<User_LevelTableAccessor>.Instance;
			var lvData = user_lvAccessor.get (myLevel); 
			followMaxStr_     = lvData.followMax.ToString();
			followerMaxStr_   = lvData.followerMax.ToString();

			var followCount = rpm.Result.FollowingCount;
				followCntCache_ = (int)followCount;
				// No follower page has been fetched yet, so the follower tab shows 0 until its
				// first response sets the real count.
				followerCntCache_ = 0;

			numLbl_.text  = followCount.ToString();
			maxLbl_.text = followMaxStr_;
			//フォローリスト表示セットアップ
			Action followRefresh = () => {
				followMng_.refresh();
				refreshNewMsgMark();
			}; 
			// Placeholder rows (isDummy) are not clickable; getFollow is the page fetcher the
			// manager calls for further pages.
			followMng_.setup(texManager, info => {
				if (! info.isDummy) 
				{
					FollowWin.FollowDetailWindow.create(texManager, Parent.rectTransform, info, followRefresh, followCallback, unfollowCallback, blockCallback);
				}
			}, (int) followCount, true, getFollow);

			//フォロワーリスト表示セットアップ
			Action followerRefresh = () => {
				followerMng_.refresh();
				refreshNewMsgMark();
			}; 
			followerMng_.setup (texManager, info => {
				if (! info.isDummy) 
				{
					FollowWin.FollowDetailWindow.create(texManager, Parent.rectTransform, info, followerRefresh, followCallback, unfollowCallback, blockCallback);
				}
			}, 0, false, getFollower);


			//ステートをフォロー状態に
			currentState_ = State.Follow;
			numTitleLbl_.text = followText_;
			// The first page already came with the show request, so the follow tab needs no extra
			// request to appear.
			followMng_.reset (rpm.Result.Following);
			followMng_.setEnable (true);
			followerMng_.setEnable (false);
			refreshNewMsgMark ();


			// The upper 16 bits of badgeCount hold the new-follower count, the same packing
			// onCloseBtn uses; for example 0x00030005 gives 3.
			newFollowerCnt_ = badgeCount >> 16;
			newFollowerMark_.SetActive (newFollowerCnt_ > 0);

			//TabButton切り替わり時
			tabBtn_.onChanged = (before, after) => {
				// The tab index is cast to State, so tab order must match the enum: 0 is Follow, 1
				// is Follower.
				switch ((State)after) {
				case State.Follow:
					currentState_ = State.Follow;	
					// The flag is cleared before requestReload and getFollow sets it again; if the
					// reload requests a page at once, the label shows 0 until the response writes
					// the count, otherwise the cached count is shown.
					isRequestFollow_ = false;
					followMng_.requestReload();
					followMng_.setEnable (true);
					followerMng_.setEnable (false);
					numTitleLbl_.text = followText_;
					if ( isRequestFollow_ == false)
					{
						numLbl_.text = followCntCache_.ToString();
					}
					else
					{
						numLbl_.text = "0";
					}
					maxLbl_.text = followMaxStr_;

					applySortButton();
					break;

				case State.Follower:
					currentState_ = State.Follower;
					isRequestFollower_ = false;
					followerMng_.requestReload();
					followMng_.setEnable (false);
					followerMng_.setEnable (true);
					numTitleLbl_.text = followerText_;
					if ( isRequestFollower_ == false)
					{
						numLbl_.text = followerCntCache_.ToString();
					}
					else
					{
						numLbl_.text = "0";
					}
					maxLbl_.text = followerMaxStr_;

					// Opening the follower tab counts as seeing the new followers, so the badge
					// count reported on close becomes zero.
					newFollowerCnt_ = 0;
					newFollowerMark_.SetActive (false);
					applySortButton();
					break;
				}
			};

			applySortButton();
			// The sort window opens with the active tab's settings; applySort writes the choice
			// back to whichever tab is current.
			sortBtn_.onClick.AddListener (()=> {
				if( currentState_ == State.Follow)
				{
					FollowSortWindow.create(Parent.rectTransform, followSortType_, followSortOrder_, applySort);
				}
				else if( currentState_ == State.Follower)
				{
					FollowSortWindow.create(Parent.rectTransform, followerSortType_, followerSortOrder_, applySort);
				}
			});

			addFriendBtn_.onClick.AddListener (() => {
				// When the add window closes, only the active tab's list is reset, with no
				// preloaded data.
				AddFollowWindow.create(texManager, Parent.rectTransform, ()=>{
					if( currentState_ == State.Follow)
					{
						followMng_.reset(null);
					}
					else if( currentState_ == State.Follower)
					{
						followerMng_.reset(null);
					}
				});
			});


            changeInfoBtn_.onClick.AddListener(()=>{
                followMng_.changeMode();
                followerMng_.changeMode();
            });
			badgeRefresh_ = badgeRefresh;
		}
		/// <summary>
		/// Stores the chosen sort for the active tab and resets that list, so its next page
		/// requests carry the new sort_type and sort_order.
		/// </summary>
		void applySort (SortType sortType, SortOrder sortOrder)
		{
			switch (currentState_)
			{
			case State.Follow :
				followSortType_ = sortType;
				followSortOrder_ = sortOrder;
				followMng_.reset(null);
			break;
			case State.Follower :
				followerSortType_ = sortType;
				followerSortOrder_ = sortOrder;
				followerMng_.reset(null);
				break;
			}
			applySortButton();
		}

		/// <summary>
		/// Builds the label as order arrow followed by type text, e.g. Descending with Newer gives
		/// "▼" plus the newer text.
		/// </summary>
		void applySortButton()
		{
			SortType	currentType  = followSortType_;
			SortOrder 	currentOrder = followSortOrder_;
			if( currentState_ == State.Follower)
			{
				currentType = followerSortType_;
				currentOrder = followerSortOrder_;
			}
			string typeText = string.Empty;
			switch (currentType) {
			case SortType.Newer:	typeText = sortNewerText_;	break;
			case SortType.Access:	typeText = sortAccessText_;	break;
			case SortType.Level:	typeText = sortLvText_;		break;
			}
			string orderText = string.Empty;
			switch (currentOrder) {
			case SortOrder.Ascending:	orderText = ascendText_;	break;
			case SortOrder.Descending:	orderText = descendText_;	break;
			}
			sortLbl_.text = orderText + typeText;
		}

		/// <summary>
		/// Page fetcher for followMng_: sends the current follow sort settings and, on response,
		/// passes the page, the total count and the users to the manager's callback, then updates
		/// the label and the cached count.
		/// </summary>
		void getFollow(int page, int perPage, Action<int, int, IList<CommonOtherUserType>> callback)
		{	
            isRequestFollow_ = true;
			var param = new Dictionary<string,object> {
				{"page", page},
				{"per_page", perPage},
				{"sort_type",	(int)followSortType_ },
				{"sort_order",	(int)followSortOrder_ }
			};

			WebApi.Caller.api_user_get_follow(param)
				.Subscribe(res => {
					//画面遷移後の場合は何もしない
					if( isDestroy_)
					{
						return;
					}
					if (callback != null)
					{
						var count = res.Result.FollowingCount;
						callback(page, (int)count, res.Result.Following);
						numLbl_.text = count.ToString();
						followCntCache_ = (int)count;
						refreshNewMsgMark();
					}
				});
		}

		/// <summary>
		/// Same flow as getFollow for the follower tab, using FollowerCount and Followers from the
		/// response.
		/// </summary>
		void getFollower(int page, int perPage, Action<int, int, IList<CommonOtherUserType>> callback)
		{	
            isRequestFollower_ = true;
			var param = new Dictionary<string,object> {
				{"page", page},
				{"per_page", perPage},
				{"sort_type",	(int)followerSortType_ },
				{"sort_order",	(int)followerSortOrder_ }
			};

			WebApi.Caller.api_user_get_follower(param)
				.Subscribe(res => {
					//画面遷移後の場合は何もしない
					if( isDestroy_)
					{
						return;
					}
					if (callback != null)
					{
						var count = res.Result.FollowerCount;
						callback(page, (int)count, res.Result.Followers);
						numLbl_.text = count.ToString();
						followerCntCache_ = (int)count;
						refreshNewMsgMark();
					}
				});
		}

		/// <summary>
		/// The unread-message count comes from UserInfoCache, so it reflects whatever user entries
		/// have been cached so far.
		/// </summary>
		void refreshNewMsgMark()
		{
			var msgCount = UserInfoCache.getNewMsgCount ();
			newMsgMark_.SetActive(msgCount > 0);
		}

		/// <summary>
		/// Passed to detail windows so the count changes without a refetch; the label is updated
		/// only while the follow tab is visible.
		/// </summary>
		void followCallback ()
		{
			followCntCache_++;
			if (currentState_ == State.Follow)
			{
				numLbl_.text = followCntCache_.ToString ();
			}
		}

		void unfollowCallback()
		{
			followCntCache_--;
			if (currentState_ == State.Follow)
			{
				numLbl_.text = followCntCache_.ToString ();
			}
		}

		/// <summary>
		/// Blocking a user removes them from the followers, so the follower count drops by one.
		/// </summary>
		void blockCallback()
		{
			followerCntCache_--;
			if (currentState_ == State.Follower)
			{
				numLbl_.text = followerCntCache_.ToString ();
			}
		}


		//閉じるボタン
		public override void onCloseBtn()
		{
			if (badgeRefresh_ != null)
			{
				// << binds tighter than |, so 2 new followers and 7 unread messages give (2 << 16)
				// | 7 = 131079.
				badgeRefresh_(newFollowerCnt_ << 16 | UserInfoCache.getNewMsgCount());
			}
			base.onCloseBtn ();
		}

		#endregion

	}
}
