/*
 * Opens and runs a modal window. The static create method copies a cached window prefab, sets its
 * parent and layer, and sizes its body area. It then starts a fade-in and subscribes to an
 * observable that yields the body prefab. Each body that arrives is copied into the content root
 * and linked back through BodyBase.setup. Update then moves the window from OpeningReady through
 * Opening and Idle to Closing, and either close or the end of the fade-out destroys the object.
 * OnDestroy runs the stored closed callback and keeps a static count of live windows.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System;
using System.Linq;
using UniRx;
using InputSystem;
using Common;
using Sound;

namespace Sub.UI.SimpleWindow
{
	[RequireComponent(typeof(SystemButtonListener))]
	public sealed class SimpleWindow : MonoBehaviourEx
	{
		/// <summary>
		/// Base class for window content. setup links one body to one window and registers the
		/// body's lateSetup and onBeginClosing as the window's callbacks.
		/// </summary>
		public abstract class BodyBase : MonoBehaviourEx
		{
			private bool isInitialized_;

			protected UnityEngine.Vector2 WindowSize
			{
				get
				{
					// Parent is set only in setup, so this must not be read before the body is
					// linked.
					var r = Parent.bodyRoot_.rect;
					return new Vector2( r.width, Parent.bodyRoot_.rect.height );
				}
			}

			public SimpleWindow Parent
			{
				get;
				private set;
			}

			public void setup( SimpleWindow parent )
			{
				// Calling setup a second time throws, so a body instance can be linked to only one
				// window.
				if ( isInitialized_ ) throw new System.SystemException();
				Parent = parent;
				parent.bodiesOnBeginClosingCallBack_ = onBeginClosing;
				// create calls this callback straight after setup, so it must be assigned here
				// before the caller reads it.
				parent.bodiesLateSetupCallBack_ = lateSetup;

				setupCore();
				isInitialized_ = true;
			}
			/// <summary>
			/// Wraps the callback, which takes no arguments, into the window's callback type; this
			/// always asks for an animated close, never an immediate one.
			/// </summary>
			public void close( System.Action closedCallback = null, bool playSE = true )
			{
				if ( closedCallback == null ) {
					Parent.close( false, null, playSE );
				} else {
					Parent.close( false, (a) => closedCallback(), playSE );
				}
			}
			protected void setWindowSize( System.Nullable<UnityEngine.Vector2> size )
			{
				Parent.setBodySize( size );
			}

			protected virtual void setupCore()
			{
			}

			protected virtual void lateSetup()
			{
			}

			protected virtual void onBeginClosing()
			{
			}
		}

		private class WindowPrefabCache
		{
			public SimpleWindow prefab;

			public WindowPrefabCache()
			{
				// The prefab is loaded when the cache object is built, and create reads it through
				// Singleton<WindowPrefabCache>.Instance.
				prefab = SceneResources.load<GameObject>( "SimpleWindow" ).GetComponent<SimpleWindow>();
			}
		}

		[SerializeField]
		private RectTransform closeBtnArea_ = null;
		[SerializeField]
		private RectTransform bodyRoot_ = null;
		[SerializeField]
		private RectTransform contentRoot_ = null;
		[SerializeField]
		private global::UI.UIButtonEx closeBtn_ = null;
		[SerializeField]
		private FadingObject fadingObject_ = null;
		[SerializeField]
		private GameObject bodyFrame_ = null;

		/// <summary>
		/// If the open sound name is empty, create skips the open sound.
		/// </summary>
		[SerializeField]
		private string seNameOpen_ = "system_dialog_open";
		[SerializeField]
		private string seNameClose_ = "system_dialog_close";

		/// <summary>
		/// Runs when the close button is pressed, when the back curtain is tapped and when escape
		/// is pressed in Idle; if it is null, none of these does anything.
		/// </summary>
		private System.Action<SimpleWindow> backButtonCallback_ = null;
		private BodyBase body_ = null;
		private IDisposable ldPrefabHdl_ = null;
		private BackBlackCurtain backBlackCurtain_ = null;
		private global::UI.UIGraphicHiddenCollider allScreenCollider_ = null;
		private SystemButtonListener systemButtonListener_ = null;
		private System.Action bodiesOnBeginClosingCallBack_ = null;
		private System.Action bodiesLateSetupCallBack_ = null;
		private bool showCloseButton_;

		public BodyBase Body
		{
			get
			{
				return body_;
			}
		}

		public bool IsCompletelyVisible
		{
			get
			{
				return state_ == State.Idle;
			}
		}

		/// <summary>
		/// Goes up in Awake and down in OnDestroy, so it counts window instances that have not yet
		/// been destroyed.
		/// </summary>
		private static int openedCount_g;
		public static int WindowCount
		{
			get
			{
				return openedCount_g;
			}
		}

		public static SimpleWindow create( UnityEngine.RectTransform parent, string bodyPrefabName, System.Nullable<UnityEngine.Vector2> size, FadingObject.FadeInAnim fadeInAnim, FadingObject.FadeOutAnim fadeOutAnim,
				System.Action<SimpleWindow> backButtonCallback = null, bool showCloseButton = true, bool showBodyFrame = true, System.Action<BodyBase> onLoaded = null, int layerIdx = -1 )
		{
			// Loads the body prefab by resource name without blocking and maps the loaded object
			// to its BodyBase component.
			return create( parent, SceneResources.loadAsync<GameObject>( bodyPrefabName ).Select( i => i.GetComponent<BodyBase>() ),
			               size, fadeInAnim, fadeOutAnim, backButtonCallback, showCloseButton, showBodyFrame, onLoaded, layerIdx );
		}

		public static SimpleWindow create<Body>( UnityEngine.RectTransform parent, UniRx.IObservable<Body> bodyPrefabLoader, System.Nullable<UnityEngine.Vector2> size, FadingObject.FadeInAnim fadeInAnim, FadingObject.FadeOutAnim fadeOutAnim,
				System.Action<SimpleWindow> backButtonCallback = null, bool showCloseButton = true, bool showBodyFrame = true, System.Action<Body> onLoaded = null, int layerIdx = -1 ) where Body : BodyBase
		{
			SimpleWindow ret = GameObject.Instantiate( Singleton<WindowPrefabCache>.Instance.prefab ) as SimpleWindow;
			ret.backButtonCallback_ = backButtonCallback;
			ret.systemButtonListener_ = ret.GetComponent<SystemButtonListener>();
			ret.showCloseButton_ = showCloseButton;

			ret.transform.SetParent( parent, false );
			// A negative layerIdx leaves the layers as the prefab has them; otherwise the layer is
			// set on the whole hierarchy.
			if ( 0 <= layerIdx ) {
				setLayer( ret.gameObject, layerIdx );
			}

			// The size is used only when the frame is shown. For example, showBodyFrame false with
			// size (400,300) still stretches the body to fill the window and hides the frame.
			if ( showBodyFrame && size.HasValue ) {
				ret.setBodySize( size );
			} else {
				ret.setBodySize( null );
			}

			if ( !string.IsNullOrEmpty( ret.seNameOpen_ ) ) {
				Player.delayPlaySE( 0.03f, ret.seNameOpen_, null );
			}

			// The handle is kept so that close can dispose it. If the window closes before the
			// body loads, no body is created. AddTo also ends the subscription when the window's
			// object is destroyed.
			ret.ldPrefabHdl_ = bodyPrefabLoader.Subscribe( ( r ) => {
				ret.body_ = GameObject.Instantiate( r ) as Body;
				ret.body_.transform.SetParent( ret.contentRoot_, false );
				ret.body_.setup( ret );
				ret.bodiesLateSetupCallBack_();
				if ( onLoaded != null ) onLoaded( ret.body_ as Body );
			} ).AddTo( ret.gameObject );

			ret.fadeInAnim_ = fadeInAnim;
			ret.fadeOutAnim_ = fadeOutAnim;

			// A full-screen collider over the parent blocks input during the fade-in; Update
			// removes it once the fade finishes.
			ret.allScreenCollider_ = global::UI.UIGraphicHiddenCollider.create( parent );
			ret.fadingObject_.setAlpha( 0f );
			ret.fadingObject_.setup();

			ret.fadingObject_.playAnim( ret.fadeInAnim_ );
			// The back curtain and close button are built on the next Update, not here.
			ret.state_ = State.OpeningReady;
			ret.stateTimeCount_ = 0;

			InputSystem.Statics.forceResetUGUIPointerExitAndEnter();

			return ret;
		}

		public void close( bool isImmediate = false, System.Action<SimpleWindow> closedCallback = null, bool playSE = true )
		{
			// Unity's overloaded equality reports a destroyed object as null, so closing a window
			// that is already destroyed does nothing.
			if ( ( this == null ) || ( this.gameObject == null ) ) {
				return;
			}
			if ( ldPrefabHdl_ != null ) {
				ldPrefabHdl_.Dispose();
			}

			ldPrefabHdl_ = null;
			// OnDestroy runs this callback, so it fires on every path that destroys the window. A
			// later close call replaces it.
			closedCallback_ = closedCallback;
			Common.BackKeyChecker.tellBackKeyProcIsDone();

			// An immediate close skips the close sound, the body's onBeginClosing and the
			// fade-out.
			if ( isImmediate ) {
				GameObject.DestroyImmediate( gameObject );
				return;
			}

			switch ( state_ ) {
				case State.Setup: {
					GameObject.DestroyImmediate( gameObject );
					break;
				}
				case State.OpeningReady:
				case State.Opening:
				case State.Idle: {
					if ( playSE ) {
						Player.delayPlaySE( 0.03f, seNameClose_, null );
					}

					if ( bodiesOnBeginClosingCallBack_ != null ) {
						bodiesOnBeginClosingCallBack_();
					}

					// Opening may already have removed the collider, so it is created again to
					// block input during the fade-out.
					if ( allScreenCollider_ == null ) {
						allScreenCollider_ = global::UI.UIGraphicHiddenCollider.create( (transform.parent as RectTransform) );
					}

					fadingObject_.playAnim( fadeOutAnim_ );
					if ( backBlackCurtain_ != null ) {
						// The curtain closes over the same length of time as the fade-out.
						backBlackCurtain_.close( fadingObject_.getTimeLength( fadeOutAnim_ ), null );
					}
					state_ = State.Closing;
					stateTimeCount_ = 0;
					break;
				}
				// A window that is already Closing keeps its current fade; only the callback has
				// been replaced.
				default: {
					break;
				}
			}
		}

		public static void setLayer( GameObject obj, int layer )
		{
			obj.layer = layer;
			foreach ( Transform i in obj.transform ) {
				setLayer( i.gameObject, layer );
			}
		}

		/// <summary>
		/// Null stretches the body root to its parent with zero offsets and hides the frame.
		/// </summary>
		public void setBodySize( System.Nullable<UnityEngine.Vector2> size )
		{
			if ( size.HasValue ) {
				global::UI.RectTransTransformer.setRectSize( bodyRoot_, size.Value );
			} else {
				bodyRoot_.anchorMin = Vector2.zero;
				bodyRoot_.anchorMax = Vector2.one;
				bodyRoot_.offsetMin = Vector2.zero;
				bodyRoot_.offsetMax = Vector2.zero;
				bodyFrame_.SetActive( false );
			}
		}

		void Awake()
		{
			openedCount_g++;
		}

		private enum State
		{
			Setup,
			OpeningReady,
			Opening,
			Idle,
			Closing,
		}

		private State state_;
		private float stateTimeCount_;
		private System.Action<SimpleWindow> closedCallback_;
		private FadingObject.FadeInAnim fadeInAnim_;
		private FadingObject.FadeOutAnim fadeOutAnim_;

		void Update()
		{
			// Uses unscaled time, so changing the time scale does not alter the window's timing.
			stateTimeCount_ += Timer.Statics.unscaledFixedDeltaT();

			switch ( state_ ) {
				case State.Setup: {
					break;
				}
				case State.OpeningReady: {
					backBlackCurtain_ = BackBlackCurtain.create( closeBtnArea_.transform as RectTransform, () => {
						// Taps on the curtain are ignored once the window is Closing.
						if ( ( state_ == State.Opening ) || ( state_ == State.Idle ) ) {
							if ( backButtonCallback_ != null ) {
								backButtonCallback_( this );
							}
						}
					} );
					// As the first child, the curtain is drawn behind the other children of the
					// close button area.
					backBlackCurtain_.transform.SetAsFirstSibling();

					// The close button gets a listener only when it is shown and a back callback
					// exists; otherwise it is hidden.
					if ( showCloseButton_ && ( backButtonCallback_ != null ) ) {
						closeBtn_.onClick.AddListener( () => {
							backButtonCallback_( this );
						} );
					} else {
						closeBtn_.gameObject.SetActive( false );
					}

					state_ = State.Opening;
					stateTimeCount_ = 0;
					break;
				}
				case State.Opening: {
					if ( fadingObject_.isAnimComplete() ) {
						GameObject.DestroyImmediate( allScreenCollider_.gameObject );
						allScreenCollider_ = null;
						state_ = State.Idle;
					}
					break;
				}
				case State.Idle: {
					if ( systemButtonListener_.IsEscapeKeyTapped( true ) ) {
						if ( backButtonCallback_ != null ) {
							backButtonCallback_( this );
						}
					}
					break;
				}
				case State.Closing: {
					// Destroying the window here leads to OnDestroy, which runs the closed
					// callback and lowers the count.
					if ( fadingObject_.isAnimComplete() ) {
						GameObject.DestroyImmediate( allScreenCollider_.gameObject );
						GameObject.DestroyImmediate( gameObject );
					}
					break;
				}
				default: {
					// Reaching this branch means the state holds a value the enum does not define,
					// so it throws.
					throw new System.SystemException();
				}
			}
		}

		void OnDestroy()
		{
			if ( closedCallback_ != null ) {
				closedCallback_( this );
			}

			if ( allScreenCollider_ != null ) {
				Destroy( allScreenCollider_.gameObject );
			}

			openedCount_g--;
			// A count below zero means more windows were destroyed than were woken, so an error is
			// reported.
			if ( openedCount_g < 0 ) {
				Diagnostics.Error.stop( string.Empty );
			}
		}
	}
}
