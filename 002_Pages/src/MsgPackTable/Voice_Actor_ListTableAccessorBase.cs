/*
 * Reads a voice-actor list table by string key or uint keyHash through the get method of the base
 * class. The id is converted with NumericalConvert.ToUInt32 and is 0 for a missing row. The name
 * is cast to string and falls back to string.Empty.
 */
using ParameterTable;

namespace MsgPackTable {
	// テーブルアクセッサ基底クラス
	public class Voice_Actor_ListTableAccessorBase : MsgPackTableAccessorBase {
		public  Voice_Actor_ListTableAccessorBase( string tableName, bool isResources = false )
		{
			reset(tableName + ".json", tableName, isResources);
		}
		
		
		public  uint getId(string key)
		{
			var m = get(key);			
			if( m == null )
			return 0;
			
			return PMath.NumericalConvert.ToUInt32(m[3208210256u]);
		}
		
		public  string getName(string key)
		{
			var m = get(key);			
			if( m == null )
			return string.Empty;
			
			return (string)m[1579384326u];
		}
		
		public  uint getId(uint keyHash)
		{
			var m = get(keyHash);			
			if( m == null )
			return 0;
			
			return PMath.NumericalConvert.ToUInt32(m[3208210256u]);
		}
		
		public  string getName(uint keyHash)
		{
			var m = get(keyHash);			
			if( m == null )
			return string.Empty;
			
			return (string)m[1579384326u];
		}
	}
} 
