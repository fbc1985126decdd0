/*
 * Runs a unit's special skills. Each skill id is registered once under a sequential register id,
 * then started or aborted on request, and its animation events, sounds and effects are routed to
 * handlers. Starting a skill hands SpSkillCtrl's three request callbacks to the avatar provider,
 * which calls back into them as the animation plays. The SpDeriveCheckStart event opens a
 * derivation window in the shared UnitSpDerivedCtrl. update then polls that window each frame and,
 * once a trigger, a timed tap or a timeout decides, activates the chosen skill by register id.
 * Online, the non-receiver side decides and sends the id, while the receiver waits for
 * receiveDerivedPacket.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Common;

/// @file UnitSpSkillCtrl.cs
/// @brief Spカットインのaddon制御クラス

/// @brief Spカットインのaddon制御クラス
/// どのSpスキルがアクティブなのかどうかはここをチェック
public sealed class UnitSpSkillCtrl
{
	/// @brief Spスキル種別
	/// Spアニメーションからのみ呼ばれるため仮想とかは使わない
	public enum SpType
	{
		/// <summary>
		/// Only activeSpAttack reads these. Buff, Long and AltShot clear both the short and combo
		/// flags, Short sets only the short flag, Combo sets only the combo flag, and None changes
		/// neither.
		/// </summary>
		Buff = 0,
		Short,
		Long,
		Combo,
		AltShot,
		None,
	}

	/// 親となるユニット
	UnitBase parentUnit_ = null;

	/// 現在発動中のSpスキルID
	string currentSkillId_ = string.Empty;
	/// 派生制御
	UnitSpDerivedCtrl spDerivedCtrl_ = new UnitSpDerivedCtrl();

	/// Spスキルイベント制御
	Dictionary<int, SpSkillCtrl> spCtrlList_ = new Dictionary<int, SpSkillCtrl>();		// key=SkillIdのハッシュ,value=SpSkillCtrl
	/// Spスキル登録ID一覧
	List<string> registSkillIdList_ = new List<string>();	// index=Registid, value=SkillId

	/// オンライン用派生ID管理
	int receiveDerivedSpId_ = -1;

	/// 派生状態管理
	public sealed class UnitSpDerivedCtrl
	{
		/// 派生タイプ
		public enum DeriveType
		{
			/// <summary>
			/// setup casts the configured integer straight to this enum, so the numbering must
			/// match the data. 0 turns derivation off, and update sends each of the other four to
			/// its own per-frame routine.
			/// </summary>
			None = 0,	// 通常
			Condition,	// 通常派生
			Finish,		// フィニッシュ
			NiceShot,	// ナイスショット
			NiceFinish,	// ナイスフィニッシュ
		}
		/// タップ結果
		public enum TapResult
		{
			Invalid = 0,	// 派生でない
			Failed,			// タッチ失敗
			Succeed,		// タッチ成功
		}

		/// 派生タイプ
		DeriveType deriveType_ = DeriveType.None;
		/// 最大派生入力受付時間
		float deriveTimeOut_ = 0.0f;
		/// デフォルト遷移先派生ID
		int defaultDeriveId_ = 0;
		/// チェック可能な経過時間
		float checkElapseTime_ = 0.0f;
		/// フィニッシュ派生ヒットチェック
		SpHitCheckCollider hitCheck_ = null;
		/// フィニッシュ派生有効タイミング
		float enableFinishSpTiming_ = 0.0f;
		/// フィニッシュ派生無効タイミング
		float disableFinishSpTiming_ = 0.0f;
		/// ナイスショット成功判定開始時間
		float niceShotStart_ = 0.0f;
		/// ナイスショット成功判定終了時間
		float niceShotEnd_ = 0.0f;
		/// ナイスショット成功派生ID
		int succeedDeriveId_ = 0;
		/// ナイスショット可能演出を発生済みかどうか
		bool niceShotEffectTrigger_ = false;
		/// ナイスショットタップ認識フラグ
		bool onNiceShotTap_ = false;
		/// 派生トリガー辞書
		Dictionary<string, SpDeriveSet> deriveSetList_ = new Dictionary<string, SpDeriveSet>();
		/// ナイスショット可能演出のエフェクト
		List<string> effectIds_ = new List<string>();
		/// <summary>
		/// Paired with effectIds_ by index, though activeNiceShotTriggerEffect reads only element 0
		/// of each. setup replaces both lists with the ones in the extension parameters.
		/// </summary>
		List<string> effectNodes_ = new List<string>();

		/// 必殺技のふるまいが派生タイプか
		public bool IsDerived { get { return (DeriveType.Condition == this.deriveType_); } }
		/// 必殺技のふるまいが派生タイプ(フィニッシュ殺法用)か
		public bool IsFinishSp { get { return (DeriveType.Finish == this.deriveType_); } }
		/// 必殺技のふるまいが派生タイプ(ナイスショット殺法用)か
		public bool IsNiceShotSp { get { return (DeriveType.NiceShot == this.deriveType_); } }
		/// 必殺技のふるまいが派生タイプ(ナイスショットフィニッシュ殺法用)か
		public bool IsNiceFinish { get { return (DeriveType.NiceFinish == this.deriveType_); } }
		/// 派生受付中フラグ(派生でおかしな挙動をしないよう外部からコントロールだめ)
		public bool IsCheck { get; private set; }
		/// 派生ヒットチェックを使うかどうか
		public bool UseCollider { get; private set; }
		/// デフォルト派生ID
		public int DefaultDeriveId { get { return this.defaultDeriveId_; } }

		/// セットアップ処理
		public void setup(UnitBase parentUnit, UnitSkillCtrl.SpExtensionParams ext)
		{
			// The branches below pick which fields apply to each type. NiceShot and NiceFinish
			// take the first DeriveIdx entry as the success target, so DeriveIdx must not be empty
			// for them, because First throws on an empty sequence.
			this.deriveType_ = (DeriveType)ext.DeriveType;
			// Type 0 means no derivation. The early return leaves every other field at its
			// previous value.
			if(0 == (int)this.deriveType_)
			{
				return;
			}

			// Finish keeps only its two timing values and returns before any triggers or hit
			// collider are built.
			if(DeriveType.Finish == this.deriveType_)
			{
				this.enableFinishSpTiming_ = ext.EnableFinishSpTiming;
				this.disableFinishSpTiming_ = ext.DisableFinishSpTiming;
				return;
			}

			if(DeriveType.NiceShot == this.deriveType_)
			{
				this.niceShotStart_ = ext.NiceShotStart;
				this.niceShotEnd_ = ext.NiceShotEnd;
				this.succeedDeriveId_ = ext.DeriveIdx.First();
			}
			else if(DeriveType.NiceFinish == this.deriveType_)
			{
				this.enableFinishSpTiming_ = ext.EnableFinishSpTiming;
				this.disableFinishSpTiming_ = ext.DisableFinishSpTiming;
				this.niceShotStart_ = ext.NiceShotStart;
				this.niceShotEnd_ = ext.NiceShotEnd;
				this.succeedDeriveId_ = ext.DeriveIdx.First();
			}

			// セットアップ
			this.IsCheck = false;
			// Only Condition, NiceShot, NiceFinish and any unlisted nonzero value reach this
			// point. IsCheck is reset so the window stays closed until checkStart.
			this.UseCollider = (0 != ext.UseHitCheck);
			this.deriveTimeOut_ = ext.DeriveTimeOut;
			this.defaultDeriveId_ = ext.DefaultDeriveId;
			for(int i=0; i<ext.TriggerSetIds.Count; ++i)
			{
				// Each trigger set id becomes one SpDeriveSet, and the DeriveIdx entry at the same
				// index is passed as its derive id. When DeriveIdx is shorter, 0 is passed
				// instead. For example, with three trigger set ids and two DeriveIdx entries, the
				// third set gets 0.
				string triggerId = ext.TriggerSetIds[i];
				// 現状派生に必要なパラメータがトリガーIDのみなので適当
				// 派生条件が追加されたらSpDeriveSetParamsを作成して渡してください
				int timeOut = (i < ext.DeriveIdx.Count) ? ext.DeriveIdx[i] : 0;
				SpDeriveSet deriveSet = new SpDeriveSet();
				deriveSet.setup(parentUnit, triggerId, timeOut);
				// Dictionary.Add throws on a repeated key, so each id in TriggerSetIds must be
				// unique.
				this.deriveSetList_.Add(triggerId, deriveSet);
			}

			// ビームフィニッシュ派生付与
			if(this.UseCollider)
			{
				// Only the settings are stored here. The pooled collider itself is allocated when
				// checkStart calls active.
				this.hitCheck_ = new SpHitCheckCollider();
				this.hitCheck_.setup(parentUnit, ext);
			}

			this.effectIds_ = ext.EffectIds;
			this.effectNodes_ = ext.EffectNodes;
		}
		/// 派生チェック受付開始
		public void checkStart(UnitBase parentUnit)
		{
			// Opening a window that is already open does nothing, so a repeated SpDeriveCheckStart
			// event neither restarts the elapsed time nor allocates a second collider.
			if(false == this.IsCheck)
			{
				// フィニッシュ派生ヒットチェック付与
				if(this.UseCollider)
				{
					if(null != this.hitCheck_)
					{
						this.hitCheck_.active(parentUnit);
					}
				}
				// Elapsed time, the one-shot effect flag and any earlier tap are cleared, so each
				// window measures and decides from zero.
				this.checkElapseTime_ = 0.0f;
				this.niceShotEffectTrigger_ = false;
				this.onNiceShotTap_ = false;
				this.IsCheck = true;
			}
		}
		/// 派生発動チェック実行
		public int checkActivate(UnitBase parentUnit)
		{
			// Returns the derive id of the first SpDeriveSet whose trigger passes, in dictionary
			// enumeration order. It returns -1 when none passes or the window is closed, and
			// callers treat any value of 0 or more as a hit.
			if(true == this.IsCheck)
			{
				foreach(KeyValuePair<string, SpDeriveSet> pair in this.deriveSetList_)
				{
					SpDeriveSet set = pair.Value;
					if(true == set.check(parentUnit))
					{
						return set.DeriveId;
					}
				}

			}
			return -1;
		}
		/// 派生チェック受付終了
		public void checkFinish(UnitBase parentUnit)
		{
			// The pooled hit collider is released before IsCheck drops. Closing a window that is
			// already closed does nothing.
			if(true == this.IsCheck)
			{
				// フィニッシュ派生ヒットチェック終了
				if(null != this.hitCheck_)
				{
					this.hitCheck_.inactive(parentUnit);
				}
				this.IsCheck = false;
			}
		}
		/// 派生タイムアウト判定
		public bool checkTimeOut(UnitBase parentUnit)
		{
			// checkElapseTime_ advances only here, by one frame's delta per call, so the time
			// counts only on frames that call this. Example: with a 1.5 s timeout and 0.5 s per
			// call, the third call returns true.
			if(true == this.IsCheck)
			{
				this.checkElapseTime_ += Common.AppTime.DeltaTime;
				if(this.deriveTimeOut_ <= this.checkElapseTime_)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// 現在の状態がナイスショットタイミング、かつ入力があったらナイスショット成功演出を呼び出す
		/// </summary>
		public int checkNiceShot(UnitBase parentUnit)
		{
			// The elapsed time read here was advanced by checkTimeOut on earlier frames. Callers
			// run checkTimeOut only when this returns -1, so on the first frame of a window the
			// time is still 0.
			if(true == this.IsCheck)
			{
				// ナイスショットタップ判定時間に一度だけ通る処理
				if(false == this.niceShotEffectTrigger_ && this.niceShotStart_ <= this.checkElapseTime_)
				{
					// ナイスショット可能になった演出
					this.activeNiceShotTriggerEffect(parentUnit);
					// Setting the flag right after the effect limits it to one play per window.
					// checkStart resets the flag.
					this.niceShotEffectTrigger_ = true;
				}

				// 判定可能時間終了時、onNiceShotTap_は基本的には必ず初期値のまま
				if(true == this.onNiceShotTap_)
				{
					// A tap inside [niceShotStart_, niceShotEnd_) picks the success derive id, and
					// any other tap picks the default. Example: with start 0.5 and end 1.0, a tap
					// seen at 0.7 returns succeedDeriveId_, while a tap seen at 0.3 or 1.0 returns
					// defaultDeriveId_.
					if(this.niceShotStart_ <= this.checkElapseTime_ && this.checkElapseTime_ < this.niceShotEnd_)
					{
						return this.succeedDeriveId_;
					}
					else
					{
						return this.defaultDeriveId_;

					}
				}
			}
			// With no tap yet, or with the window closed, it returns -1, and the caller falls
			// through to the timeout check.
			return -1;
		}
		/// <summary>
		/// ナイスショットタップを通知
		/// </summary>
		public void onNiceShotTap()
		{
			// Only sets a flag. A tap recorded before checkStart is cleared there, so it cannot
			// decide the next window.
			this.onNiceShotTap_ = true;
		}
		/// <summary>
		/// 現在がナイスショットタイミングかどうか判定
		/// </summary>
		/// <returns>ナイスショットタイミングならtrue</returns>
		public bool isNiceShotTiming(UnitBase parentUnit)
		{
			// Unlike checkNiceShot, this tests for DeriveType.NiceShot only, so it returns false
			// for NiceFinish even inside the same window.
			if (DeriveType.NiceShot == this.deriveType_ &&
				true == this.IsCheck &&
				this.niceShotStart_ <= this.checkElapseTime_ && 
				this.checkElapseTime_ < this.niceShotEnd_)
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// ナイスショットできるようになった演出
		/// </summary>
		private void activeNiceShotTriggerEffect(UnitBase parentUnit)
		{
			// Nothing plays when no effect ids are configured. Otherwise only the first id is
			// used, attached to the first node name, or to "root" when no node names are set, with
			// no offset or rotation.
			if (this.effectIds_.Count <= 0) return;
			string id = this.effectIds_[0];
			string node = (this.effectNodes_.Count > 0) ? this.effectNodes_[0] : "root";
			Transform parent = parentUnit.getCacheNode(node);
			EffectManager.Instance.playOneShot(id, parent, Vector3.zero, Quaternion.identity, Vector3.one);
		}
		/// ビームフィニッシュ派生付与:ビーム当たり判定取得関数
		public int getCollisionHitCount(){
			// Returns 0 when no hit collider was set up. Through SpHitCheckCollider, it also
			// returns 0 when none is currently allocated.
			if (this.hitCheck_ != null) {
				return this.hitCheck_.getHitCount();
			}
			return 0;
		}
		/// <summary>
		/// フィニッシュ殺法タイミングかどうか判定
		/// </summary>
		/// <param name="normalizeTime">殺法の現在正規化時間</param>
		/// <returns>現在フィニッシュ殺法タイミングならtrue</returns>
		public bool checkFinishSp(float normalizeTime)
		{
			// An enable timing of 0 or less keeps the finish window shut. Example: with enable 0.3
			// and disable 0.8, an input of 0.5 gives true, while 0.2 and 0.8 give false. With
			// disable 0, every input from 0.3 upward gives true.
			if (0f < this.enableFinishSpTiming_ && this.enableFinishSpTiming_ <= normalizeTime)
			{
				// 無効タイミングは0f以下を設定する運用のため、無効タイミングが設定されていない場合は常に派生を受け付ける
				if (0f < this.disableFinishSpTiming_)
				{
					if (normalizeTime < this.disableFinishSpTiming_)
					{
						return true;
					}
				}
				else
				{
					return true;
				}
			}
			return false;
		}
	}

	/// 派生状態管理ここまで

	/// フィニッシュ殺法ビット(デバフバットみたいな演出用)用
	private sealed class SpHitCheckCollider
	{
		/// <summary>
		/// Set only between active and inactive and null otherwise, which getHitCount reads as zero
		/// hits.
		/// </summary>
		SetoffCollider collider_ = null;
		string nodeName_ = string.Empty;
		float radius_ = 0.0f;

		public void setup(UnitBase parentUnit, UnitSkillCtrl.SpExtensionParams ext)
		{
			this.nodeName_ = ext.HitCheckNodeName;
			this.radius_ = ext.HitCheckRadius;
		}
		public void active(UnitBase parentUnit)
		{
			// Only a unit for which isPlayerActress is true gets a collider. For any other unit,
			// collider_ stays null and the hit count stays 0.
			if(true == parentUnit.isPlayerActress())
			{
				// The collider comes from the BulletManager pool and is handed back through free
				// in inactive.
				this.collider_ = BulletManager.Instance.allocSetoffCollider();
				Transform parent = parentUnit.getCacheNode(this.nodeName_);
				this.collider_.setup(parent
					, CollisionAttribute.Attribute.Player
					, this.radius_
					, 0.0f              // Start Tick
					, 999.9f            // DeadLine
					);
			}
		}
		public void inactive(UnitBase parentUnit)
		{
			if(null == this.collider_)
			{
				return;
			}
			// Freeing and nulling together make a second inactive call a no-op.
			this.collider_.free();
			this.collider_ = null;
		}
		public int getHitCount()
		{
			if (null != this.collider_) {
				return this.collider_.getHitCount ();
			}
			return 0;
		}
	}
	/// フィニッシュ殺法ビット: ここまで

	/// フィニッシュ殺法派生トリガー設定用
	private sealed class SpDeriveSet
	{
		/// <summary>
		/// Stays null when setup receives an empty trigger id, and deriveId_ then stays -1.
		/// </summary>
		UnitCtrl.Skill.SkillTrigger trigger_ = null;
		int deriveId_ = -1;
		public int DeriveId { get { return this.deriveId_; } }

		public void setup(UnitBase parent, string triggerId, int deriveId)
		{
			if(false == string.IsNullOrEmpty(triggerId))
			{
				this.trigger_ = new UnitCtrl.Skill.SkillTrigger(null);
				// Every condition id listed for this trigger set is added to a single SkillTrigger
				// bound to the parent unit. check returns whatever that trigger's check reports.
				UnitSkillCtrl.SpDeriveTriggerParams triggerParams = UnitSkillCtrl.SpDeriveTriggerParams.loadDeriveTriggerParams(triggerId);
				foreach(uint pair in triggerParams.TriggerIds)
				{
					this.trigger_.addCondition(pair, parent);
				}
				this.deriveId_ = deriveId;

			}
		}
		public bool check(UnitBase parent)
		{
			if(true == this.trigger_.check(parent))
			{
				return true;
			}

			return false;
		}
	}
	/// フィニッシュ殺法派生トリガー設定用ここまで

	// 処理

	/// Spスキルイベント管理クラス
	public sealed class SpSkillCtrl
	{
		/// Spイベント用コールバック型
		delegate void SpEventCallback();

		/// <summary>
		/// Stored by setupSpEvent. The controller getters below return null while parentUnit_ is
		/// null.
		/// </summary>
		UnitBase parentUnit_ = null;
		UnitSpSkillCtrl unitSpSkillCtrl_ = null;
		string skillId_ = string.Empty;
		/// <summary>
		/// Stays None until setupSpEvent stores the real type.
		/// </summary>
		SpType spType_ = SpType.None;

		/// SPイベント用コールバックハンドラ
		Dictionary<SpAttackEvent.EventType, SpEventCallback> spEventCallback;

		/// SPスキルサウンド用変数
		List<string> spSeList_;
		List<string> spVoiceList_;
		List<string> spMusicList_;
		List<string> spEffectList_;
		/// <summary>
		/// Maps an SE event number to the handle returned by playSE, so a later stop event or
		/// spEventControlleOn can stop that sound.
		/// </summary>
		Dictionary<int, int> seHandleList_ = null;

		///SPスキルエフェクト用変数
		string spEffectId_ = string.Empty;
		string spEffectNode_ = string.Empty;
		Vector3 spEffectOffset_ = Vector3.zero;

		/// ローカルのゲッタ群
		UnitMainCtrl MainCtrl { get { return (null != this.parentUnit_) ? this.parentUnit_.MainCtrl : null; } }
		PlayerActionCtrl ActionCtrl { get { return (null != this.parentUnit_) ? this.parentUnit_.ActionCtrl : null; } }
		UnitAvatarCtrl AvatarCtrl { get { return (null != this.parentUnit_) ? this.parentUnit_.AvatarCtrl : null; } }
		UnitSkillCtrl SkillCtrl { get { return (null != this.parentUnit_) ? this.parentUnit_.SkillCtrl : null; } }
		UnitMoveCtrl MoveCtrl { get { return (null != this.parentUnit_) ? this.parentUnit_.MoveCtrl : null; } }
		UnitChargeCtrl ChargeCtrl { get{ return (null != this.parentUnit_) ? this.parentUnit_.ChargeCtrl : null; } }

		/// Spスキル種別取得
		public SpType getSpType() { return this.spType_; }

		/// @brief セットアップ
		/// 引数はスキルID
		public void setupSpEvent(UnitBase parent, UnitSpSkillCtrl unitSpSkillCtrl, string id, SpType spType)
		{
			// Must run before any other member, because it stores the owner and creates the lists
			// and the callback map that every request method reads.
			this.parentUnit_ = parent;
			this.unitSpSkillCtrl_ = unitSpSkillCtrl;
			this.skillId_ = id;
			this.spType_ = spType;

			// イベント用セットアップ
			this.spEventCallback = new Dictionary<SpAttackEvent.EventType, SpEventCallback>();

			// サウンドイベント用セットアップ
			this.spSeList_ = new List<string>(); 
			this.spVoiceList_ = new List<string>();
			this.spMusicList_ = new List<string>(); 
			this.spEffectList_ = new List<string>(); 
			this.seHandleList_ = new Dictionary<int, int>(); 

			// The skill id is hashed through the table accessor. When the table has no row for it,
			// the sound lists and the effect id stay empty, so every later sound and effect
			// request for this skill does nothing.
			SpskillanimeventdataTableAccessor spSkillAnimEventTable = Singleton<SpskillanimeventdataTableAccessor>.Instance;
			uint spEffectTableID = spSkillAnimEventTable.getHashFromKey( id );
			if (spSkillAnimEventTable.containsKeyHash(spEffectTableID) == true)
			{
				// SPスキルSEテーブルアクセス
				this.spSeList_= spSkillAnimEventTable.getSe(spEffectTableID).ToList();
				// SPスキルVoiceテーブルアクセス
				this.spVoiceList_= spSkillAnimEventTable.getVoice(spEffectTableID).ToList();
				// SPスキルMusicテーブルアクセス
				this.spMusicList_ = spSkillAnimEventTable.getMusic( spEffectTableID ).ToList(); 

				// SPスキルエフェクトテーブルアクセス
				this.spEffectId_ = spSkillAnimEventTable.getEffectId( spEffectTableID );
				this.spEffectNode_ = spSkillAnimEventTable.getNode( spEffectTableID );
				this.spEffectOffset_ = Util.arrayToVector3( spSkillAnimEventTable.getOffset( spEffectTableID ).toArray() );
			}

			// エフェクトの事前生成要求
			if ( this.spEffectId_ != string.Empty )
			{
				// Requested only when the table gave an effect id, so the prefab is prepared
				// before requestCreateEffect plays it.
				EffectManager.Instance.requestCreateEffectPrefab(
					spEffectId_
				);
			}

			// Maps each animation event type to its handler. The flash and TransAm entries are
			// bound to SkillCtrl's methods at this moment, so the parent must already have a
			// SkillCtrl. requestSpEvent ignores event types that are missing from the map.
			this.spEventCallback = new Dictionary<SpAttackEvent.EventType, SpEventCallback>()
			{
				{ SpAttackEvent.EventType.ControlleOff,					this.spEventControlleOff},
				{ SpAttackEvent.EventType.ControlleOn,					this.spEventControlleOn},
				{ SpAttackEvent.EventType.ShotEvent,					this.spEventShot},
				{ SpAttackEvent.EventType.ShotEvent2,					this.spEventShot2},
				{ SpAttackEvent.EventType.LoopEnd,						this.spLoopEnd},
				{ SpAttackEvent.EventType.SpModelFlashOn,				this.SkillCtrl.spModelFlashOn			},
				{ SpAttackEvent.EventType.SpModelFlashOff,				this.SkillCtrl.spModelFlashOff			},
				{ SpAttackEvent.EventType.SpModelFlashOnGold,			this.SkillCtrl.spModelFlashOnGold		},
				{ SpAttackEvent.EventType.SpModelFlashOnBlue,			this.SkillCtrl.spModelFlashOnBlue		},
				{ SpAttackEvent.EventType.SpModelFlashOnRed,			this.SkillCtrl.spModelFlashOnRed		},
				{ SpAttackEvent.EventType.SpModelFlashOnGreen,			this.SkillCtrl.spModelFlashOnGreen		},
				{ SpAttackEvent.EventType.SpModelFlashOnWhite,			this.SkillCtrl.spModelFlashOnWhite		},
				{ SpAttackEvent.EventType.BodyModelFlashOnGold,			this.SkillCtrl.bodyModelFlashOnGold		},	
				{ SpAttackEvent.EventType.BodyModelFlashOnBlue,			this.SkillCtrl.bodyModelFlashOnBlue		},
				{ SpAttackEvent.EventType.BodyModelFlashOnRed,			this.SkillCtrl.bodyModelFlashOnRed		},
				{ SpAttackEvent.EventType.BodyModelFlashOnGreen,		this.SkillCtrl.bodyModelFlashOnGreen	},
				{ SpAttackEvent.EventType.BodyModelFlashOnWhite,		this.SkillCtrl.bodyModelFlashOnWhite	},
				{ SpAttackEvent.EventType.BodyModelFlashOff,			this.SkillCtrl.bodyModelFlashOff		},
				{ SpAttackEvent.EventType.DelayedActivateSkill,			this.delayedActivateSkill				},
				{ SpAttackEvent.EventType.TransAmEffectOnGold,			this.SkillCtrl.transAmEffectOnGold		},	
				{ SpAttackEvent.EventType.TransAmEffectOnBlue,			this.SkillCtrl.transAmEffectOnBlue		},
				{ SpAttackEvent.EventType.TransAmEffectOnRed,			this.SkillCtrl.transAmEffectOnRed		},
				{ SpAttackEvent.EventType.TransAmEffectOnGreen,			this.SkillCtrl.transAmEffectOnGreen		},
				{ SpAttackEvent.EventType.TransAmEffectOnWhite,			this.SkillCtrl.transAmEffectOnRed		},
				{ SpAttackEvent.EventType.TransAmEffectOnParam,			this.SkillCtrl.transAmEffectOnParam		},
				{ SpAttackEvent.EventType.TransAmEffectOff,				this.SkillCtrl.transAmEffectOff			},
				{ SpAttackEvent.EventType.SpDeriveCheckStart,			this.spDeriveCheckStart					},
			};
		}

		/// @brief Spスキルアクティブ処理
		public void activeSpAttack()
		{
			// Spスキル種別設定
			switch (this.spType_)
			{
			// These flags steer later handlers. spEventShot and spEventShot2 choose their shot
			// path by IsShortSpSkill, and abortSpAttack allows a soft abort only for short skills.
			case SpType.Buff:
			case SpType.Long:
			case SpType.AltShot:
				this.SkillCtrl.IsShortSpSkill = false;
				this.SkillCtrl.IsSpComboSkill = false;
				break;
			case SpType.Short:
				this.SkillCtrl.IsShortSpSkill = true;
				this.SkillCtrl.IsSpComboSkill = false;
				break;
			case SpType.Combo:
				this.SkillCtrl.IsShortSpSkill = false;
				this.SkillCtrl.IsSpComboSkill = true;
				break;
			default:
				break;
			}

			// Shooting is reset and avatar updates are stopped before the provider starts, so
			// normal fire and animation do not run over the special animation.
			this.ActionCtrl.reset();		// 射撃リセット
			// アニメーション等リセット
			this.AvatarCtrl.EnableUpdate = false;
			this.AvatarCtrl.resetSkillAnimSetting();
			// The provider receives the register id, not the skill id, along with this object's
			// three request methods, which it calls back during the animation.
			this.AvatarCtrl.getProvider().startSpSkill(this.unitSpSkillCtrl_.getRegistId(this.skillId_), requestSpEvent, requestSpSound, requestCreateEffect);
			this.AvatarCtrl.resetRequestAnim();
			// These flags stay set until spEventControlleOn or a hard abort restores them.
			this.SkillCtrl.IsExecSpSkill = true;
			this.SkillCtrl.IsSpSoftAbort = false;
			this.MoveCtrl.EnableMove = false;
			this.ActionCtrl.EnableFire = false;
		}

		/// @brief Spスキル強制終了
		public void abortSpAttack(bool force = true)
		{
			// Control is restored only while a skill is executing. The flash-off calls at the end
			// run even when no skill is executing.
			if(true == this.SkillCtrl.IsExecSpSkill)
			{
				// A non-forced abort of a short skill only sets IsSpSoftAbort and returns, leaving
				// the animation running. The next shot event then ends the skill instead of
				// firing, and the flash-off below is skipped.
				if(false == force && true == this.SkillCtrl.IsShortSpSkill)
				{
					this.SkillCtrl.IsSpSoftAbort = true;
					return;
				}

				// A hard abort stops the provider, then reuses spEventControlleOn, so movement,
				// firing, SE handles and colliders are restored just as on a normal end.
				this.AvatarCtrl.getProvider().abortSpSkill();
				this.spEventControlleOn();
				this.AvatarCtrl.setMoveMotion();
				if (UnitManager.Instance.isCurrentPlayer(this.parentUnit_))
				{
					BattleCameraCtrl.Instance.resetTempLerpScale("spSkill");
					BattleCameraSwitcher.Instance.forceEndLiveCamera();
				}
			}

			this.SkillCtrl.spModelFlashOff();
			this.SkillCtrl.bodyModelFlashOff();
		}

		/// SP演出イベント: コール
		public void requestSpEvent(SpAttackEvent.EventType eventType)
		{
			// Event types that have no entry in the map are ignored.
			if(true == this.spEventCallback.ContainsKey(eventType))
			{
				this.spEventCallback[eventType]();
			}
		}

		/// SPサウンドイベント: コール
		public void requestSpSound(SpAttackEvent.SoundEventType eventType, int number)
		{
			// number indexes the list loaded for this skill in setupSpEvent. Unknown sound event
			// types are ignored.
			switch ( eventType )
			{ 
			case SpAttackEvent.SoundEventType.SeEvent:
				this.requestSpSe ( number );
				break;
			case SpAttackEvent.SoundEventType.VoiceEvent:
				this.requestSpVoice ( number );
				break;
			case SpAttackEvent.SoundEventType.SeStopEvent:
				this.requestSpStopSe ( number );
				break;
			case SpAttackEvent.SoundEventType.MusicFixTimeEvent:
				this.requestSpMusicFixTime ( number );
				break;
			case SpAttackEvent.SoundEventType.MusicEvent:
				this.requestSpMusic ( number );
				break;
			case SpAttackEvent.SoundEventType.MusicStopEvent:
				this.requestSpStopMusic ( number );
				break;
			default:
				break;
			}
		}

		//each event group
		/// @brief SpSeイベントのコール
		private void requestSpSe( int number )
		{
			// Numbers beyond the loaded list are ignored. Only the first handle recorded for a
			// number is kept, and later plays of that number are not added.
			if ( number < this.spSeList_.Count )
			{
				int seHandle = this.parentUnit_.playSE( this.spSeList_[ number ] );
				if ( seHandleList_.ContainsKey( number ) == false )
				{
					this.seHandleList_.Add( number, seHandle );
				}
			}
		}

		/// @brief SpVoiceイベントのコール
		private void requestSpVoice( int number )
		{
			if ( number < this.spVoiceList_.Count )
			{
				UnitVoiceManager.Instance.playVoiceSPSkillEvent( this.parentUnit_ , spVoiceList_[ number ] );
			}
		}
		
		/// @brief SpSeを止めるイベントのコール
		private void requestSpStopSe( int number )
		{
			// Stops the handle recorded for this number and forgets it, so the next play of that
			// number can record a new handle.
			if ( seHandleList_.ContainsKey( number ) == true )
			{
				this.parentUnit_.stopSE( this.seHandleList_[ number ] );
				seHandleList_.Remove( number );
			}
		}

		/// @brief SpMusicFixTimeイベントのコール
		public void requestSpMusicFixTime( int number )
		{
            // Supporter units, and any unit that is not the current player, leave the BGM
            // untouched.
            var mainCtrl = (this.parentUnit_ != null) ? this.parentUnit_.MainCtrl : null;
			// サポーターならBGMに触れない
            if (mainCtrl.Supporter) return;
			// 自プレイヤー以外は対象外
			if (false == UnitManager.Instance.isCurrentPlayer(this.parentUnit_)) return;

			// The fade time comes from the defines table and is read before the range check.
			float fadeTime = Singleton<DefinesTableAccessor>.Instance.spSkillMusicFadeDefaultTime;
			if ( number < this.spMusicList_.Count )
			{
				string name = this.spMusicList_[ number ];
				if (name == "test_00") 
				{
					name = "bgm92";
				}
				BattleSoundPlayer.Instance.changePlayBGMFixTime( name, null, fadeTime );
			}
		}

		/// @brief SpMusicイベントのコール
		private void requestSpMusic( int number )
		{
            var mainCtrl = (this.parentUnit_ != null) ? this.parentUnit_.MainCtrl : null;
			// サポーターならBGMに触れない
            if (mainCtrl.Supporter) return;
			// 自プレイヤー以外は対象外
			if (false == UnitManager.Instance.isCurrentPlayer(this.parentUnit_)) return;

			if ( number < this.spMusicList_.Count )
			{
				string name = this.spMusicList_[ number ];

				//仮対応
				if (name == "test_00") 
				{
					name = "bgm92";
				}

				BattleSoundPlayer.Instance.changePlayBGM( name, null );
			}
		}

		/// spMusicを止めるイベントのコール
		private void requestSpStopMusic( int number )
		{
            var mainCtrl = (this.parentUnit_ != null) ? this.parentUnit_.MainCtrl : null;
			// サポーターならBGMに触れない
            if (mainCtrl.Supporter) return;
			// 自プレイヤー以外は対象外
			if (false == UnitManager.Instance.isCurrentPlayer(this.parentUnit_)) return;

			// The number is only range-checked. Any in-range stop event stops the current BGM with
			// the defined fade-out time, whichever track the number names.
			float stopTime = Singleton<DefinesTableAccessor>.Instance.spSkillMusicFadeStopTime;
			if ( number < this.spMusicList_.Count )
			{
				BattleSoundPlayer.Instance.changeStopBgm( stopTime );
			}
		}

		/// SPエフェクトイベント: コール
		public void requestCreateEffect ( SpAttackEvent.EventType eventType, int number )
		{
			// Both arguments are ignored. Every call plays the one effect loaded for the skill at
			// its cached node and offset with no rotation, and nothing plays when no effect id was
			// found.
			if ( this.spEffectId_ != string.Empty )
			{
				EffectManager.Instance.playOneShot( 
					this.spEffectId_,
					this.parentUnit_.getCacheNode( this.spEffectNode_ ),
					this.spEffectOffset_,
					Quaternion.identity,
					Vector3.one
				);
			}
		}

		// 以下このクラス内完結処理

		/// @brief SPイベントハンドル: 「ここから」
		void spEventControlleOff()
		{
			// Start of the locked part. For the current player, the live camera and speed
			// particles turn on and player switching is disabled. For any unit, moving, firing,
			// charging, body collision and damage are turned off, and spEventControlleOn undoes
			// each of these.
			this.SkillCtrl.IsExecSpSkill = true;
			if (UnitManager.Instance.isCurrentPlayer(this.parentUnit_))
			{
				BattleCameraSwitcher.Instance.liveCameraOn(this.skillId_, BattleCameraCtrl.Instance.getLookAtPosition());
				BattleUI.BattleUICtrl.Instance.enableChangePlayer = false;
				BattleCameraCtrl.Instance.enableSpeedParticle(true, BattleCameraCtrl.FlagType.SP);
			}
			if(null != this.MoveCtrl)
			{
				this.MoveCtrl.EnableMove = false;
				this.MoveCtrl.finishMove();
				this.MoveCtrl.resetEventMove();
			}
			if(null != this.ActionCtrl)
			{
				this.ActionCtrl.EnableFire = false;
			}
			if(null != this.ChargeCtrl)
			{
				this.ChargeCtrl.EnableCharge = false;
			}

			this.parentUnit_.setEnableBodyCollider(false);
			this.parentUnit_.EnableDamage = false;
		}

		/// @brief SPイベントハンドル: 「ここまで」
		void spEventControlleOn()
		{
			// End of the locked part, mirroring spEventControlleOff step by step.
			if (UnitManager.Instance.isCurrentPlayer(this.parentUnit_))
			{
				BattleUI.BattleUICtrl.Instance.enableChangePlayer = true;
			}
			if(null != this.MoveCtrl)
			{
				this.MoveCtrl.EnableMove = true;
			}
			if(null != this.ActionCtrl)
			{
				this.ActionCtrl.EnableFire = true;
				// 演出でAttackを貫通した場合は発生したAttackを中断
				if (this.SkillCtrl.IsShortSpSkill)
				{
					// For a short skill, an Sp attack still running when control returns is reset,
					// and for the current player the temporary camera lerp scale is reset too.
					AttackBase atkBase = this.ActionCtrl.getAttackCtrl().getAttackBase(AttackDefine.AttackType.Sp);
					if (atkBase != null && atkBase.isAttack())
					{
						if (UnitManager.Instance.isCurrentPlayer(this.parentUnit_))
						{
							if (null != BattleCameraCtrl.Instance)
							{
								BattleCameraCtrl.Instance.resetTempLerpScale("spSkill");
							}
						}
						atkBase.reset();
					}
				}
			}
			if (null != this.AvatarCtrl)
			{
				this.AvatarCtrl.EnableUpdate = true;
			}
			if(null != this.ChargeCtrl)
			{
				this.ChargeCtrl.EnableCharge = true;
			}
            //SPのSEを止める
			foreach(KeyValuePair<int, int> pair in this.seHandleList_)
	        {
				// Every SE handle still recorded is stopped and the map emptied, so no
				// special-skill SE outlives the locked part.
				this.parentUnit_.stopSE( pair.Value);
			}
			this.seHandleList_.Clear();

			this.parentUnit_.EnableDamage = true;

			if (UnitManager.Instance.isCurrentPlayer(this.parentUnit_))
			{
				BattleCameraSwitcher.Instance.getLiveCameraManager().liveCameraManagerEnd();
				BattleCameraCtrl.Instance.enableSpeedParticle(false, BattleCameraCtrl.FlagType.SP);
			}
			// The body collider comes back only when the main controller does not report it
			// disabled, so a disable set elsewhere is kept.
			if( false == this.MainCtrl.isDisableBodyCollider() )
			{
				this.parentUnit_.setEnableBodyCollider(true);
			}
			// Cleared last, so IsExecSpSkill stays true while the restoration above runs.
			this.SkillCtrl.IsExecSpSkill = false;
		}

		/// SPイベントハンドル: 「通常弾発動(パターン1)」
		void spEventShot()
		{
			// A soft abort set earlier by abortSpAttack is resolved here: the skill ends at its
			// shot event without firing.
			if(true == this.SkillCtrl.IsSpSoftAbort)
			{
				this.AvatarCtrl.getProvider().endSpSkill();
				return;
			}

			if(null == this.ActionCtrl)
			{
				return;
			}

			// Short skills fire their Sp attack by skill id. Other types fire the Special shot
			// command and end the skill only when the shot completes without abort.
			if (this.SkillCtrl.IsShortSpSkill)
			{
				this.ActionCtrl.spAttack(this.skillId_);
			}
			else
			{
				// The command id comes from getSpShotCommandId. For example, register id 2 gives
				// the Special base value plus 4.
				int command = this.SkillCtrl.getSpSkillCtrl().getSpShotCommandId(this.skillId_, ShotDefine.CommandType.Special);
				this.ActionCtrl.spShot(command, delegate( bool abort )
				{
					if ((null != this.AvatarCtrl)&&(! abort))
					{
						this.AvatarCtrl.getProvider().endSpSkill();
					}
				});
			}
		}

		/// SPイベントハンドル: 「通常弾発動(パターン2)」
		void spEventShot2()
		{
			if(true == this.SkillCtrl.IsSpSoftAbort)
			{
				this.AvatarCtrl.getProvider().endSpSkill();
				return;
			}

			if(null == this.ActionCtrl)
			{
				return;
			}

			// The second shot uses Special for short skills and Special2 for all others. Its
			// completion callbacks are empty, so this path never ends the skill itself.
			if (this.SkillCtrl.IsShortSpSkill)
			{
				int command = unitSpSkillCtrl_.getSpShotCommandId(this.skillId_, ShotDefine.CommandType.Special);
				this.ActionCtrl.spShot(command, delegate( bool abort )
				{
				});
			}
			else
			{
				int command = unitSpSkillCtrl_.getSpShotCommandId(this.skillId_, ShotDefine.CommandType.Special2);
				this.ActionCtrl.spShot(command, delegate( bool abort )
				{
				});
			}
		}

		/// SPイベントハンドル: 「SP演出ループが終了していいタイミング」
		void spLoopEnd ()
		{
			// Only the current player's unit ends the camera loop wait.
			if (UnitManager.Instance.isCurrentPlayer(this.parentUnit_))
			{
				// カットインの+WAITを終了させる
				BattleCameraSwitcher.Instance.getLiveCameraManager().loopWaitEndRequest();
			}
		}

		/// SPイベントハンドル: 「SP漆黒の闇パターン演出遅延発動」
		void delayedActivateSkill ()
		{
			this.parentUnit_.SkillCtrl.SpecialActiveSkill.callPassiveAnimationEventKey();
		}

		/// SPイベントハンドル: 「派生チェック開始」
		void spDeriveCheckStart()
		{
			// Opens the owner's derivation window, and returns without action when the owner or
			// its derivation controller is missing.
			if(null == this.unitSpSkillCtrl_) return;

			UnitSpSkillCtrl.UnitSpDerivedCtrl derivedCtrl = this.unitSpSkillCtrl_.getSpDerivedCtrl();
			if(null == derivedCtrl) return;

			derivedCtrl.checkStart(this.parentUnit_);
		}


	}

	/// @brief Spスキル登録
	/// 戻り値は登録ID(登録済みなら-1)
	public int setup(UnitBase parent, string skillId, SpType spType)
	{
		// Overwritten on every call, so the parent passed in the last registration is the one
		// update, abort and the packet methods use.
		parentUnit_ = parent;

		// Skills are keyed by the string's hash code. A second id with an equal hash is therefore
		// treated as already registered, and the call returns -1.
		int skillHash = skillId.GetHashCode();
		if (false == spCtrlList_.ContainsKey(skillHash))
		{
			// The register id is the list index the skill id is about to take: the first
			// registered skill gets 0, the second gets 1. getRegistId later finds the same index
			// with FindIndex.
			int registId = this.registSkillIdList_.Count;
			this.spCtrlList_.Add(skillHash, new SpSkillCtrl());
			this.spCtrlList_[skillHash].setupSpEvent(parent, this, skillId, spType);

			// 登録中のスキルID
			this.registSkillIdList_.Add(skillId);

			return registId;
		}
		return -1;
	}

	/// @brief Spスキルアクティブにして通常発動を推奨
	/// 引数はスキルID
	public bool activate(string skillId)
	{
		bool result = false;

		// An empty skill id makes activate return false with no side effects. This includes the
		// empty string that getRegistSkillId returns for a bad register id.
		if (string.Empty != skillId)
		{
			SpSkillCtrl spSkillCtrl = null;
			if (this.spCtrlList_.TryGetValue(skillId.GetHashCode(), out spSkillCtrl))
			{
				// Spスキル起動
				spSkillCtrl.activeSpAttack();
				this.currentSkillId_ = skillId;
				// Clearing the received id here means a derive packet that has already been used
				// cannot activate again in a later window.
				this.receiveDerivedSpId_ = -1;
				result = true;
			}
		}
		return result;
	}

	/// @brief Spスキルアクティブにして通常発動を推奨
	/// 引数は登録ID
	public bool activate(int registId)
	{
		return this.activate(this.getRegistSkillId(registId));
	}

	/// @brief Spスキル終了
	/// 引数は強制終了するかどうか
	public void abort(bool force)
	{
		// Does nothing while no skill is current. Otherwise it aborts that skill, clears the
		// current id and closes any derivation window, and the window is closed even on a soft
		// abort.
		if(string.Empty != this.currentSkillId_)
		{
			SpSkillCtrl spSkillCtrl = null;
			if (this.spCtrlList_.TryGetValue(this.currentSkillId_.GetHashCode(), out spSkillCtrl))
			{
				spSkillCtrl.abortSpAttack(force);
			}
			this.currentSkillId_ = string.Empty;
			this.spDerivedCtrl_.checkFinish(this.parentUnit_);
		}
	}

	/// @brief スキル管理フレンド処理
	public void update()
	{
		// Each frame, only the routine for the current derivation type runs, and NiceFinish runs
		// both the finish timing routine and the nice-shot routine. Type None runs nothing.
		if(true == this.spDerivedCtrl_.IsDerived)
		{
			// 通常派生
			this.updateDeriveSp();
		}
		else if(true == this.spDerivedCtrl_.IsFinishSp)
		{
			// フィニッシュ派生
			this.updateFinishSp();
		}
		else if(true == this.spDerivedCtrl_.IsNiceShotSp)
		{
			// ナイスショット派生
			this.updateNiceShotSp();
		}
		else if (true == this.spDerivedCtrl_.IsNiceFinish)
		{
			// ナイスフィニッシュの場合は、両方
			this.updateFinishSp();
			this.updateNiceShotSp();
		}
	}

	/// 派生タイプ：派生
	void updateDeriveSp()
	{
		// Nothing happens until a SpDeriveCheckStart event opens the window. Offline, a passing
		// trigger activates its derive id, or else, once the timeout is reached, the default
		// derive id is activated. Either way the window closes immediately, so each window yields
		// at most one derivation.
		if(true == this.spDerivedCtrl_.IsCheck)
		{
			// 非ネットワーク時
			if(false == Battle.Instance.IsOnlineMode)
			{
				int id = this.spDerivedCtrl_.checkActivate(this.parentUnit_);
				if(0 <= id)
				{
					// Derive ids are register ids. activate(int) maps them to a skill id, and an
					// unregistered id activates nothing.
					this.activate(id);
					this.spDerivedCtrl_.checkFinish(this.parentUnit_);
				}
				else
				{
					if(true == this.spDerivedCtrl_.checkTimeOut(this.parentUnit_))
					{
					this.activate(this.spDerivedCtrl_.DefaultDeriveId);
					this.spDerivedCtrl_.checkFinish(this.parentUnit_);
					}
				}
			}

			// ネットワーク時
			else 
			{
				// 派生送信側
				if( false == this.parentUnit_.MainCtrl.Receiver )
				{
					// 派生条件 -> アクティブ -> 送信
					int id = this.spDerivedCtrl_.checkActivate(this.parentUnit_);
					if(0 <= id)
					{
						this.activate(id);
						// The derived skill is activated locally before the packet is sent.
						this.requestDerivedPacket(id);
						this.spDerivedCtrl_.checkFinish(this.parentUnit_);
					}
					else
					{
						if(true == this.spDerivedCtrl_.checkTimeOut(this.parentUnit_))
						{
							this.activate(this.spDerivedCtrl_.DefaultDeriveId);
							this.requestDerivedPacket( this.spDerivedCtrl_.DefaultDeriveId );
							this.spDerivedCtrl_.checkFinish(this.parentUnit_);
						}
					}
				}
				// 派生受信側
				else
				{
					// 未受信の場合は待つ
					if( 0 <= this.receiveDerivedSpId_ )
					{
						// The receiver never checks triggers or timeouts. It waits frame after
						// frame until receiveDerivedPacket stores an id, and activate then resets
						// that id to -1.
						this.activate( this.receiveDerivedSpId_ );
						this.spDerivedCtrl_.checkFinish(this.parentUnit_);
					}
				}
			}
		}
	}

	/// 派生タイプ：フィニッシュ
	void updateFinishSp()
	{
		// Only the current player changes the finish state, and only on a transition. It is
		// enabled when the derived timing says yes and the state is off, and disabled in the
		// opposite case.
		if(true == UnitManager.Instance.isCurrentPlayer(this.parentUnit_))
		{
			UnitSkillCtrl skillCtrl = this.parentUnit_.SkillCtrl;
			bool isFinish = skillCtrl.isEnableSpAltShotFinish();
			// The value checked is one minus the active skill's effect time ratio. For example, a
			// ratio of 0.25 is tested as 0.75 against the enable and disable timings.
			bool isDerivedFinish = this.spDerivedCtrl_.checkFinishSp(1f - skillCtrl.SpecialActiveSkill.EffectTimeNormalizedRatio);
			if (!isFinish && isDerivedFinish)
			{
				skillCtrl.enableSpAltShotFinish();
			}
			else if (isFinish && !isDerivedFinish)
			{
				skillCtrl.disableSpAltShotFinish();
			}
		}
	}

	/// 派生タイプ：ナイスショット
	void updateNiceShotSp()
	{

		// Same flow as updateDeriveSp, but checkNiceShot decides. A recorded tap picks the success
		// id or the default id, and without a tap the timeout picks the default.
		if(true == this.spDerivedCtrl_.IsCheck)
		{
			// 非ネットワーク時
			if(false == Battle.Instance.IsOnlineMode)
			{
				// 自プレイヤーがタップしてたら発動する
				if (parentUnit_.isCurrentPlayer())
				{
					MouseCtrl mc = parentUnit_.getActiveMouseCtrl();
					// Offline, the current player's tap in state End and the nice-shot key both
					// count as the tap.
					if (MouseCtrl.State.End == mc.Tap || BattleUI.BattleInput.Instance.getKeyDownNiceShot())
					{
						this.spDerivedCtrl_.onNiceShotTap();
					}
				}

				int id = this.spDerivedCtrl_.checkNiceShot(this.parentUnit_);
				if(0 <= id)
				{
					this.activate(id);
					this.spDerivedCtrl_.checkFinish(this.parentUnit_);
				}
				else
				{
					if(true == this.spDerivedCtrl_.checkTimeOut(this.parentUnit_))
					{
					this.activate(this.spDerivedCtrl_.DefaultDeriveId);
					this.spDerivedCtrl_.checkFinish(this.parentUnit_);
					}
				}
			}
			// ネットワーク時
			else 
			{
				// 派生送信側
				if( false == this.parentUnit_.MainCtrl.Receiver )
				{
					// 自プレイヤー
					if (parentUnit_.isCurrentPlayer())
					{
						// プレイヤータップ処理のみ
						MouseCtrl mc = parentUnit_.getActiveMouseCtrl();
						// Online, only the mouse tap state is checked here; the nice-shot key is
						// not.
						if (MouseCtrl.State.End == mc.Tap )
						{
							this.spDerivedCtrl_.onNiceShotTap();
						}
					}

					// 派生条件 -> アクティブ -> 送信
					int id = this.spDerivedCtrl_.checkNiceShot(this.parentUnit_);
					if(0 <= id)
					{
						this.activate(id);
						this.requestDerivedPacket(id);
						this.spDerivedCtrl_.checkFinish(this.parentUnit_);
					}
					else
					{
						if(true == this.spDerivedCtrl_.checkTimeOut(this.parentUnit_))
						{
							this.activate(this.spDerivedCtrl_.DefaultDeriveId);
							this.requestDerivedPacket( this.spDerivedCtrl_.DefaultDeriveId );
							this.spDerivedCtrl_.checkFinish(this.parentUnit_);
						}
					}
				}
				// 派生受信側
				else
				{
					// 未受信の場合は待つ
					if( 0 <= this.receiveDerivedSpId_ )
					{
						this.activate( this.receiveDerivedSpId_ );
						this.spDerivedCtrl_.checkFinish(this.parentUnit_);
					}
				}
			}
		}
	}

	/// @brief 派生情報送信関数
	private void requestDerivedPacket(int derivedSpSkillId)
	{
		// 乱数
		uint seed = 0;
		// A seed is fetched, written back to this unit's action controller and sent along with the
		// id. It stays 0 when there is no action controller.
		PlayerActionCtrl actCtrl = (this.parentUnit_ != null) ? this.parentUnit_.ActionCtrl : null;
        if (null != actCtrl) {
            seed = actCtrl.getRandomSeed(true);
			actCtrl.setRandomSeed(seed);
        }

		// 乱数と自身を送信
		var sync = this.parentUnit_.GetComponent<SynchronizedObject2>();
		// Nothing is sent when the unit has no SynchronizedObject2 component.
		if (null != sync)
		{
			sync.requestActionCommand(
				(int)ActionType.DERIVED,
				derivedSpSkillId,
				Vector3.zero,
				seed,
				(int)ActionDirType.NOT_USE);
		}
	}

	/// @brief 派生情報受信関数
	public void receiveDerivedPacket(int derivedSpSkillId)
	{
		// Only stores the id. updateDeriveSp or updateNiceShotSp activates it on a later frame
		// while the window is open.
		this.receiveDerivedSpId_ = derivedSpSkillId;
	}

	/// スキル終了
	/// 引数はSkillId
	public void finish(string skillId)
	{
	}

	/// @brief 指定スキルの登録IDを返す
	public int getRegistId(string skillId)
	{
		if (string.Empty != skillId)
		{
			// Returns the first matching list index, or -1 when the id was never registered.
			return this.registSkillIdList_.FindIndex(t => (t == skillId));
		}
		return -1;
	}

	/// @brief 指定idのスキルIDを返す
	public string getRegistSkillId(int registId)
	{
		// Out-of-range ids, negatives included, give the empty string, which activate treats as
		// nothing to start.
		if (registId >= 0 && this.registSkillIdList_.Count > registId)
		{
			return this.registSkillIdList_[registId];
		}
		return string.Empty;
	}

	/// @brief 発動中のスキルIDを返す
	public string getCurrentSkillId()
	{
		return this.currentSkillId_;
	}

	/// @brief 発動中のスキルの登録Idを返す
	public int getCurrentRegistId()
	{
		// With no current skill, the empty id gives -1.
		return this.getRegistId(this.currentSkillId_);
	}

	/// @brief 指定SpスキルのShotCommandIdを返す
	public int getSpShotCommandId(string skillId, ShotDefine.CommandType commandType)
	{
		int registId = this.getRegistId(skillId);
		// Only Special and Special2 are accepted, and only for registered skills; anything else
		// gives -1.
		if (0 > registId || (ShotDefine.CommandType.Special != commandType && ShotDefine.CommandType.Special2 != commandType))
		{
			return -1;
		}
		// それぞれ2つずつ持つ想定
		int result = ShotDefine.commandTypeToInt(commandType) + (registId * 2);
		// Each registered skill takes two consecutive command slots. For example, register id 3
		// adds 6 to the base value of the command type.
		return result;
	}

	/// SP用ShotCommandIDを変換する
	public int exCommandToShotCommand(int id)
	{
		int exCommandStart = 11; 
		int exCommandEnd = 64; // よっぽどないと思うが何かの都合でコマンドはここまでにしておく
		if ( exCommandStart < id && id < exCommandEnd)
		{
			// Ids strictly between 11 and 64 fold onto 11 or 12 by parity: 14 gives (14 - 11) % 2
			// + 11 = 12, and 15 gives 11. Ids of 11 or less, or of 64 or more, are returned
			// unchanged.
			int result = (id - exCommandStart) % 2 + exCommandStart;
			return result;
		}
		return id;
	}

	/// @brief 分岐Spスキルを発動して通知するメソッド
	public void activateBranchSp(int index)
	{
		// Activates locally by register id first. The index is sent to others only when the game
		// is online and the unit is the current player.
		this.activate(index);

		// オンラインだったら他プレイヤーに通知する
		if (Battle.Instance.IsOnlineMode && UnitManager.Instance.isCurrentPlayer(this.parentUnit_))
		{
			this.requestBranchSpPacket( index);
		}
	}

	/// @brief 分岐情報送信関数
	private void requestBranchSpPacket( int index )
	{
		// 乱数
		uint seed = 0;
		// Seed handling matches requestDerivedPacket. Only the action type differs.
		PlayerActionCtrl actCtrl = (this.parentUnit_ != null) ? this.parentUnit_.ActionCtrl : null;
		if (null != actCtrl) {
			seed = actCtrl.getRandomSeed(true);
			actCtrl.setRandomSeed(seed);
		}

		// 乱数と自身を送信
		var sync = this.parentUnit_.GetComponent<SynchronizedObject2>();
		if (null != sync)
		{
			sync.requestActionCommand(
				(int)ActionType.SP_SKILL_BRANCH,
				index,
				Vector3.zero,
				seed,
				(int)ActionDirType.NOT_USE);
		}
	}

	/// @brief 分岐情報受信関数
	public void receiveBranchSpPacket(int index)
	{
		// The receiving side runs the same method, which re-sends only when that unit is the
		// current player.
		this.activateBranchSp( index);
	}

	/// <summary>
	/// Returns this instance's single derivation controller, the same one update polls.
	/// </summary>
	public UnitSpDerivedCtrl getSpDerivedCtrl()
	{
		return this.spDerivedCtrl_;
	}

	/// ビームフィニッシュ派生付与:ビーム当たり判定取得関数
	public int getCollisionHitCount()
	{
		return this.spDerivedCtrl_.getCollisionHitCount();
	}

	/// Niceショット必殺技の合図となるTouch入力を検知
	public void fireNiceShotTap ()
	{
		// The tap only counts while a window is open and a nice-shot routine polls it. checkStart
		// clears it when the next window opens.
		this.getSpDerivedCtrl().onNiceShotTap();
	}

	/// 現在がナイスショットのタイミングかどうか判定
	/// @return ナイスショットタイミングならtrue
	public bool isNiceShotTiming ()
	{
		// Returns false whenever the derivation type is not NiceShot, including NiceFinish.
		return this.getSpDerivedCtrl().isNiceShotTiming(this.parentUnit_);
	}

	/// BGMの再生を止めるリクエスト
	public void requestSpStopMusicForce ()
	{
		// 自プレイヤー以外は対象外
		if (false == UnitManager.Instance.isCurrentPlayer(this.parentUnit_)) return;

		// Unlike the event-driven music handlers, there is no supporter check; only the
		// current-player check applies, and the force stop time from the defines table is used.
		float stopTime = Singleton<DefinesTableAccessor>.Instance.spSkillMusicForceStopTime;
		BattleSoundPlayer.Instance.changeStopBgm( stopTime );
	}
}
