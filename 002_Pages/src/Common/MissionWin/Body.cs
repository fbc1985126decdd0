/*
 * Loads the daily missions and then the achievements, shows them in two tabbed lists, and claims
 * rewards through the web API. show wraps the load in the delayed connecting indicator and passes
 * both lists to setup. setup fills the holders, marks empty lists and opens the daily tab.
 * Claiming a daily reward fetches the whole daily list again and resets the matching rows.
 * Claiming an achievement updates only the status of the returned rows and redraws at the current
 * scroll position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using Daily = WebApi.Decoder.Api.Dailymission;
using Achv = WebApi.Decoder.Api.Achievement;

namespace Common.MissionWin
{
	/// <summary>
	/// ミッションウィンドウ: the daily missions and the achievements, each in its tab; an achieved row's
	/// reward is received through the web API.
	/// </summary>
	[AddComponentMenu("Common/MissionWin/Body")]
	public sealed class Body : FullscreenWindow.BodyBaseT<Body, Body.Missions>
	{
		public sealed class Missions
		{
			public IList<Daily.GetMissions.ResultType.MissionsType> daily;
			public IList<WebApi.Decoder.CommonAchievementMissionType> achv;
		}

		[SerializeField] private OfbHolder.ScrollHolder dailyHolder_ = null;
		[SerializeField] private AchvHolder.ScrollHolder achvHolder_ = null;
		[SerializeField] private global::UI.UIButtonEx dailyTab_ = null;
		[SerializeField] private global::UI.UIButtonEx achvTab_ = null;

		/// <summary>
		/// 受け取れる報酬の数 (the menu's alert).
		/// </summary>
		public int TotalAmount
		{
			get
			{
				// Counts the rows in Achive status in both lists, so 2 daily rows and 1
				// achievement row give 3.
				return dailyHolder_.Elements.Count(i => i.RewardStatus == MissionTab.MissionRewardStatus.Achive)
					+ achvHolder_.Elements.Count(i => i.RewardStatus == MissionTab.MissionRewardStatus.Achive);
			}
		}

		public static FullscreenWindow.RootFrame show(TexClusterForImage.ManagerRoot texMngr, Action<Body> onClose)
		{
			return showCore("MissionWindow", Configs.getMessageStr("MSN_MSG_TITLE"), toLazyLoading(load(), 1f),
				(body, prm) => body.setup(texMngr, prm),
				b => { if (onClose != null && b != null) onClose((Body)b); });
		}

		private static UniRx.IObservable<Missions> load()
		{
			// The requests run in sequence: achievements are requested only after the daily reply
			// arrives.
			return WebApi.Caller.api_dailymission_get_missions().SelectMany(d =>
				WebApi.Caller.api_achievement_get_missions().Select(a => new Missions { daily = d.Result.Missions, achv = a.Result.Missions }));
		}

		private void setup(TexClusterForImage.ManagerRoot texMngr, Missions prm)
		{
			// Daily taps go to receiveDaily with no status check, while achievement taps claim
			// only rows in Achive status.
			dailyHolder_.setup(texMngr, receiveDaily);
			achvHolder_.setup(texMngr, info =>
			{
				if (info.RewardStatus == MissionTab.MissionRewardStatus.Achive) receiveAchv(info);
			});
			// Null entries in either reply are skipped.
			foreach (var m in prm.daily.Where(m => m != null))
			{
				dailyHolder_.pushBack(new OfbHolder.ElemInfo(m));
			}
			foreach (var m in prm.achv.Where(m => m != null))
			{
				achvHolder_.pushBack(new AchvHolder.ElemInfo(m));
			}
			dailyHolder_.setNothingView(dailyHolder_.ElemNum == 0);
			achvHolder_.setNothingView(achvHolder_.ElemNum == 0);

			dailyTab_.onClick.AddListener(() => selectTab(false));
			achvTab_.onClick.AddListener(() => selectTab(true));
			selectTab(false);
		}

		private void selectTab(bool isAchv)
		{
			// The selected tab's button is made non-interactable, the other tab's button
			// interactable, and only the selected list is active.
			dailyTab_.interactable = isAchv;
			achvTab_.interactable = !isAchv;
			dailyHolder_.gameObject.SetActive(!isAchv);
			achvHolder_.gameObject.SetActive(isAchv);
		}

		private void receiveDaily(OfbHolder.ElemInfo info)
		{
			// One mission is claimed per request, sent as a single-element array.
			var prm = new Dictionary<string, object> { { "mission_numbers", new[] { info.missionNum } } };
			toLazyLoading(WebApi.Caller.api_dailymission_end_missions(prm), 0.5f)
				.SelectMany(ret =>
				{
					UserStatus.Instance.updateUserParams(ret.Result.Inventory, ret.Result.After.Resource, ret.Result.After.MaxResource);
					// Once the rewards are applied, the whole daily list is fetched again. Rows
					// are matched by missionNum and reset, and missions with no matching row are
					// ignored.
					return WebApi.Caller.api_dailymission_get_missions();
				})
				.Subscribe(ret =>
				{
					foreach (var m in ret.Result.Missions.Where(m => m != null))
					{
						var row = dailyHolder_.Elements.FirstOrDefault(i => i.missionNum == (int)m.MissionNumber);
						if (row != null) row.reset(new OfbHolder.ElemInfo(m));
					}
				}).AddTo(gameObject);
		}

		private void receiveAchv(AchvHolder.ElemInfo info)
		{
			var prm = new Dictionary<string, object> { { "mission_ids", new[] { info.missionId } } };
			toLazyLoading(WebApi.Caller.api_achievement_end_missions(prm), 0.5f)
				.Subscribe(ret =>
				{
					UserStatus.Instance.updateUserParams(ret.Result.Inventory, ret.Result.After.Resource, ret.Result.After.MaxResource);
					foreach (var m in ret.Result.Missions.Where(m => m != null))
					{
						var row = achvHolder_.Elements.FirstOrDefault(i => i.missionId == m.MissionId);
						// Only the status changes; the reply's enum is cast through int, so the
						// numeric values must match.
						if (row != null) row.RewardStatus = (MissionTab.MissionRewardStatus)(int)m.RewardStatus;
					}
					// Redraws at the current position so the list does not jump after the status
					// changes.
					achvHolder_.resetViewPos(achvHolder_.ViewPos);
				}).AddTo(gameObject);
		}
	}
}
