/*
 * Turns gamepad state into a virtual mouse. Each frame, Update samples the mapped buttons into
 * per-behavior current/previous logs and samples both triggers into press flags. It also moves a
 * cursor with the left stick, and onGUI draws that cursor. All state lives on one instance reached
 * through ServiceLocator. The static getters read that instance and return false or zero unless
 * four things hold: the instance exists, the player option is on, the module is active, and at
 * least one pad is counted. Start builds the arrays that Update indexes, loads the cursor textures
 * and parameters, and registers the draw callback.
 */
using UI;
using UnityEngine;
using UniRx;

namespace InputSystem
{
	/// <summary>
	/// The negative order runs this Update ahead of scripts with default order, so readers later in
	/// the same frame see this frame's sampled state.
	/// </summary>
	[DefaultExecutionOrder(-1003)]
    public class PadInput : MonoBehaviourEx
	{
		public enum Behavior
		{
			Submit,
			Cancel,
			PinchDrag,
			PinchRotLeft,
			PinchRotRight,
			CursorSpeedUp,
			CursorInvisible,
			Max,
		}
		private bool isModuleActive_;
		/// <summary>
		/// All four conditions are checked again on each call; controllerCount_ is the pad count
		/// cached at the last Update or reset.
		/// </summary>
		public static bool IsModuleActive => IsValid && IsOptionEnable && Instance.isModuleActive_ && 0 < Instance.controllerCount_;

		public static UnityEngine.Vector2 CursorPosition => IsValid ? Instance.cursorPosition_ : UnityEngine.Vector2.zero;
		public static UnityEngine.Vector2 PreCursorPosition => IsValid ? Instance.preCursorPosition_ : UnityEngine.Vector2.zero;
		public static void create() => ServiceLocator<PadInput>.create();
		/// <summary>
		/// Turning the module on or off recentres the cursor and clears every log while keeping the
		/// current visibility; setting the same value again does nothing.
		/// </summary>
		public static void setModuleActive(bool active)
		{
			if (!IsValid) { return; }
			if (Instance.isModuleActive_ == active) { return; }
			Instance.isModuleActive_ = active;
			Instance.reset(Instance.cursorVisible_);
		}

		/// <summary>
		/// ボタン押中.
		/// </summary>
		public static bool getButton(Behavior behavior)
		{
			if (!IsModuleActive) { return false; }
			// Max is only a count, so it and any larger value read as not pressed instead of
			// indexing past the end of log_.
			if (Behavior.Max <= behavior) { return false; }
			return Instance.log_[(int)behavior].current;
		}
		/// <summary>
		/// ボタン押下.
		/// </summary>
		public static bool getButtonDown(Behavior behavior)
		{
			if (!IsModuleActive) { return false; }
			if (Behavior.Max <= behavior) { return false; }
			Log log = Instance.log_[(int)behavior];
			// True only on the first sampled frame of a press, when previous is false and current
			// is true.
			return log.current && !log.previous;
		}
		/// <summary>
		/// ボタン離し.
		/// </summary>
		public static bool getButtonUp(Behavior behavior)
		{
			if (!IsModuleActive) { return false; }
			if (Behavior.Max <= behavior) { return false; }
			Log log = Instance.log_[(int)behavior];
			return !log.current && log.previous;
		}

		/// <summary>
		/// トリガーの入力値 -1.0〜1.0
		/// </summary>
		public static float getTrigger()
		{
			if (!IsModuleActive) { return 0.0f; }
			float v = Instance.getPeripheralTrigger();
			// Values under 0.0001 in magnitude become exactly zero, so callers can compare the
			// result against 0.0f.
			if (UnityEngine.Mathf.Abs(v) < 0.0001f) { return 0.0f; }
			return v;
		}
		/// <summary>
		/// トリガー左押下.
		/// </summary>
		public static bool getTriggerLeftDown()
		{
			if (!IsModuleActive) { return false; }
			AxisInput log = Instance.triggerLogL_;
			return log.current && !log.previous;
		}
		/// <summary>
		/// トリガー左離し.
		/// </summary>
		public static bool getTriggerLeftUp()
		{
			if (!IsModuleActive) { return false; }
			AxisInput log = Instance.triggerLogL_;
			return !log.current && log.previous;
		}
		/// <summary>
		/// トリガー右押下.
		/// </summary>
		public static bool getTriggerRightDown()
		{
			if (!IsModuleActive) { return false; }
			AxisInput log = Instance.triggerLogR_;
			return log.current && !log.previous;
		}
		/// <summary>
		/// トリガー右離し.
		/// </summary>
		public static bool getTriggerRightUp()
		{
			if (!IsModuleActive) { return false; }
			AxisInput log = Instance.triggerLogR_;
			return !log.current && log.previous;
		}

		/// <summary>
		/// 左アナログスティックの水平成分の入力値.-1.0〜1.0
		/// </summary>
		public static float getAxisLH()
		{
			if (!IsModuleActive) { return 0.0f; }
			return Instance.getPeripheralLeftAxis(true);
		}
		/// <summary>
		/// 左アナログスティックの垂直成分の入力値.-1.0〜1.0
		/// </summary>
		public static float getAxisLV()
		{
			if (!IsModuleActive) { return 0.0f; }
			return Instance.getPeripheralLeftAxis(false);
		}
		/// <summary>
		/// 右アナログスティックの水平成分の入力値.-1.0〜1.0
		/// </summary>
		public static float getAxisRH()
		{
			if (!IsModuleActive) { return 0.0f; }
			return Instance.getPeripheralRightAxis(true);
		}
		/// <summary>
		/// 右アナログスティックの垂直成分の入力値.-1.0〜1.0
		/// </summary>
		public static float getAxisRV()
		{
			if (!IsModuleActive) { return 0.0f; }
			return Instance.getPeripheralRightAxis(false);
		}

		private const int GUI_DEPTH = 100;
		private bool preOptionEnable_;
		private int controllerCount_;
		private InputDevice[] inputList_;
		/// <summary>
		/// Indexed by Behavior. Because Log is a struct, updates must go through the array element;
		/// the locals in the getters are read-only copies.
		/// </summary>
		private Log[] log_;
		private AxisInput triggerLogL_;
		private AxisInput triggerLogR_;
		private UnityEngine.Texture cursorImageNormal_;
		private UnityEngine.Texture cursorImagePress_;
		/// <summary>
		/// Holds the defaults unless param.json supplies overrides.
		/// </summary>
		private CursorParam cursorParam_ = new CursorParam();
		private UniRx.SerialDisposable cursorDrawDisposable_ = new UniRx.SerialDisposable();
		private bool cursorVisible_;
		private UnityEngine.Vector2 cursorPosition_ = UnityEngine.Vector2.zero;
		private UnityEngine.Vector2 preCursorPosition_ = UnityEngine.Vector2.zero;

		/// <summary>
		/// Speed is the cursor speed in pixels per second, and Speed2 is used instead while
		/// CursorSpeedUp is held; Size and Offset set the drawn rectangle.
		/// </summary>
		private class CursorParam
		{
			public CursorParam()
			{
				Speed = 400.0f;
				Speed2 = 1000.0f;
				Size = new UnityEngine.Vector2(64.0f, 64.0f);
				Offset = new UnityEngine.Vector2(0.0f, 0.0f);
			}
			public float Speed { get; private set; }
			public float Speed2 { get; private set; }
			public UnityEngine.Vector2 Size { get; private set; }
			public UnityEngine.Vector2 Offset { get; private set; }
			/// <summary>
			/// Expects {"param":{"speed":{"1","2"},"size":{"x","y"},"offset":{"x","y"}}}. Each
			/// speed key present replaces its own value, while a present size or offset block
			/// replaces the whole vector, with a missing x or y becoming 0.
			/// </summary>
			public void load(string json)
			{
				System.Collections.Generic.Dictionary<string, object> arg = MiniJSON.Json.Deserialize(json) as System.Collections.Generic.Dictionary<string, object>;

				if(arg!=null&&arg.ContainsKey("param"))
				{
					System.Collections.Generic.Dictionary<string, object> param = arg["param"] as System.Collections.Generic.Dictionary<string, object>;

					if(param.ContainsKey("speed"))
					{
						System.Collections.Generic.Dictionary<string, object> speed = param["speed"] as System.Collections.Generic.Dictionary<string, object>;
						if(speed.ContainsKey("1"))
						{
							Speed = System.Convert.ToSingle(speed["1"]);
						}
						if(speed.ContainsKey("2"))
						{
							Speed2 = System.Convert.ToSingle(speed["2"]);
						}
					}

					if(param.ContainsKey("size"))
					{
						System.Collections.Generic.Dictionary<string, object> size = param["size"] as System.Collections.Generic.Dictionary<string, object>;
						float x = 0.0f;
						float y = 0.0f;

						if(size.ContainsKey("x"))
						{
							x = System.Convert.ToSingle(size["x"]);
						}
						if(size.ContainsKey("y"))
						{
							y = System.Convert.ToSingle(size["y"]);
						}
						Size = new UnityEngine.Vector2(x, y);
					}

					if(param.ContainsKey("offset"))
					{
						System.Collections.Generic.Dictionary<string, object> offset = param["offset"] as System.Collections.Generic.Dictionary<string, object>;
						float x = 0.0f;
						float y = 0.0f;

						if(offset.ContainsKey("x"))
						{
							x = System.Convert.ToSingle(offset["x"]);
						}
						if(offset.ContainsKey("y"))
						{
							y = System.Convert.ToSingle(offset["y"]);
						}
						Offset = new UnityEngine.Vector2(x, y);
					}
				}
			}
		}

		private const int CONTROLLER_IOS = 0;
		private const int CONTROLLER_ANDROID = 1;
		private const int CONTROLLER_XBOX = 2;
		private const int CONTROLLER_DUALSHOCK = 3;
		private int controllerType_;

		private void Start()
		{
			cursorImageNormal_ = UnityEngine.Resources.Load<UnityEngine.Texture>("Common/PadCursor/cursor_normal");
			cursorImagePress_ = UnityEngine.Resources.Load<UnityEngine.Texture>("Common/PadCursor/cursor_press");

			{
				UnityEngine.TextAsset asset = UnityEngine.Resources.Load<UnityEngine.TextAsset>("Common/PadCursor/param.json");
				cursorParam_.load(asset?.text);
			}

			// Both arrays are sized by Behavior.Max and indexed by enum value, so each Behavior
			// before Max needs a device assigned here, because Update calls getKey on every entry.
			inputList_ = new InputDevice[(int)Behavior.Max];
			log_ = new Log[(int)Behavior.Max];
			inputList_[(int)Behavior.Submit] = new InputDevice(GameInput.PeripheralCode.JoystickButton0);
			inputList_[(int)Behavior.Cancel] = new InputDevice(GameInput.PeripheralCode.JoystickButton1);
			inputList_[(int)Behavior.CursorSpeedUp] = new InputDevice(GameInput.PeripheralCode.JoystickButton4);
			inputList_[(int)Behavior.PinchDrag] = new InputDevice(GameInput.PeripheralCode.JoystickButton5);
			inputList_[(int)Behavior.PinchRotLeft] = new InputDevice(GameInput.PeripheralCode.DPad_Left);
			inputList_[(int)Behavior.PinchRotRight] = new InputDevice(GameInput.PeripheralCode.DPad_Right);
			inputList_[(int)Behavior.CursorInvisible] = new InputDevice(GameInput.PeripheralCode.JoystickButton3);

			// The samplers hold the per-controller read methods, so each moveNext follows the
			// current controllerType_.
			triggerLogL_ = new AxisInput(getPeripheralTriggerL);
			triggerLogR_ = new AxisInput(getPeripheralTriggerR);

			// The handle is kept so OnDestroy can unregister the draw callback.
			cursorDrawDisposable_.Disposable = OnGUIProxy.regist(onGUI, GUI_DEPTH);
			preOptionEnable_ = IsOptionEnable;
			isModuleActive_ = true;
			// Starts centred and hidden; later pad input shows the cursor.
			reset(false);
		}

		private void OnDestroy()
		{
			cursorDrawDisposable_.Dispose();
		}

		/// <summary>
		/// The steps run in a fixed order: option change, pad count check, sampling, cursor
		/// movement, then visibility toggling, which reads the logs just sampled.
		/// </summary>
		private void Update()
		{
			if (!isModuleActive_) { return; }
			// Switching the option recentres the cursor and shows it.
			if (IsOptionEnable != preOptionEnable_) { reset(true); }
			preOptionEnable_ = IsOptionEnable;
			if (!IsOptionEnable) { return; }

			// フォーカスやペリフェラルの接続状態が変化した時
			if (GameInput.getPadCount() != controllerCount_)
			{
				UnityEngine.Input.ResetInputAxes();
				// A rise in pad count shows the cursor and a drop hides it; for example, going
				// from 0 to 1 pad calls reset(true).
				reset(controllerCount_ < GameInput.getPadCount());
				controllerCount_ = GameInput.getPadCount();
			}
			// With no pads the logs keep their last values, but the getters report nothing because
			// IsModuleActive needs a positive count.
			if (controllerCount_ <= 0) { return; }

			checkControllerType();

			// Each log's previous takes the old current, so a down or up edge lasts exactly one
			// sampled frame.
			for (int i = 0; i < inputList_.Length; ++i)
			{
				bool key = inputList_[i].getKey();
				log_[i].moveNext(key);
			}

			triggerLogL_.moveNext();
			triggerLogR_.moveNext();

			{
				// When Time.deltaTime is near zero, such as with a time scale of zero, unscaled
				// time keeps the cursor moving.
				float deltaTime = !(UnityEngine.Time.deltaTime < 0.00001f) ? UnityEngine.Time.deltaTime : UnityEngine.Time.unscaledDeltaTime;

				preCursorPosition_ = cursorPosition_;
				float speed = getButton(Behavior.CursorSpeedUp) ? cursorParam_.Speed2 : cursorParam_.Speed;
				// For example, Speed 400, a stick at 0.5 and a 0.02 s frame move the cursor 4
				// pixels. The position is then clamped to the screen, with y counted from the
				// bottom.
				cursorPosition_.x += speed * getAxisLH() * deltaTime;
				cursorPosition_.y += speed * getAxisLV() * deltaTime;
				cursorPosition_.x = UnityEngine.Mathf.Clamp(cursorPosition_.x, 0.0f, (float)UnityEngine.Screen.width);
				cursorPosition_.y = UnityEngine.Mathf.Clamp(cursorPosition_.y, 0.0f, (float)UnityEngine.Screen.height);

				if (cursorVisible_)
				{
					if (getButtonDown(Behavior.CursorInvisible))
					{
						cursorVisible_ = false;
						// Clearing the logs makes the toggling press read as released to every
						// getter for the rest of this frame, so it does not also act as a click.
						for (int i = 0; i < log_.Length; ++i) { log_[i].reset(); }
					}
				}
				else
				{
					// Any new button press or left-stick movement shows a hidden cursor.
					if (getAny())
					{
						cursorVisible_ = true;
						for (int i = 0; i < log_.Length; ++i) { log_[i].reset(); }
					}
				}
			}
		}
		private void onGUI()
		{
			if (!IsModuleActive) { return; }
			if (!cursorVisible_) { return; }

			// The rect flips the bottom-up cursor y into GUI top-down space before Offset is
			// added.
			UnityEngine.GUI.DrawTexture(
				UnityEngine.GUIUtility.ScreenToGUIRect(new UnityEngine.Rect(cursorPosition_.x + cursorParam_.Offset.x, (float)UnityEngine.Screen.height - cursorPosition_.y + cursorParam_.Offset.y, cursorParam_.Size.x, cursorParam_.Size.y)),
				getCursorImage());
		}

		/// <summary>
		/// Called at start, on module toggle, on option change and on pad count change. It
		/// recentres the cursor, clears all logs and input axes, and recounts the pads. The null
		/// checks cover calls made before Start has built the logs.
		/// </summary>
		private void reset(bool visible)
		{
			preCursorPosition_ = cursorPosition_ = new UnityEngine.Vector2((float)UnityEngine.Screen.width * 0.5f, (float)UnityEngine.Screen.height * 0.5f);
			cursorVisible_ = visible;

			if (log_ != null) { for (int i = 0; i < log_.Length; ++i) { log_[i].reset(); } }
			if (triggerLogL_ != null) { triggerLogL_.reset(); }
			if (triggerLogR_ != null) { triggerLogR_.reset(); }

			controllerCount_ = GameInput.getPadCount();
			UnityEngine.Input.ResetInputAxes();
			Statics.forceResetUGUIPointerExitAndEnter();// パッド入力を開始した瞬間いま指されているオブジェクトに対してOnPointerExitとOnPointerEnterを呼ぶ
		}

		private static bool IsValid => ServiceLocator<PadInput>.Valid;
		private static PadInput Instance => ServiceLocator<PadInput>.InstanceOrNull;
		/// <summary>
		/// The option counts as on when no preference is stored; any stored value other than 1
		/// turns pad input off.
		/// </summary>
		private static bool IsOptionEnable => UnityEngine.PlayerPrefs.GetInt(Config.OptionParameters.getKey("IsEnablePadInput"), 1) == 1;

		/// <summary>
		/// Only the left stick is checked here, so right-stick or trigger movement alone does not
		/// show a hidden cursor.
		/// </summary>
		private bool getAny()
		{
			for(int i = 0; i<(int)Behavior.Max; ++i)
			{
				if(getButtonDown((Behavior)i))
				{
					return true;
				}
			}
			if(getPeripheralLeftAxis(true)!=0.0f)
			{
				return true;
			}
			if(getPeripheralLeftAxis(false) != 0.0f)
			{
				return true;
			}
			return false;
		}

		private UnityEngine.Texture getCursorImage()
		{
			if(log_ == null)
			{
				return cursorImageNormal_;
			}
			// The press image is shown while Submit is held.
			bool press = log_[(int)Behavior.Submit].current;
			return press ? cursorImagePress_ : cursorImageNormal_;
		}

		struct Log
		{
			public void moveNext(bool now)
			{
				previous = current;
				current = now;
			}
			public void reset()
			{
				current = previous = false;
			}
			public bool current;
			public bool previous;
		}

		class AxisInput
		{
			public const float ZERO_RANGE = 0.0001f;
			public bool current;
			public bool previous;
			public AxisInput(System.Func<float> getValue)
			{
				getValue_ = getValue;
			}
			public void moveNext()
			{
				// A null delegate reads as 0, that is, not pressed.
				float value = getValue_?.Invoke() ?? 0.0f;
				bool zero = UnityEngine.Mathf.Abs(value) < ZERO_RANGE;
				previous = current;
				current = !zero;
			}
			public void reset()
			{
				current = previous = false;
			}
			private System.Func<float> getValue_;
		}



		/// <summary>
		/// Called each active frame before sampling, so every read method below uses the mapping
		/// chosen here.
		/// </summary>
		private void checkControllerType()
		{
			controllerType_ = CONTROLLER_ANDROID;
		}
		private float getPeripheralTrigger()
		{
			switch (controllerType_)
			{
				case CONTROLLER_IOS:
					return UnityEngine.Input.GetAxis("axis_5th");//R2/L2
				case CONTROLLER_ANDROID:
					return UnityEngine.Input.GetAxis("axis_3rd");//L2/R2
				case CONTROLLER_XBOX:
					return UnityEngine.Input.GetAxis("axis_3rd");//L-/R+
				case CONTROLLER_DUALSHOCK:
					// Each trigger axis is mapped from -1..1 to 0..1, with the right one negated,
					// giving one combined value. For example, left fully pressed (1) and right
					// released (-1) gives 1 + 0 = 1.
					float l = (1.0f + UnityEngine.Input.GetAxis("axis_4th")) * 0.5f;
					float r = (1.0f + UnityEngine.Input.GetAxis("axis_5th")) * -0.5f;
					return l + r;
			}
			return 0.0f;
		}
		private float getPeripheralTriggerL()
		{
			switch (controllerType_)
			{
				case CONTROLLER_IOS:
					return 0.0f;
				case CONTROLLER_ANDROID:
					return 0.0f;
				case CONTROLLER_XBOX:
					{
						return (UnityEngine.Input.GetAxis("axis_9th"));
					}
				case CONTROLLER_DUALSHOCK:
					return (1.0f + UnityEngine.Input.GetAxis("axis_4th")) * 0.5f;
			}
			return 0.0f;
		}
		private float getPeripheralTriggerR()
		{
			switch (controllerType_)
			{
				case CONTROLLER_IOS:
					return 0.0f;
				case CONTROLLER_ANDROID:
					return 0.0f;
				case CONTROLLER_XBOX:
					{
						return (UnityEngine.Input.GetAxis("axis_10th"));
					}
				case CONTROLLER_DUALSHOCK:
					return (1.0f + UnityEngine.Input.GetAxis("axis_5th")) * 0.5f;
			}
			return 0.0f;
		}

		private float getPeripheralLeftAxis(bool horizontal)
		{
			switch (controllerType_)
			{
				case CONTROLLER_IOS:                                                                            
					return horizontal ? UnityEngine.Input.GetAxis("Horizontal") : UnityEngine.Input.GetAxis("Vertical");
				case CONTROLLER_ANDROID:                                                                        
					return horizontal ? UnityEngine.Input.GetAxis("Horizontal") : UnityEngine.Input.GetAxis("Vertical");
				case CONTROLLER_XBOX:
					return horizontal ? UnityEngine.Input.GetAxis("Horizontal") : UnityEngine.Input.GetAxis("Vertical");
				case CONTROLLER_DUALSHOCK:
					return horizontal ? UnityEngine.Input.GetAxis("Horizontal") : UnityEngine.Input.GetAxis("Vertical");
			}
			return 0.0f;
		}
		private float getPeripheralRightAxis(bool horizontal)
		{
			switch (controllerType_)
			{
				case CONTROLLER_IOS:                                                                            
					return horizontal ? UnityEngine.Input.GetAxis("axis_3rd") : UnityEngine.Input.GetAxis("axis_4th");
				case CONTROLLER_ANDROID:                                                                        
					return horizontal ? UnityEngine.Input.GetAxis("axis_4th") : UnityEngine.Input.GetAxis("axis_5th") * -1.0f;
				case CONTROLLER_XBOX:
					return horizontal ? UnityEngine.Input.GetAxis("axis_4th") : UnityEngine.Input.GetAxis("axis_5th") * -1.0f;
				case CONTROLLER_DUALSHOCK:
					return horizontal ? UnityEngine.Input.GetAxis("axis_3rd") : UnityEngine.Input.GetAxis("axis_6th") * -1.0f;
			}
			return 0.0f;
		}
	}
}
