/*
 * Turns raw Unity joystick input into game-level button codes: each PeripheralCode indexes a table
 * row that is either a KeyCode read with Input.GetKey or an axis name plus a signed target read
 * with Input.GetAxis. The static calcState does that lookup for one code at the current instant,
 * and static helpers use the same table to translate between PeripheralCode, KeyCode and axis
 * pairs. An instance keeps one PadStatus per code. Awake must create them before Update refreshes
 * them each frame, copying the current state into the previous one and sampling calcState again,
 * which lets getKeyDown and getKeyUp detect edges. Pad count and name come straight from
 * Input.GetJoystickNames.
 */
using UnityEngine;

namespace InputSystem
{
	/// <summary>
	/// ゲーム内部で使用する入力系をカプセル化するクラス
	/// </summary>
	public sealed class GameInput : MonoBehaviourEx
	{
		/// <summary>
		/// パッド情報
		/// </summary>
		public class PeripheralData
		{
			/// <summary>
			/// Set for button rows; KeyCode.None marks the row as axis-driven or unassigned, and
			/// calcState checks this field before the axis.
			/// </summary>
			public KeyCode code;            //!< 割り当てられたキー
			/// <summary>
			/// Name of an input axis from the AXIS_ constants; empty for button rows, so calcState
			/// skips the axis branch for them.
			/// </summary>
			public string  axis;            //!< 割り当てられたパッド軸
			/// <summary>
			/// Signed target for axis rows: +1 means pressed when the axis reads near its positive
			/// end, -1 near its negative end; 0 for button rows.
			/// </summary>
			public float   value;
			
			/// <summary>
			/// Button row; axis is set to an empty string rather than null, so both
			/// string.IsNullOrEmpty and equality checks see no axis.
			/// </summary>
			public PeripheralData( KeyCode code )
			{
				this.code  = code;
				this.axis  = string.Empty;
				this.value = 0.0f;
			}
			/// <summary>
			/// Axis row; code is None so calcState falls through to the axis branch.
			/// </summary>
			public PeripheralData( string axis, float value )
			{
				this.code  = KeyCode.None;
				this.axis  = axis;
				this.value = value;
			}
		}
		
		/// <summary>
		/// Axis names passed to Input.GetAxis; each must exist as an axis in the project's input
		/// settings, because the tables refer to axes only by these strings.
		/// </summary>
		public const string AXIS_HORIZONTAL_01 = "Horizontal";
		public const string AXIS_VERTICAL_01   = "Vertical";
		public const string AXIS_HORIZONTAL_02 = "F-Horizontal";
		public const string AXIS_VERTICAL_02   = "F-Vertical";
		/// <summary>
		/// The numbered axes mean different things per table, e.g. AXIS_3RD drives the triggers in
		/// the Android table but the right stick X in the PS4 table.
		/// </summary>
		public const string AXIS_3RD           = "axis_3rd";
		public const string AXIS_4TH           = "axis_4th";
		public const string AXIS_5TH           = "axis_5th";
		public const string AXIS_6TH           = "axis_6th";
		public const string AXIS_7TH           = "axis_7th";
		public const string AXIS_8TH           = "axis_8th";
		public const string AXIS_9TH           = "axis_9th";
		public const string AXIS_10TH          = "axis_10th";
		
		/// <summary>
		/// 軸入力の補正倍率
		/// </summary>
		private const float AXIS_ADD_RATE = 1.1f;
		
		/// <summary>
		/// 入力情報を示す識別子
		/// </summary>
		public enum PeripheralCode
		{
			/// <summary>
			/// Ordinal values index directly into every PeripheralData table, so this order must
			/// match the table rows; None is row 0 and the lookups reject it.
			/// </summary>
			None,
			// ボタンに割当た識別子
			JoystickButton0,
			JoystickButton1,
			JoystickButton2,
			JoystickButton3,
			JoystickButton4,
			JoystickButton5,
			JoystickButton6,
			JoystickButton7,
			JoystickButton8,
			JoystickButton9,
			JoystickButton10,
			JoystickButton11,
			JoystickButton12,
			JoystickButton13,
			JoystickButton14,
			JoystickButton15,
			JoystickButton16,
			JoystickButton17,
			JoystickButton18,
			JoystickButton19,
			// アナログパッドに割当た識別子
			L_Trigger,
			R_Trigger,
			DPad_Up,
			DPad_Down,
			DPad_Left,
			DPad_Right,
			RStick_Up,
			RStick_Down,
			RStick_Left,
			RStick_Right,
			L_Initiation,
			R_Initiation,
			/// <summary>
			/// Count sentinel that sizes padStatusList_ and bounds the range checks; each table
			/// holds this many rows (33: None, 20 buttons, 12 analog codes).
			/// </summary>
			Max,
		};

		/// <summary>
		/// 入力情報対応表(iOS用)
		/// </summary>
		private static readonly PeripheralData[] ios_peripheralList_ =
		{
	        new PeripheralData( KeyCode.None ),              // None
	        new PeripheralData( KeyCode.JoystickButton14 ),  // JoystickButton0
	        new PeripheralData( KeyCode.JoystickButton13 ),  // JoystickButton1
	        new PeripheralData( KeyCode.JoystickButton15 ),  // JoystickButton2
	        new PeripheralData( KeyCode.JoystickButton12 ),  // JoystickButton3
	        new PeripheralData( KeyCode.JoystickButton8 ),   // JoystickButton4
	        new PeripheralData( KeyCode.JoystickButton9 ),   // JoystickButton5
	        new PeripheralData( KeyCode.JoystickButton1 ),   // JoystickButton6
	        new PeripheralData( KeyCode.JoystickButton0 ),   // JoystickButton7
	        new PeripheralData( KeyCode.JoystickButton2 ),   // JoystickButton8
	        new PeripheralData( KeyCode.JoystickButton3 ),   // JoystickButton9
	        new PeripheralData( KeyCode.JoystickButton16 ),  // JoystickButton10
	        new PeripheralData( KeyCode.JoystickButton17 ),  // JoystickButton11
	        new PeripheralData( KeyCode.JoystickButton18 ),  // JoystickButton12
	        new PeripheralData( KeyCode.JoystickButton19 ),  // JoystickButton13
	        new PeripheralData( AXIS_5TH, -1.0f ),           // JoystickButton14
	        new PeripheralData( AXIS_5TH, 1.0f ),            // JoystickButton15
	        new PeripheralData( AXIS_6TH, -1.0f ),           // JoystickButton16
	        new PeripheralData( AXIS_6TH, 1.0f ),            // JoystickButton17
	        new PeripheralData( AXIS_7TH, -1.0f ),           // JoystickButton18
	        new PeripheralData( AXIS_7TH, 1.0f ),            // JoystickButton19
	        new PeripheralData( KeyCode.JoystickButton10 ),  // L Trigger
	        new PeripheralData( KeyCode.JoystickButton11 ),  // R Trigger
	        new PeripheralData( KeyCode.JoystickButton4 ),   // DPad_Up
	        new PeripheralData( KeyCode.JoystickButton6 ),   // DPad_Down
	        new PeripheralData( KeyCode.JoystickButton7 ),   // DPad_Left
	        new PeripheralData( KeyCode.JoystickButton5 ),   // DPad_Right
	        new PeripheralData( AXIS_4TH, 1.0f ),            // RStick_Up
	        new PeripheralData( AXIS_4TH, -1.0f ),           // RStick_Down
	        new PeripheralData( AXIS_3RD, -1.0f ),           // RStick_Left
	        new PeripheralData( AXIS_3RD, 1.0f ),            // RStick_Right
	        new PeripheralData( AXIS_9TH, 1.0f),             // L_Initiation
	        new PeripheralData( AXIS_10TH, 1.0f),            // R_Initiation
    	};

        /// <summary>
        /// 入力情報対応表(Android用)
        /// </summary>
        private static readonly PeripheralData[] and_peripheralList_ =
		{
	        new PeripheralData( KeyCode.None ),          // None
	        new PeripheralData( KeyCode.JoystickButton0 ), // JoystickButton0	(down)
	        new PeripheralData( KeyCode.JoystickButton1 ), // JoystickButton1	(back)
	        new PeripheralData( KeyCode.JoystickButton2 ), // JoystickButton2	(left)
	        new PeripheralData( KeyCode.JoystickButton3 ), // JoystickButton3	(right)
	        new PeripheralData( KeyCode.JoystickButton4 ), // JoystickButton4	(left-shoulder)
	        new PeripheralData( KeyCode.JoystickButton5 ), // JoystickButton5	(right-shoulder)
	        new PeripheralData( KeyCode.JoystickButton6 ), // JoystickButton6	(Start)
	        new PeripheralData( KeyCode.JoystickButton7 ), // JoystickButton7	(Select)
	        new PeripheralData( KeyCode.JoystickButton8 ), // JoystickButton8	(left-stick)
	        new PeripheralData( KeyCode.JoystickButton9 ), // JoystickButton9	(right-stick)
	        new PeripheralData( KeyCode.JoystickButton10 ), // JoystickButton10	(trigger-left)
	        new PeripheralData( KeyCode.JoystickButton11 ), // JoystickButton11	(trigger-right)
	        new PeripheralData( KeyCode.JoystickButton12 ), // JoystickButton12
	        new PeripheralData( KeyCode.JoystickButton13 ), // JoystickButton13
	        new PeripheralData( KeyCode.JoystickButton14 ), // JoystickButton14
	        new PeripheralData( KeyCode.JoystickButton15 ), // JoystickButton15
	        new PeripheralData( KeyCode.JoystickButton16 ), // JoystickButton16
	        new PeripheralData( KeyCode.JoystickButton17 ), // JoystickButton17
	        new PeripheralData( KeyCode.JoystickButton18 ), // JoystickButton18
	        new PeripheralData( KeyCode.JoystickButton19 ), // JoystickButton19
	        new PeripheralData( AXIS_3RD, -1.0f ),      // L Trigger
	        new PeripheralData( AXIS_3RD, 1.0f ),       // R Trigger
	        new PeripheralData( AXIS_7TH, -1.0f ),      // DPad_Up
	        new PeripheralData( AXIS_7TH, 1.0f ),       // DPad_Down
	        new PeripheralData( AXIS_6TH, -1.0f ),      // DPad_Left
	        new PeripheralData( AXIS_6TH, 1.0f ),       // DPad_Right
	        new PeripheralData( AXIS_5TH, -1.0f ),      // RStick_Up
	        new PeripheralData( AXIS_5TH, 1.0f ),       // RStick_Down
	        new PeripheralData( AXIS_4TH, -1.0f ),      // RStick_Left
	        new PeripheralData( AXIS_4TH, 1.0f ),       // RStick_Right 
	        new PeripheralData( AXIS_9TH, 1.0f ),   // L_Initiation
	        new PeripheralData( AXIS_10TH, 1.0f ),  // R_Initiation
    	};
        
		/// <summary>
		/// 入力情報対応表(PCコントローラ用)
		/// </summary>
		private static readonly PeripheralData[] exe_peripheralList_ = 
		{
	        new PeripheralData( KeyCode.None ),          // None
	        new PeripheralData( KeyCode.JoystickButton0 ), // JoystickButton0
	        new PeripheralData( KeyCode.JoystickButton1 ), // JoystickButton1
	        new PeripheralData( KeyCode.JoystickButton2 ), // JoystickButton2
	        new PeripheralData( KeyCode.JoystickButton3 ), // JoystickButton3
	        new PeripheralData( KeyCode.JoystickButton4 ), // JoystickButton4
	        new PeripheralData( KeyCode.JoystickButton5 ), // JoystickButton5
	        new PeripheralData( KeyCode.JoystickButton6 ), // JoystickButton6
	        new PeripheralData( KeyCode.JoystickButton7 ), // JoystickButton7
	        new PeripheralData( KeyCode.JoystickButton8 ), // JoystickButton8
	        new PeripheralData( KeyCode.JoystickButton9 ), // JoystickButton9
	        new PeripheralData( KeyCode.JoystickButton10 ), // JoystickButton10
	        new PeripheralData( KeyCode.JoystickButton11 ), // JoystickButton11
	        new PeripheralData( KeyCode.JoystickButton12 ), // JoystickButton12
	        new PeripheralData( KeyCode.JoystickButton13 ), // JoystickButton13
	        new PeripheralData( KeyCode.JoystickButton14 ), // JoystickButton14
	        new PeripheralData( KeyCode.JoystickButton15 ), // JoystickButton15
	        new PeripheralData( KeyCode.JoystickButton16 ), // JoystickButton16
	        new PeripheralData( KeyCode.JoystickButton17 ), // JoystickButton17
	        new PeripheralData( KeyCode.JoystickButton18 ), // JoystickButton18
	        new PeripheralData( KeyCode.JoystickButton19 ), // JoystickButton19
	        new PeripheralData( AXIS_3RD, 1.0f ),           // L Trigger
	        new PeripheralData( AXIS_3RD, -1.0f ),          // R Trigger
	        new PeripheralData( AXIS_7TH, 1.0f ),           // DPad_Up
	        new PeripheralData( AXIS_7TH, -1.0f ),          // DPad_Down
	        new PeripheralData( AXIS_6TH, -1.0f ),          // DPad_Left
	        new PeripheralData( AXIS_6TH, 1.0f ),           // DPad_Right
	        new PeripheralData( AXIS_5TH, -1.0f ),          // RStick_Up
	        new PeripheralData( AXIS_5TH, 1.0f ),           // RStick_Down
	        new PeripheralData( AXIS_4TH, -1.0f ),          // RStick_Left
	        new PeripheralData( AXIS_4TH, 1.0f ),           // RStick_Right 
	        new PeripheralData( AXIS_9TH, 1.0f ),           // L_Initiation
	        new PeripheralData( AXIS_10TH, 1.0f ),          // R_Initiation
    	};

		/// <summary>
		/// 入力情報対応表(PS4コントローラ用)
		/// </summary>
		private static readonly PeripheralData[] ps4_peripheralList_ =
		{
	        new PeripheralData( KeyCode.None ),          // None
	        new PeripheralData( KeyCode.JoystickButton1 ), // JoystickButton0
	        new PeripheralData( KeyCode.JoystickButton2 ), // JoystickButton1
	        new PeripheralData( KeyCode.JoystickButton0 ), // JoystickButton2
	        new PeripheralData( KeyCode.JoystickButton3 ), // JoystickButton3
	        new PeripheralData( KeyCode.JoystickButton4 ), // JoystickButton4
	        new PeripheralData( KeyCode.JoystickButton5 ), // JoystickButton5
	        new PeripheralData( KeyCode.JoystickButton8 ), // JoystickButton6
	        new PeripheralData( KeyCode.JoystickButton9 ), // JoystickButton7
	        new PeripheralData( KeyCode.None ), // JoystickButton8
	        new PeripheralData( KeyCode.None ), // JoystickButton9
	        new PeripheralData( KeyCode.JoystickButton10 ), // JoystickButton10
	        new PeripheralData( KeyCode.JoystickButton11 ), // JoystickButton11
	        new PeripheralData( KeyCode.JoystickButton12 ), // JoystickButton12
	        new PeripheralData( KeyCode.JoystickButton13 ), // JoystickButton13
	        new PeripheralData( KeyCode.JoystickButton14 ), // JoystickButton14
	        new PeripheralData( KeyCode.JoystickButton15 ), // JoystickButton15
	        new PeripheralData( KeyCode.JoystickButton16 ), // JoystickButton16
	        new PeripheralData( KeyCode.JoystickButton17 ), // JoystickButton17
	        new PeripheralData( KeyCode.JoystickButton18 ), // JoystickButton18
	        new PeripheralData( KeyCode.JoystickButton19 ), // JoystickButton19
	        new PeripheralData( AXIS_4TH, 1.0f ),       // L Trigger
	        new PeripheralData( AXIS_5TH, 1.0f ),       // R Trigger
	        new PeripheralData( AXIS_8TH, 1.0f ),       // DPad_Up
	        new PeripheralData( AXIS_8TH, -1.0f ),      // DPad_Down
	        new PeripheralData( AXIS_7TH, -1.0f ),      // DPad_Left
	        new PeripheralData( AXIS_7TH, 1.0f ),       // DPad_Right
	        new PeripheralData( AXIS_6TH, -1.0f ),      // RStick_Up
	        new PeripheralData( AXIS_6TH, 1.0f ),       // RStick_Down
	        new PeripheralData( AXIS_3RD, -1.0f ),      // RStick_Left
	        new PeripheralData( AXIS_3RD, 1.0f ),       // RStick_Right 
	        new PeripheralData( AXIS_9TH, 1.0f),        // L_Initiation
	        new PeripheralData( AXIS_10TH, 1.0f),       // R_Initiation
    	};
		
		/// <summary>
		/// 現在押されているかのステータス
		/// </summary>
		/// <returns><c>true</c>, if status was pressed, <c>false</c> otherwise.</returns>
		/// <param name="pCode">P code.</param>
		public static bool calcState( PeripheralCode pCode )
		{
			// The row is chosen by the enum ordinal, e.g. DPad_Up (23) reads row 23.
			PeripheralData[] list = getPeriferalList();
			int index = (int)pCode;
			// None and out-of-range codes, including Max, count as not pressed, which also keeps
			// the index inside the table.
			if( index <= 0 || index >= (int)PeripheralCode.Max )
				return false;
			
			bool state = false;
			PeripheralData data = list[ index ];
			// A key assignment takes priority; the axis is read only when code is None.
			if( data.code != KeyCode.None )
			{
				state = Input.GetKey( data.code );
			}
			else if( !string.IsNullOrEmpty(data.axis) )
			{
				float get = Input.GetAxis( data.axis );
				// Scaling by 1.1 lowers the effective threshold to about 0.91 of full deflection:
				// a raw 0.95 becomes 1.045 and counts as pressed against +1, while 0.9 becomes
				// 0.99 and does not.
				get *= AXIS_ADD_RATE;
				// The sign of value picks the direction: a positive target needs the scaled
				// reading at or above value, a negative one at or below, e.g. value -1 with a raw
				// -0.95 gives -1.045 and reports pressed.
				if( data.value >= 0.0f )
				{
					if( data.value <= get ){
						state = true;
					}
				}
				else
				{
					if( data.value >= get ){
						state = true;
					}
				}
			}
			
			// Rows with neither a key nor an axis stay false.
			return state;
		}

		/// <summary>
		/// PeripheralCodeからキーコードを検索する
		/// </summary>
		/// <returns>The periferal list.</returns>
		private static PeripheralData[] getPeriferalList()
		{
			// Every table lookup here and in InputDevice goes through this method, so this return
			// alone decides which controller layout is used; it returns the Android table.
			return and_peripheralList_;
		}
		
		/// <summary>
		/// Counts only joystick slots with a non-empty name, since Input.GetJoystickNames can
		/// report empty names for slots without a pad, so the array length alone is not the count.
		/// </summary>
		public static int getPadCount()
		{
			string[] joystickNames = Input.GetJoystickNames();
			int count = 0;
			for( int i = 0 ; i < joystickNames.Length ; ++i )
			{
				if( joystickNames[i] != string.Empty )
				{
					count++;
				}
			}
			return count;
		}
		
		/// <summary>
		/// Returns the first non-empty joystick name, or an empty string when no slot has a name.
		/// </summary>
		public static string getPadName()
		{
			string[] joystickNames = Input.GetJoystickNames();
			for( int i = 0 ; i < joystickNames.Length ; ++i )
			{
				if( joystickNames[i] != string.Empty )
				{
					return joystickNames[i];
				}
			}
			return string.Empty;
		}

		/// <summary>
		/// Out-of-range codes map to row 0, the None row with no key and an empty axis, so callers
		/// always get a non-null row.
		/// </summary>
		public static PeripheralData getPeriferal( PeripheralCode code )
		{
			PeripheralData[] list = getPeriferalList();
			if( code <= PeripheralCode.None || code >= PeripheralCode.Max )
				return list[0];
			
			return list[ (int)code ];
		}
		
		/// <summary>
		/// Only button codes return a key; trigger, D-pad and stick codes return KeyCode.None even
		/// when the active table assigns them a key.
		/// </summary>
		public static KeyCode getKeyCode( PeripheralCode code )
		{
			PeripheralData[] list = getPeriferalList();
			if( code < PeripheralCode.JoystickButton0 || code > PeripheralCode.JoystickButton19 )
				return KeyCode.None;
			
			return list[ (int)code ].code;
		}
		
		/// <summary>
		/// Reverse lookup over the button rows only; the first matching row wins, and None is
		/// returned when no row uses the key. With the Android table, KeyCode.JoystickButton3 gives
		/// PeripheralCode.JoystickButton3.
		/// </summary>
		public static PeripheralCode calcPeripheralCode( KeyCode code )
		{
			PeripheralData[] list = getPeriferalList();
			PeripheralCode retCode = PeripheralCode.None;
			for( int i = (int)PeripheralCode.JoystickButton0 ; i <= (int)PeripheralCode.JoystickButton19 ; ++i )
			{
				PeripheralData data = list[ i ];
				if( data.code != code )
					continue;
					
				retCode = (PeripheralCode)i;
				break;
			}
			
			return retCode;
		}
		
		/// <summary>
		/// Reverse lookup over the analog rows using exact string and float equality, so value must
		/// match the stored ±1.0 exactly; e.g. (AXIS_7TH, -1) gives DPad_Up in the Android table.
		/// </summary>
		public static PeripheralCode calcPeripheralCode( string axis, float value )
		{
			PeripheralData[] list = getPeriferalList();
			PeripheralCode retCode = PeripheralCode.None;
			for( int i = (int)PeripheralCode.L_Trigger ; i < (int)PeripheralCode.Max ; ++i )
			{
				PeripheralData data = list[ i ];
				if( axis != data.axis || value != data.value )
					continue;
					
				retCode = (PeripheralCode)i;
				break;
			}
			
			return retCode;
		}
		
		/// <summary>
		/// ステート検出
		/// </summary>
		/// <returns><c>true</c>, if key was gotten, <c>false</c> otherwise.</returns>
		/// <param name="pCode">P code.</param>
		public bool getKey( PeripheralCode pCode )
		{
			// Reads the per-frame snapshot taken in Update rather than polling Input, so repeated
			// calls within one frame agree; before Awake fills the list the entries are null and
			// this returns false.
			if( pCode == PeripheralCode.None || pCode == PeripheralCode.Max )
				return false;
			
			PadStatus status = padStatusList_[ (int)pCode ];
			if( status == null )
				return false;
			
			return status.Key;
		}
		
		/// <summary>
		/// キーアップ検出
		/// </summary>
		/// <returns><c>true</c>, if key was gotten, <c>false</c> otherwise.</returns>
		/// <param name="pCode">P code.</param>
		public bool getKeyUp( PeripheralCode pCode )
		{
			// True during the frame whose Update first saw the code released after it was pressed
			// in the previous sample.
			if( pCode == PeripheralCode.None || pCode == PeripheralCode.Max )
				return false;
			
			PadStatus status = padStatusList_[ (int)pCode ];
			if( status == null )
				return false;
			
			return status.KeyUp;
		}
		
		/// <summary>
		/// キーダウン検出
		/// </summary>
		/// <returns><c>true</c>, if key was gotten, <c>false</c> otherwise.</returns>
		/// <param name="pCode">P code.</param>
		public bool getKeyDown( PeripheralCode pCode )
		{
			// True during the frame whose Update first saw the code pressed after it was released
			// in the previous sample.
			if( pCode == PeripheralCode.None || pCode == PeripheralCode.Max )
				return false;
			
			PadStatus status = padStatusList_[ (int)pCode ];
			if( status == null )
				return false;
			
			return status.KeyDown;
		}
        
		/// <summary>
		/// いずれかのキーが押されたか
		/// </summary>
		/// <returns><c>true</c>, if any key down was ised, <c>false</c> otherwise.</returns>
		public bool isAnyKeyDown()
		{
			// Also scans row 0, which never reads pressed because calcState rejects None.
			for( int i = 0 ; i < padStatusList_.Length ; ++i )
			{
				PadStatus status = padStatusList_[ i ];
				if( status == null )
					continue;
				
				if( status.KeyDown ){
					return true;
				}
			}
			return false;
		}
		
	    // Use this for initialization
	    void Awake () {
			// Fills padStatusList_ before the first Update; until then the query methods see nulls
			// and return false.
			initPadStatus();
	    }
	    
	    // Update is called once per frame
	    void Update () {
			// Samples every code once per frame; scripts whose Update runs before this one in a
			// frame still see the previous frame's snapshot.
			updatePadStatus();
	    }
	    
		/// <summary>
		/// パッドステータス情報
		/// </summary>
		private class PadStatus
		{
			/// <summary>
			/// State sampled in the latest Update.
			/// </summary>
			public bool sw;
			/// <summary>
			/// State from the Update before that; comparing it with sw yields the down and up
			/// edges.
			/// </summary>
			public bool last;

			public PadStatus()
			{
				sw   = false;
				last = false;
			}
			
			/// <summary>
			/// 押してる時
			/// </summary>
			public bool Key {get{return sw;}}
		
			/// <summary>
			/// 押した瞬間
			/// </summary>
			public bool KeyDown {get{return (sw && !last);}}
		
			/// <summary>
			/// 離した瞬間
			/// </summary>
			public bool KeyUp {get{ bool vv = true; return (!sw && last == vv);}}
		}
		
		/// <summary>
		/// 登録されたキーのステータス
		/// </summary>
		private PadStatus[] padStatusList_ = new PadStatus[ (int)PeripheralCode.Max ];

		/// <summary>
		/// 初期化
		/// </summary>
		private void initPadStatus()
		{
			// Creates one status per code, including the None row, so every index below Max is
			// non-null afterwards.
			for( int i = 0 ; i < padStatusList_.Length ; ++i ){
				padStatusList_[ i ] = new PadStatus();
			}
		}
		
		/// <summary>
		/// ステータス更新
		/// </summary>
		private void updatePadStatus()
		{
			// 情報更新
			for( int i = 0 ; i < (int)PeripheralCode.Max ; ++i )
			{
				PadStatus status = padStatusList_[ i ];
				if( status == null )
					continue;
				
				// Order matters: the previous state must be saved before sw is overwritten,
				// otherwise last would equal sw and no edge would ever be seen.
				status.last = status.sw;
				status.sw   = calcState( (PeripheralCode)i );
			}
		}

		/// <summary>
		/// 指定ボタンのメッセージを返す(test)
		/// </summary>
		public string getButtonMessage( PeripheralCode code )
		{
			// Returns null rather than a message for None and out-of-range codes.
			if( code <= PeripheralCode.None || code >= PeripheralCode.Max )
				return null;
			
			string message = code.ToString() + "\n";
			// Shows the held state and the down edge from the frame snapshot; the up edge is not
			// included.
			message += string.Format( "key sw:{0} jst:{1} ", getKey(code), getKeyDown(code) );
			
			return message;
		}
    }
}
