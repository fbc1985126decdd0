/*
 * Turns one CommonOtherUserType reply into values ready for a user row: ids, the built character
 * and its computed stats, level and title text, follow state, and an online or last-seen label.
 * set overwrites every field in one pass, so a cache element can be reused for another user.
 */
using System;
using Common.Helper;
using WebApi.Decoder;

namespace Common.FollowWin
{
	/// <summary>
	/// One user's row data, worked out from the web API reply as the invite window's rows do.
	/// </summary>
	public class UserInfoCacheElem
	{
		public long userId;
		public uint cId;
		public UserData.Chara charaData;
		public CalcCharacterParameter calcedCharaData;
		public int level;
		public string lvStr;
		public string name;
		public string comment;
		public string titleId;
		public string titleImgId;
		public ElemInfo.FollowState followState;
		public ElemInfo.OnlineState onlineState;
		public bool isOnline;
		public long lastAccessAt;
		public TimeSpan lastAccess;
		public string lastAccessStr;
		public bool isMsgUnread;
		public string hpStr;
		public string longAtkStr;
		public string longAtkAttrStr;
		public string shortAtkStr;
		public string shortAtkAttrStr;
		public string defStr;
		public string spdStr;

		public void set(CommonOtherUserType user)
		{
			var msg = Singleton<MessageTableAccessor>.Instance;
			userId = user.Profile.UserId;
			cId = StrId.cnv(user.Unit.UnitId);
			// The computed parameters are built from charaData, so it must be set first. Every
			// stat string below reads calcedCharaData.
			charaData = new UserData.Chara(user.Unit, user.Weapons, user.Equipments);
			calcedCharaData = new CalcCharacterParameter(charaData);

			level = (int)user.Profile.Level;
			lvStr = string.Format("lv{0}", level);
			name = user.Profile.Name;
			comment = user.Profile.Comment;
			// The follow status is cast through int, so FollowState must keep the same numeric
			// values as the reply's enum.
			followState = (ElemInfo.FollowState)(int)user.Profile.FollowStatus;

			titleId = user.Profile.TitleId;
			titleImgId = Singleton<Title_BaseTableAccessor>.Instance.getImage(titleId);

			isOnline = user.Profile.IsOnline;
			lastAccessAt = user.Profile.LastAccessAt;
			// This is the time since last access, in seconds of server time. For example, 90000
			// seconds gives 1 day and 1 hour, so the Days branch is taken.
			lastAccess = TimeSpan.FromSeconds(Timer.ServerClock.CurrentUTS - lastAccessAt);
			// The label uses the largest whole unit: online first, then days, then hours, else
			// minutes. For example, 3700 seconds gives Hours = 1 and shows the hours message with
			// 1.
			if (isOnline)
			{
				onlineState = ElemInfo.OnlineState.Online;
				lastAccessStr = msg.getMessage("FOLLOW_WINDOW_MSG_PLAYER_STATUS_ONLINE");
			}
			else if (lastAccess.Days >= 1)
			{
				onlineState = ElemInfo.OnlineState.LastAtDays;
				lastAccessStr = string.Format(msg.getMessage("FOLLOW_WINDOW_MSG_PLAYER_STATUS_OFFLINE_DAYS"), lastAccess.Days);
			}
			else if (lastAccess.Hours >= 1)
			{
				onlineState = ElemInfo.OnlineState.LastAtHours;
				lastAccessStr = string.Format(msg.getMessage("FOLLOW_WINDOW_MSG_PLAYER_STATUS_OFFLINE_HOURS"), lastAccess.Hours);
			}
			else
			{
				// Anything under one hour lands here, so 45 seconds shows 0 minutes.
				onlineState = ElemInfo.OnlineState.LastAtMinutes;
				lastAccessStr = string.Format(msg.getMessage("FOLLOW_WINDOW_MSG_PLAYER_STATUS_OFFLINE_MINUTES"), lastAccess.Minutes);
			}

			hpStr = calcedCharaData.Hp.Total.ToString();
			longAtkStr = calcedCharaData.LAtk.Total.ToString();
			// A zero attribute value is shown as three dashes instead of 0; the short attack below
			// follows the same rule.
			longAtkAttrStr = calcedCharaData.Attr.infoL.value == 0 ? "---" : calcedCharaData.Attr.infoL.value.ToString();
			shortAtkStr = calcedCharaData.SAtk.Total.ToString();
			shortAtkAttrStr = calcedCharaData.Attr.infoS.value == 0 ? "---" : calcedCharaData.Attr.infoS.value.ToString();
			defStr = calcedCharaData.Def.Total.ToString();
			spdStr = calcedCharaData.Spd.Total.ToString();
		}
	}
}
