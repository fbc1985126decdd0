/*
 * Gives access to the id and prefab string columns of a table loaded by reset from tableName +
 * ".json". Each value can be fetched by string key or by uint keyHash, with string.Empty returned
 * when no row is found.
 */
using UniRx;
using PMath;
using ParameterTable;
namespace MsgPackTable
{
	public class Scenario_PartsTableAccessorBase : MsgPackTableAccessorBase
	{
		public Scenario_PartsTableAccessorBase( string tableName, bool isResources=false )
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
		/// Casts the stored value to string, so a stored null comes back as null, while a missing
		/// row gives string.Empty.
		/// </summary>
		public string getPrefab( string key )
		{
			string ret_val = string.Empty;
			Map item = get(key);
			if( item != null )
			{
				ret_val = (string)(item[(uint)0xa60af5fc]);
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
		/// Uses the same column constant as the string-key getPrefab.
		/// </summary>
		public string getPrefab( uint keyHash )
		{
			string ret_val = string.Empty;
			Map item = get(keyHash);
			if( item != null )
			{
				ret_val = (string)(item[(uint)0xa60af5fc]);
			}
			return ret_val;
		}
	}
}
