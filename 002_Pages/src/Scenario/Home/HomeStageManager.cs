/*
 * Keeps one scene object holding four scenario players, which setup creates once as child objects
 * and later calls reuse. play reactivates the players and sends a script, with event-id constants,
 * to the home player. stop halts every player and keeps a per-frame check subscribed until none of
 * them is still playing. destroy clears the cached theater stage and removes the whole object. The
 * manager also records the home avatar capacity option, so callers can detect that it changed
 * since the last reset.
 */
using UnityEngine;
using UniRx;
using Timer;
using Config;
using Common;


namespace Scenario.Home
{
	public class HomeStageManager : MonoBehaviourEx
	{
		/// <summary>
		/// Single instance set by setup and cleared by destroy; InstanceOrNull exposes it, possibly
		/// null.
		/// </summary>
		private static HomeStageManager self_g;


		// class details
		private ScenarioPlayerHome homePlayer_;
		private ScenarioPlayerHome stagePlayer_;
		private ScenarioPlayerHomeAction scenarioPlayer_;
		private ScenarioPlayerHomeGame miniGamePlayer_;
		/// <summary>
		/// Holds the wait subscription made by stop; assigning a new Disposable disposes the
		/// previous one.
		/// </summary>
		private SerialDisposable closeDisp_ = new SerialDisposable();
		/// <summary>
		/// Avatar capacity recorded at Start and by updateForceReset, compared by isForceReset.
		/// </summary>
		private int preAvatarCap_;

		//-----------------------------------------------------------------------------
		// 共通インターフェース
		//-----------------------------------------------------------------------------
		public static HomeStageManager setup()
		{
			// 二回以上のSetupは拒否
			if (null != self_g)
			{
				// A repeated call returns the existing instance and creates no extra players.
				return self_g;
			}

			GameObject thisObj = new GameObject("HomeStageManager");
			self_g = thisObj.AddComponent<HomeStageManager>();

			self_g.homePlayer_ = createObj<ScenarioPlayerHome>(thisObj.transform, "HomePlayer");
			self_g.stagePlayer_ = createObj<ScenarioPlayerHome>(thisObj.transform, "StagePlayer");
			self_g.scenarioPlayer_ = createObj<ScenarioPlayerHomeAction>(thisObj.transform, "ScenarioPlayer");
			self_g.miniGamePlayer_ = createObj<ScenarioPlayerHomeGame>(thisObj.transform, "MiniGamePlayer");
			// Only the home and stage players get the manager; the home player is also handed the
			// stage player.
			self_g.homePlayer_.setManager(self_g);
			self_g.stagePlayer_.setManager(self_g);
			self_g.homePlayer_.setStagePlayer(self_g.stagePlayer_);

			// キャッシュ
			self_g.HomeCache = new HomeTheaterCache();
			return self_g;
		}
		public void play(string scriptName, GameObject layoutParent, Pages.Frame.HomeTop.MainPage homeTopPage, bool isDressView)
		{
			// Setting null disposes any wait still pending from stop before the players are
			// reactivated.
			closeDisp_.Disposable = null;
			setActive(true);
			homePlayer_.setHomeTopPage(homeTopPage, isDressView);
			request(self_g.homePlayer_, scriptName, layoutParent);
		}
		public void stop()
		{
			// Each player is stopped and cleared; ?. skips any player that is null.
			homePlayer_?.stopAndRequestClear();
			homePlayer_?.resetHomeTopPage();
			stagePlayer_?.stopAndRequestClear();
			stagePlayer_?.resetHomeTopPage();
			scenarioPlayer_?.stopAndRequestClear();
			miniGamePlayer_?.stopAndRequestClear();

			// 再生が完了するまで無効にしないために購読情報を貯めておく
			closeDisp_.Disposable = Observable.First(Observable.EveryUpdate(),
				_ =>
				{
					// The predicate passes only when no player reports IsPlaying, and a null
					// player counts as idle; First then completes and ends the subscription.
					if (homePlayer_?.IsPlaying ?? false) { return false; }
					if (stagePlayer_?.IsPlaying ?? false) { return false; }
					if (scenarioPlayer_?.IsPlaying ?? false) { return false; }
					if (miniGamePlayer_?.IsPlaying ?? false) { return false; }
					return true;
				}
			).Subscribe(_ => { });
		}
		public static HomeStageManager InstanceOrNull { get { return self_g; } }

		public class HomeTheaterCache
		{
			// 確認用
			public uint Name { get; private set; }
			public PageCommon.TheaterStage Stage { get; private set; }

			public void setCache(uint stageName, PageCommon.TheaterStage stage)
			{
				// Any previously cached stage's GameObject is destroyed before the new one is
				// stored.
				clear();
				Name = stageName;
				Stage = stage;
			}

			public bool isExistCache() {
				return (null != Stage);
			}

			public bool isMatchedCache(uint stageName)
			{
				// Both must hold: after clear, Name is 0 and Stage is null, so isMatchedCache(0)
				// returns false.
				return (Name == stageName) && (null != Stage);
			}

			public void clear()
			{
				Name = 0;
				// Unity's bool conversion of gameObject skips a stage whose object is already
				// destroyed.
				if (null != Stage && Stage.gameObject)
				{
					Destroy(Stage.gameObject);
				}
				Stage = null;
			}
		}

		public HomeTheaterCache HomeCache { get; private set; }
		public ScenarioPlayerHome HomePlayer { get { return homePlayer_; } }
		public ScenarioPlayerHome StagePlayer { get { return stagePlayer_; } }
		public ScenarioPlayerHomeAction ScenarioPlayer { get { return scenarioPlayer_; } }
		public ScenarioPlayerHomeGame HomeGamePlayer { get { return miniGamePlayer_; } }
		public void destroy()
		{
			// The cache is cleared first, so its stage object is destroyed together with the
			// manager.
			var cache = HomeCache;
			if (null != cache) { cache.clear(); }
			HomeCache = null;

			if (null != self_g)
			{
				// Destroying the root also destroys the child player objects made by createObj.
				Destroy(self_g.gameObject);
				self_g = null;
			}
		}
		public bool isForceReset()
		{
			// For example, if 10 was recorded and the option is now 20, this returns true until
			// updateForceReset records 20.
			return !(Singleton<OptionParameters>.Instance.HomeAvatarCapacity.Value == preAvatarCap_);
		}
		public void updateForceReset()
		{
			preAvatarCap_ = Singleton<OptionParameters>.Instance.HomeAvatarCapacity.Value;
		}
		//-----------------------------------------------------------------------------
        private static T createObj<T>(Transform parent, string name) where T : ScenarioPlayer
		{
			var gameObj = new GameObject(name);
            // worldPositionStays false keeps the new object's local transform as created, relative
            // to the manager.
            gameObj.transform.SetParent(parent, false);

			return gameObj.AddComponent<T>();
		}
        private void Start()
        {
			updateForceReset();
        }
        private void setActive(bool active)
        {
            homePlayer_?.gameObject?.SetActive(active);
            stagePlayer_?.gameObject?.SetActive(active);
			scenarioPlayer_?.gameObject?.SetActive(active);
			miniGamePlayer_?.gameObject?.SetActive(active);
        }

		private void request(ScenarioPlayerHome player, string scriptName, GameObject layoutParent)
		{
			var dic = new System.Collections.Generic.Dictionary<string, Kite.BCInterpreterBuilder.ConstValue>();
			// Builds a constant named "EventId_" plus each member name, holding the member's int
			// value as a long, so scripts can refer to event ids by name.
			foreach (var val in System.Enum.GetValues(typeof(ScenarioPlayerHome.EventId)))
			{
				dic.Add(nameof(ScenarioPlayerHome.EventId) + "_" + val.ToString(), new Kite.BCInterpreterBuilder.ConstValue((long)(int)val));
			}

			// Only the script name, layout parent and event constants vary; every other argument
			// is fixed.
			player.request(
			scriptName,
			null,
			false,
			false,
			true,
			Game.TexManager,
			string.Empty,
			null
				, layoutParent
				, null
				, dic
				, false, 0, false, null);
		}
    }
}
