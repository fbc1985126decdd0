/*
 * Exposes each column of one loaded table as a typed getter, with row storage and lookup supplied
 * by MsgPackTableAccessorBase. Every getter fetches a row map by string key or by uint hash and
 * returns a fixed default when no row is found. Otherwise it reads one numeric column key from the
 * map, casting strings and bools directly and passing scalar numbers through
 * PMath.NumericalConvert. The string-key and hash-key overloads read the same column keys, so both
 * halves must change together. Array columns are wrapped in a new MsgPackArray on each call.
 */
namespace MsgPackTable{
	/// <summary>
	/// Declares no fields, so it holds no state of its own; the loaded rows and both get overloads
	/// belong to the base accessor, and this class only maps column keys to return types.
	/// </summary>
	public class ShoteventTableAccessorBase : MsgPackTableAccessorBase {
		/// <summary>
		/// The table name is passed twice: with ".json" appended as the first argument and bare as
		/// the second, so a name of "Shotevent" gives "Shotevent.json" and "Shotevent". isResources
		/// is forwarded unchanged and defaults to false.
		/// </summary>
		public ShoteventTableAccessorBase( string tableName, bool isResources = false ) {
			reset( tableName + ".json", tableName, isResources );
		}

		/// <summary>
		/// A null map means no row matched the key. The empty string is returned instead of null,
		/// so callers cannot tell a missing row from a row whose id is stored as an empty string.
		/// </summary>
		public string getId( string key ){
			ParameterTable.Map map = get( key );
			if( map == null ) {
				return string.Empty;
			}

			// The column is read without checking that the row has it, so the empty-string default
			// covers only a missing row, not a missing column.
			return (string) map[ 3208210256u ] ;
		}

		/// <summary>
		/// For a missing row, byte columns give 0, which looks the same as a stored 0. Callers that
		/// must tell the two apart need to test for the row separately.
		/// </summary>
		public byte getCommandType( string key ){
			ParameterTable.Map map = get( key );
			if( map == null ) {
				return 0;
			}

			// Scalar numbers go through NumericalConvert.ToByte rather than a direct cast, unlike
			// the string and bool columns, which are cast as they stand.
			return PMath.NumericalConvert.ToByte( map[ 448401996u ] );
		}

		/// <summary>
		/// Float columns default to 0f, so for a key with no row, getEventTiming("missing") returns
		/// 0f just as a row storing 0 would.
		/// </summary>
		public float getEventTiming( string key ){
			ParameterTable.Map map = get( key );
			if( map == null ) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle( map[ 3745435245u ] );
		}

		public byte getEventType( string key ){
			ParameterTable.Map map = get( key );
			if( map == null ) {
				return 0;
			}

			return PMath.NumericalConvert.ToByte( map[ 1883776062u ] );
		}

		public byte getJustType( string key ){
			ParameterTable.Map map = get( key );
			if( map == null ) {
				return 0;
			}

			return PMath.NumericalConvert.ToByte( map[ 370508541u ] );
		}

		/// <summary>
		/// getVarId reads a single byte column and getVarIds reads a separate array column, so the
		/// two results are not tied to each other.
		/// </summary>
		public byte getVarId( string key ){
			ParameterTable.Map map = get( key );
			if( map == null ) {
				return 0;
			}

			return PMath.NumericalConvert.ToByte( map[ 255565607u ] );
		}

		/// <summary>
		/// Array getters return null, not an empty array, for a missing row. Callers must
		/// null-check before iterating, unlike the string getters, which give string.Empty in the
		/// same case.
		/// </summary>
		public ParameterTable.IArray<byte> getVarIds( string key ){
			ParameterTable.Map map = get( key );
			if( map == null ) {
				return null;
			}

			// A new MsgPackArray wrapper is built on every call. Code that reads the same array
			// repeatedly can keep the returned object instead of calling again.
			return new ParameterTable.MsgPackArray<byte>( (ParameterTable.Array) map[ 3188408831u ] );
		}

		public string getEffectId( string key ){
			ParameterTable.Map map = get( key );
			if( map == null ) {
				return string.Empty;
			}

			return (string) map[ 2336216447u ] ;
		}

		/// <summary>
		/// The elements are typed as uint here, while the other array getters use byte, string or
		/// float. The wrapper's type argument is the only place that choice is made.
		/// </summary>
		public ParameterTable.IArray<uint> getSeIds( string key ){
			ParameterTable.Map map = get( key );
			if( map == null ) {
				return null;
			}

			return new ParameterTable.MsgPackArray<uint>( (ParameterTable.Array) map[ 3279835737u ] );
		}

		/// <summary>
		/// The elements are typed as string. For a missing row this returns null, not an empty
		/// list.
		/// </summary>
		public ParameterTable.IArray<string> getMotionIds( string key ){
			ParameterTable.Map map = get( key );
			if( map == null ) {
				return null;
			}

			return new ParameterTable.MsgPackArray<string>( (ParameterTable.Array) map[ 41890342u ] );
		}

		/// <summary>
		/// This single-value column and the array column read by getMotionSpeeds use different
		/// column keys. Changing one does not change the other.
		/// </summary>
		public float getMotionSpeed( string key ){
			ParameterTable.Map map = get( key );
			if( map == null ) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle( map[ 4110772398u ] );
		}

		public ParameterTable.IArray<float> getMotionSpeeds( string key ){
			ParameterTable.Map map = get( key );
			if( map == null ) {
				return null;
			}

			return new ParameterTable.MsgPackArray<float>( (ParameterTable.Array) map[ 714425484u ] );
		}

		/// <summary>
		/// A missing row reads as false, indistinguishable from a stored false.
		/// </summary>
		public bool getMotionFirst( string key ){
			ParameterTable.Map map = get( key );
			if( map == null ) {
				return false;
			}

			// Bool columns are cast directly, with no conversion step, so the stored value must
			// already be a bool for the cast to succeed.
			return (bool) map[ 1750235151u ] ;
		}

		public float getStamina( string key ){
			ParameterTable.Map map = get( key );
			if( map == null ) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle( map[ 999083124u ] );
		}

		public float getAttach( string key ){
			ParameterTable.Map map = get( key );
			if( map == null ) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle( map[ 3737746561u ] );
		}

		/// <summary>
		/// This array column is wrapped the same way as the motion ids, as strings. For a missing
		/// row it returns null.
		/// </summary>
		public ParameterTable.IArray<string> getNodes( string key ){
			ParameterTable.Map map = get( key );
			if( map == null ) {
				return null;
			}

			return new ParameterTable.MsgPackArray<string>( (ParameterTable.Array) map[ 490538492u ] );
		}

		/// <summary>
		/// getFreeze, getForceFreeze and getActionFreeze read three separate column keys: a float,
		/// a bool and a float. For a missing row they give 0f, false and 0f.
		/// </summary>
		public float getFreeze( string key ){
			ParameterTable.Map map = get( key );
			if( map == null ) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle( map[ 1183970330u ] );
		}

		public bool getForceFreeze( string key ){
			ParameterTable.Map map = get( key );
			if( map == null ) {
				return false;
			}

			return (bool) map[ 1514851756u ] ;
		}

		public float getActionFreeze( string key ){
			ParameterTable.Map map = get( key );
			if( map == null ) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle( map[ 751554828u ] );
		}

		/// <summary>
		/// The value is read as a byte through ToByte, with 0 for a missing row.
		/// </summary>
		public byte getShotType( string key ){
			ParameterTable.Map map = get( key );
			if( map == null ) {
				return 0;
			}

			return PMath.NumericalConvert.ToByte( map[ 133994259u ] );
		}

		public byte getFixForward( string key ){
			ParameterTable.Map map = get( key );
			if( map == null ) {
				return 0;
			}

			return PMath.NumericalConvert.ToByte( map[ 88500479u ] );
		}

		public float getInterval( string key ){
			ParameterTable.Map map = get( key );
			if( map == null ) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle( map[ 432467915u ] );
		}

		/// <summary>
		/// The value comes back as float through ToSingle, so a caller that needs a whole number
		/// has to convert it itself.
		/// </summary>
		public float getCount( string key ){
			ParameterTable.Map map = get( key );
			if( map == null ) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle( map[ 2245608546u ] );
		}

		public byte getAxisType( string key ){
			ParameterTable.Map map = get( key );
			if( map == null ) {
				return 0;
			}

			return PMath.NumericalConvert.ToByte( map[ 985989766u ] );
		}

		/// <summary>
		/// getAngle and getAngleEnd read separate columns. For a missing row both return 0f, giving
		/// a range from 0 to 0.
		/// </summary>
		public float getAngle( string key ){
			ParameterTable.Map map = get( key );
			if( map == null ) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle( map[ 8471817u ] );
		}

		public float getAngleEnd( string key ){
			ParameterTable.Map map = get( key );
			if( map == null ) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle( map[ 550585896u ] );
		}

		/// <summary>
		/// The number of elements is whatever the stored array holds. Neither this getter nor
		/// getNodeOffset checks the length before wrapping.
		/// </summary>
		public ParameterTable.IArray<float> getBulletOffset( string key ){
			ParameterTable.Map map = get( key );
			if( map == null ) {
				return null;
			}

			return new ParameterTable.MsgPackArray<float>( (ParameterTable.Array) map[ 772630693u ] );
		}

		public ParameterTable.IArray<float> getNodeOffset( string key ){
			ParameterTable.Map map = get( key );
			if( map == null ) {
				return null;
			}

			return new ParameterTable.MsgPackArray<float>( (ParameterTable.Array) map[ 3442848134u ] );
		}

		public float getOwLimitAngle( string key ){
			ParameterTable.Map map = get( key );
			if( map == null ) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle( map[ 1079888940u ] );
		}

		/// <summary>
		/// The four Devi getters each read their own float column and return 0f for a missing row.
		/// A caller combining them gets all zeros when the row is absent.
		/// </summary>
		public float getDeviDistMax( string key ){
			ParameterTable.Map map = get( key );
			if( map == null ) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle( map[ 1874036218u ] );
		}

		public float getDeviDistDecay( string key ){
			ParameterTable.Map map = get( key );
			if( map == null ) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle( map[ 4117113117u ] );
		}

		public float getDeviSpeedMax( string key ){
			ParameterTable.Map map = get( key );
			if( map == null ) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle( map[ 2860644023u ] );
		}

		public float getDeviSpeedDecay( string key ){
			ParameterTable.Map map = get( key );
			if( map == null ) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle( map[ 2042494433u ] );
		}

		/// <summary>
		/// Unlike getNodeOffset, this reads its own column key. The two offset arrays can therefore
		/// hold different lengths.
		/// </summary>
		public ParameterTable.IArray<float> getRandomNodeOffset( string key ){
			ParameterTable.Map map = get( key );
			if( map == null ) {
				return null;
			}

			return new ParameterTable.MsgPackArray<float>( (ParameterTable.Array) map[ 1724963619u ] );
		}

		public byte getAttachLookTarget( string key ){
			ParameterTable.Map map = get( key );
			if( map == null ) {
				return 0;
			}

			return PMath.NumericalConvert.ToByte( map[ 367564470u ] );
		}

		public byte getBulletAngleType( string key ){
			ParameterTable.Map map = get( key );
			if( map == null ) {
				return 0;
			}

			return PMath.NumericalConvert.ToByte( map[ 1430433976u ] );
		}

		/// <summary>
		/// The float parameters are returned as stored. Nothing here ties their count to the byte
		/// read by getBulletAngleType.
		/// </summary>
		public ParameterTable.IArray<float> getBulletAngleParams( string key ){
			ParameterTable.Map map = get( key );
			if( map == null ) {
				return null;
			}

			return new ParameterTable.MsgPackArray<float>( (ParameterTable.Array) map[ 3657047023u ] );
		}

		/// <summary>
		/// The ratio is read as float, while the related getSkillPointFirst reads a byte from a
		/// different column.
		/// </summary>
		public float getSkillPointRatio( string key ){
			ParameterTable.Map map = get( key );
			if( map == null ) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle( map[ 3090454930u ] );
		}

		public byte getSkillPointFirst( string key ){
			ParameterTable.Map map = get( key );
			if( map == null ) {
				return 0;
			}

			return PMath.NumericalConvert.ToByte( map[ 3592802234u ] );
		}

		/// <summary>
		/// The amount is read as float, while its timing, read by getUseEnergyTiming, is a byte in
		/// a separate column.
		/// </summary>
		public float getUseEnergy( string key ){
			ParameterTable.Map map = get( key );
			if( map == null ) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle( map[ 2249439745u ] );
		}

		public byte getUseEnergyTiming( string key ){
			ParameterTable.Map map = get( key );
			if( map == null ) {
				return 0;
			}

			return PMath.NumericalConvert.ToByte( map[ 572706702u ] );
		}

		public float getChargeTime( string key ){
			ParameterTable.Map map = get( key );
			if( map == null ) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle( map[ 4086741542u ] );
		}

		/// <summary>
		/// This bool column is cast directly, like getMotionFirst and getForceFreeze, and gives
		/// false for a missing row.
		/// </summary>
		public bool getMoveEnd( string key ){
			ParameterTable.Map map = get( key );
			if( map == null ) {
				return false;
			}

			return (bool) map[ 859173321u ] ;
		}

		public float getJustRange( string key ){
			ParameterTable.Map map = get( key );
			if( map == null ) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle( map[ 312706897u ] );
		}

		/// <summary>
		/// This value is read as float with ToSingle, while the other Type getters in this class
		/// read a byte.
		/// </summary>
		public float getRecoilType( string key ){
			ParameterTable.Map map = get( key );
			if( map == null ) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle( map[ 1523155385u ] );
		}

		public float getRecoilForce( string key ){
			ParameterTable.Map map = get( key );
			if( map == null ) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle( map[ 1739655098u ] );
		}

		public float getCancelTime( string key ){
			ParameterTable.Map map = get( key );
			if( map == null ) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle( map[ 124013265u ] );
		}

		public float getPoolSize( string key ){
			ParameterTable.Map map = get( key );
			if( map == null ) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle( map[ 1733951870u ] );
		}

		/// <summary>
		/// The extra values are a float array with no fixed length checked here. The getter returns
		/// null for a missing row.
		/// </summary>
		public ParameterTable.IArray<float> getExtra( string key ){
			ParameterTable.Map map = get( key );
			if( map == null ) {
				return null;
			}

			return new ParameterTable.MsgPackArray<float>( (ParameterTable.Array) map[ 1295977829u ] );
		}

		/// <summary>
		/// From here on, each getter repeats its string-key twin but finds the row with get(uint).
		/// Every column key matches the twin's, so editing a key in one half only would make the
		/// two lookups return different columns for the same row.
		/// </summary>
		public string getId( uint keyHash ){
			ParameterTable.Map map = get( keyHash );
			if( map == null ) {
				return string.Empty;
			}

			// This uses the same column key as getId(string), so for the row matched by either
			// overload both return the same value.
			return (string) map[ 3208210256u ] ;
		}

		public byte getCommandType( uint keyHash ){
			ParameterTable.Map map = get( keyHash );
			if( map == null ) {
				return 0;
			}

			return PMath.NumericalConvert.ToByte( map[ 448401996u ] );
		}

		public float getEventTiming( uint keyHash ){
			ParameterTable.Map map = get( keyHash );
			if( map == null ) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle( map[ 3745435245u ] );
		}

		public byte getEventType( uint keyHash ){
			ParameterTable.Map map = get( keyHash );
			if( map == null ) {
				return 0;
			}

			return PMath.NumericalConvert.ToByte( map[ 1883776062u ] );
		}

		public byte getJustType( uint keyHash ){
			ParameterTable.Map map = get( keyHash );
			if( map == null ) {
				return 0;
			}

			return PMath.NumericalConvert.ToByte( map[ 370508541u ] );
		}

		public byte getVarId( uint keyHash ){
			ParameterTable.Map map = get( keyHash );
			if( map == null ) {
				return 0;
			}

			return PMath.NumericalConvert.ToByte( map[ 255565607u ] );
		}

		/// <summary>
		/// As in the string overload, a new byte-array wrapper is built on each call, and a missing
		/// row gives null.
		/// </summary>
		public ParameterTable.IArray<byte> getVarIds( uint keyHash ){
			ParameterTable.Map map = get( keyHash );
			if( map == null ) {
				return null;
			}

			return new ParameterTable.MsgPackArray<byte>( (ParameterTable.Array) map[ 3188408831u ] );
		}

		public string getEffectId( uint keyHash ){
			ParameterTable.Map map = get( keyHash );
			if( map == null ) {
				return string.Empty;
			}

			return (string) map[ 2336216447u ] ;
		}

		public ParameterTable.IArray<uint> getSeIds( uint keyHash ){
			ParameterTable.Map map = get( keyHash );
			if( map == null ) {
				return null;
			}

			return new ParameterTable.MsgPackArray<uint>( (ParameterTable.Array) map[ 3279835737u ] );
		}

		public ParameterTable.IArray<string> getMotionIds( uint keyHash ){
			ParameterTable.Map map = get( keyHash );
			if( map == null ) {
				return null;
			}

			return new ParameterTable.MsgPackArray<string>( (ParameterTable.Array) map[ 41890342u ] );
		}

		public float getMotionSpeed( uint keyHash ){
			ParameterTable.Map map = get( keyHash );
			if( map == null ) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle( map[ 4110772398u ] );
		}

		public ParameterTable.IArray<float> getMotionSpeeds( uint keyHash ){
			ParameterTable.Map map = get( keyHash );
			if( map == null ) {
				return null;
			}

			return new ParameterTable.MsgPackArray<float>( (ParameterTable.Array) map[ 714425484u ] );
		}

		/// <summary>
		/// A missing row gives false here too, so this and getMotionFirst(string) agree whichever
		/// way the row is found.
		/// </summary>
		public bool getMotionFirst( uint keyHash ){
			ParameterTable.Map map = get( keyHash );
			if( map == null ) {
				return false;
			}

			return (bool) map[ 1750235151u ] ;
		}

		public float getStamina( uint keyHash ){
			ParameterTable.Map map = get( keyHash );
			if( map == null ) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle( map[ 999083124u ] );
		}

		public float getAttach( uint keyHash ){
			ParameterTable.Map map = get( keyHash );
			if( map == null ) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle( map[ 3737746561u ] );
		}

		public ParameterTable.IArray<string> getNodes( uint keyHash ){
			ParameterTable.Map map = get( keyHash );
			if( map == null ) {
				return null;
			}

			return new ParameterTable.MsgPackArray<string>( (ParameterTable.Array) map[ 490538492u ] );
		}

		/// <summary>
		/// The column keys match the string-key freeze getters, so either lookup of the same row
		/// gives the same three values.
		/// </summary>
		public float getFreeze( uint keyHash ){
			ParameterTable.Map map = get( keyHash );
			if( map == null ) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle( map[ 1183970330u ] );
		}

		public bool getForceFreeze( uint keyHash ){
			ParameterTable.Map map = get( keyHash );
			if( map == null ) {
				return false;
			}

			return (bool) map[ 1514851756u ] ;
		}

		public float getActionFreeze( uint keyHash ){
			ParameterTable.Map map = get( keyHash );
			if( map == null ) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle( map[ 751554828u ] );
		}

		public byte getShotType( uint keyHash ){
			ParameterTable.Map map = get( keyHash );
			if( map == null ) {
				return 0;
			}

			return PMath.NumericalConvert.ToByte( map[ 133994259u ] );
		}

		public byte getFixForward( uint keyHash ){
			ParameterTable.Map map = get( keyHash );
			if( map == null ) {
				return 0;
			}

			return PMath.NumericalConvert.ToByte( map[ 88500479u ] );
		}

		public float getInterval( uint keyHash ){
			ParameterTable.Map map = get( keyHash );
			if( map == null ) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle( map[ 432467915u ] );
		}

		public float getCount( uint keyHash ){
			ParameterTable.Map map = get( keyHash );
			if( map == null ) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle( map[ 2245608546u ] );
		}

		public byte getAxisType( uint keyHash ){
			ParameterTable.Map map = get( keyHash );
			if( map == null ) {
				return 0;
			}

			return PMath.NumericalConvert.ToByte( map[ 985989766u ] );
		}

		/// <summary>
		/// For a missing row this returns 0f, the same as getAngleEnd(uint), just as with the
		/// string-key pair.
		/// </summary>
		public float getAngle( uint keyHash ){
			ParameterTable.Map map = get( keyHash );
			if( map == null ) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle( map[ 8471817u ] );
		}

		public float getAngleEnd( uint keyHash ){
			ParameterTable.Map map = get( keyHash );
			if( map == null ) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle( map[ 550585896u ] );
		}

		public ParameterTable.IArray<float> getBulletOffset( uint keyHash ){
			ParameterTable.Map map = get( keyHash );
			if( map == null ) {
				return null;
			}

			return new ParameterTable.MsgPackArray<float>( (ParameterTable.Array) map[ 772630693u ] );
		}

		public ParameterTable.IArray<float> getNodeOffset( uint keyHash ){
			ParameterTable.Map map = get( keyHash );
			if( map == null ) {
				return null;
			}

			return new ParameterTable.MsgPackArray<float>( (ParameterTable.Array) map[ 3442848134u ] );
		}

		public float getOwLimitAngle( uint keyHash ){
			ParameterTable.Map map = get( keyHash );
			if( map == null ) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle( map[ 1079888940u ] );
		}

		public float getDeviDistMax( uint keyHash ){
			ParameterTable.Map map = get( keyHash );
			if( map == null ) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle( map[ 1874036218u ] );
		}

		public float getDeviDistDecay( uint keyHash ){
			ParameterTable.Map map = get( keyHash );
			if( map == null ) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle( map[ 4117113117u ] );
		}

		public float getDeviSpeedMax( uint keyHash ){
			ParameterTable.Map map = get( keyHash );
			if( map == null ) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle( map[ 2860644023u ] );
		}

		public float getDeviSpeedDecay( uint keyHash ){
			ParameterTable.Map map = get( keyHash );
			if( map == null ) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle( map[ 2042494433u ] );
		}

		/// <summary>
		/// This reads the same random offset column as the string overload. Element count is not
		/// checked.
		/// </summary>
		public ParameterTable.IArray<float> getRandomNodeOffset( uint keyHash ){
			ParameterTable.Map map = get( keyHash );
			if( map == null ) {
				return null;
			}

			return new ParameterTable.MsgPackArray<float>( (ParameterTable.Array) map[ 1724963619u ] );
		}

		public byte getAttachLookTarget( uint keyHash ){
			ParameterTable.Map map = get( keyHash );
			if( map == null ) {
				return 0;
			}

			return PMath.NumericalConvert.ToByte( map[ 367564470u ] );
		}

		public byte getBulletAngleType( uint keyHash ){
			ParameterTable.Map map = get( keyHash );
			if( map == null ) {
				return 0;
			}

			return PMath.NumericalConvert.ToByte( map[ 1430433976u ] );
		}

		public ParameterTable.IArray<float> getBulletAngleParams( uint keyHash ){
			ParameterTable.Map map = get( keyHash );
			if( map == null ) {
				return null;
			}

			return new ParameterTable.MsgPackArray<float>( (ParameterTable.Array) map[ 3657047023u ] );
		}

		public float getSkillPointRatio( uint keyHash ){
			ParameterTable.Map map = get( keyHash );
			if( map == null ) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle( map[ 3090454930u ] );
		}

		public byte getSkillPointFirst( uint keyHash ){
			ParameterTable.Map map = get( keyHash );
			if( map == null ) {
				return 0;
			}

			return PMath.NumericalConvert.ToByte( map[ 3592802234u ] );
		}

		public float getUseEnergy( uint keyHash ){
			ParameterTable.Map map = get( keyHash );
			if( map == null ) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle( map[ 2249439745u ] );
		}

		public byte getUseEnergyTiming( uint keyHash ){
			ParameterTable.Map map = get( keyHash );
			if( map == null ) {
				return 0;
			}

			return PMath.NumericalConvert.ToByte( map[ 572706702u ] );
		}

		public float getChargeTime( uint keyHash ){
			ParameterTable.Map map = get( keyHash );
			if( map == null ) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle( map[ 4086741542u ] );
		}

		public bool getMoveEnd( uint keyHash ){
			ParameterTable.Map map = get( keyHash );
			if( map == null ) {
				return false;
			}

			return (bool) map[ 859173321u ] ;
		}

		public float getJustRange( uint keyHash ){
			ParameterTable.Map map = get( keyHash );
			if( map == null ) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle( map[ 312706897u ] );
		}

		/// <summary>
		/// This value is read as float here too, so it stays consistent with getRecoilType(string).
		/// </summary>
		public float getRecoilType( uint keyHash ){
			ParameterTable.Map map = get( keyHash );
			if( map == null ) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle( map[ 1523155385u ] );
		}

		public float getRecoilForce( uint keyHash ){
			ParameterTable.Map map = get( keyHash );
			if( map == null ) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle( map[ 1739655098u ] );
		}

		public float getCancelTime( uint keyHash ){
			ParameterTable.Map map = get( keyHash );
			if( map == null ) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle( map[ 124013265u ] );
		}

		public float getPoolSize( uint keyHash ){
			ParameterTable.Map map = get( keyHash );
			if( map == null ) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle( map[ 1733951870u ] );
		}

		/// <summary>
		/// This is the last hash-key getter. Adding a column needs a matching pair: one getter here
		/// and one in the string-key half above.
		/// </summary>
		public ParameterTable.IArray<float> getExtra( uint keyHash ){
			ParameterTable.Map map = get( keyHash );
			if( map == null ) {
				return null;
			}

			return new ParameterTable.MsgPackArray<float>( (ParameterTable.Array) map[ 1295977829u ] );
		}
		

	}
}
