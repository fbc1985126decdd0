/*
 * Helper types nested in the scenario player, plus the script-facing voice, tutorial, movie,
 * mini-game and web-view commands. Layout, Theater and Emotion each hold scene objects and an
 * IDisposable, and their destroy methods release both. Emotion loads one prefab per requested id
 * and builds a pool for each. NTOperator runs a list of per-frame NTFunc callbacks that set
 * pending position, scale, rotation and shake values, then writes those values to transforms.
 * Voice calls turn a CRC32 id hash into a voice key through the character and actress tables;
 * coroutine commands yield null each frame until a callback clears their flag.
 */
#pragma warning disable 219

namespace Scenario
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;

	using BestHTTP;

	using Ionic.Zlib;


	using UniRx;


	using Container = Container;

	public partial class ScenarioPlayer : ScenarioPlayerBase
	{
		/// <summary>
		/// Per-script scratch state; reset restores the same values a fresh instance has and reuses
		/// the list instead of allocating a new one.
		/// </summary>
		private class ScriptTmpInfo
		{
			public UserData.Chara character;
			public string focusHandleId = string.Empty;

			public List<uint> ignoreActIdList = new List<uint>();

			public ScriptTmpInfo()
			{
			}

			public void reset()
			{
				this.focusHandleId = string.Empty;
				this.character     = null;
				this.ignoreActIdList.Clear();
			}
		}

		/// <summary>
		/// Being a struct, Layout is copied on assignment, so setMWClone and destroy only take
		/// effect when called on the stored field, not on a local copy.
		/// </summary>
		protected struct Layout
		{
			public AliceLayoutComponents cmpt;

			public Dictionary<string, int> mwCloneCount;

			public IDisposable disp;

			/// <summary>
			/// Creates the map on first use; a repeated target overwrites its earlier count.
			/// </summary>
			public void setMWClone(string target, int count)
			{
				if (null == this.mwCloneCount)
				{
					this.mwCloneCount = new Dictionary<string, int>();
				}
				this.mwCloneCount[target] = count;
			}

			/// <summary>
			/// Closes the log view when escape is tapped while the log toggle is on and the system
			/// buttons accept input; any null link in the chain counts as false.
			/// </summary>
			public void update()
			{
				if(this.cmpt?.SysBtnLsnr?.IsControllableNow ?? false)
				{
					if (this.cmpt?.Footer?.LogToggle?.IsOn ?? false)
					{
						if (this.cmpt.SysBtnLsnr.IsEscapeKeyTapped())
						{
							this.cmpt.Footer.LogToggle.IsOn = false;
						}
					}
				}
			}

			public void destroy()
			{
				if (null != this.mwCloneCount)
				{
					this.mwCloneCount.Clear();
				}

				// The bool cast uses Unity's object test, so an already destroyed component is
				// skipped as well as a null reference.
				if (null != this.cmpt &&
					(bool)this.cmpt.gameObject)
				{
					if (null != this.cmpt.Stage)
					{
						UnityEngine.Object.Destroy(this.cmpt.Stage.gameObject);
					}

					UnityEngine.Object.Destroy(this.cmpt.gameObject);
				}

				// Fields are cleared after release, so a second destroy call finds nothing left to
				// destroy or dispose.
				this.cmpt = null;

				if (null != this.disp)
				{
					this.disp.Dispose();
				}

				this.disp = null;
			}
		}

		/// <summary>
		/// Emotion effect pools keyed by emotion id: callers fill requestList, subscribe to
		/// createPool, then play or stop instances, and lateUpdate advances every pooled instance
		/// each frame.
		/// </summary>
		private class Emotion
		{
			private const int CAP = 4;

			public IDisposable disp;

			public HashSet<uint> requestList = new HashSet<uint>();

			private Dictionary<uint, Container.GameObjPool<EmotionAttitudeControl>> poolList_ = new Dictionary<uint, Container.GameObjPool<EmotionAttitudeControl>>();

			public Emotion()
			{
			}

			public void destroy()
			{
				if (null != this.disp)
				{
					this.disp.Dispose();
				}

				this.requestList.Clear();

				foreach (KeyValuePair<uint, Container.GameObjPool<EmotionAttitudeControl>> kvp in this.poolList_)
				{
					kvp.Value.clear();
				}

				this.poolList_.Clear();
			}

			public UniRx.IObservable<Unit> createPool(UnityEngine.Transform parent)
			{
				Out_EmotionTableAccessor tbl = Singleton<Out_EmotionTableAccessor>.Instance;

				this.poolList_.Clear();

				// One load observable per requested id, each tagged with its id so the pool can be
				// keyed after all loads return.
				var loadStrm = this.requestList.Select(
					a => SceneResources.loadAsync<UnityEngine.GameObject>(tbl.getFileName(a))
						.Select(go => new KeyValuePair<uint, UnityEngine.GameObject>(a, go)))
				.ToArray();

				// Once every load finishes, one pool per loaded prefab is added and set up with a
				// count of 4, and the result emits a single Unit after all setups complete.
				return Observable.Create<Unit>(obs =>
					Observable.WhenAll(loadStrm)
						.SelectMany(kvp => {
							var poolStrmList = kvp.Select(a => {
								this.poolList_.Add(a.Key, new Container.GameObjPool<EmotionAttitudeControl>());
								Container.GameObjPool<EmotionAttitudeControl> pool = this.poolList_[a.Key];
								return pool.setupAsync(4, a.Value, parent, i =>
								{
									// Each instance gets a callback that frees it back into its
									// own pool.
									i.setup(j => pool.free(j as EmotionAttitudeControl, false));
								});
							}).ToArray();
							return Observable.WhenAll(poolStrmList);
						})
						.Select(_ => Unit.Default)
						.Subscribe(obs));
			}

			/// <summary>
			/// Unknown emotion ids do nothing. If the pool has no free instance, freeActiveFirst is
			/// called and allocation is retried once; if that still yields null, nothing plays.
			/// </summary>
			public void play(uint handle, uint emotion, UnityEngine.Transform parent, PageCommon.TheaterStage stage, int selNum)
			{
				Container.GameObjPool<EmotionAttitudeControl> pool = null;
				if (this.poolList_.TryGetValue(emotion, out pool))
				{
					EmotionAttitudeControl ctrl = pool.alloc();
					if (null == ctrl)
					{
						pool.freeActiveFirst();
						ctrl = pool.alloc();
					}

					if (null != ctrl)
					{
						ctrl.reset();
						ctrl.Parent         = parent;
						ctrl.LocalPosition  = ctrl.InitLocalPosition;
						ctrl.LocalScale     = ctrl.InitLocalScale;
						// The instance takes the parent's layer so it matches whatever it is
						// attached to.
						global::Util.ChangeLayer(ctrl.gameObject, parent.gameObject.layer);
						ctrl.setup(stage, handle, selNum);
					}

					ctrl?.playOneShot();
				}
			}

			public void stop(uint handle, uint emotion, UnityEngine.Transform parent)
			{
				Container.GameObjPool<EmotionAttitudeControl> pool = null;

				if (this.poolList_.TryGetValue(emotion, out pool))
				{
					// The array is copied first so stop can change pool.Array without breaking the
					// loop; every instance receives the handle and decides for itself whether it
					// applies.
					EmotionAttitudeControl[] list = pool.Array.ToArray();

					foreach (EmotionAttitudeControl ctrl in list)
					{
						ctrl.stop(handle);
					}
				}
			}

			public void lateUpdate()
			{
				// Every instance in every pool is advanced by the same app delta time.
				float dt = Common.AppTime.DeltaTime;

				foreach (KeyValuePair<uint, Container.GameObjPool<EmotionAttitudeControl>> kvp in this.poolList_)
				{
					foreach (EmotionAttitudeControl ctrl in kvp.Value.Array)
					{
						ctrl.update(dt);
					}
				}
			}
		}

		/// <summary>
		/// deactivate hides the stage and drops its subscription but keeps the ids and object;
		/// destroy also zeroes the ids and destroys the stage object. As a struct, both must be
		/// called on the stored field.
		/// </summary>
		protected struct Theater
		{
			public uint stageName;
			public uint stageId;
			public PageCommon.TheaterStage stage;
			public IDisposable disp;

			public void deactivate()
			{
				this.stage?.gameObject?.SetActive(false);

				if (null != this.disp)
				{
					this.disp.Dispose();
				}

				this.disp = null;
			}

			public void destroy()
			{
				this.stageName = 0;
				this.stageId = 0;

				if (null != this.stage &&
					(bool)this.stage.gameObject)
				{
					UnityEngine.Object.Destroy(this.stage.gameObject);
				}

				this.stage = null;

				if (null != this.disp)
				{
					this.disp.Dispose();
				}

				this.disp = null;
			}
		}

		/// <summary>
		/// Per-object transform animator. Each NTFunc writes into variation_ through the set
		/// methods, and update then applies only the values marked in use. With a ScenarioNode,
		/// position, scale, rotation and shake go to its separate child transforms; otherwise all
		/// four are the object's own transform.
		/// </summary>
		private class NTOperator
		{
			private struct Target
			{
				public UnityEngine.Transform pos;
				public UnityEngine.Transform scale;
				public UnityEngine.Transform rot;
				public UnityEngine.Transform shake;
			}

			private struct Variation
			{
				public UnityEngine.Vector3 pos;
				public UnityEngine.Vector3 scale;
				public UnityEngine.Vector3 rot;
				public UnityEngine.Vector3 shake;
				public bool usePos;
				public bool useScale;
				public bool useRot;
				public bool useShake;
			}

			private List<NTFunc> ntfList_;
			private Variation variation_;
			private Target target_;

			public NTOperator(UnityEngine.GameObject target)
			{
				PageCommon.ScenarioNode node = target.GetComponent<PageCommon.ScenarioNode>();

				if (null == node)
				{
					this.target_.pos   =
					this.target_.scale =
					this.target_.rot   =
					this.target_.shake =
						target.transform;
				}
				else
				{
					this.target_.pos =  node.Position.transform;
					this.target_.scale =  node.Scale.transform;
					this.target_.rot   =  node.Rotate.transform;
					this.target_.shake =  node.Shake.transform;
				}

				this.ntfList_ = new List<NTFunc>();

				// reset gives neutral values: zero offsets, unit scale, nothing marked for use.
				this.reset();
			}

			public void addFunc(NTFunc func)
			{
				this.ntfList_.Add(func);
			}

			public void setStatus(NTFunc.Status status)
			{
				foreach (NTFunc func in this.ntfList_)
				{
					func.status = status;
				}
			}

			/// <summary>
			/// True when any queued function has the attribute; an empty list gives false.
			/// </summary>
			public bool anyAttribute(NTFunc.Attribute attribute)
			{
				return this.ntfList_.Any(a => a.isAttribute(attribute));
			}

			public void reset()
			{
				this.variation_.pos   =
				this.variation_.rot   =
				this.variation_.shake = UnityEngine.Vector3.zero;

				this.variation_.scale = UnityEngine.Vector3.one;

				this.variation_.usePos   =
				this.variation_.useScale =
				this.variation_.useRot   =
				this.variation_.useShake = false;
			}

			public void setPos(UnityEngine.Vector3 v)
			{
				this.variation_.pos = v;
				this.variation_.usePos = true;
			}

			public void setScale(UnityEngine.Vector3 v)
			{
				this.variation_.scale = v;
				this.variation_.useScale = true;
			}

			public void setRot(UnityEngine.Vector3 v)
			{
				this.variation_.rot = v;
				this.variation_.useRot = true;
			}

			public void setShake(UnityEngine.Vector3 v)
			{
				this.variation_.shake = v;
				this.variation_.useShake = true;
			}

			/// <summary>
			/// Returns early with no functions unless forced. Functions run newest first, walking
			/// backwards so RemoveAt does not skip entries; a function returning true is finished
			/// and removed.
			/// </summary>
			public void update(bool forceUpdate = false)
			{
				if (!forceUpdate && this.ntfList_.Count <= 0)
				{
					return;
				}

				for (int i = this.ntfList_.Count - 1; 0 <= i; --i)
				{
					if (this.ntfList_[i].func.Invoke(this.ntfList_[i].status))
					{
						this.ntfList_.RemoveAt(i);
					}
				}

				// When position and shake share one transform, shake is added on top of position
				// so neither overwrites the other. If only shake is set, the current local
				// position is captured as the base first: base (1,0,0) with shake (0,0.2,0) gives
				// (1,0.2,0), and that base stays until reset.
				if (this.target_.pos == this.target_.shake)
				{
					if (this.IsUpdatePos || this.IsUpdateShake)
					{
						if (!this.IsUpdatePos &&
							this.IsUpdateShake)
						{
							this.setPos(this.target_.pos.localPosition);
						}

						this.target_.pos.localPosition =
							this.variation_.pos + (!this.IsUpdateShake ? UnityEngine.Vector3.zero : this.variation_.shake);
					}
				}
				else
				{
					if (this.IsUpdatePos)
					{
						this.target_.pos.localPosition = this.variation_.pos;
					}

					if (this.IsUpdateShake)
					{
						this.target_.shake.localPosition = this.variation_.shake;
					}
				}

				if (this.IsUpdateScale)
				{
					this.target_.scale.localScale = this.variation_.scale;
				}

				if (this.IsUpdateRot)
				{
					this.target_.rot.localRotation = UnityEngine.Quaternion.Euler(this.variation_.rot);
				}

				// Once all functions have finished, the variation is reset so stale values are not
				// carried into the next set of functions.
				if (this.ntfList_.Count <= 0)
				{
					this.reset();
				}
			}

			/// <summary>
			/// True with no functions left, or when the position transform is null or destroyed
			/// (Unity's == treats both as null).
			/// </summary>
			public bool IsDisused
			{
				get
				{
					return this.ntfList_.Count <= 0 ||
						null == this.target_.pos;
				}
			}

			/// <summary>
			/// Each IsUpdate property needs both its use flag and a live target transform.
			/// </summary>
			private bool IsUpdatePos
			{
				get
				{
					return this.variation_.usePos && (null != this.target_.pos);
				}
			}

			private bool IsUpdateScale
			{
				get
				{
					return this.variation_.useScale && (null != this.target_.scale);
				}
			}

			private bool IsUpdateRot
			{
				get
				{
					return this.variation_.useRot && (null != this.target_.rot);
				}
			}

			private bool IsUpdateShake
			{
				get
				{
					return this.variation_.useShake && (null != this.target_.shake);
				}
			}
		}

		/// <summary>
		/// A per-frame callback with an id: func receives the current status and returns true once
		/// it is finished. The two-argument constructor defaults the attribute to NoSkip.
		/// </summary>
		private class NTFunc
		{
			public enum Status
			{
				Play,
				Stop,
				Skip,
			}

			[Flags]
			public enum Attribute
			{
				None	= 0,
				NoSkip	= 1 << 0,
			}

			public readonly uint id;
			public readonly Func<Status, bool> func;
			public Status status;
			public Attribute attribute;

			public NTFunc(uint id, Func<Status, bool> func)
			{
				this.id        = id;
				this.attribute = Attribute.NoSkip;
				this.func      = func;
				this.status    = Status.Play;
			}

			public NTFunc(uint id, Attribute attribute, Func<Status, bool> func)
			{
				this.id        = id;
				this.attribute = attribute;
				this.func      = func;
				this.status    = Status.Play;
			}

			/// <summary>
			/// True when every stored flag is also in the query: stored NoSkip with query NoSkip
			/// gives NoSkip == NoSkip, true; query None gives None == NoSkip, false; stored None is
			/// always false.
			/// </summary>
			public bool isAttribute(Attribute attribute)
			{
				if (Attribute.None == this.attribute)
				{
					return false;
				}

				return attribute == (this.attribute | attribute);
			}

			public static bool isSkip(Status status)
			{
				return Status.Skip == status;
			}

			/// <summary>
			/// Skip counts as a stop, so code that handles stop also covers skip.
			/// </summary>
			public static bool isStop(Status status)
			{
				return Status.Stop == status || isSkip(status);
			}
		}

		/// <summary>
		/// Reports whether the pointer is inside any registered graphic, keyed by hash; with active
		/// false it always reports no input. add replaces an existing entry for the same hash.
		/// </summary>
		protected class InputChecker
		{
			public bool active = true;

			private Dictionary<uint, UI.UIGraphicPointerInsideChecker> map_
				= new Dictionary<uint, UI.UIGraphicPointerInsideChecker>();

			public InputChecker()
			{
			}

			public bool IsInput()
			{
				if (!this.active)
				{
					return false;
				}

				bool res = false;

				foreach (KeyValuePair<uint, UI.UIGraphicPointerInsideChecker> kvp in this.map_)
				{
					// A null checker counts as outside; the loop stops at the first inside hit.
					res = kvp.Value?.IsPointerInside ?? false;

					if (res)
					{
						break;
					}
				}

				return res;
			}

			public void add(uint hash, UI.UIGraphicPointerInsideChecker ic)
			{
				if (this.map_.ContainsKey(hash))
				{
					this.map_[hash] = ic;
				}
				else
				{
					this.map_.Add(hash, ic);
				}
			}

			public void remove(uint hash)
			{
				this.map_.Remove(hash);
			}

			public void clear()
			{
				this.map_.Clear();
			}
		}

		/// <summary>
		/// NPC hashes release a cue sheet by their voice id. Other hashes are mapped to a voice key
		/// the way playVoice maps them, then that asset is removed. The pending load handle is then
		/// looked up with the mapped hash, or with the original hash for NPCs.
		/// </summary>
		protected virtual void removeVoice(uint hash)
		{
			Chara_BaseTableAccessor tblChara = Singleton<Chara_BaseTableAccessor>.Instance;
			NpcTableAccessor tblNpc = Singleton<NpcTableAccessor>.Instance;
			ActressTableAccessor tblActress = Singleton<ActressTableAccessor>.Instance;
			Actress_VoiceTableAccessor tblVoice = Singleton<Actress_VoiceTableAccessor>.Instance;

			if (tblNpc.containsKeyHash(hash))
			{
				string voiceId = tblNpc.getVoiceId(hash);
				Sound.AliceVoicePlayer.Instance?.removeVoiceAssetCueSheet(voiceId);
			}
			else
			{
				if(!tblVoice.containsKeyHash(hash))
				{
					if(tblChara.containsKeyHash(hash))
					{
						hash = tblChara.getExActressId(hash);
					}
					else if (tblActress.containsKeyHash(hash))
					{
						hash = tblActress.getDefaultExId(hash);
					}
				}
				Sound.AliceVoicePlayer.Instance?.removeVoiceAsset(hash, VoiceAssetType);
			}

			UniRx.SerialDisposable work = null;
			if(this.voiceLoadHandle_.TryGetValue(hash, out work))
			{
				// Setting a SerialDisposable's Disposable disposes the current load before the
				// entry is removed.
				work.Disposable = null;
				this.voiceLoadHandle_.Remove(hash);
			}
		}

		/// <summary>
		/// Disposes every pending load, then asks the player to drop all voice assets.
		/// </summary>
		private void removeAllVoice()
		{
			foreach (KeyValuePair<uint, UniRx.SerialDisposable> kvp in this.voiceLoadHandle_)
			{
				kvp.Value?.Dispose();
			}
			this.voiceLoadHandle_.Clear();

			Sound.AliceVoicePlayer.Instance?.removeVoiceAssetAll();
		}

		/// <summary>
		/// Script-facing form. The CRC32 hash of the id is used as is if it is a voice table key.
		/// Otherwise a character key becomes its ex actress id, an actress key its default ex id,
		/// and anything also missing from the situation table goes through calcExId on the string.
		/// The player's handle is returned wrapped for the script.
		/// </summary>
		protected virtual ScrArg playVoice(ScrArg argId, ScrArg argVoiceId)
		{
			string id = argId.Str;
			uint hash = PMath.CRC32.compute(id);

			Chara_BaseTableAccessor tblChara = Singleton<Chara_BaseTableAccessor>.Instance;
			ActressTableAccessor tblActress = Singleton<ActressTableAccessor>.Instance;
			Actress_Voice_SituationTableAccessor tblVoiceSit = Singleton<Actress_Voice_SituationTableAccessor>.Instance;
			Actress_VoiceTableAccessor tblVoice = Singleton<Actress_VoiceTableAccessor>.Instance;

			if (!tblVoice.containsKeyHash(hash))
			{
				if (tblChara.containsKeyHash(hash))
				{
					hash = tblChara.getExActressId(hash);
				}
				else if (tblActress.containsKeyHash(hash))
				{
					hash = tblActress.getDefaultExId(hash);
				}
				else if(!tblVoiceSit.containsKeyHash(hash))
				{
					hash = this.calcExId(id);
				}
			}

			return ScrArg.ret(Sound.AliceVoicePlayer.Instance.playVoice(hash, VoiceAssetType, argVoiceId.Str));
		}

		/// <summary>
		/// Same resolution as the script form, but returns the raw handle.
		/// </summary>
		public virtual int playVoice(string id, string voiceId)
		{
			uint hash = PMath.CRC32.compute(id);

			Chara_BaseTableAccessor tblChara = Singleton<Chara_BaseTableAccessor>.Instance;
			ActressTableAccessor tblActress = Singleton<ActressTableAccessor>.Instance;
			Actress_Voice_SituationTableAccessor tblVoiceSit = Singleton<Actress_Voice_SituationTableAccessor>.Instance;
			Actress_VoiceTableAccessor tblVoice = Singleton<Actress_VoiceTableAccessor>.Instance;

			if (!tblVoice.containsKeyHash(hash))
			{
				if (tblChara.containsKeyHash(hash))
				{
					hash = tblChara.getExActressId(hash);
				}
				else if (tblActress.containsKeyHash(hash))
				{
					hash = tblActress.getDefaultExId(hash);
				}
				else if (!tblVoiceSit.containsKeyHash(hash))
				{
					hash = this.calcExId(id);
				}
			}

			return Sound.AliceVoicePlayer.Instance.playVoice(hash, VoiceAssetType, voiceId);
		}

		/// <summary>
		/// Takes an already hashed id, so there is no string for calcExId and no situation-table
		/// step; unknown hashes pass through unchanged.
		/// </summary>
		public virtual int playVoice(uint hash, string voiceId)
		{
			Chara_BaseTableAccessor tblChara = Singleton<Chara_BaseTableAccessor>.Instance;
			ActressTableAccessor tblActress = Singleton<ActressTableAccessor>.Instance;
			Actress_Voice_SituationTableAccessor tblVoiceSit = Singleton<Actress_Voice_SituationTableAccessor>.Instance;
			Actress_VoiceTableAccessor tblVoice = Singleton<Actress_VoiceTableAccessor>.Instance;

			if (!tblVoice.containsKeyHash(hash))
			{
				if (tblChara.containsKeyHash(hash))
				{
					hash = tblChara.getExActressId(hash);
				}
				else if (tblActress.containsKeyHash(hash))
				{
					hash = tblActress.getDefaultExId(hash);
				}
			}

			return Sound.AliceVoicePlayer.Instance.playVoice(hash, VoiceAssetType, voiceId);
		}

		private void stopVoice(ScrArg argHandleId)
		{
			Sound.AliceVoicePlayer.Instance.stopVoice(argHandleId.I32);
		}

		private void stopAllVoice()
		{
			Sound.AliceVoicePlayer.Instance.stopVoiceAll();
		}

		/// <summary>
		/// True while the current main tutorial progress still has a next step.
		/// </summary>
		private ScrArg isTutorial()
		{
			return ScrArg.ret(null != UserStatus.Instance.tutorialData.CurMainProg.Next);
		}

		private ScrArg isTutorialFinished(ScrArg argId)
		{
			return ScrArg.ret(UserStatus.Instance.tutorialData.isFinishedFlag(argId.Str));
		}

		/// <summary>
		/// Reopens the name entry until the server accepts a name. The last yielded value is the
		/// stored name, read from Current. wait is cleared by success or by the error dialog's
		/// callback, so each pass waits for one of those.
		/// </summary>
		private IEnumerator openSetUserNameWindow()
		{
			var us = UserStatus.Instance;
			bool submit = false;

			// Dialogs go to the window root, or to the root that ignores the safe area when there
			// is no window root; the action runs from the dialog's callback.
			Action<string, Action> onError = (msgId, action) =>
			{
				Sub.UI.SimpleWindow.SimpleDialog.createOk(
					this.layout_.cmpt?.WindowRoot ?? this.layout_.cmpt?.IgnoreSafeAreaRoot,
					string.Empty,
					Configs.getMessageStr(msgId),
					_ => { action?.Invoke(); return true; });
			};

			while (true)
			{
				var wait = true;

				Pages.Frame.HomeTop.CfgMenu.TextEntry.Body.createForTutorial(
					this.layout_.cmpt?.WindowRoot ?? this.layout_.cmpt?.IgnoreSafeAreaRoot,
					Pages.Frame.HomeTop.CfgMenu.TextEntry.Body.Mode.Name,
					string.Empty,
					text =>
					{
						string dummyAvoidReSharper = text.Trim();

						// Blank or whitespace-only input is rejected locally without a request;
						// the untrimmed text is what gets sent.
						if (string.IsNullOrEmpty(dummyAvoidReSharper))
						{
							onError("SYSTEM_MSG_EMPTY_CHANGE_NAME", () => { wait = false; });
						}
						else
						{
							var ldHdl = Common.LoadingEffect.play(Common.LoadingEffect.Type.Connecting);

							var toSend = new Dictionary<string, object>();
							toSend.Add("new_name", text);

							WebApi.Caller.api_user_set_name(toSend)
								.Subscribe(res =>
								{
									if (res.Result.Status == 0)
									{
										// Status 0 is success; the server's profile name is
										// preferred, with the typed text used when no profile
										// comes back.
										string name = res.Result.Profile==null ? text : res.Result.Profile.Name;

										us.userData.setName(name);
										submit = true;
										wait = false;
									}
									else
									{
										onError("SYSTEM_MSG_ERROR_CHANGE_NAME", () => { wait = false; });
									}

									ldHdl.Dispose();
								});
						}
					});

				while (wait)
				{
					yield return null;
				}

				if (submit)
				{
					break;
				}
			}

			yield return us.userData.Name;
		}

		/// <summary>
		/// Plays a movie under MovieRoot, or under the game object if there is none, and waits
		/// until movieDisp_ is empty. Completion, error, a confirmed skip or outside disposal
		/// empties it. The movie's pointer checker is registered under the path hash while it
		/// plays.
		/// </summary>
		private IEnumerator playMovie(ScrArg id)
		{
			string assetPath = Configs.AssetPathConverter.convertPath(id.Str);
			string path = Configs.AssetPathConverter.convertPath(id.Str, null, true);
			
			UnityEngine.GameObject root = Foreground.Instance.MovieRoot;
			if (null == root)
			{
				root = Game.Instance?.gameObject;
			}
			
			if (null != root)
			{
				IO.Loader.DownLoadStatus status = null;

				UniRx.SingleAssignmentDisposable dispoise = new UniRx.SingleAssignmentDisposable();
				this.movieDisp_.Disposable = dispoise;

				// Disposing the composite ends the load subscription and runs the cleanup that
				// empties movieDisp_ and deletes the player; the empty field is what ends the wait
				// loop.
				dispoise.Disposable = new CompositeDisposable(
					Common.Movie.Player.loadAndPlay(path, root.transform, status, Singleton<IO.AssetDataBase>.Instance.getParam(assetPath)).Subscribe(_ =>
					{
						Common.Movie.Player.delete();
						dispoise.Dispose();
					},ex=>
					{
						dispoise.Dispose();
					}),
					Disposable.Create(() =>
					{
						this.movieDisp_.Disposable = null;
						Common.Movie.Player.delete();
					}));

				uint hash = PMath.CRC32.compute(path);

				this.inputChecker_.add(hash, Common.Movie.Player.getInsideChecker());

				while (null != this.movieDisp_.Disposable)
				{
					// A short tap during playback pauses the movie and asks whether to skip: yes
					// empties movieDisp_, which stops playback, and the other two callbacks
					// resume.
					if (!Common.Movie.Player.IsPause &&
						this.fingerInput_.IsLastTapped)
					{
						if (this.fingerInput_.LastTappedParam.isShortTap)
						{
							Common.Movie.Player.pause(true);
							Sub.UI.SimpleWindow.SimpleDialog.createYesNo(
								(UnityEngine.RectTransform)root.transform,
								null,
								Configs.getMessageStr("SYSTEM_MSG_SKIP_MOVIE"),
								a =>
								{
									// yes
									this.movieDisp_.Disposable = null;

									return (bool)a;
								},
								a =>
								{
									// no
									Common.Movie.Player.pause(false);

									return (bool)a;
								},
								_ =>
								{
									Common.Movie.Player.pause(false);

									return true;
								},
								root.layer);
						}
					}
					yield return null;
				}
				this.inputChecker_.remove(hash);
			}
		}

		/// <summary>
		/// Runs createObject to completion while forwarding its yields, then sets up the created
		/// object's MiniGame.Base with this player.
		/// </summary>
		private IEnumerator setupMiniGame(ScrArg argHandleId, ScrArg argMinigameId, ScrArg argNodeId)
		{
			uint handleId = Util.convArgtoHash(argHandleId);
			uint nodeId = Util.convArgtoHash(argNodeId);

			var strm = this.createObject(handleId, argMinigameId.Str, nodeId, Character.AnyObject.ObjType.MiniGame);
			while (strm.MoveNext()) yield return strm.Current;

			MiniGame.Base minigame = this.otherModels_[handleId].Obj.GetComponent<MiniGame.Base>();
			if (null == minigame)
			{
				Diagnostics.Error.stop(System.Reflection.MethodBase.GetCurrentMethod().Name + "MiniGameの取得に失敗。");
			}
			minigame.setup(this);
		}

		/// <summary>
		/// Unknown handles are ignored. The mini-game gets delete before its object is destroyed,
		/// and an object without one is still destroyed.
		/// </summary>
		private void deleteMiniGame(ScrArg argHandleId)
		{
			uint handleId = Util.convArgtoHash(argHandleId);

			if (!this.otherModels_.ContainsKey(handleId))
			{
				return;
			}

			var objItem = this.otherModels_[handleId];
			MiniGame.Base minigame = objItem.Obj.GetComponent<MiniGame.Base>();
			minigame?.delete();

			this.destroyObject(handleId);
		}

		/// <summary>
		/// Waits with no timeout until the web view's callback fires.
		/// </summary>
		private IEnumerator openWebView(ScrArg url, ScrArg title)
		{
			var path = url.Str;
			var ttl = title.Str;

			bool wait = true;

			WebView.Manager.create(path, ttl, _ => { wait = false; }, true);

			while (wait)
			{
				yield return null;
			}
		}
	}
}
#pragma warning restore 219
