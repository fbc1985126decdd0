/*
 * Holds one bindable input: either a raw KeyCode read directly with Input.GetKey, or a
 * GameInput.PeripheralCode resolved through GameInput's active table. The setup overloads clear
 * the field they do not set, while calcPeripheral fills both; getKey, Axis and AxisValue all give
 * code priority whenever it is not None.
 */
using UnityEngine;
using System.Collections.Generic;

namespace InputSystem
{
	/// <summary>
	/// 入力機器
	/// </summary>
	public class InputDevice
	{
		/// <summary>
		/// Consulted only while code is None.
		/// </summary>
		public GameInput.PeripheralCode peripheral;
		public KeyCode code;

		/// <summary>
		/// 左右で対になるキー
		/// </summary>
		private readonly Dictionary<KeyCode, KeyCode> nextKey_ = new Dictionary<KeyCode, KeyCode>()
		{ 
				{ KeyCode.LeftControl,  KeyCode.RightControl },
				{ KeyCode.LeftAlt,      KeyCode.RightAlt },
				{ KeyCode.LeftShift,    KeyCode.RightShift },
				{ KeyCode.RightControl, KeyCode.LeftControl },
				{ KeyCode.RightAlt,     KeyCode.LeftAlt },
				{ KeyCode.RightShift,   KeyCode.LeftShift },
		};

		public InputDevice( KeyCode code = KeyCode.None )
		{
			setup( code );
		}

		public InputDevice( GameInput.PeripheralCode code )
		{
			setup( code );
		}

		[System.Obsolete("代わりに 'InputDevice( PeripheralCode code )' を使用します。")]
		public InputDevice( string axis, float value )
		{
			setup( axis, value );
		}
		public void setup( KeyCode code )
		{
			this.code  = code;
			peripheral = GameInput.PeripheralCode.None;
		}

		public void setup( GameInput.PeripheralCode code )
		{
			this.code  = KeyCode.None;
			peripheral = code;
		}

		/// <summary>
		/// Stores the key and also records the matching button code; because code stays set, getKey
		/// still reads the key directly and Axis returns null.
		/// </summary>
		public void calcPeripheral( KeyCode code )
		{
			this.code  = code;
			peripheral = GameInput.calcPeripheralCode( code );
		}
		
		[System.Obsolete("代わりに 'setup( PeripheralCode code )' を使用します。")]
		public void setup( string axis, float value )
		{
			code       = KeyCode.None;
			peripheral = GameInput.calcPeripheralCode( axis, value );
		}
		
		public bool getKey()
		{
			bool state = false;

			// キーが登録されてる場合
			if( code != KeyCode.None )
			{
				// For a left or right Ctrl, Alt or Shift, the opposite-side key also counts as
				// pressed, e.g. a LeftShift binding accepts RightShift.
				state = Input.GetKey( code );
				// 押せなかったら、対になるキーが押せるか
				if( !state )
				{
					KeyCode getCode = KeyCode.None;
					if( nextKey_.TryGetValue( code, out getCode ) )
					{
						state = Input.GetKey( getCode );
					}
				}
			}
			else if( peripheral != GameInput.PeripheralCode.None )
			{
				// Reads the instant state through the static table, not a GameInput instance's
				// per-frame snapshot, so no instance is needed.
				state = GameInput.calcState( peripheral );
			}
			
			return state;
		}
		
		public string Axis{get{
			if( code != KeyCode.None ){
				return null;
			}
			
			// With peripheral None, getPeriferal returns row 0, so this yields an empty string
			// rather than null; a button code also yields its row's empty axis.
			GameInput.PeripheralData data = GameInput.getPeriferal( peripheral );
			return data.axis;
		}}
		
		public float AxisValue{get{
			if( code != KeyCode.None ){
				return 0.0f;
			}
			
			GameInput.PeripheralData data = GameInput.getPeriferal( peripheral );
			return data.value;
		}}
	}
}
