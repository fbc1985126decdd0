using System;
using System.Collections.Generic;
using PMath;

namespace Common {
	/// <summary>
	/// 属性
	/// </summary>
	public static class Attribute {
		public const byte SecondDefault_g = (byte)Common.Attribute.Second.Normal;
		public const byte NoneSetteing_g = (byte)Common.Attribute.Second.Nothing;
		/// <summary>The normal attribute under the name the party's suggest reads it by (Second.Normal).</summary>
		public const byte NORMAL = SecondDefault_g;

		/// <summary>
		/// Indexed directly by the byte value of First/Second, so entry order must match the enum
		/// values 0..11.
		/// </summary>
		private static readonly string[] Extensions_g = {
			"bl",	// 打撃
			"sl",	// 斬撃
			"bu",	// 射撃
			"be",	// 光撃
			"no",	// 通常
			"th",	// 雷
			"gr",	// 重力
			"fi",	// 火炎
			"ic",	// 氷結
			"li",	// 光
			"co",	// 崩壊
			"te",	// 存在

		};

		// 範囲外の Attribute は先頭の拡張子を返す.
		/// <summary>
		/// 1回目の属性拡張子を取得.
		/// </summary>
		public static string get1stExtensions( int attribute1st )
		{
			// Only indices 0..3 (the First range) are accepted; Second values and out-of-range
			// input fall back to index 0, so the result is never null.
			if ( 0 <= attribute1st && attribute1st < (byte)Common.Attribute.Second.Normal )
			{
				return Extensions_g[ attribute1st ];
			}
			return Extensions_g[ 0 ];
		}

		/// <summary>
		/// 2回目の属性拡張子を取得.
		/// </summary>
		/// <param name="attribute2nd"></param>
		/// <returns></returns>
		public static string get2ndExtensions( int attribute2nd )
		{
			// Accepts Normal through Theory (4..11); Nothing (255) and first-kind values fall back
			// to the Normal suffix.
			if ( (byte)Common.Attribute.Second.Normal <= attribute2nd
			     && attribute2nd < (byte)Common.Attribute.Second.Nothing )
			{
				return Extensions_g[ attribute2nd ];
			}
			return Extensions_g[ (byte)Common.Attribute.Second.Normal ];
		}


		/// <summary>
		/// 1回目, 2回目の全属性を列挙します.
		/// </summary>
		/// <value></value>
		public static IEnumerable<byte> List
		{
			get {
				// Built lazily on first access and cached; the list holds First 0..3, then Second
				// 4..11 and 255.
				if ( list_g == null )
				{
					list_g = new List<byte>();
					foreach ( var f in Enum.GetValues( typeof( Attribute.First ) ) )
					{
						list_g.Add( ( byte )f );
					}
					foreach ( var s in Enum.GetValues( typeof( Second ) ) )
					{
						list_g.Add( ( byte )s );
					}
				}
				return list_g;
			}
		}

		private static List<byte> list_g = null;

		public static bool isFirstAttribute( byte attr )
		{
			return isExist( attr ) && attr < (byte)Common.Attribute.Second.Normal;
		}


		public static bool isSecondAttribute( byte attr )
		{
			// Nothing (255) passes isExist but is excluded here, so only 4..11 count as
			// second-kind.
			return isExist( attr ) && ( byte )Common.Attribute.Second.Normal <= attr && attr != NoneSetteing_g;
		}

		/// <summary>
		/// 近距離攻撃属性か.
		/// </summary>
		/// <param name="attr"></param>
		/// <returns></returns>
		public static bool isShortAttribute( byte attr )
		{
			if ( attr == (byte)Common.Attribute.First.Blow || attr == (byte)Common.Attribute.First.Slash )
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// 遠距離攻撃属性か.
		/// </summary>
		/// <param name="attr"></param>
		/// <returns></returns>
		public static bool isLongAttribute( byte attr )
		{
			if ( attr == (byte)Common.Attribute.First.Bullet || attr == (byte)Common.Attribute.First.Beam )
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// 基礎属性(1, 2...)を返す.
		/// </summary>
		/// <param name="attr"></param>
		/// <returns></returns>
		public static byte getAttributeBase_0( byte attr )
		{
			// Unknown values and Nothing both fall back to Blow (0).
			if ( !isExist( attr ) )
			{
				return (byte)Common.Attribute.First.Blow;
			}

			if ( attr == NoneSetteing_g )
			{
				return (byte)Common.Attribute.First.Blow;
			}

			if ( isFirstAttribute( attr ) )
			{
				return attr;
			}
			// Maps a second-kind value onto the first-kind range by subtracting Normal, e.g. Fire
			// 7 gives 3 and Theory 11 gives 7.
			return (byte)( attr - (byte)Common.Attribute.Second.Normal );
		}

		/// <summary>
		/// 指定属性が攻撃属性として実在するかどうか.
		/// </summary>
		/// <param name="attr"></param>
		/// <returns></returns>
		public static bool isExist( byte attr )
		{
			// Valid values are 0..11 plus 255; anything from 12 to 254 does not exist.
			return attr <= ( byte )Second.Theory || attr == ( byte )Second.Nothing;
		}

		/// <summary>
		/// 属性名を返す. 実在しない属性は null.
		/// </summary>
		/// <param name="attr"></param>
		/// <returns></returns>
		public static string toString( byte attr )
		{
			if ( !isExist( attr ) )
			{
				return null;
			}

			if ( isFirstAttribute( attr ) )
			{
				return ( ( First )attr ).ToString();
			}
			return ( ( Second )attr ).ToString();
		}


		/// <summary>
		/// 1回目属性を表す値.
		/// なお、数値は複数人数の通信を考慮して記述しているので、
		/// 数値は変化させないこと
		/// </summary>
		///
		public enum First : byte
		{
			Blow = 0,       // 打撃
			Slash = 1,      // 斬撃
			Bullet = 2,     // 銃撃
			Beam = 3,       // 光撃
		}

		/// <summary>
		/// 2回目属性を表す値.
		/// なお、数値は複数人数の通信を考慮して記述しているので、
		/// 数値は変化させないこと
		/// </summary>
		public enum Second : byte
		{
			Normal = 4,     // 通常
			Thunder = 5,    // 雷
			Gravity = 6,    // 重力
			Fire = 7,       // 火炎
			Ice = 8,        // 氷結
			Light = 9,      // 光
			Collapse = 10,  // 崩壊
			Theory = 11,    // 存在
			Nothing = 255,  // 未設定
		}

		/// <summary>
		/// 2回目属性同士の相性を扱うヘルパー
		/// </summary>
		public static class SecondHelper
		{
			private static readonly Dictionary< byte, Second > strong_g_ = new Dictionary< byte, Second >() {
				// サンダー vs グラビティ
				{ ( byte )Attribute.Second.Thunder, Attribute.Second.Gravity },
				{ ( byte )Attribute.Second.Gravity, Attribute.Second.Thunder },
				// フレイム vs アイス
				{ ( byte )Attribute.Second.Fire, Attribute.Second.Ice },
				{ ( byte )Attribute.Second.Ice, Attribute.Second.Fire },
			};

			public static Second getStrong( Second self )
			{
				Second belong;
				// Pairs are symmetric (Thunder and Gravity, Fire and Ice); unpaired attributes
				// return Nothing.
				return strong_g_.TryGetValue( ( byte )self, out belong )
				? belong
				: Second.Nothing;
			}

			/// <summary>
			/// 相性のある属性を返す (getStrong と同じ).
			/// </summary>
			/// <returns></returns>
			public static Second getWeak( Second self )
			{
				// Because every pair is symmetric, the weak partner equals the strong partner.
				return getStrong( self );
			}
		}

		/// <summary>
		/// 1回目属性フラグ
		/// </summary>
		[Flags]
		public enum FirstFlag : byte
		{
			None = 0,
			/// <summary>
			/// Each flag bit is the First value used as a shift, so Beam (3) becomes 1 &lt;&lt; 3 =
			/// 8.
			/// </summary>
			Blow = 1 << ( byte )First.Blow,       // 0001: 打撃
			Slash = 1 << ( byte )First.Slash,      // 0010: 斬撃
			Bullet = 1 << ( byte )First.Bullet,     // 0100: 銃撃
			Beam = 1 << ( byte )First.Beam,       // 1000: 光撃
		};

		/// <summary>
		/// 1回目攻撃属性の Flag を扱うときに、while が大量発生しているので
		/// 定型的に処理できるように遠賂.
		/// </summary>
		public static class FirstFlagHelper
		{
			/// <summary>
			/// Blow と Beam が含まれているかどうか、という使用で用いて
			/// 現状以外の使用は些かミスに転じる悪寒がある.
			/// </summary>
			/// <param name="firstFlags"></param>
			/// <param name="f"></param>
			/// <returns></returns>
			public static bool contains( FirstFlag firstFlags, First f )
			{
				return Bitwise.contains( ( Byte )firstFlags, ( Byte )getBy( f ) );
			}

			/// <summary>
			/// <see cref="First"/>[f] に対応する Flag を算出します。
			/// </summary>
			/// <param name="first"></param>
			/// <returns></returns>
			public static FirstFlag getBy( First first )
			{
				// A First value above 7 would shift past the byte range and be truncated by the
				// FirstFlag cast.
				return ( FirstFlag )( 1 << ( Byte )first );
			}

			/// <summary>
			/// デバッグ表示制御から連れて来たので、乱暴な実装がありますね.
			/// </summary>
			/// <param name="f"></param>
			/// <returns></returns>
			public static FirstFlag parse( float f )
			{
				// The float is truncated toward zero before the byte cast, so 5.9 gives 5, meaning
				// Blow|Bullet.
				return ( FirstFlag )( Byte )f;
			}
		}
	}
}
