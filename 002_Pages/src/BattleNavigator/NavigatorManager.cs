using System;
using System.Collections.Generic;
using System.Linq;
using Sound;
using UniRx;

namespace BattleNavigator
{
	/// <summary>
	/// The battle navigator's voice: the battle's timings (stage and area start, area clear, bosses, chances) name a
	/// situation; its rows (battleNavigatorSituation) give priority, play ratio, a time it is then ignored and voice
	/// ids (battleNavigatorVoice001). A voice breaks in only on strictly higher first priority. When a situation's
	/// voice ends, or it plays none, the callback set for it runs.
	/// </summary>
	public sealed class NavigatorManager
	{
		/// <summary>The navigator's ACB, named as its voice table.</summary>
		const string cueSheet_g = "battleNavigatorVoice001";

		sealed class Situation
		{
			public SituationType type;
			public int firstPriority;
			public int secondPriority;
			public float ignoreTime;
			public float playRatio;
			public string[] voices;
		}

		static NavigatorManager instance_g;
		public static NavigatorManager Instance { get { return instance_g; } }

		readonly Dictionary<SituationType, List<Situation>> situations_ = new Dictionary<SituationType, List<Situation>>();
		readonly Dictionary<SituationType, Action> completedCallbacks_ = new Dictionary<SituationType, Action>();
		readonly Dictionary<SituationType, float> ignoreUntil_ = new Dictionary<SituationType, float>();

		bool isEnable_;
		bool isBattle_;
		float time_;
		int handle_ = -1;
		Situation playing_;
		float postDelay_;

		// A special voice waiting for its delay.
		SituationType specialType_;
		string specialVoice_;
		string specialCueSheet_;
		float specialDelay_ = -1f;
		float specialPostDelay_;

		/// <summary>The tutorial has no navigator; onReady runs once the voices are loaded.</summary>
		public static void initialize(bool isTutorial, Action onReady)
		{
			instance_g = new NavigatorManager();
			instance_g.isEnable_ = !isTutorial;
			if (!instance_g.isEnable_ || AliceVoicePlayer.Instance == null)
			{
				onReady?.Invoke();
				return;
			}
			instance_g.setup();
			// A failed load leaves the navigator silent but must not hold the battle's start.
			AliceVoicePlayer.Instance.loadVoiceAsset(cueSheet_g, cueSheet_g, cueSheet_g).First()
				.Subscribe(_ => onReady?.Invoke(), _ => onReady?.Invoke());
		}

		public static void release()
		{
			instance_g?.stop();
			instance_g = null;
		}

		void setup()
		{
			var situTbl = Singleton<BattlenavigatorsituationTableAccessor>.Instance;
			var voiceTbl = Singleton<Battlenavigatorvoice001TableAccessor>.Instance;
			foreach (var key in situTbl.Keys)
			{
				var ids = situTbl.getVoiceIds(key);
				var situ = new Situation {
					type = (SituationType)situTbl.getSituationType(key),
					firstPriority = situTbl.getFirstPriority(key),
					secondPriority = situTbl.getSecondPriority(key),
					ignoreTime = situTbl.getIgnoreTime(key),
					playRatio = situTbl.getPlayRatio(key),
					voices = ids == null ? new string[0] : ids.Select(id => voiceTbl.getVoiceId(id)).Where(v => !string.IsNullOrEmpty(v)).ToArray(),
				};
				List<Situation> list;
				if (!situations_.TryGetValue(situ.type, out list)) situations_[situ.type] = list = new List<Situation>();
				list.Add(situ);
			}
			foreach (var list in situations_.Values) list.Sort((a, b) => b.secondPriority.CompareTo(a.secondPriority));
		}

		public void setSituationPlayCompleatedCallback(SituationType type, Action callback)
		{
			completedCallbacks_[type] = callback;
		}

		public void update(float deltaTime)
		{
			time_ += deltaTime;
			if (specialDelay_ >= 0f && (specialDelay_ -= deltaTime) < 0f)
			{
				playSpecial();
			}
			if (playing_ == null) return;
			if (handle_ >= 0 && AliceVoicePlayer.Instance != null && AliceVoicePlayer.Instance.isPlayVoice(handle_)) return;
			handle_ = -1;
			if ((postDelay_ -= deltaTime) > 0f) return;
			var done = playing_;
			playing_ = null;
			complete(done.type);
		}

		public void battleStart() { isBattle_ = true; }
		public void battleEnd() { isBattle_ = false; }

		public void battleRestart()
		{
			retryReset();
			isBattle_ = true;
		}

		/// <summary>A retry starts over: the voice stops and nothing is ignored any more.</summary>
		public void retryReset()
		{
			stop();
			ignoreUntil_.Clear();
			isBattle_ = false;
		}

		public void startStageTiming(int areaNum) { play(SituationType.StartQuest); }

		/// <summary>The first area is announced by the stage start; later ones as waves.</summary>
		public void startAreaTiming(int areaNum)
		{
			if (areaNum > 1) play(SituationType.StartQuestWave);
		}

		public void areaCrearTiming() { play(SituationType.AreaClear); }

		public void enemyAppearanceTiming(EnemyParams.Type type, string enemyId, string model)
		{
			switch (type)
			{
				case EnemyParams.Type.Zako: play(SituationType.RareEnemyAppearance); break;
				case EnemyParams.Type.LBossBody:
				case EnemyParams.Type.LBossParts:
				case EnemyParams.Type.LBossBroken:
				case EnemyParams.Type.LBossTransform: play(SituationType.LargeBossAppearance); break;
				default: play(SituationType.MiddleBossAppearance); break;
			}
		}

		public void defeatedBossTiming(string enemyId) { play(SituationType.DefeatedTarget); }

		/// <summary>A lockable boss part destroyed.</summary>
		public void defeatedBossParts(bool isEnableLock, EnemyParams enemyParams)
		{
			if (isEnableLock && enemyParams != null && EnemyParams.isBossPartsType(enemyParams.type))
			{
				play(SituationType.DefeatedTargetParts);
			}
		}

		public void chanceTimingBoss()
		{
			if (isBattle_) play(SituationType.ChanceTimingBoss);
		}

		/// <summary>
		/// A special demo's voice in place of the situation's: voiceId of cueSheet after delay; the situation's callback
		/// runs postDelay seconds after it ends.
		/// </summary>
		public void playSituationSpecialVoice(SituationType type, string voiceId, float delay, float postDelay, string cueSheet)
		{
			specialType_ = type;
			specialVoice_ = voiceId;
			specialCueSheet_ = cueSheet;
			specialPostDelay_ = postDelay;
			specialDelay_ = Math.Max(delay, 0f);
		}

		void playSpecial()
		{
			specialDelay_ = -1f;
			stopVoice();
			if (!isEnable_ || AliceVoicePlayer.Instance == null)
			{
				complete(specialType_);
				return;
			}
			playing_ = new Situation { type = specialType_, firstPriority = int.MaxValue };
			postDelay_ = specialPostDelay_;
			handle_ = AliceVoicePlayer.Instance.playNavigatorVoice(specialCueSheet_, specialVoice_);
		}

		void play(SituationType type)
		{
			var situ = pick(type);
			if (situ == null || AliceVoicePlayer.Instance == null)
			{
				complete(type);
				return;
			}
			if (playing_ != null)
			{
				if (playing_.firstPriority >= situ.firstPriority)
				{
					complete(type);
					return;
				}
				var broken = playing_;
				stopVoice();
				complete(broken.type);
			}
			ignoreUntil_[type] = time_ + situ.ignoreTime;
			playing_ = situ;
			postDelay_ = 0f;
			handle_ = AliceVoicePlayer.Instance.playNavigatorVoice(cueSheet_g, situ.voices[UnityEngine.Random.Range(0, situ.voices.Length)]);
		}

		Situation pick(SituationType type)
		{
			List<Situation> list;
			float until;
			if (!isEnable_ || !situations_.TryGetValue(type, out list)) return null;
			if (ignoreUntil_.TryGetValue(type, out until) && time_ < until) return null;
			return list.FirstOrDefault(s => s.voices.Length > 0 && isPlayRatio(s.playRatio));
		}

		static bool isPlayRatio(float ratio)
		{
			return ratio >= 1f || (ratio > 0f && UnityEngine.Random.Range(0f, 1f) <= ratio);
		}

		void complete(SituationType type)
		{
			Action callback;
			if (completedCallbacks_.TryGetValue(type, out callback)) callback?.Invoke();
		}

		void stopVoice()
		{
			if (handle_ >= 0) AliceVoicePlayer.Instance?.stopVoice(handle_);
			handle_ = -1;
			playing_ = null;
		}

		void stop()
		{
			stopVoice();
			specialDelay_ = -1f;
		}
	}
}
