/*
 * Reads typed column values out of rows of a table, loading it through the inherited reset with a
 * file name built from the table name. Every accessor first fetches a row with the inherited get,
 * by a string key or by a uint keyHash, and returns a fixed default (string.Empty, 0 or 0.0f) when
 * get yields null. String columns are read with a direct cast, while numeric columns pass through
 * NumericalConvert to become float, byte or uint. The string-key and keyHash overload sets mirror
 * each other column for column and read the same fixed uint column keys.
 */
using UniRx;
using PMath;
using ParameterTable;
namespace MsgPackTable
{
	/// <summary>
	/// Each column is addressed inside a row by a constant uint key, so every getter follows the
	/// same three steps: fetch the row, index it by that constant, then cast or convert the value.
	/// </summary>
	public class Quest_SectionTableAccessorBase : MsgPackTableAccessorBase
	{
		/// <summary>
		/// Appends ".json" to form the file name and passes the bare name as the second argument,
		/// so a tableName of "Foo" gives reset("Foo.json", "Foo", isResources).
		/// </summary>
		public Quest_SectionTableAccessorBase( string tableName, bool isResources=false )
		{
			reset( tableName + ".json", tableName, isResources );
		}
		/// <summary>
		/// When no row matches, the result is string.Empty. When a row matches but holds null in
		/// this column, the cast passes null through, so callers can get null as well as empty. A
		/// stored value that is not a string makes the cast throw InvalidCastException.
		/// </summary>
		public string getId( string key )
		{
			string ret_val = string.Empty;
			Map item = get(key);
			if( item != null )
			{
				ret_val = (string)(item[(uint)0xbf396750]);
			}
			return ret_val;
		}
		/// <summary>
		/// The stored value is converted with NumericalConvert rather than cast, so it need not be
		/// boxed as a float. A missing row returns 0.0f, which callers cannot tell apart from a
		/// stored zero.
		/// </summary>
		public float getSortPriority( string key )
		{
			float ret_val = 0.0f;
			Map item = get(key);
			if( item != null )
			{
				ret_val = NumericalConvert.ToSingle(item[(uint)0x4a2c51f1]);
			}
			return ret_val;
		}
		/// <summary>
		/// Narrows the stored number to a byte through NumericalConvert. A missing row yields 0,
		/// the same as a stored zero.
		/// </summary>
		public byte getTitleIndex( string key )
		{
			byte ret_val = 0;
			Map item = get(key);
			if( item != null )
			{
				ret_val = NumericalConvert.ToByte(item[(uint)0x574de261]);
			}
			return ret_val;
		}
		public string getName( string key )
		{
			string ret_val = string.Empty;
			Map item = get(key);
			if( item != null )
			{
				ret_val = (string)(item[(uint)0x5e237e06]);
			}
			return ret_val;
		}
		public string getDesc( string key )
		{
			string ret_val = string.Empty;
			Map item = get(key);
			if( item != null )
			{
				ret_val = (string)(item[(uint)0x0bb5ac54]);
			}
			return ret_val;
		}
		public string getNormal( string key )
		{
			string ret_val = string.Empty;
			Map item = get(key);
			if( item != null )
			{
				ret_val = (string)(item[(uint)0x218568e4]);
			}
			return ret_val;
		}
		public string getHard( string key )
		{
			string ret_val = string.Empty;
			Map item = get(key);
			if( item != null )
			{
				ret_val = (string)(item[(uint)0xc1151fd2]);
			}
			return ret_val;
		}
		public string getScenario( string key )
		{
			string ret_val = string.Empty;
			Map item = get(key);
			if( item != null )
			{
				ret_val = (string)(item[(uint)0x3e45c8d8]);
			}
			return ret_val;
		}
		/// <summary>
		/// Reads the column as a float in the same way as getSortPriority. A missing row yields
		/// 0.0f.
		/// </summary>
		public float getNextOpen( string key )
		{
			float ret_val = 0.0f;
			Map item = get(key);
			if( item != null )
			{
				ret_val = NumericalConvert.ToSingle(item[(uint)0xb7e83487]);
			}
			return ret_val;
		}
		public string getBeforeScriptId( string key )
		{
			string ret_val = string.Empty;
			Map item = get(key);
			if( item != null )
			{
				ret_val = (string)(item[(uint)0xaf434be0]);
			}
			return ret_val;
		}
		public string getAfterScriptId( string key )
		{
			string ret_val = string.Empty;
			Map item = get(key);
			if( item != null )
			{
				ret_val = (string)(item[(uint)0x5c82a311]);
			}
			return ret_val;
		}
		/// <summary>
		/// Numeric id-style columns such as this one, getPartId and getChapterId are converted to
		/// uint, and each gives 0 for a missing row.
		/// </summary>
		public uint getTips( string key )
		{
			uint ret_val = 0;
			Map item = get(key);
			if( item != null )
			{
				ret_val = NumericalConvert.ToUInt32(item[(uint)0x642c4108]);
			}
			return ret_val;
		}
		public uint getPartId( string key )
		{
			uint ret_val = 0;
			Map item = get(key);
			if( item != null )
			{
				ret_val = NumericalConvert.ToUInt32(item[(uint)0xe7180b09]);
			}
			return ret_val;
		}
		public uint getChapterId( string key )
		{
			uint ret_val = 0;
			Map item = get(key);
			if( item != null )
			{
				ret_val = NumericalConvert.ToUInt32(item[(uint)0x9ab1f45c]);
			}
			return ret_val;
		}
		public string getBanner( string key )
		{
			string ret_val = string.Empty;
			Map item = get(key);
			if( item != null )
			{
				ret_val = (string)(item[(uint)0x6f9db8e7]);
			}
			return ret_val;
		}
		public string getTitleStr( string key )
		{
			string ret_val = string.Empty;
			Map item = get(key);
			if( item != null )
			{
				ret_val = (string)(item[(uint)0x083da794]);
			}
			return ret_val;
		}
		/// <summary>
		/// The keyHash overloads hand the uint straight to get instead of a string key. Each one
		/// reads the same column constant as its string twin, so a column key changed in one
		/// overload must be changed in the other.
		/// </summary>
		public string getId( uint keyHash )
		{
			string ret_val = string.Empty;
			Map item = get(keyHash);
			if( item != null )
			{
				ret_val = (string)(item[(uint)0xbf396750]);
			}
			return ret_val;
		}
		public float getSortPriority( uint keyHash )
		{
			float ret_val = 0.0f;
			Map item = get(keyHash);
			if( item != null )
			{
				ret_val = NumericalConvert.ToSingle(item[(uint)0x4a2c51f1]);
			}
			return ret_val;
		}
		/// <summary>
		/// Has the same byte conversion and 0 default as the string-key getTitleIndex.
		/// </summary>
		public byte getTitleIndex( uint keyHash )
		{
			byte ret_val = 0;
			Map item = get(keyHash);
			if( item != null )
			{
				ret_val = NumericalConvert.ToByte(item[(uint)0x574de261]);
			}
			return ret_val;
		}
		public string getName( uint keyHash )
		{
			string ret_val = string.Empty;
			Map item = get(keyHash);
			if( item != null )
			{
				ret_val = (string)(item[(uint)0x5e237e06]);
			}
			return ret_val;
		}
		public string getDesc( uint keyHash )
		{
			string ret_val = string.Empty;
			Map item = get(keyHash);
			if( item != null )
			{
				ret_val = (string)(item[(uint)0x0bb5ac54]);
			}
			return ret_val;
		}
		public string getNormal( uint keyHash )
		{
			string ret_val = string.Empty;
			Map item = get(keyHash);
			if( item != null )
			{
				ret_val = (string)(item[(uint)0x218568e4]);
			}
			return ret_val;
		}
		public string getHard( uint keyHash )
		{
			string ret_val = string.Empty;
			Map item = get(keyHash);
			if( item != null )
			{
				ret_val = (string)(item[(uint)0xc1151fd2]);
			}
			return ret_val;
		}
		public string getScenario( uint keyHash )
		{
			string ret_val = string.Empty;
			Map item = get(keyHash);
			if( item != null )
			{
				ret_val = (string)(item[(uint)0x3e45c8d8]);
			}
			return ret_val;
		}
		public float getNextOpen( uint keyHash )
		{
			float ret_val = 0.0f;
			Map item = get(keyHash);
			if( item != null )
			{
				ret_val = NumericalConvert.ToSingle(item[(uint)0xb7e83487]);
			}
			return ret_val;
		}
		public string getBeforeScriptId( uint keyHash )
		{
			string ret_val = string.Empty;
			Map item = get(keyHash);
			if( item != null )
			{
				ret_val = (string)(item[(uint)0xaf434be0]);
			}
			return ret_val;
		}
		public string getAfterScriptId( uint keyHash )
		{
			string ret_val = string.Empty;
			Map item = get(keyHash);
			if( item != null )
			{
				ret_val = (string)(item[(uint)0x5c82a311]);
			}
			return ret_val;
		}
		/// <summary>
		/// Has the same uint conversion and 0 default as the string-key getTips.
		/// </summary>
		public uint getTips( uint keyHash )
		{
			uint ret_val = 0;
			Map item = get(keyHash);
			if( item != null )
			{
				ret_val = NumericalConvert.ToUInt32(item[(uint)0x642c4108]);
			}
			return ret_val;
		}
		public uint getPartId( uint keyHash )
		{
			uint ret_val = 0;
			Map item = get(keyHash);
			if( item != null )
			{
				ret_val = NumericalConvert.ToUInt32(item[(uint)0xe7180b09]);
			}
			return ret_val;
		}
		public uint getChapterId( uint keyHash )
		{
			uint ret_val = 0;
			Map item = get(keyHash);
			if( item != null )
			{
				ret_val = NumericalConvert.ToUInt32(item[(uint)0x9ab1f45c]);
			}
			return ret_val;
		}
		public string getBanner( uint keyHash )
		{
			string ret_val = string.Empty;
			Map item = get(keyHash);
			if( item != null )
			{
				ret_val = (string)(item[(uint)0x6f9db8e7]);
			}
			return ret_val;
		}
		/// <summary>
		/// Ends the mirrored keyHash overload set. It reads the same column as the string-key
		/// getTitleStr.
		/// </summary>
		public string getTitleStr( uint keyHash )
		{
			string ret_val = string.Empty;
			Map item = get(keyHash);
			if( item != null )
			{
				ret_val = (string)(item[(uint)0x083da794]);
			}
			return ret_val;
		}
	}
}
