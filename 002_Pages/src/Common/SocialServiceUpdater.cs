/*
 * Drives the platform social service from observable chains: sign-in, sign-out, pushing earned
 * missions to platform achievements, showing the achievement list, restoring purchases and the
 * in-app rating prompt. Each public method wraps its work in Observable.Create, so nothing runs
 * until someone subscribes. The public flows chain private steps with Observable.Concat, so each
 * step starts only after the previous one completes, and an error from login() stops the rest. All
 * platform work goes through Configs.SocialServiceUtility, whose login state decides whether later
 * calls such as updateAchievement take effect.
 */
using System;
using System.Linq;
using SocialService;
using UniRx;
using UnityEngine;
using WebApi.Decoder;
using Gen = WebApi.Decoder.Api;
using WebApi.Decoder.Api.Achievement;

namespace Common
{
	/// <summary>
	/// ソーシャルサービスのアップデータです
	/// </summary>
	public static class SocialServiceUpdater
	{
		// review レビュー中断
		private const string OS_NOT_RENEW_FLAG_ID = "os_not_review";
		// review レビュー中断予約
		private const string OS_SET_RENEW_FLAG_ID = "os_set_review";
		/// <summary>
		/// プラットホームのアチーブメントIdを取得する
		/// </summary>
		private static string getAchievementId(string id)
		{
			// Returns the platform achievement id mapped to a mission id by the mission table; an
			// empty result means the mission has no platform achievement.
			var masterData = Singleton<Achievement_MissionTableAccessor>.Instance;
			return masterData.getPlatformId(id);
		}

		/// <summary>
		/// アップデートを行う
		/// </summary>
		private static IObservable<Unit> updateAsObservable(GetMissions param)
		{
			return Observable.Create<Unit>(obs =>
				{
					// Keeps missions whose RewardStatus is above 1 and that map to a platform id,
					// then maps them to those ids; for statuses 2, 1 and 3 with mapped ids "a",
					// "b" and "", only "a" survives.
					var missions = param.Result.Missions.AsSafeEnumerable().Where(
						i => i.RewardStatus > 1 && !string.IsNullOrEmpty(getAchievementId(i.MissionId))
					).Select(
						i => getAchievementId(i.MissionId)
					).ToList();
					// With nothing to unlock, one unit is still emitted and the sequence
					// completes, so a surrounding Concat moves on to its next step.
					if (missions.Count == 0)
					{
						return  Observable.ReturnUnit().Subscribe(obs);
					}
					// Always reports a ratio of 100 and passes no callback, so the platform
					// utility never marks itself busy for these unlocks.
					Action<string> unlockFunc = (key) =>
						{
							Configs.SocialServiceUtility.updateAchievement(key, 100, null);
                        };
					// Each id becomes its own unlock followed by a one-frame delay, and Concat
					// runs them in order; three ids take three frames, with one unlock per frame.
					var obsTbl = missions.Select(
						i => Observable.ReturnUnit().Do(_ =>unlockFunc(i)).DelayFrame(1)
					).ToArray();
                    return Observable.Concat(Observable.ReturnUnit(), obsTbl).Subscribe(obs);
				}
			);
		}

		/// <summary>
		/// アップデートを行う
		/// </summary>
		private static IObservable<Unit> update()
		{
			return Observable.Create<Unit>(obs =>
				{
					// Fetches missions from the server, feeds the result into the unlock chain,
					// then delays the completed chain by half a second before the next Concat step
					// sees it.
					return WebApi.Caller.api_achievement_get_missions(null, null, false).SelectMany(
						updateAsObservable).Delay(TimeSpan.FromSeconds(0.5)).Subscribe(obs);
				}
			);
		}

		/// <summary>
		/// 登録されたアチーブメント一覧を表示する
		/// </summary>
		private static IObservable<Unit> _showAchievements()
		{
			return Observable.Create<Unit>(obs =>
				{
					// Observable.Start on Scheduler.MainThread runs the native call on Unity's
					// main thread and emits one unit when it finishes.
					return Observable.Start(() =>
						{
							Configs.SocialServiceUtility.showAchievements();
						}, Scheduler.MainThread
					).Subscribe(obs);
				}
			);
		}

		/// <summary>
		/// リトアするときはこっち
		/// </summary>
		private static IObservable<Unit> _restorePurchase()
		{
			return Observable.Create<Unit>(obs =>
				{
					return Observable.Start(() =>
						{
                            // Sets the gem shop's reprocessing flag and hands host and session
                            // token to NetworkNative before RestorePurchasedItem is called.
                            Common.GemShopWin.Body.setReprocceingPurchasing(true);
                            NetworkNative.setHost(Configs.WebApiHostName);
                            NetworkNative.setSidToken(Configs.PlayerToken);
                            Native.RestorePurchasedItem(true);

						}, Scheduler.MainThread
					).Subscribe(obs);
				}
			);
		}

		/// <summary>
		/// ログイン
		/// </summary>
		public static IObservable<Unit> login()
		{
			return Observable.Create<Unit>(obs =>
				{
					// Login completes through a callback: success emits one unit and completes,
					// failure raises an error that stops any Concat this is part of.
					Configs.SocialServiceUtility.login((r) =>
						{
							if (r)
							{
								obs.OnNext(Unit.Default);
								obs.OnCompleted();
							}
							else
							{
								obs.OnError(new System.Exception("login faild"));
							}
						}
					);
					// Disposable.Empty means unsubscribing does not cancel a sign-in already in
					// progress.
					return Disposable.Empty;
				}
			);
		}

		/// <summary>
		/// ログアウト
		/// </summary>
		public static IObservable<Unit> logout()
		{
			return Observable.Create<Unit>(obs =>
				{
					return Observable.Start(() =>
						{
							Configs.SocialServiceUtility.logout();
						}, Scheduler.MainThread
					).Delay(TimeSpan.FromSeconds(2.0)).Select(_ => Unit.Default).Subscribe(obs);
				}
			);
		}

		/// <summary>
		/// 登録されたアチーブメント一覧を表示する
		/// </summary>
		public static IObservable<Unit> showAchievements()
		{
			return Observable.Create<Unit>(obs =>
				{
					// Order matters: achievements are synced only after a successful login and the
					// list is shown only after the sync, including its half-second delay.
					return Observable.Concat(
						login(), update(), _showAchievements()
					).Subscribe(obs);
				}
			);
		}

		/// <summary>
		/// トランザクションを削除する
		/// </summary>
		private static IObservable<Unit> _deleteTransaction()
		{
			// Emits a single unit at once, so it only passes control to the next step of
			// restorePurchase.
			return Observable.ReturnUnit();
		}
		/// <summary>
		/// 復旧します。
		/// </summary>
		public static IObservable<Unit> restorePurchase()
		{
			return Observable.Create<Unit>(obs =>
				{
					// Login is subscribed one frame late, and the purchase restore runs only if
					// login succeeds.
					return Observable.Concat(
						login().DelayFrame(1),
						_deleteTransaction(),
						_restorePurchase()).Subscribe(obs);
				}
			);
		}


        /// <summary>
        /// レビュー
        /// </summary>
        public static IObservable<Unit> launchReview(bool flagSet = true) {
            // Without a user status there are no flags to read, so the call finishes without
            // showing anything.
            var userStatusInstance = UserStatus.Instance;
            if(userStatusInstance == null) {
                return Observable.ReturnUnit();
            }
            var td = userStatusInstance.tutorialData;
            // With flagSet, the prompt shows only while neither flag is finished; otherwise the
            // method returns at once without asking.
            if(flagSet) {
                if (td.isFinishedFlag(OS_NOT_RENEW_FLAG_ID) || td.isFinishedFlag(OS_SET_RENEW_FLAG_ID)) {
                    return Observable.ReturnUnit();
                }
            }
            return Observable.Create<Unit>((obs) => {
                // Waits one frame before showing the prompt, then forwards the prompt's integer
                // result.
                return Observable.NextFrame().SelectMany((_) => {
                    return Observable.Create<int>((obs2) => {
                        var message = Singleton<MessageTableAccessor>.Instance;
                        // If show returns false, the callback is not relied on and a result of 0
                        // is emitted at once so the sequence still completes.
                        if(!AppCoreInfoAppReview.show(
                            0,
                            0,
                            3,
                            "com.example.game",
                            message.getMessage("SYSTEM_MSG_SYS_REVIEW_TITLE"),
                            message.getMessage("SYSTEM_MSG_SYS_REVIEW_DESC"),
                            message.getMessage("SYSTEM_MSG_SYS_REVIEW_OK"),
                            message.getMessage("SYSTEM_MSG_SYS_REVIEW_NG"),
                            message.getMessage("SYSTEM_MSG_SYS_REVIEW_DEFER"),
                            (r) => {
                                // Any answer other than 1 marks OS_SET_RENEW_FLAG_ID finished, so
                                // later calls with flagSet return early and never prompt again.
                                if(flagSet && r != 1) {
                                    td.finishFlag(OS_SET_RENEW_FLAG_ID);
                                }
                            obs2.OnNext(r);
                            obs2.OnCompleted();
                        },
                        false)) {
                            obs2.OnNext(0);
                            obs2.OnCompleted();
                        }
                        return Disposable.Empty;
                    });
                }).Select(_ => Unit.Default).Subscribe(obs);
            });
        }
    }
}
