/*
 * Reads typed values from rows of a table loaded through MsgPackTableAccessorBase: a string ID, a
 * node count, and twelve numbered pairs of float lists named for positions and rotations. Each
 * getter fetches a row with the base get, by string key or by uint key hash, then reads a single
 * column by its fixed uint id. The second half of the class repeats the first for hashed keys.
 * When get yields null, the getter returns string.Empty, 0U or null depending on its return type,
 * so callers see a default rather than a row.
 */
namespace MsgPackTable
{
    public class BulletaxisextensionTableAccessorBase : MsgPackTableAccessorBase
    {
        public BulletaxisextensionTableAccessorBase(string tableName, bool isResources = false)
        {
            // The suffix goes only on the first argument: tableName "bullet" becomes
            // reset("bullet.json", "bullet", isResources).
            reset(tableName + ".json", tableName, isResources);
        }

		//! ID
		public string getId(string key)
		{
			var row = get(key);
			if(null == row)
				return string.Empty;
			// Unlike the float ID in the boss drop accessor, this table's ID cell is cast straight
			// to string; a missing row and an empty stored ID both read as string.Empty.
			return (string)row[3208210256U];
		}

		
		//! 設置数

		public uint getNodeCount(string key)
		{
			var row = get(key);
			if(null == row)
				return 0U;
			// ToUInt32 converts the numeric cell, and 0U comes back both for a missing row and for
			// a stored count of zero, so the two cannot be told apart from the result.
			return PMath.NumericalConvert.ToUInt32(row[3734607595U]);
		}

		
		//! 座標置き場01

		public ParameterTable.IArray<float> getPos01(string key)
		{
			var row = get(key);
			if(null == row)
				return null;
			// Position and rotation lists are wrapped in a new MsgPackArray<float> on each call
			// rather than cached, and a missing row returns null, not an empty array.
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)row[2224689223U]);
		}

		
		//! 回転置き場01

		public ParameterTable.IArray<float> getRot01(string key)
		{
			var row = get(key);
			if(null == row)
				return null;
			// Each rotation slot has its own column id, unrelated to its position partner; Rot01
			// and Pos01 are paired only by their numeric suffix.
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)row[4212479394U]);
		}

		
		//! 座標置き場02

		public ParameterTable.IArray<float> getPos02(string key)
		{
			var row = get(key);
			if(null == row)
				return null;
			// Column ids do not follow the slot number, so a new slot such as Pos13 would need its
			// own id rather than one computed from these.
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)row[496189949U]);
		}

		
		//! 回転置き場02

		public ParameterTable.IArray<float> getRot02(string key)
		{
			var row = get(key);
			if(null == row)
				return null;
			// None of these getters checks the list length; how many floats a slot holds is left
			// to the table data and to the caller.
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)row[1646003224U]);
		}

		
		//! 座標置き場03

		public ParameterTable.IArray<float> getPos03(string key)
		{
			var row = get(key);
			if(null == row)
				return null;
			// For a key with no row, getPos03 returns null while getNodeCount returns 0U, so code
			// that loops over slots should test each list before reading it.
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)row[1788113259U]);
		}

		
		//! 回転置き場03

		public ParameterTable.IArray<float> getRot03(string key)
		{
			var row = get(key);
			if(null == row)
				return null;
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)row[354104462U]);
		}

		
		//! 座標置き場04

		public ParameterTable.IArray<float> getPos04(string key)
		{
			var row = get(key);
			if(null == row)
				return null;
			// Every slot getter follows the same three steps: get the row, return null if it is
			// absent, then cast the cell to ParameterTable.Array before wrapping it; the cast
			// assumes the column holds an array.
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)row[4109427912U]);
		}

		
		//! 回転置き場04

		public ParameterTable.IArray<float> getRot04(string key)
		{
			var row = get(key);
			if(null == row)
				return null;
			// Nothing in this class ties getNodeCount to how many of the twelve slots are filled;
			// a caller wanting only the used slots must apply that limit itself.
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)row[2340397357U]);
		}

		
		//! 座標置き場05

		public ParameterTable.IArray<float> getPos05(string key)
		{
			var row = get(key);
			if(null == row)
				return null;
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)row[2214057054U]);
		}

		
		//! 回転置き場05

		public ParameterTable.IArray<float> getRot05(string key)
		{
			var row = get(key);
			if(null == row)
				return null;
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)row[4235760059U]);
		}

		
		//! 座標置き場06

		public ParameterTable.IArray<float> getPos06(string key)
		{
			var row = get(key);
			if(null == row)
				return null;
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)row[452888036U]);
		}

		
		//! 回転置き場06

		public ParameterTable.IArray<float> getRot06(string key)
		{
			var row = get(key);
			if(null == row)
				return null;
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)row[1701953537U]);
		}

		
		//! 座標置き場07

		public ParameterTable.IArray<float> getPos07(string key)
		{
			var row = get(key);
			if(null == row)
				return null;
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)row[1845081458U]);
		}

		
		//! 回転置き場07

		public ParameterTable.IArray<float> getRot07(string key)
		{
			var row = get(key);
			if(null == row)
				return null;
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)row[309784727U]);
		}

		
		//! 座標置き場08

		public ParameterTable.IArray<float> getPos08(string key)
		{
			var row = get(key);
			if(null == row)
				return null;
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)row[4249266403U]);
		}

		
		//! 回転置き場08

		public ParameterTable.IArray<float> getRot08(string key)
		{
			var row = get(key);
			if(null == row)
				return null;
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)row[2194271494U]);
		}

		
		//! 座標置き場09

		public ParameterTable.IArray<float> getPos09(string key)
		{
			var row = get(key);
			if(null == row)
				return null;
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)row[2319554677U]);
		}

		
		//! 回転置き場09

		public ParameterTable.IArray<float> getRot09(string key)
		{
			var row = get(key);
			if(null == row)
				return null;
			// Only a missing row takes the null path; a row that is present always goes through
			// the cast and the wrapper, whatever its cell holds.
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)row[4123975056U]);
		}

		
		//! 座標置き場10

		public ParameterTable.IArray<float> getPos10(string key)
		{
			var row = get(key);
			if(null == row)
				return null;
			// Slots 10 to 12 follow the same pattern as 01 to 09; the two-digit suffix is part of
			// the method name only and plays no part in the lookup.
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)row[3934654864U]);
		}

		
		//! 回転置き場10

		public ParameterTable.IArray<float> getRot10(string key)
		{
			var row = get(key);
			if(null == row)
				return null;
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)row[2500416629U]);
		}

		
		//! 座標置き場11

		public ParameterTable.IArray<float> getPos11(string key)
		{
			var row = get(key);
			if(null == row)
				return null;
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)row[2642485510U]);
		}

		
		//! 回転置き場11

		public ParameterTable.IArray<float> getRot11(string key)
		{
			var row = get(key);
			if(null == row)
				return null;
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)row[3792594147U]);
		}

		
		//! 座標置き場12

		public ParameterTable.IArray<float> getPos12(string key)
		{
			var row = get(key);
			if(null == row)
				return null;
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)row[76050620U]);
		}

		
		//! 回転置き場12

		public ParameterTable.IArray<float> getRot12(string key)
		{
			var row = get(key);
			if(null == row)
				return null;
			// This ends the string-key half; every getter above has a keyHash twin below that
			// reads the identical column id.
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)row[2064069977U]);
		}

		
		//! ID
		public string getId(uint keyHash)
		{
			// These overloads pass a uint straight to the base get; their column ids and default
			// values match the string-key versions line for line.
			var row = get(keyHash);
			if(null == row)
				return string.Empty;
			return (string)row[3208210256U];
		}

		
		//! 設置数

		public uint getNodeCount(uint keyHash)
		{
			var row = get(keyHash);
			if(null == row)
				return 0U;
			// As in the string overload, 0U stands for both a missing row and a zero count.
			return PMath.NumericalConvert.ToUInt32(row[3734607595U]);
		}

		
		//! 座標置き場01

		public ParameterTable.IArray<float> getPos01(uint keyHash)
		{
			var row = get(keyHash);
			if(null == row)
				return null;
			// Editing a column id here without editing the matching string-key getter would make
			// the two lookups return different data for the same row.
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)row[2224689223U]);
		}

		
		//! 回転置き場01

		public ParameterTable.IArray<float> getRot01(uint keyHash)
		{
			var row = get(keyHash);
			if(null == row)
				return null;
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)row[4212479394U]);
		}

		
		//! 座標置き場02

		public ParameterTable.IArray<float> getPos02(uint keyHash)
		{
			var row = get(keyHash);
			if(null == row)
				return null;
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)row[496189949U]);
		}

		
		//! 回転置き場02

		public ParameterTable.IArray<float> getRot02(uint keyHash)
		{
			var row = get(keyHash);
			if(null == row)
				return null;
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)row[1646003224U]);
		}

		
		//! 座標置き場03

		public ParameterTable.IArray<float> getPos03(uint keyHash)
		{
			var row = get(keyHash);
			if(null == row)
				return null;
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)row[1788113259U]);
		}

		
		//! 回転置き場03

		public ParameterTable.IArray<float> getRot03(uint keyHash)
		{
			var row = get(keyHash);
			if(null == row)
				return null;
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)row[354104462U]);
		}

		
		//! 座標置き場04

		public ParameterTable.IArray<float> getPos04(uint keyHash)
		{
			var row = get(keyHash);
			if(null == row)
				return null;
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)row[4109427912U]);
		}

		
		//! 回転置き場04

		public ParameterTable.IArray<float> getRot04(uint keyHash)
		{
			var row = get(keyHash);
			if(null == row)
				return null;
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)row[2340397357U]);
		}

		
		//! 座標置き場05

		public ParameterTable.IArray<float> getPos05(uint keyHash)
		{
			var row = get(keyHash);
			if(null == row)
				return null;
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)row[2214057054U]);
		}

		
		//! 回転置き場05

		public ParameterTable.IArray<float> getRot05(uint keyHash)
		{
			var row = get(keyHash);
			if(null == row)
				return null;
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)row[4235760059U]);
		}

		
		//! 座標置き場06

		public ParameterTable.IArray<float> getPos06(uint keyHash)
		{
			var row = get(keyHash);
			if(null == row)
				return null;
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)row[452888036U]);
		}

		
		//! 回転置き場06

		public ParameterTable.IArray<float> getRot06(uint keyHash)
		{
			var row = get(keyHash);
			if(null == row)
				return null;
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)row[1701953537U]);
		}

		
		//! 座標置き場07

		public ParameterTable.IArray<float> getPos07(uint keyHash)
		{
			var row = get(keyHash);
			if(null == row)
				return null;
			// A missing row returns null here too, so for hashed keys each slot list still needs a
			// null check before use.
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)row[1845081458U]);
		}

		
		//! 回転置き場07

		public ParameterTable.IArray<float> getRot07(uint keyHash)
		{
			var row = get(keyHash);
			if(null == row)
				return null;
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)row[309784727U]);
		}

		
		//! 座標置き場08

		public ParameterTable.IArray<float> getPos08(uint keyHash)
		{
			var row = get(keyHash);
			if(null == row)
				return null;
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)row[4249266403U]);
		}

		
		//! 回転置き場08

		public ParameterTable.IArray<float> getRot08(uint keyHash)
		{
			var row = get(keyHash);
			if(null == row)
				return null;
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)row[2194271494U]);
		}

		
		//! 座標置き場09

		public ParameterTable.IArray<float> getPos09(uint keyHash)
		{
			var row = get(keyHash);
			if(null == row)
				return null;
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)row[2319554677U]);
		}

		
		//! 回転置き場09

		public ParameterTable.IArray<float> getRot09(uint keyHash)
		{
			var row = get(keyHash);
			if(null == row)
				return null;
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)row[4123975056U]);
		}

		
		//! 座標置き場10

		public ParameterTable.IArray<float> getPos10(uint keyHash)
		{
			var row = get(keyHash);
			if(null == row)
				return null;
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)row[3934654864U]);
		}

		
		//! 回転置き場10

		public ParameterTable.IArray<float> getRot10(uint keyHash)
		{
			var row = get(keyHash);
			if(null == row)
				return null;
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)row[2500416629U]);
		}

		
		//! 座標置き場11

		public ParameterTable.IArray<float> getPos11(uint keyHash)
		{
			var row = get(keyHash);
			if(null == row)
				return null;
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)row[2642485510U]);
		}

		
		//! 回転置き場11

		public ParameterTable.IArray<float> getRot11(uint keyHash)
		{
			var row = get(keyHash);
			if(null == row)
				return null;
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)row[3792594147U]);
		}

		
		//! 座標置き場12

		public ParameterTable.IArray<float> getPos12(uint keyHash)
		{
			var row = get(keyHash);
			if(null == row)
				return null;
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)row[76050620U]);
		}

		
		//! 回転置き場12

		public ParameterTable.IArray<float> getRot12(uint keyHash)
		{
			var row = get(keyHash);
			if(null == row)
				return null;
			// This is the last of the keyHash slot getters; like getRot12(string), it returns a
			// fresh wrapper over the same column.
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)row[2064069977U]);
		}
	}
}
