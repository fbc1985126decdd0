/*
 * Shows reference-counted loading overlays, one object per effect type, from a single component
 * registered with ServiceLocator. setup instantiates every effect prefab under a canvas, hidden;
 * play returns a Handle whose construction raises the type's count and shows it, and whose Dispose
 * lowers the count and hides the effect once it reaches zero. After each visibility change the
 * counts decide input: while any count is nonzero the system button listener is active and the
 * current EventSystemEx is disabled. The observable helpers hold a handle for a delay or for a
 * stream's lifetime.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using UniRx;

namespace Common
{
	/// <summary>
	/// ローディングエフェクト
	/// </summary>
	[RequireComponent(typeof(InputSystem.SystemButtonListener))]
	public sealed class LoadingEffect : MonoBehaviourEx
	{
		public enum Type: int
		{
			Connecting,		// 通信中
			ConnectingDark,	// 通信中（暗）
			SetupBattle,	// バトルセットアップ中
			Loading,		// アセット読み込み中
			Clear,			// 討伐成功
			ProgressDot,	//進行ドット絵
		}

		private class Effect
		{
			private GameObject					body_;		// 本体
			private int							callCount_;	// 呼び出し中のメソッド呼び出し回数

			public Effect(GameObject body)
			{
				body_ = body;
				callCount_ = 0;
			}

			public int CallCount => callCount_;		// 現在の呼び出し回数
			public GameObject Body => body_;

			/// <summary>
			/// 表示フラグ
			/// </summary>
			public bool isActive
			{
				get
				{
					if(body_ == null)
					{
						return false;
					}
					return body_.activeSelf;
				}
			}

			/// <summary>
			/// 表示状態のセット
			/// </summary>
			public void setActive(bool active)
			{
				body_?.SetActive(active);
			}
			
			/// <summary>
			/// 削除
			/// </summary>
			public void destroy()
			{
				if(null != body_)
				{
					GameObject.DestroyImmediate(body_);
				}
			}

			/// <summary>
			/// カウントアップ
			/// </summary>
			public void countup()
			{
				callCount_++;
			}
			
			/// <summary>
			/// カウントダウン
			/// </summary>
			public void countdown()
			{
				// Extra stops warn and clamp at zero, so the count never goes negative and a later
				// play starts again from one.
				callCount_--;
				if(0 > callCount_)
				{
					Diagnostics.Error.warn(string.Empty);
				}

				callCount_ = Mathf.Max(callCount_, 0);
			}
		}

		public class Handle : System.IDisposable
		{
			private string		stackTrace_ = null;		// 生成され場所
			private LoadingEffect			parent_ = null;			// 親
			private LoadingEffect.Type		type_ = Type.Connecting;// タイプ
			private bool		isDisposed_ = false;	// 解放状態.
        
			public Handle(LoadingEffect parent,Type type)
			{
				// Captured so the finalizer can report where an undisposed handle was created.
				stackTrace_ = UnityEngine.StackTraceUtility.ExtractStackTrace();

				parent_ = parent;
				type_ = type;

				parent_.playCore(type_);

				// ローディングエフェクトをプレイしたタイプがLoadingのときに、
				// ファイルロード優先度をLowからHighにする
				if (type == Type.Loading)
				{
					IO.Loader.LoadingPriority = IO.Loader.LoadingPriorityType.High;
				}
			}

			public void Dispose()
			{
				// A second Dispose only warns; it never lowers the count twice.
				if(isDisposed_)
				{
					Diagnostics.Error.warn(string.Empty);
					return;
				}
				// ローディングエフェクトを停止して、ファイルロード優先度を戻す。
				if(type_ == Type.Loading)
				{
					IO.Loader.LoadingPriority = IO.Loader.LoadingPriorityType.Low;
				}

				// Unity's null comparison treats a destroyed component as null, so the count is
				// left alone once the owning object is gone.
				if(parent_ != null && parent_.gameObject != null)
				{
					parent_.stopCore(type_);
				}
				isDisposed_ = true;
			}

			// 本体
			public GameObject Body
			{
				get
				{
					return this.parent_.getEffectCore(this.type_).Body;
				}
			}

			~Handle()
			{
				// Every Handle must be disposed; if garbage collection reaches one still
				// undisposed, the creation stack trace is reported through Diagnostics.Error.stop.
				if(! isDisposed_)
				{
					Diagnostics.Error.stop($"{this.GetType().Name} is not disposed:\n{this.stackTrace_}");
				}
			}
		};

		////////////////////////////
		// フィールド
		private Dictionary<Type, Effect>		effects_ = null;
		private InputSystem.SystemButtonListener systemBtnLister_;
		private EventSystemEx uiEvSys_;		// UIEventSystem

		////////////////////////////
		// メソッド
		public static IObservable<Unit> playAsObservable(LoadingEffect.Type type = LoadingEffect.Type.Connecting,float delay = 0.0f)
		{
			var loadIconDisposable = new SingleAssignmentDisposable();

			return Observable.Create<Unit>(obs =>
			{
				// Delay is in seconds at 60 frames per second and truncated, e.g. 0.5 waits 30
				// frames and 0.01 waits none; the effect then appears and one Unit is emitted,
				// with no completion.
				var timer = Observable.TimerFrame((int)(60 * delay)).Subscribe(_ =>
				{
					loadIconDisposable.Disposable = play(type);
					obs.OnNext(Unit.Default);
				});
				// Disposing the subscription cancels a pending timer or disposes the handle,
				// hiding the effect.
				return new CompositeDisposable(timer, loadIconDisposable);
			});
		}

		public static IObservable<T> playWithStream<T>(IObservable<T> strm, LoadingEffect.Type type = LoadingEffect.Type.Connecting, float delay = 0.0f)
		{
			return Observable.Create<T>(obs =>
			{
				var loadIconDisposable = new SingleAssignmentDisposable();
				loadIconDisposable.Disposable = playAsObservable(type, delay).Subscribe();

				// On completion the effect is released before completion is forwarded; an error is
				// forwarded without releasing it, so the effect stays until the subscription is
				// disposed.
				var ret = strm.Subscribe(obs.OnNext, obs.OnError, () => {
					loadIconDisposable.Dispose();
					obs.OnCompleted();
				});

				return Disposable.Create(() => {
					ret.Dispose();
					loadIconDisposable.Dispose();
				});
			});
		}

		public static Handle play(LoadingEffect.Type type = LoadingEffect.Type.Connecting)
		{
			// Returns null when no instance is registered or the type has no effect, so callers
			// must allow a null handle.
			LoadingEffect instance = ServiceLocator<LoadingEffect>.InstanceOrNull;

			if(instance == null)
			{
				Diagnostics.Error.warn(string.Empty);
				return null;
			}

			if(!instance.isExist(type))
			{
				Diagnostics.Error.warn(string.Empty);
				return null;
			}

			return new Handle(instance,type);
		}

		public static void setup(GameObject parentCanvas)
		{
			// A second setup warns and clears the previous registration before an instance builds
			// its effects.
			if(ServiceLocator<LoadingEffect>.Valid)
			{
				Diagnostics.Error.warn(string.Empty);
				ServiceLocator<LoadingEffect>.clear();
			}
			LoadingEffect instance = ServiceLocator<LoadingEffect>.Instance;
			instance.setupCore(parentCanvas);
		}

		private void playCore(LoadingEffect.Type type)
		{
			Effect e = getEffectCore(type);

			e?.countup();

			setVisCore(type,true);
		}

		private void stopCore(LoadingEffect.Type type)
		{
			Effect e = getEffectCore(type);

			e?.countdown();
			// Visibility follows the count after decrementing: two plays and one stop leave the
			// count at 1 and the effect shown; a missing effect compares as false and is hidden.
			setVisCore(type,(0 < e?.CallCount));
		}

		private void setupCore(GameObject parent)
		{
			effects_ = new Dictionary<LoadingEffect.Type, Effect>();

			foreach(KeyValuePair<LoadingEffect.Type, Effect> it in effects_)
			{
				it.Value.destroy();
			}
			effects_.Clear();

			createObjCore(Type.Connecting,Resources.Load<GameObject>("Common/LoadingEffect/Connecting/ConnectingEffect"),parent);
			createObjCore(Type.ConnectingDark, Resources.Load<GameObject>("Common/LoadingEffect/Connecting/ConnectingDarkEffect"), parent);
			createObjCore(Type.SetupBattle,Resources.Load<GameObject>("Common/LoadingEffect/SetupBattle/SetupBattleEffect"),parent);
			createObjCore(Type.Loading,Resources.Load<GameObject>("Common/LoadingEffect/Loading/LoadingEffect"),parent);
			createObjCore(Type.Clear,Resources.Load<GameObject>("Common/LoadingEffect/ClearEffect"),parent);
			createObjCore(Type.ProgressDot, Resources.Load<GameObject>("Common/LoadingEffect/ProgressDot"), parent);

			// コントローラーを受け止める
			systemBtnLister_ = GetComponent<InputSystem.SystemButtonListener>();
			systemBtnLister_.setControllableMarginTimeLength(0.1f);	// 見栄え重視
			systemBtnLister_.setPriority(InputSystem.SystemButtonListener.Priority.Frontmost);

			// Hides the objects without touching counts, which all start at zero.
			setVisAllCore(false);	// 一度、全てを消す
		}

		private void createObjCore(LoadingEffect.Type type,GameObject prefab,GameObject parent)
		{
			GameObject obj = GameObject.Instantiate<GameObject>(prefab);
			// Passing false keeps the prefab's local transform values relative to the canvas; a
			// type added twice makes Dictionary.Add throw.
			obj.transform.SetParent(parent.transform,false);

			effects_.Add(type,new Effect(obj));
		}

		private bool isExist(LoadingEffect.Type type)
		{
			return (null != getEffectCore(type));
		}

		private void setVisCore(Type type, bool vis)
		{
			Effect e = getEffectCore(type);
			e?.setActive(vis);

			refreshCtrlState();
		}

		private void setVisAllCore(bool vis)
		{
			foreach(KeyValuePair<Type, Effect> yt in effects_)
			{
				yt.Value.setActive(vis);
			}

			refreshCtrlState();
		}

		private Effect getEffectCore(Type type)
		{
			Effect e;
			// A missing type warns and returns null; playCore, stopCore and setVisCore tolerate
			// the null.
			if(! effects_.TryGetValue(type,out e))
			{
				Diagnostics.Error.warn(string.Empty);
			}
			return e;
		}

		private void refreshCtrlState()
		{
			bool any_vis = false;
			
			foreach(KeyValuePair<Type, Effect> yt in effects_)
			{
				Effect e = yt.Value;
				// Counts, not the objects' active state, decide whether input is blocked.
				if(0 == (e?.CallCount ?? 0))
				{
					continue;
				}

				any_vis = true;
				break;
			}

			systemBtnLister_.setForceDisabled(!any_vis);

			// 全体の操作を止める
			if(uiEvSys_ == null)
			{
				// The EventSystemEx is looked up once and cached; if the current EventSystem is
				// not one, the lookup repeats on each refresh.
				uiEvSys_ = EventSystem.current as EventSystemEx;
			}
			if(uiEvSys_ != null)
			{
				uiEvSys_.enabled = !any_vis;
			}
		}
	}
}
