/*
 * Row data for follow lists: wraps a UserInfoCacheElem taken from the shared UserInfoCache, and
 * every property reads straight through to that entry. The default constructor makes a placeholder
 * backed by UserInfoCache.Dummy; the other constructor stores the user in the cache and keeps the
 * entry for that user's id. changeFollow and readedMsg write to the held entry rather than to this
 * object.
 */
#region Namespaces

using System;
using UI;
using UnityEngine;
using WebApi.Decoder;
using WebApi.Decoder.Api.User;

using ElemInfoBase = Common.PageLayout.BaseHolders.ElemInfo;
using Common.Helper;




#endregion

namespace Common.FollowWin
{
	public class ElemInfo : ElemInfoBase
	{
		#region Types

		public enum FollowAction
		{
			Follow,
			Unfollow,
			Block,
		}

		/// <summary>
		/// changeFollow treats the values as bits: ToFollow is 1, Followed is 2 and EachOther is 3,
		/// the two combined.
		/// </summary>
		public enum FollowState
		{
			None,
			ToFollow,
			Followed,
			EachOther,
		}

		public enum OnlineState
		{
			Online,
			LastAtMinutes,
			LastAtHours,
			LastAtDays,
		}

		#endregion

		#region Fields

		public bool isDummy;
		UserInfoCacheElem	cache_;
		#endregion

		#region Creaters

		public ElemInfo()
		{
			isDummy = true;
			cache_ = UserInfoCache.Dummy;
		}

		public ElemInfo(CommonOtherUserType user)
		{
			set(user);
		}
		#endregion

		#region Properties

		public long UserId
		{
			get { return cache_.userId; }
		}

		public override uint CatId
		{
			get { return cache_.cId; }
		}

		public override UserData.Chara CharaData4IconOV
		{
			get { return cache_.charaData; }
		}

		public CalcCharacterParameter CalcedCharaData
		{
			get { return cache_.calcedCharaData; }
		}


		public int Level
		{
			get { return cache_.level; }
		}

		public string LvStr
		{
			get { return cache_.lvStr; }
		}

		public string Name
		{
			get { return cache_.name; }
		}

		public string Comment
		{
			get { return cache_.comment; }
		}

		public string TitleId
		{
			get { return cache_.titleId; }
		}

		public string TitleImgId
		{
			get { return cache_.titleImgId; }
		}
		public FollowState StateFollow
		{
			get { return cache_.followState; }
		}

		public OnlineState StateOnline
		{
			get{ return cache_.onlineState; }
		}

		public bool IsOnline
		{
			get { return cache_.isOnline; }
		}

		public long LastAccessAt
		{
			get { return cache_.lastAccessAt; }
		}

		public TimeSpan LastAccess
		{
			get { return cache_.lastAccess; }
		}

		public string LastAccessStr
		{
			get { return cache_.lastAccessStr; }
		}
		public bool IsMsgUnread
		{
			get { return cache_.isMsgUnread; }
		}

		public string HpStr
		{
			get { return cache_.hpStr; }
		}

		public string LongAtkStr
		{
			get { return cache_.longAtkStr; }
		}

		public string LongAtkAttrStr
		{
			get { return cache_.longAtkAttrStr; }
		}

		public string ShortAtkStr
		{
			get { return cache_.shortAtkStr; }
		}

		public string ShortAtkAttrStr
		{
			get { return cache_.shortAtkAttrStr; }
		}

		public string DefStr
		{
			get { return cache_.defStr; }
		}

		public string SpdStr
		{
			get { return cache_.spdStr; }
		}
		#endregion

		#region ViewLogic

		/// <summary>
		/// Adds or updates the user in the cache, then reads the entry back by user id; if none
		/// comes back, Dummy is used so the properties still have an entry to read, though isDummy
		/// stays false.
		/// </summary>
		public void set (CommonOtherUserType user)
		{
			isDummy = false;
			UserInfoCache.addOrUpdate (user);
			cache_ = UserInfoCache.getCache(user.Profile.UserId);
			if (cache_ == null)
			{
				cache_ = UserInfoCache.Dummy;
			}
		}

		public void changeFollow(FollowAction action)
		{
			switch (action) {
			case FollowAction.Follow:
				// Followed (2) | ToFollow (1) gives EachOther (3); None (0) gives ToFollow.
				cache_.followState |= FollowState.ToFollow;
			break;
			case FollowAction.Unfollow:
				// Keeps only the Followed bit: EachOther (3) becomes Followed (2), ToFollow (1)
				// becomes None.
				cache_.followState &= FollowState.Followed;
				break;
			case FollowAction.Block:
				// Keeps only the ToFollow bit: EachOther (3) becomes ToFollow (1), Followed (2)
				// becomes None.
				cache_.followState &= FollowState.ToFollow;
				break;
			}
		}

		/// <summary>
		/// Clearing the flag hides the row's message icon on its next applyData.
		/// </summary>
		public void readedMsg()
		{
			cache_.isMsgUnread = false;
		}
		#endregion
	}
}
