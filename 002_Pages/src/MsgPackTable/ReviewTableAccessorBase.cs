/*
 * Reads one string column and three uint columns from rows of a table loaded through reset, which
 * the constructor calls with tableName + ".json". Rows are fetched by string key or by uint
 * keyHash. A missing row gives string.Empty or 0. Numeric columns pass through
 * NumericalConvert.ToUInt32, and the id column is cast directly to string.
 */
using UniRx;
using PMath;
using ParameterTable;
namespace MsgPackTable
{
	public class ReviewTableAccessorBase : MsgPackTableAccessorBase
	{
		public ReviewTableAccessorBase( string tableName, bool isResources=false )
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
		/// Converts the stored number to uint. The result is 0 both when no row matches and when
		/// the stored value is zero.
		/// </summary>
		public uint getTargetId( string key )
		{
			uint ret_val = 0;
			Map item = get(key);
			if( item != null )
			{
				ret_val = NumericalConvert.ToUInt32(item[(uint)0x39659675]);
			}
			return ret_val;
		}
		/// <summary>
		/// Has the same conversion and 0 default as getTargetId, but reads its own column constant.
		/// </summary>
		public uint getTargetIdAndroid( string key )
		{
			uint ret_val = 0;
			Map item = get(key);
			if( item != null )
			{
				ret_val = NumericalConvert.ToUInt32(item[(uint)0xf49fca75]);
			}
			return ret_val;
		}
		/// <summary>
		/// Reads a separate column from getTargetIdAndroid, so the two can hold different values
		/// for the same row.
		/// </summary>
		public uint getTargetIdIPhone( string key )
		{
			uint ret_val = 0;
			Map item = get(key);
			if( item != null )
			{
				ret_val = NumericalConvert.ToUInt32(item[(uint)0xf8d2222f]);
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
		/// <summary>
		/// The keyHash overloads repeat the string-key getters, using the same column constants.
		/// </summary>
		public uint getTargetId( uint keyHash )
		{
			uint ret_val = 0;
			Map item = get(keyHash);
			if( item != null )
			{
				ret_val = NumericalConvert.ToUInt32(item[(uint)0x39659675]);
			}
			return ret_val;
		}
		public uint getTargetIdAndroid( uint keyHash )
		{
			uint ret_val = 0;
			Map item = get(keyHash);
			if( item != null )
			{
				ret_val = NumericalConvert.ToUInt32(item[(uint)0xf49fca75]);
			}
			return ret_val;
		}
		public uint getTargetIdIPhone( uint keyHash )
		{
			uint ret_val = 0;
			Map item = get(keyHash);
			if( item != null )
			{
				ret_val = NumericalConvert.ToUInt32(item[(uint)0xf8d2222f]);
			}
			return ret_val;
		}
	}
}
