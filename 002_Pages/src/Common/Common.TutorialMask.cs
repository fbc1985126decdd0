/*
 * Shows tutorial guidance on top of the UI. It can show a pointing arrow, a character message box
 * (Hitokoe) or a scripted scenario (ScHitokoe), and it can wait between tutorial steps. Each show
 * call returns an IObservable<Unit> that completes when the player closes that element, so callers
 * chain steps with SelectMany. Root keeps at most one live instance of each element kind and hides
 * the previous one before creating the next. Hitokoe chains are read from the hitokoe table and
 * gated by tutorial flags, so each flagged entry is shown once. Target and TargetComp find the UI
 * objects an arrow points at.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Common
{
	namespace TutorialMask
	{
		/// <summary>
		/// Scene-wide host for tutorial overlays, reached through the static Instance that Awake
		/// sets and OnDestroy clears. All elements are created as children of its own
		/// rectTransform.
		/// </summary>
		[AddComponentMenu("Common/TutorialMask/Root")]
		public class Root : MonoBehaviourEx
		{
			/// <summary>
			/// Prefabs cloned on every show call. A fresh instance is created each time rather than
			/// reused.
			/// </summary>
			[SerializeField]
			private Arrow arrowPrefab_;
			[SerializeField]
			private Hitokoe hitokoePrefab_;
			[SerializeField]
			private ScHitokoe scHitokoePrefab_;
			///----------------------------------------------------------------------
			private Arrow arrow_ = null;
			/// <summary>
			/// References to the currently shown elements. The show methods replace them, and
			/// Update nulls them once Unity reports the objects destroyed.
			/// </summary>
			private Hitokoe hitokoe_ = null;
			private ScHitokoe scHitokoe_ = null;
			///----------------------------------------------------------------------
			private IDisposable ldFxHdl_ = null;
			///----------------------------------------------------------------------
			public static Root Instance { get; private set; }
			/// <summary>
			/// Rows are keyed by a uint id, which is the CRC32 of the string id when a string
			/// overload is used.
			/// </summary>
			private static Tutorial_HitokoeTableAccessor HitokoeTbl { get { return Singleton<Tutorial_HitokoeTableAccessor>.Instance; } }
			///----------------------------------------------------------------------
			public IObservable<Unit> showArrow(Target target, string desc, bool hFlip, Arrow.Mode mode = Arrow.Mode.Block)
			{
				// The showArrow overloads differ only in the kind of target passed to Arrow.setup.
				// showArrowCore does the instancing and bookkeeping, and setup receives the
				// completion callback.
				return showArrowCore((arw, cb) =>
				{
					arw.setup(target, desc, hFlip, mode, cb);
				});
			}
			public IObservable<Unit> showArrow(global::UI.UIFlipButton target, string desc, bool hFlip, Arrow.Mode mode = Arrow.Mode.Block)
			{
				return showArrowCore((arw, cb) =>
				{
					arw.setup(target, desc, hFlip, mode, cb);
				});
			}
			public IObservable<Unit> showArrow(Common.CatalogHolder.Elem target, string desc, bool hFlip, Arrow.Mode mode = Arrow.Mode.Block)
			{
				return showArrowCore((arw, cb) =>
				{
					arw.setup(target, desc, hFlip, mode, cb);
				});
			}
			public IObservable<Unit> showArrow<T>(Sub.UI.FastScrollHolder.ElementBase<T> target, string desc, bool hFlip, Arrow.Mode mode = Arrow.Mode.Block) where T : class
			{
				return showArrowCore((arw, cb) =>
				{
					arw.setup(target, desc, hFlip, mode, cb);
				});
			}
			public IObservable<Unit> showArrow(Common.UI.TabButton.Elem target, string desc, bool hFlip, Arrow.Mode mode = Arrow.Mode.Block)
			{
				return showArrowCore((arw, cb) =>
				{
					arw.setup(target, desc, hFlip, mode, cb);
				});
			}
			public IObservable<Unit> showArrow(string desc)
			{
				// Text-only arrow with no target. The completion callback is not passed on, so
				// completion depends on showArrowCore's second delegate rather than on Arrow.
				return showArrowCore((arw, cb) =>
				{
					arw.setup(desc);
				});
			}
			///----------------------------------------------------------------------
			[Obsolete]
			public IObservable<Unit> showHitokoe_OLD(string charaId, string msg)
			{
				return showHitokoe_OLD(charaId, new string[] { msg });
			}
			[Obsolete]
			public IObservable<Unit> showHitokoe_OLD(string charaId, string[] msgLst)
			{
				// Each message key gets the "TUTO_MSG_" prefix, and the icon comes from the
				// character table instead of the hitokoe table.
				return showHitokoe(Singleton<Chara_BaseTableAccessor>.Instance.getIcon2(charaId), msgLst.Select(i => "TUTO_MSG_" + i).ToArray());
			}

			public IObservable<Unit> showHitokoe(string hitokoeId)
			{
				// String ids are hashed with CRC32, so the table must be keyed by the same hash of
				// the same string.
				return showHitokoe(PMath.CRC32.compute(hitokoeId));
			}

			public IObservable<Unit> showHitokoe(uint hitokoeId)
			{
				// This check marks the flag as finished as soon as the method is called, before
				// anything is shown or subscribed. A second call with the same flagged id returns
				// an empty completion.
				if (checkAndSetTutoFlag(HitokoeTbl.getTutoFlagId(hitokoeId)))
				{
					return Observable.ReturnUnit();
				}

				// Rows link through nextId, and 0 ends the chain. For example, A (next B) and then
				// B (next 0) shows A, then B, then completes. B's flag is checked only after A is
				// closed, because the recursive call sits inside SelectMany.
				var nextId = HitokoeTbl.getNextId(hitokoeId);
				var scenarioId = HitokoeTbl.getScenarioId(hitokoeId);
				// A row with a scenario id plays that script at its label. Otherwise the row's
				// icon and message list go into a plain Hitokoe box.
				if (string.IsNullOrEmpty(scenarioId))
				{
					return showHitokoe(HitokoeTbl.getIcon(hitokoeId), HitokoeTbl.getMessage(hitokoeId).toArray())
						.SelectMany(_ => nextId == 0u ? Observable.ReturnUnit() : showHitokoe(nextId));
				}
				else
				{
					return playHitokoeScript(scenarioId, HitokoeTbl.getScenarioLabel(hitokoeId))
						.SelectMany(_ => nextId == 0u ? Observable.ReturnUnit() : showHitokoe(nextId));
				}
			}

			public IObservable<Unit> showHitokoe(string iconName, string msg)
			{
				return showHitokoe(iconName, new string[] { msg });
			}
			public IObservable<Unit> showHitokoe(string iconName, string[] msgLst)
			{
				// Hiding the old box and creating the new one both happen when this method is
				// called, not on subscribe. Setup then runs on subscribe against whatever hitokoe_
				// holds at that moment.
				if (hitokoe_ != null) { hitokoe_.hide(); }
				///--------------------------------------------------------------
				hitokoe_ = Instantiate<Hitokoe>(hitokoePrefab_, rectTransform, false);
				return RxEx.makeFromCB(cb =>
				{
					hitokoe_.setup(Game.TexManager, iconName, msgLst, cb);
				});
			}
			public IObservable<Unit> playHitokoeScript(string scriptName, string scriptLabel)
			{
				// Follows the same replace-then-instantiate pattern as showHitokoe, using the
				// scenario prefab.
				if (scHitokoe_ != null) { scHitokoe_.hide(); }
				///--------------------------------------------------------------
				scHitokoe_ = Instantiate<ScHitokoe>(scHitokoePrefab_, rectTransform, false);
				return RxEx.makeFromCB(cb =>
				{
					scHitokoe_.setup(Game.TexManager, scriptName, scriptLabel, cb);
				});
			}
			[Obsolete]
			public IObservable<Unit> showHitokoeWithArrow_OLD(string charaId, string[] msgLst, Target target, bool hFlip)
			{
				return showHitokoeWithArrow(Singleton<Chara_BaseTableAccessor>.Instance.getIcon2(charaId), msgLst.Select(i => "TUTO_MSG_" + i).ToArray(), target, hFlip);
			}
			public IObservable<Unit> showHitokoeWithArrow(string iconName, string msg, Target target, bool hFlip)
			{
				return showHitokoeWithArrow(iconName, new string[] { msg }, target, hFlip);
			}
			public IObservable<Unit> showHitokoeWithArrow(string iconName, string[] msgLst, Target target, bool hFlip)
			{
				// The message is only prepared here. The arrow, however, is subscribed
				// immediately, so it appears before the caller subscribes to the result.
				var showHb = showHitokoe(iconName, msgLst);
				var hdl = new SerialDisposable();
				// OnlyArrow mode with a null description draws just the pointer next to the
				// message box.
				hdl.Disposable = showArrow(target, null, hFlip, Arrow.Mode.OnlyArrow).Subscribe();
				// The arrow subscription is disposed when the message sequence emits, and also
				// through fookStopStream's callback, so the arrow does not outlive the box.
				return showHb.Do(_ => hdl.Dispose()).fookStopStream(() => hdl.Dispose());
			}
			///----------------------------------------------------------------------
			public Func<Unit, IObservable<Unit>> blockWaitSt(Double sec, System.Action proc)
			{
				return blockWaitSt(sec, () =>
				{
					proc();
					return Observable.ReturnUnit();
				});
			}
			public Func<Unit, IObservable<Unit>> blockWaitSt(Double sec, Func<IObservable<Unit>> proc = null)
			{
				// Returns a step function for SelectMany chains. The wait starts only when the
				// resulting observable is subscribed.
				return _ =>
				{
					// A Clear loading effect plays for the whole wait. After sec seconds it is
					// disposed, one Unit is emitted, and the sequence completes. For example, 0.3
					// gives a 0.3-second pause.
					var setup = Observable.Create<Unit>(obs =>
					{
						var ldFxHdl = new SerialDisposable();
						ldFxHdl.Disposable = LoadingEffect.play(LoadingEffect.Type.Clear);
						var d = new SerialDisposable();
						d.Disposable = Observable.Timer(TimeSpan.FromSeconds(sec)).Subscribe(__ =>
						{
							ldFxHdl.Dispose();
							obs.OnNext(Unit.Default);
							obs.OnCompleted();
						}, e =>
						{
							ldFxHdl.Dispose();
						});
						// Disposing the subscription early stops the timer and ends the loading
						// effect together.
						return new CompositeDisposable(d, ldFxHdl);
					});
					///----------------------------------------------------------
					if (proc != null) { setup = setup.SelectMany(__ => proc()); }
					///----------------------------------------------------------
					return setup;
				};
			}
			public Func<Unit, IObservable<Unit>> blockWaitSt<T>(Func<IObservable<Unit>> proc = null) where T : UnityEngine.Component
			{
				return _ =>
				{
					var setup = Observable.Create<Unit>(obs =>
					{
						var ldFxHdl = new SerialDisposable();
						ldFxHdl.Disposable = LoadingEffect.play(LoadingEffect.Type.Clear);
						var d = new SerialDisposable();
						// Polls every frame until some component of type T exists under the root
						// of Game.Instance's transform. This makes the step wait for a screen to
						// be built instead of waiting a fixed time.
						d.Disposable = this.UpdateAsObservable().Subscribe(__ =>
						{
							// TargetComp.Comp is null while no matching component is found.
							var tgC = Target.find<T>();
							if (tgC.Comp != null)
							{
								ldFxHdl.Dispose();
								obs.OnNext(Unit.Default);
								obs.OnCompleted();
							}
						}, e =>
						{
							ldFxHdl.Dispose();
						});
						return new CompositeDisposable(d, ldFxHdl);
					});
					///----------------------------------------------------------
					if (proc != null) { setup = setup.SelectMany(__ => proc()); }
					///----------------------------------------------------------
					return setup;
				};
			}
			public IObservable<Unit> advanceMainTutoStep()
			{
				var td = UserStatus.Instance.tutorialData;
				// Local progress advances when this method is called, before the request is sent
				// and whether or not it succeeds. The server then receives the new step index.
				td.advanceMainNext();
				return Observable.Create<Unit>(obs =>
				{
					var param = new Dictionary<string, object>{
						{"step", td.CurMainProg.StepIdx}
					};
					// The request is made on each subscription. The inventory from the response is
					// applied before the Unit is passed on.
					return WebApi.Caller.api_user_set_tutorial_step(param, null)
					   .Select(r =>
					   {
						   UserStatus.Instance.updateUserParams(r.Result.Inventory, null, null);
						   return Unit.Default;
					   })
					   .Subscribe(obs);
				});
			}
			public IObservable<Unit> advanceFroTutoStep()
			{
				var td = UserStatus.Instance.tutorialData;
				td.advanceFroNext();
				return Observable.Create<Unit>(obs =>
				{
					// This is the frontier counterpart of advanceMainTutoStep, using frontier
					// progress and the frontier endpoint.
					var param = new Dictionary<string, object>{
						{"step", td.CurFroProg.StepIdx}
					};
					return WebApi.Caller.api_user_set_frontier_tutorial_step(param, null)
					   .Select(r =>
					   {
						   UserStatus.Instance.updateUserParams(r.Result.Inventory, null, null);
						   return Unit.Default;
					   })
					   .Subscribe(obs);
				});
			}
			public void setDisblBtnHitokoe(global::UI.UIButtonEx btn, string hitokoeId)
			{
				setDisblBtnHitokoe(btn, PMath.CRC32.compute(hitokoeId));
			}

			public void setDisblBtnHitokoe(global::UI.UIButtonEx btn, uint hitokoeId)
			{
				// Fires when a disabled button is clicked. With a flagged id the message appears
				// only on the first such click, because checkAndSetTutoFlag marks the flag.
				btn.OnClickDisabled.AddListener(() =>
				{
					if (checkAndSetTutoFlag(HitokoeTbl.getTutoFlagId(hitokoeId))) { return; }
					Sound.Player.playSE("button_disable");
					// The subscription is bound to this Root's GameObject, so destroying Root
					// cancels a pending 0.3-second wait.
					blockWaitSt(0.3f, () => showHitokoe(HitokoeTbl.getIcon(hitokoeId), HitokoeTbl.getMessage(hitokoeId).toArray()))(Unit.Default).Subscribe().AddTo(gameObject);
				});
			}
			public void setDisblBtnHitokoe(global::UI.UIButtonEx btn, string iconName, string msg)
			{
				setDisblBtnHitokoe(btn, iconName, new string[] { msg });
			}
			public void setDisblBtnHitokoe(global::UI.UIButtonEx btn, string iconName, string[] msgLst)
			{
				btn.OnClickDisabled.AddListener(() =>
				{
					Sound.Player.playSE("button_disable");
					// There is no flag gate here, so every disabled click plays the sound and
					// shows the message again.
					blockWaitSt(0.3f, () => showHitokoe(iconName, msgLst))(Unit.Default).Subscribe().AddTo(gameObject);
				});
			}
			///----------------------------------------------------------------------
			public void forceHideAll()
			{
				// This only hides the elements. The references are dropped later by Update once
				// the objects are destroyed.
				if (arrow_ != null) { arrow_.hide(); }
				if (hitokoe_ != null) { hitokoe_.hide(); }
				if (scHitokoe_ != null) { scHitokoe_.hide(); }
			}
			///----------------------------------------------------------------------
			void Awake()
			{
				Instance = this;
			}
			void OnDestroy()
			{
				Instance = null;
				if (ldFxHdl_ != null) { ldFxHdl_.Dispose(); }
				ldFxHdl_ = null;
			}
			void Update()
			{
				// Unity's overloaded == treats destroyed objects as null, so these checks clear
				// references to elements that were destroyed after closing.
				if ((arrow_ == null) ||
					(arrow_.gameObject == null))
				{
					arrow_ = null;
				}
				if ((hitokoe_ == null) ||
					(hitokoe_.gameObject == null))
				{
					hitokoe_ = null;
				}
				if ((scHitokoe_ == null) ||
					(scHitokoe_.gameObject == null))
				{
					scHitokoe_ = null;
				}
			}
			///----------------------------------------------------------------------
			private IObservable<Unit> showArrowCore(Action<Arrow, Action> setupProc)
			{
				// The previous arrow is hidden when the method is called, so only one arrow is
				// shown at a time.
				if (arrow_ != null) { arrow_.hide(); }
				///--------------------------------------------------------------
				var arw = Instantiate<Arrow>(arrowPrefab_, rectTransform, false);
				// The local arw is captured for the cleanup delegate, which is separate from the
				// field.
				arrow_ = arw;
				return RxEx.makeFromCB(cb =>
				{
					setupProc(arw, cb);
				}, () =>
				{
					// Clears arrow_ only if it still points at this arrow. A newer arrow created
					// in the meantime keeps its reference.
					if (arw == arrow_) { arrow_ = null; }
					if (arw != null) { arw.hide(); }
				});
			}
			private bool checkAndSetTutoFlag(uint tutoFlagId)
			{
				// Flag 0 means the entry is not tracked, so it always returns false and the entry
				// is shown every time. Otherwise the first call marks the flag and returns false,
				// and later calls return true.
				if (tutoFlagId != 0u)
				{
					if (UserStatus.Instance.tutorialData.isFinishedFlag(tutoFlagId)) { return true; }
					///------------------------------------------------------
					UserStatus.Instance.tutorialData.finishFlag(tutoFlagId);
				}
				return false;
			}
		}
		///----------------------------------------------------------------------
		[AddComponentMenu("Common/TutorialMask/ScHitokoe")]
		public class ScHitokoe : MonoBehaviourEx
		{
			/// <summary>
			/// A scenario player placed inside the prefab. Its completion callback destroys this
			/// object.
			/// </summary>
			[SerializeField]
			private Scenario.ScenarioPlayerTutorial scenarioPlayer_;

			///----------------------------------------------------------------------
			public void setup(TexClusterForImage.ManagerRoot texMngr, string scriptName, string scriptLabel, System.Action onClosed)
			{
				// The close callback destroys this object first and only then notifies the caller.
				scenarioPlayer_.request(scriptName, () =>
				{
					hide();
					onClosed();
				}, false, true, true, texMngr, scriptLabel, null, scenarioPlayer_.gameObject, null);
			}

			public void hide()
			{
				// This guards against being called after Unity has destroyed the component or its
				// object.
				if ((this == null) ||
					(gameObject == null))
				{
					return;
				}
				///------------------------------------------------------------------
				GameObject.Destroy(gameObject);
			}
		}
		///----------------------------------------------------------------------
		public class Target
		{
			/// <summary>
			/// obj_ is always set when the given object is non-null. trans_ and comp_ record which
			/// constructor built the Target.
			/// </summary>
			protected GameObject obj_ = null;
			protected Transform trans_ = null;
			protected Component comp_ = null;
			///----------------------------------------------------------------------
			protected Target(GameObject obj)
			{
				obj_ = obj;
			}
			protected Target(Transform trans)
			{
				trans_ = trans;
				// The object cast compares only the reference and skips Unity's destroyed-object
				// equality check.
				obj_ = (object)trans != null ? trans.gameObject : null;
			}
			protected Target(Component component)
			{
				comp_ = component;
				obj_ = (object)component != null ? component.gameObject : null;
			}
			///----------------------------------------------------------------------
			public GameObject GameObj { get { return obj_; } }

			///----------------------------------------------------------------------
			public static Target create() { return new Target(Game.Instance.transform.root); }
			/// <summary>
			/// The factories wrap constructors, and the parameterless create starts from the root
			/// of Game.Instance's transform.
			/// </summary>
			public static Target create(GameObject obj) { return new Target(obj); }
			public static Target create(Transform trans) { return new Target(trans); }
			public static Target create(Component comp) { return new Target(comp); }
			public static TargetComp<T> create<T>(T comp) where T : UnityEngine.Component { return new TargetComp<T>(comp); }

			public T comp<T>() where T : Component
			{
				// Looks only on obj_ itself, unlike get, which searches children.
				return obj_ != null ? obj_.GetComponent<T>() : null;
			}
			///----------------------------------------------------------------------
			public TargetComp<T> get<T>() where T : Component
			{
				// GetComponentsInChildren also includes obj_ itself, and FirstOrDefault takes the
				// first hit. A null obj_ or no match gives a TargetComp whose Comp is null.
				return create<T>(obj_ == null ? null : obj_.GetComponentsInChildren<T>()?.FirstOrDefault());
			}
			public TargetComp<T> get<T>(string name) where T : Component
			{
				return create<T>(obj_ == null ? null : obj_.GetComponentsInChildren<T>()?.FirstOrDefault(i => i.name == name));
			}
			public Target get(string name)
			{
				return get<Transform>(name);
			}
			public TargetComp<T> get<T>(Func<T, bool> predicate) where T : Component
			{
				return create<T>(obj_ == null ? null : obj_.GetComponentsInChildren<T>()?.FirstOrDefault(i => predicate(i)));
			}
			public Target get(Func<GameObject, bool> predicate)
			{
				return create(obj_.GetComponentsInChildren<Transform>().FirstOrDefault(i => predicate(i.gameObject)));
			}
			///----------------------------------------------------------------------
			public static TargetComp<T> find<T>() where T : Component
			{
				// The static find variants search the whole hierarchy under Game.Instance's root.
				return create().get<T>();
			}
			public static TargetComp<T> find<T>(string name) where T : Component
			{
				return create().get<T>(name);
			}
			public static Target find(string name)
			{
				return create().get(name);
			}
			public static TargetComp<T> find<T>(Func<T, bool> predicate) where T : Component
			{
				return create().get(predicate);
			}
			public static Target find(Func<GameObject, bool> predicate)
			{
				return create().get(predicate);
			}
		}
		/// <summary>
		/// A Target that also keeps the component in its exact type. Comp is null when a lookup
		/// found nothing, and callers such as blockWaitSt test for that.
		/// </summary>
		public sealed class TargetComp<T> : Target where T : UnityEngine.Component
		{
			private T compIpr_ = null;
			public T Comp { get { return compIpr_; } }

			public TargetComp(T compIpr) : base(compIpr)
			{
				compIpr_ = compIpr;
			}
		}
	}
}
