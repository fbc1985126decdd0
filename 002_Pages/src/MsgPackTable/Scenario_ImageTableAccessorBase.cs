/*
 * Looks up rows of a table loaded by reset from tableName + ".json" and returns two string columns
 * and one uint column. Each getter exists in a string-key and a uint keyHash form. Both forms
 * share column constants and return string.Empty or 0 when get finds no row.
 */
using UniRx;
using PMath;
using ParameterTable;
namespace MsgPackTable
{
	public class Scenario_ImageTableAccessorBase : MsgPackTableAccessorBase
	{
		public Scenario_ImageTableAccessorBase( string tableName, bool isResources=false )
		{
			reset( tableName + ".json", tableName, isResources );
		}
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
		/// Casts the column directly to string. A stored non-string value throws
		/// InvalidCastException, and a missing row gives string.Empty.
		/// </summary>
		public string getTextureName( string key )
		{
			string ret_val = string.Empty;
			Map item = get(key);
			if( item != null )
			{
				ret_val = (string)(item[(uint)0x07ee0451]);
			}
			return ret_val;
		}
		/// <summary>
		/// Converts the stored number with NumericalConvert.ToUInt32. A missing row yields 0.
		/// </summary>
		public uint getUfadeId( string key )
		{
			uint ret_val = 0;
			Map item = get(key);
			if( item != null )
			{
				ret_val = NumericalConvert.ToUInt32(item[(uint)0xc8ffaada]);
			}
			return ret_val;
		}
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
		public string getTextureName( uint keyHash )
		{
			string ret_val = string.Empty;
			Map item = get(keyHash);
			if( item != null )
			{
				ret_val = (string)(item[(uint)0x07ee0451]);
			}
			return ret_val;
		}
		/// <summary>
		/// Mirrors the string-key getUfadeId, reading the same column constant through a keyHash
		/// lookup.
		/// </summary>
		public uint getUfadeId( uint keyHash )
		{
			uint ret_val = 0;
			Map item = get(keyHash);
			if( item != null )
			{
				ret_val = NumericalConvert.ToUInt32(item[(uint)0xc8ffaada]);
			}
			return ret_val;
		}
	}
}
