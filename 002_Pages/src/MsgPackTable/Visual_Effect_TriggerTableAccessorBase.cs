/*
 * Reads a visual-effect trigger table. The constructor passes reset the table name plus ".json".
 * getId and getTrigger each look up a row by string key or by uint keyHash and read a fixed uint
 * entry key. A missing row gives string.Empty for the id and null for the trigger array.
 */
using ParameterTable;

namespace MsgPackTable {
	// テーブルアクセッサ基底クラス
	public class Visual_Effect_TriggerTableAccessorBase : MsgPackTableAccessorBase {
		public  Visual_Effect_TriggerTableAccessorBase( string tableName, bool isResources = false )
		{
			reset(tableName + ".json", tableName, isResources);
		}
		
		
		public  string getId(string key)
		{
			var m = get(key);			
			if( m == null )
			return string.Empty;
			
			return (string)m[3208210256u];
		}
		
		public  ParameterTable.IArray<string> getTrigger(string key)
		{
			var m = get(key);			
			if( m == null )
			return null;

			return new MsgPackArray<string>((ParameterTable.Array)m[443223901u]);
		}
		
		public  string getId(uint keyHash)
		{
			var m = get(keyHash);			
			if( m == null )
			return string.Empty;
			
			return (string)m[3208210256u];
		}
		
		/// <summary>
		/// Builds a new MsgPackArray&lt;string&gt; on every call and uses the same entry key as the
		/// string overload.
		/// </summary>
		public  ParameterTable.IArray<string> getTrigger(uint keyHash)
		{
			var m = get(keyHash);			
			if( m == null )
			return null;

			return new MsgPackArray<string>((ParameterTable.Array)m[443223901u]);
		}
	}
} 
