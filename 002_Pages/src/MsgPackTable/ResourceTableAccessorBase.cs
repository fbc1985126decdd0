/*
 * Gives string-typed access to four columns of a table row, fetched by string key or by uint
 * keyHash through the inherited get. The constructor passes reset the table name with ".json"
 * appended. Each getter returns string.Empty when no row is found, and otherwise casts the column
 * value, read by a fixed uint constant, to string.
 */
using UniRx;
using PMath;
using ParameterTable;
namespace MsgPackTable
{
	public class ResourceTableAccessorBase : MsgPackTableAccessorBase
	{
		/// <summary>
		/// Builds the file name as tableName + ".json" and passes the bare name alongside it.
		/// </summary>
		public ResourceTableAccessorBase( string tableName, bool isResources=false )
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
		/// <summary>
		/// Reads its own column constant, distinct from getDesc's. A missing row gives
		/// string.Empty, and a stored null comes through the cast as null.
		/// </summary>
		public string getShortDesc( string key )
		{
			string ret_val = string.Empty;
			Map item = get(key);
			if( item != null )
			{
				ret_val = (string)(item[(uint)0x91ac5a0f]);
			}
			return ret_val;
		}
		/// <summary>
		/// This overload and the three after it repeat the string-key getters with a uint keyHash
		/// lookup and the same column constants.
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
		public string getShortDesc( uint keyHash )
		{
			string ret_val = string.Empty;
			Map item = get(keyHash);
			if( item != null )
			{
				ret_val = (string)(item[(uint)0x91ac5a0f]);
			}
			return ret_val;
		}
	}
}
