/*
 * Shows a pop-up window on the title screen and drives its life cycle. The static create methods
 * clone a prefab that is loaded once from Resources, size or stretch the body frame, and start a
 * fade-in. They then instantiate a BodyBase subclass whenever the loader observable delivers one.
 * Update moves the window through OpeningReady, Opening, Idle and Closing, and handles background
 * taps and the escape key while the window is open. A static counter counts live windows: Awake
 * increments it and OnDestroy decrements it, and IsThereLeastOneWindows reads it.
 */
using System;
using System.Collections;
using UniRx;
using UnityEngine;
using UI;
using InputSystem;

namespace Title
{
	/// <summary>
	/// タイトル画面用のポップアップ表示用ウィンドウ
	/// </summary>
	[RequireComponent(typeof(SystemButtonListener))]
	public sealed class ResourcesSimpleWindow : MonoBehaviourEx
	{
		#region static members

		/// <summary>
		/// ResourcesSimpleWindowPrefab取得用
		/// </summary>
		private class WindowPrefabCache
		{
			public ResourcesSimpleWindow prefab;

			public WindowPrefabCache()
			{
				// Runs the first time Singleton<WindowPrefabCache>.Instance is read, so the prefab
				// is loaded lazily and then reused by every create call.
				this.prefab = Resources.Load<GameObject>("Common/ResourcesSimpleWindow").GetComponent<ResourcesSimpleWindow>();
			}
		}



		/// <summary>
		/// クリア処理
		/// </summary>
		public static void clear()
		{
			// Drops the cached prefab reference before clearing the singleton, so the next create
			// loads the prefab from Resources again.
			if(Singleton<WindowPrefabCache>.InstanceOrNull != null)
			{
				Singleton<WindowPrefabCache>.InstanceOrNull.prefab = null;
			}

			Singleton<WindowPrefabCache>.clear();
		}



		/// <summary>
		/// ポップアップが一つでもスポーンしているか
		/// </summary>
		public static bool IsThereLeastOneWindows
		{
			// True while any window exists between its Awake and OnDestroy, including windows that
			// are still fading in or out.
			get { return openedCount_g != 0; }
		}



		/// <summary>
		/// 生成
		/// </summary>
		public static ResourcesSimpleWindow create(
			RectTransform parent,
			string bodyPrefabName,
			Vector2 size,
			Action<ResourcesSimpleWindow> backButtonCallback = null,
			bool showBodyFrame = true,
			bool showBgCurtain = true,
			Action<BodyBase> onLoaded = null
		)
		{
			// Wraps the Resources path in a coroutine-backed observable, so this overload differs
			// from the other only in where the body prefab comes from.
			return create(
				parent,
				Observable.FromCoroutine<BodyBase>((obs, cancel) => loadAsync(obs, cancel, bodyPrefabName)),
				size,
				backButtonCallback,
				showBodyFrame,
				showBgCurtain,
				onLoaded
			);
		}

		/// <summary>
		/// 生成
		/// </summary>
		public static ResourcesSimpleWindow create(
			RectTransform parent,
			IObservable<BodyBase> bodyPrefabLoader,
			Vector2 size,
			Action<ResourcesSimpleWindow> backButtonCallback = null,
			bool showBodyFrame = true,
			bool showBgCurtain = true,
			Action<BodyBase> onLoaded = null
		)
		{
			var ret = UnityEngine.Object.Instantiate<ResourcesSimpleWindow>(Singleton<WindowPrefabCache>.Instance.prefab);
			ret.backButtonCallback_ = backButtonCallback;
			ret.systemButtonListener_ = ret.GetComponent<SystemButtonListener>();
			ret.transform.SetParent(parent, false);
			// With the frame shown, the body root gets the given size; without it, the size
			// argument is ignored and the root is stretched to fill its parent.
			if(showBodyFrame)
			{
				RectTransTransformer.setRectSize(ret.bodyRoot_, size);
			}
			else
			{
				ret.bodyRoot_.anchorMin = Vector2.zero;
				ret.bodyRoot_.anchorMax = Vector2.one;
				ret.bodyRoot_.offsetMin = Vector2.zero;
				ret.bodyRoot_.offsetMax = Vector2.zero;
			}
			ret.showBgCurtain_ = showBgCurtain;
			if(!string.IsNullOrEmpty(ret.seNameOpen_)){ResourcesSound.playSe(ret.seNameOpen_);}

			// The body is built only when the loader emits, so the window can be fading in while
			// Body is still null.
			bodyPrefabLoader.Subscribe((r) =>
			{
				ret.body_ = UnityEngine.Object.Instantiate<BodyBase>(r);
				ret.body_.transform.SetParent(ret.contentRoot_, false);
				ret.body_.setup(ret);
				// This must run after setup, because BodyBase.setup is what assigns
				// bodiesLateSetupCallBack_; with a null prefab component nothing reaches this
				// line.
				ret.bodiesLateSetupCallBack_();
				if(onLoaded != null) onLoaded(ret.body_);
			});

			// This collider exists for the whole fade-in and is destroyed when Update reaches
			// Idle.
			ret.allScreenCollider_ = UIGraphicHiddenCollider.create(parent);
			ret.fadingObject_.setAlpha(0f);
			ret.fadingObject_.setup();
			ret.fadingObject_.playAnim(ret.fadeInAnim_);
			// Update performs the curtain setup one frame later, in OpeningReady.
			ret.state_ = State.OpeningReady;
			ret.stateTimeCount_ = 0f;

			Statics.forceResetUGUIPointerExitAndEnter();

			return ret;
		}

		/// <summary>
		/// Polls the request once per frame. On cancellation it stops without emitting anything.
		/// Otherwise it emits the component, or null when the asset is not a GameObject or lacks T,
		/// and then completes.
		/// </summary>
		private static IEnumerator loadAsync<T>(IObserver<T> observer, CancellationToken cancel, string prefabName) where T : BodyBase
		{
			var req = Resources.LoadAsync<GameObject>(prefabName);
			while (!req.isDone && !cancel.IsCancellationRequested)
			{
				yield return req;
			}

			if (cancel.IsCancellationRequested)
			{
				yield break;
			}

			try
			{
				var spawnObj = req.asset as GameObject ;
				T ret = null ;
				if( spawnObj != null )
				{
					ret = spawnObj.GetComponent<T>() ;
				}
				observer.OnNext(ret);
			}
			catch
			{
				// Any exception while reading the asset is reported as an error naming the prefab
				// path, and the finally block still sends OnCompleted.
				observer.OnError(new Exception("Resources.LoadAsync : " + prefabName));
			}
			finally
			{
				observer.OnCompleted();
			}
		}

		#endregion //static members



		#region define

		/// <summary>
		/// Shared across all windows. A negative value after OnDestroy stops with an error.
		/// </summary>
		private static int openedCount_g = 0;

		#endregion

		#region editable params

		[SerializeField]
		private string seNameOpen_ = "open";

		[SerializeField]
		private string seNameClose_ = "close";

		[SerializeField]
		private RectTransform backBtnArea_;

		[SerializeField]
		private RectTransform bodyRoot_;

		[SerializeField]
		private RectTransform contentRoot_;

		[SerializeField]
		private ResourcesFadingObject fadingObject_;

		[SerializeField]
		private ResourcesBackBlackCurtain backBlackCurtain_;

		[SerializeField]
		private UIGraphicPointerInsideChecker bgPIC_;

		#endregion //editable params

		#region members

		private Action<ResourcesSimpleWindow> backButtonCallback_;
		private BodyBase body_;
		private UI.UIGraphicHiddenCollider allScreenCollider_;
		private SystemButtonListener systemButtonListener_ = null;
		private Action bodiesOnBeginClosingCallBack_;
		private Action bodiesLateSetupCallBack_;
		private bool showCloseButton_;
		private bool showBgCurtain_;
		/// <summary>
		/// Tracks taps on the background area. A short tap there acts like the back button while
		/// the window is Opening or Idle.
		/// </summary>
		private FingerInput fingerInput_ = new FingerInput(false);

		#endregion //members

		#region accessor

		/// <summary>
		/// 装飾ウィンドウ
		/// </summary>
		public BodyBase Body { get { return body_; } }

		/// <summary>
		/// 完全に表示しているか
		/// </summary>
		public bool IsCompletelyVisible{ get { return state_==State.Idle; } }

		#endregion //accessor

		#region public

		/// <summary>
		/// 閉じる
		/// </summary>
		public void close(bool isImmediate = false, Action<ResourcesSimpleWindow> closedCallback = null, bool playSE = true)
		{
			if(this.gameObject == null) {return;}

			// The callback is stored before any state check, so a call while Closing replaces the
			// callback without restarting the fade.
			closedCallback_ = closedCallback;
			if(isImmediate)
			{
				UnityEngine.Object.DestroyImmediate(this.gameObject);
				return;
			}

			if(state_ == State.Setup)
			{
				GameObject.DestroyImmediate(this.gameObject);
				return;
			}

			// Only a window that is opening or idle starts a fade-out. Calls in Closing do nothing
			// more.
			if( state_==State.OpeningReady || state_==State.Opening || state_==State.Idle )
			{
				if(playSE && !string.IsNullOrEmpty(seNameClose_)){ResourcesSound.playSe(seNameClose_);}
				// The callback is only set by BodyBase.setup, so it is skipped if the body has not
				// loaded yet.
				if(bodiesOnBeginClosingCallBack_ != null){ bodiesOnBeginClosingCallBack_(); }
				// The collider may already have been destroyed on reaching Idle, so it is
				// recreated for the fade-out.
				if( allScreenCollider_ == null )
				{
					allScreenCollider_ = UI.UIGraphicHiddenCollider.create(this.transform.parent as RectTransform);
				}
				fadingObject_.playAnim(fadeOutAnim_);
				// The curtain closes over the same duration as the fade-out animation.
				this.backBlackCurtain_.close(fadingObject_.getTimeLength(fadeOutAnim_));
				state_ = State.Closing;
				stateTimeCount_ = 0f;
			}
		}

		#endregion //public



		#region core

		/// <summary>
		/// 開くときの状態
		/// </summary>
		private enum State
		{
			Setup,				//セットアップ状態
			OpeningReady,		//開くタスクの準備
			Opening,			//開く
			Idle,				//何もしていないとき
			Closing,			//閉じるとき
		}



		/// <summary>
		/// Holds Setup, the first enum value, until create sets OpeningReady.
		/// </summary>
		private State state_;
		private float stateTimeCount_;
		private Action<ResourcesSimpleWindow> closedCallback_;
		private ResourcesFadingObject.FadeInAnim fadeInAnim_;
		private ResourcesFadingObject.FadeOutAnim fadeOutAnim_;

		private void Awake()
		{
			++openedCount_g;
		}

		/// <summary>
		/// 毎フレーム処理
		/// </summary>
		private void Update()
		{
			// A short tap triggers the back callback only in Opening or Idle, so taps during
			// OpeningReady or Closing are ignored.
			fingerInput_.update(bgPIC_.IsPointerInside);
			if(fingerInput_.LastTappedParam.isShortTap)
			{
				if(state_ == State.Opening || state_==State.Idle)
				{
					if(backButtonCallback_ != null){ backButtonCallback_(this); }
				}
			}

			stateTimeCount_ += Timer.Statics.fixedDeltaT();
			switch(state_)
			{
			case State.Setup:
				break;
			case State.OpeningReady:// ここではまだ透明で、かつ透明なままコンポーネント全体を動かす
				this.backBlackCurtain_.gameObject.SetActive(showBgCurtain_);	// 有効でないときに設定しても動いてくれない。逆も然りなので、この位置にしている。
				if(showBgCurtain_)
				{
					this.backBlackCurtain_.reset(this.backBtnArea_);
					this.backBlackCurtain_.transform.SetAsFirstSibling();
				}
				state_ = State.Opening;
				stateTimeCount_ = 0f;
				break;
			case State.Opening:
				if(fadingObject_.isAnimComplete())
				{
					// When the fade-in completes, the collider from create is removed and the
					// window accepts input as Idle.
					GameObject.DestroyImmediate(this.allScreenCollider_.gameObject);
					allScreenCollider_ = null;
					state_ = State.Idle;
				}
				break;
			case State.Idle:
				if(backButtonCallback_ != null)
				{
					// The escape or back key is honoured only in Idle and only when a back
					// callback was given.
					if(systemButtonListener_.IsEscapeKeyTapped())
					{
						backButtonCallback_(this);
					}
				}
				break;
			case State.Closing:
				if(fadingObject_.isAnimComplete())
				{
					// Destroying the GameObject runs OnDestroy, which invokes the closed callback
					// and decrements the counter.
					GameObject.DestroyImmediate(this.allScreenCollider_.gameObject);
					UnityEngine.Object.DestroyImmediate(this.gameObject);
				}
				break;
			default:
				throw new System.SystemException();
			}
		}

		/// <summary>
		/// 自分が消えるとき
		/// </summary>
		private void OnDestroy()
		{
			// The closed callback runs for every destruction path, including immediate closes and
			// the end of a fade-out.
			if(closedCallback_ != null){closedCallback_(this);}
			if(allScreenCollider_ != null){GameObject.Destroy(allScreenCollider_.gameObject);}
			--openedCount_g;
			if( openedCount_g < 0 ) Diagnostics.Error.stop();
		}

		#endregion //core



		#region inner class
		/// <summary>
		/// ウィンドウ用
		/// </summary>
		public abstract class BodyBase : MonoBehaviourEx
		{
			private bool isInitialized_;

			#region accessor
			/// <summary>
			/// 親取得
			/// </summary>
			public ResourcesSimpleWindow Parent
			{ get; private set; }
			#endregion //accessor
			
			#region public

			/// <summary>
			/// セットアップ
			/// </summary>
			public void setup(ResourcesSimpleWindow parent)
			{
				// setup may run only once per body; a second call throws.
				if(this.isInitialized_){throw new SystemException();}
				this.Parent = parent;
				// These assignments let the window call the body's hooks. bodiesLateSetupCallBack_
				// is invoked right after this method returns, inside create.
				parent.bodiesOnBeginClosingCallBack_ = onBeginClosing;
				parent.bodiesLateSetupCallBack_ = lateSetup;
				setupCore();
				this.isInitialized_ = true;
			}

			/// <summary>
			/// 閉じる
			/// </summary>
			public void close(Action closedCallback = null, bool playSE = true)
			{
				// A given callback is wrapped to drop the window argument, and it runs from the
				// window's OnDestroy.
				if(closedCallback == null)
				{
					this.Parent.close(false, null, playSE);
				}
				else
				{
					this.Parent.close(false, (a) =>
					{
						closedCallback();
					}, playSE);
				}
			}

			#endregion //public

			#region protected

			protected Vector2 WindowSize
			{
				get
				{
					// Reads the live rect of the window's body root, so the value reflects
					// stretching when the frame is hidden.
					var rect = Parent.bodyRoot_.rect;
					return new Vector2(rect.width, Parent.bodyRoot_.rect.height);
				}
			}

			protected void setWindowSize(Vector2 size)
			{
				RectTransTransformer.setRectSize(Parent.bodyRoot_, size);
			}

			protected virtual void setupCore()
			{}
			protected virtual void lateSetup(){}
			protected virtual void onBeginClosing(){}

			#endregion //protected
		}
		#endregion //inner class
	}
}
