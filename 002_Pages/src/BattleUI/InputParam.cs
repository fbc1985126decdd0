/*
 * Merges one pad input and two keyboard bindings into a single button state, with press and
 * release edges. update must run once per frame: it saves the previous state, then ORs the pad and
 * the selected keyboard binding into the current one. getKey, getKeyDown and getKeyUp read only
 * these two stored values. The static enableWASD_g picks keyboard slot 0 or 1 for both reading and
 * the Keyboard property, and while isTORVATRATest_g is true the pad is ignored.
 */
namespace BattleUI {
	using UnityEngine;
	using System;
	using InputSystem;

	/// <summary>
	/// このクラスはC#基本入力クラスInputとは全く関係がありません.
	/// このクラスはプロジェクト拡張用キー入力クラスです.
	/// Androidも整備してません.
	/// </summary>
	public class InputParam {

		// DMMテスト用
		public static bool isTORVATRATest_g = true;


		/// <summary>
		/// WASD使用フラグ
		/// Gキーを押したタイミングでフラグが変わる
		/// </summary>
		public static bool enableWASD_g = false;

		InputDevice pad;

		// 0=XIJKL 1=WASD
		const int KEYNUM = 2;
		/// <summary>
		/// Two keyboard slots; every constructor fills both with a device, using KeyCode.None when
		/// no key is given.
		/// </summary>
		InputDevice[] keyboard;

		// 現在のスイッチの状態
		bool sw;
		// 前のスイッチの状態
		bool lastSw;

		/// <summary>
		/// パッド、キーボードとも未設定
		/// </summary>
		public InputParam() {
			pad = new InputDevice( KeyCode.None );
			keyboard = new InputDevice[KEYNUM];
			keyboard[0] = new InputDevice( KeyCode.None );
			keyboard[1] = new InputDevice( KeyCode.None );
			sw = false;
			lastSw = false;
		}

		/// <summary>
		/// 引数の値を反映する
		/// </summary>
		public
		InputParam( GameInput.PeripheralCode joy, KeyCode key, KeyCode key2 = KeyCode.None ) {
			pad = new InputDevice(joy);
			keyboard = new InputDevice[KEYNUM];
			keyboard[0] = new InputDevice(key);
			keyboard[1] = new InputDevice(key2);
			sw = false;
			lastSw = false;
		}

		/// <summary>
		/// パラメータのコピー
		/// </summary>
		public
		InputParam( InputParam param ) {
			// Only the binding codes are copied into new devices; the press state starts released.
			pad = new InputDevice( param.pad.peripheral );
			keyboard = new InputDevice[KEYNUM];
			keyboard[0] = new InputDevice( param.keyboard[0].code );
			keyboard[1] = new InputDevice( param.keyboard[1].code );
			sw = false;
			lastSw = false;
		}

		/// <summary>
		/// 旧の入力デバイスの表記で呼ばれた場合の処理
		/// </summary>
		[Obsolete("代わりに 'InputParam( InputDevice.PeripheralCode joy, KeyCode key )' を使用します。")]
		public 
		InputParam( KeyCode joy, KeyCode key, KeyCode key2 = KeyCode.None ) {
			pad = new InputDevice( KeyCode.None );
			// The pad starts empty and then derives its peripheral from the old joystick KeyCode
			// through calcPeripheral.
			pad.calcPeripheral( joy );
			keyboard = new InputDevice[KEYNUM];
			keyboard[0] = new InputDevice(key);
			keyboard[1] = new InputDevice(key2);
			sw = false;
			lastSw = false;
		}

		/// <summary>
		/// 旧の入力デバイスの表記で呼ばれた場合の処理
		/// </summary>
		[Obsolete("代わりに 'InputParam( InputDevice.PeripheralCode joy, KeyCode key )' を使用します。")]
		public 
		InputParam( string axis, float value, KeyCode key, KeyCode key2 = KeyCode.None ) {
			pad = new InputDevice( axis, value );
			keyboard = new InputDevice[KEYNUM];
			keyboard[0] = new InputDevice(key);
			keyboard[1] = new InputDevice(key2);
			sw = false;
			lastSw = false;
		}

		/// <summary>
		/// Refer to constructor.
		/// </summary>
		public
		void setup(
			GameInput.PeripheralCode	joy,
			KeyCode	key,
			KeyCode	key2	= KeyCode.None
		)
		{
			// Reconfigures the existing devices in place; clearing sw and lastSw means a key still
			// held reports a fresh down edge on the next update.
			pad.setup( joy );
			if( keyboard == null )
			{
				keyboard = new InputDevice[KEYNUM];
			}
			keyboard[0].setup( key );
			keyboard[1].setup( key2 );
			sw = false;
			lastSw = false;
		}

		/// <summary>
		/// 今の入力情報を取得して、前回取得した情報と整合させる
		/// </summary>
		public 
		void update() {

			bool _pad = pad.getKey ();
			// While this test flag is true, the pad result is discarded and only the keyboard
			// counts.
			if (isTORVATRATest_g) {
				_pad = false;
			}
			bool _keyboard = getKeyboardKey ();

			// 前回の入力情報を取得して更新する
			lastSw	= sw;
			// 現在の入力情報を更新する
			sw	= _pad || _keyboard;
		}

		/// <summary>
		/// 押されているかどうか
		/// </summary>
		public
		bool getKey()
		{
			return sw;
		}

		/// <summary>
		/// 押されたかどうか
		/// </summary>
		public
		bool getKeyDown()
		{
			bool	ret	= false;
			
			// True only on the update where the state went from released to held; across released,
			// held, held it is true on the second update alone.
			if( sw && ( ! lastSw ) )
			{
				ret	= true;
			}

			return ret;
		}

		/// <summary>
		/// 離されたかどうか
		/// </summary>
		public 
		bool getKeyUp()
		{
			bool	ret	= false;
			
			// True only on the update where the state went from held to released.
			if( ( ! sw ) && lastSw )
			{
				ret	= true;
			}

			return ret;
		}

		/// <summary>
		/// 読み取り専用.
		/// </summary>
		public InputDevice Pad
		{
			get
			{
				return pad;
			}
		}

		/// <summary>
		/// 読み取り専用.
		/// </summary>
		public InputDevice Keyboard
		{
			get
			{
				if( keyboard == null )
				{
					return null;
				}

				// The same slot choice as getKeyboardKey, so this property exposes the binding
				// that update actually reads.
				int	index	= ( enableWASD_g ) ? 1 : 0;
				return keyboard[ index ];
			}
		}

		/// <summary>
		/// 読み取り専用.
		/// </summary>
		public InputDevice getKeyboard( int index )
		{
			// An out-of-range index returns null instead of throwing.
			if( index < 0 || index >= KEYNUM )
			{
				return null;
			}

			return keyboard[ index ];
		}

		/// <summary>
		/// getKeyの専用処理.
		/// </summary>
		private bool getKeyboardKey()
		{
			if( keyboard == null )
			{
				return false;
			}

			int	index	= ( enableWASD_g ) ? 1 : 0;
			return keyboard[ index ].getKey();
		}
	}
}
