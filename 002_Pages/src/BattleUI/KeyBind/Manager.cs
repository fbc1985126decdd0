/*
 * Holds the battle key assignment per button type, keyed by the type's integer value; each entry
 * is an InputParam with one pad code and two keyboard codes. reset rebuilds the table from the
 * defaults. load starts from reset and overwrites entries whose saved string has three numbers,
 * and save writes every entry back to PlayerPrefs. Lookups and assignments hand out and store new
 * InputParam instances built from the argument. The remaining helpers list assignable codes, find
 * which types use a code and build display names.
 */
namespace BattleUI.KeyBind
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;
	using InputSystem;

	/// <summary>
	/// キーアサインの管理クラス（ボタン種別ごとのパッド・キーボード割当を保持し、PlayerPrefs に保存する）
	/// </summary>
	public class Manager
	{
		/// <summary>
		/// Prefix of the per-button PlayerPrefs key; the button type's integer is appended, so type
		/// 3 is stored under this prefix followed by 3.
		/// </summary>
		private const string SAVE_KEY = "BattleKeyBind_";

		/// <summary>
		/// Display labels for the fixed movement inputs; they are static but not readonly, so they
		/// can be replaced at run time.
		/// </summary>
		public static string dispLStick_g		= "L Stick";
		public static string dispWASD_g			= "W A S D";
		public static string dispCursorKey_g	= "\u2191 \u2193 \u2190 \u2192";

		// 初期割当（パッド, キー1, キー2(WASD時)）。ここに無い種別は未割当
		private static readonly Dictionary<BattleInput.ButtonType, InputParam> defaults_g = new Dictionary<BattleInput.ButtonType, InputParam>() {
			{ BattleInput.ButtonType.Lock_L,		new InputParam( GameInput.PeripheralCode.JoystickButton4, KeyCode.Q, KeyCode.Q ) },
			{ BattleInput.ButtonType.Lock_R,		new InputParam( GameInput.PeripheralCode.JoystickButton5, KeyCode.E, KeyCode.E ) },
			{ BattleInput.ButtonType.SkillTop,		new InputParam( GameInput.PeripheralCode.JoystickButton3, KeyCode.Z, KeyCode.Z ) },
			{ BattleInput.ButtonType.SkillButtom,	new InputParam( GameInput.PeripheralCode.JoystickButton1, KeyCode.X, KeyCode.X ) },
			{ BattleInput.ButtonType.SkillSp,		new InputParam( GameInput.PeripheralCode.R_Trigger, KeyCode.C, KeyCode.C ) },
			{ BattleInput.ButtonType.Change,		new InputParam( GameInput.PeripheralCode.DPad_Up, KeyCode.Alpha1, KeyCode.Alpha1 ) },
			{ BattleInput.ButtonType.Change1,		new InputParam( GameInput.PeripheralCode.DPad_Left, KeyCode.Alpha2, KeyCode.Alpha2 ) },
			{ BattleInput.ButtonType.Change2,		new InputParam( GameInput.PeripheralCode.DPad_Right, KeyCode.Alpha3, KeyCode.Alpha3 ) },
			{ BattleInput.ButtonType.Supporter,		new InputParam( GameInput.PeripheralCode.DPad_Down, KeyCode.V, KeyCode.V ) },
			{ BattleInput.ButtonType.Combat,		new InputParam( GameInput.PeripheralCode.JoystickButton0, KeyCode.Space, KeyCode.Space ) },
			{ BattleInput.ButtonType.Tap,			new InputParam( GameInput.PeripheralCode.JoystickButton2, KeyCode.F, KeyCode.F ) },
			{ BattleInput.ButtonType.Assist,		new InputParam( GameInput.PeripheralCode.L_Trigger, KeyCode.LeftShift, KeyCode.LeftShift ) },
			{ BattleInput.ButtonType.Pause,			new InputParam( GameInput.PeripheralCode.JoystickButton7, KeyCode.Escape, KeyCode.Escape ) },
		};

		/// <summary>
		/// Keyed by (int)BattleInput.ButtonType, so load, save and every lookup use the integer
		/// form.
		/// </summary>
		private readonly Dictionary<int, InputParam> assigned_ = new Dictionary<int, InputParam>();

		public static Manager Instance {
			get { return Singleton<Manager>.Instance; }
		}

		/// <summary>
		/// 保存済みの割当を読み込む（無い種別は初期割当）
		/// </summary>
		public void load()
		{
			reset();
			// Only types present after reset are read, so a saved type that has no default is
			// never loaded.
			foreach ( var type in assigned_.Keys.ToArray() ) {
				var text = PlayerPrefs.GetString( SAVE_KEY + type, null );
				if ( string.IsNullOrEmpty( text ) ) { continue; }
				// The saved format is three integers, pad then key slot 0 then key slot 1,
				// separated by commas. A wrong number of parts skips the entry; int.Parse throws
				// on a part that is not an integer.
				var codes = text.Split( ',' ).Select( s => int.Parse( s ) ).ToArray();
				if ( codes.Length != 3 ) { continue; }
				assigned_[type].setup( (GameInput.PeripheralCode)codes[0], (KeyCode)codes[1], (KeyCode)codes[2] );
			}
		}

		public void save()
		{
			foreach ( var pair in assigned_ ) {
				var p = pair.Value;
				// Writes keyboard slots 0 and 1 in the same order that load passes them to setup.
				// Nothing reaches storage until PlayerPrefs.Save below.
				PlayerPrefs.SetString( SAVE_KEY + pair.Key, string.Format( "{0},{1},{2}", (int)p.Pad.peripheral, (int)p.getKeyboard( 0 ).code, (int)p.getKeyboard( 1 ).code ) );
			}
			PlayerPrefs.Save();
		}

		/// <summary>
		/// 初期割当に戻す
		/// </summary>
		public void reset()
		{
			assigned_.Clear();
			foreach ( var pair in defaults_g ) {
				// Each entry is a new InputParam built from the default, so the setup calls in
				// load act on it and not on the defaults table itself.
				assigned_[(int)pair.Key] = new InputParam( pair.Value );
			}
		}

		public InputParam getAssignedParam( int type )
		{
			// An unassigned type comes back with None for the pad and both keys.
			return getAssignedParam( type, GameInput.PeripheralCode.None, KeyCode.None, KeyCode.None );
		}

		/// <summary>
		/// 割当の複製を返す。未割当なら指定の値で作る
		/// </summary>
		public InputParam getAssignedParam( int type, GameInput.PeripheralCode pad, KeyCode key, KeyCode key2 )
		{
			InputParam param;
			if ( assigned_.TryGetValue( type, out param ) ) {
				return new InputParam( param );
			}
			return new InputParam( pad, key, key2 );
		}

		public void assignParam( int type, InputParam param )
		{
			assigned_[type] = new InputParam( param );
		}

		/// <summary>
		/// 指定パッドコードを使っているボタン種別
		/// </summary>
		public int[] checkAssignedPeripheralCode( GameInput.PeripheralCode code )
		{
			// Returns every type that uses the code: an empty array means the code is free, and
			// more than one entry means it is assigned twice.
			return assigned_.Where( a => a.Value.Pad.peripheral == code ).Select( a => a.Key ).ToArray();
		}

		/// <summary>
		/// 指定キーを（現在のキー配置で）使っているボタン種別
		/// </summary>
		public int[] checkAssignedKeyCode( KeyCode code )
		{
			// Unlike save, this compares the Keyboard property rather than a fixed slot 0 or 1.
			return assigned_.Where( a => a.Value.Keyboard.code == code ).Select( a => a.Key ).ToArray();
		}

		public IEnumerable<GameInput.PeripheralCode> getAssainablePeriferalList()
		{
			// Steps one integer at a time from JoystickButton0 up to but excluding Max, so every
			// integer in that range is yielded whether or not it is a named value.
			for ( var code = GameInput.PeripheralCode.JoystickButton0; code < GameInput.PeripheralCode.Max; code++ ) {
				yield return code;
			}
		}

		/// <summary>
		/// 割当可能なキー（移動キー・ジョイスティック・右側修飾キーは除く）
		/// </summary>
		public IEnumerable<KeyCode> getAssainableKeyList()
		{
			foreach ( KeyCode code in Enum.GetValues( typeof( KeyCode ) ) ) {
				// Skips None, every code from JoystickButton0 upward, and right-side modifiers,
				// since convKeyLR2L maps those to a different left code.
				if ( code == KeyCode.None || code >= KeyCode.JoystickButton0 || code != convKeyLR2L( code ) ) { continue; }
				// The blocked movement keys follow the layout: WASD mode blocks W, A, S and D;
				// otherwise the range UpArrow to LeftArrow, the four arrow keys, is blocked.
				if ( InputParam.enableWASD_g ? ( code == KeyCode.W || code == KeyCode.A || code == KeyCode.S || code == KeyCode.D )
											 : ( code >= KeyCode.UpArrow && code <= KeyCode.LeftArrow ) ) { continue; }
				yield return code;
			}
		}

		/// <summary>
		/// 左右のある修飾キーは左に揃える
		/// </summary>
		public static KeyCode convKeyLR2L( KeyCode code )
		{
			switch ( code ) {
			case KeyCode.RightShift:	return KeyCode.LeftShift;
			case KeyCode.RightControl:	return KeyCode.LeftControl;
			case KeyCode.RightAlt:		return KeyCode.LeftAlt;
			case KeyCode.RightCommand:	return KeyCode.LeftCommand;
			}
			return code;
		}

		public static string getDispPeripheralName( GameInput.PeripheralCode code )
		{
			if ( code == GameInput.PeripheralCode.None ) { return "-"; }
			var name = code.ToString();
			// Example: JoystickButton4 becomes Button 4, R_Trigger becomes R Trigger, and DPad_Up
			// becomes DPad Up.
			return name.StartsWith( "JoystickButton" ) ? "Button " + name.Substring( "JoystickButton".Length ) : name.Replace( '_', ' ' );
		}

		public static string getDispKeyName( KeyCode code )
		{
			if ( code == KeyCode.None ) { return "-"; }
			var name = code.ToString();
			// Alpha1 becomes 1; other names, such as Space, are shown unchanged.
			return name.StartsWith( "Alpha" ) ? name.Substring( "Alpha".Length ) : name;
		}
	}
}
