/*
 * Reads rows of a visual-effect detail table through the lookups of MsgPackTableAccessorBase. The
 * constructor passes reset the table name and its .json file name. Each getter fetches a row with
 * get and reads one entry of that row under a fixed uint key. Every field has two overloads, one
 * taking a string key and one a uint keyHash; both read the same entry key and differ only in
 * which get overload they call. A missing row yields string.Empty, 0 or null depending on the
 * return type, so callers must null-check the array results but not the strings.
 */
using ParameterTable;

namespace MsgPackTable {
	// テーブルアクセッサ基底クラス
	public class Visual_Effect_DetailTableAccessorBase : MsgPackTableAccessorBase {
		/// <summary>
		/// The file name is built by appending ".json" to tableName, so a table named "Foo" becomes
		/// reset("Foo.json", "Foo", isResources). isResources defaults to false and is forwarded
		/// unchanged.
		/// </summary>
		public  Visual_Effect_DetailTableAccessorBase( string tableName, bool isResources = false )
		{
			reset(tableName + ".json", tableName, isResources);
		}
		
		
		/// <summary>
		/// When get finds no row, this returns string.Empty rather than null, so a caller cannot
		/// tell an absent row from an empty id.
		/// </summary>
		public  string getId(string key)
		{
			var m = get(key);			
			if( m == null )
			return string.Empty;
			
			return (string)m[3208210256u];
		}
		
		/// <summary>
		/// Narrows the stored value through NumericalConvert.ToSByte. A missing row also gives 0,
		/// which looks the same as a stored 0.
		/// </summary>
		public  sbyte getEventType(string key)
		{
			var m = get(key);			
			if( m == null )
			return 0;
			
			return PMath.NumericalConvert.ToSByte(m[1883776062u]);
		}
		
		/// <summary>
		/// Array getters cast the entry to ParameterTable.Array and wrap it in a MsgPackArray that
		/// is newly built on every call. A missing row returns null, not an empty array, unlike the
		/// string getters above.
		/// </summary>
		public  ParameterTable.IArray<string> getEffectIn(string key)
		{
			var m = get(key);			
			if( m == null )
			return null;

			return new MsgPackArray<string>((ParameterTable.Array)m[1810512993u]);
		}
		
		public  ParameterTable.IArray<string> getEffectLoop(string key)
		{
			var m = get(key);			
			if( m == null )
			return null;

			return new MsgPackArray<string>((ParameterTable.Array)m[2519515941u]);
		}
		
		public  ParameterTable.IArray<string> getEffectOut(string key)
		{
			var m = get(key);			
			if( m == null )
			return null;

			return new MsgPackArray<string>((ParameterTable.Array)m[302995058u]);
		}
		
		/// <summary>
		/// Same wrapping as getEffectIn, reading a different entry key.
		/// </summary>
		public  ParameterTable.IArray<string> getNodes(string key)
		{
			var m = get(key);			
			if( m == null )
			return null;

			return new MsgPackArray<string>((ParameterTable.Array)m[490538492u]);
		}
		
		/// <summary>
		/// Only the element type differs from the string arrays. The entry is still cast to
		/// ParameterTable.Array first and then exposed as MsgPackArray&lt;int&gt;.
		/// </summary>
		public  ParameterTable.IArray<int> getPool(string key)
		{
			var m = get(key);			
			if( m == null )
			return null;

			return new MsgPackArray<int>((ParameterTable.Array)m[2945558918u]);
		}
		
		/// <summary>
		/// Exposes the entry as a MsgPackArray&lt;bool&gt;; a missing row gives null here too.
		/// </summary>
		public  ParameterTable.IArray<bool> getNodeBaseRotations(string key)
		{
			var m = get(key);			
			if( m == null )
			return null;

			return new MsgPackArray<bool>((ParameterTable.Array)m[133459209u]);
		}
		
		/// <summary>
		/// Exposes the entry as a MsgPackArray&lt;float&gt;.
		/// </summary>
		public  ParameterTable.IArray<float> getEffectScales(string key)
		{
			var m = get(key);			
			if( m == null )
			return null;

			return new MsgPackArray<float>((ParameterTable.Array)m[3092383794u]);
		}
		
		/// <summary>
		/// The four timing getters all convert through NumericalConvert.ToInt32 and return 0 for a
		/// missing row.
		/// </summary>
		public  int getLimitTime(string key)
		{
			var m = get(key);			
			if( m == null )
			return 0;
			
			return PMath.NumericalConvert.ToInt32(m[3033530449u]);
		}
		
		public  int getCheckTiming(string key)
		{
			var m = get(key);			
			if( m == null )
			return 0;
			
			return PMath.NumericalConvert.ToInt32(m[75451523u]);
		}
		
		public  int getCancelTiming(string key)
		{
			var m = get(key);			
			if( m == null )
			return 0;
			
			return PMath.NumericalConvert.ToInt32(m[1849754365u]);
		}
		
		public  int getHideTimeing(string key)
		{
			var m = get(key);			
			if( m == null )
			return 0;
			
			return PMath.NumericalConvert.ToInt32(m[3480482522u]);
		}
		
		/// <summary>
		/// The three trigger getters cast the entry straight to string, with no NumericalConvert
		/// step, and fall back to string.Empty.
		/// </summary>
		public  string getActiveTrigger(string key)
		{
			var m = get(key);			
			if( m == null )
			return string.Empty;
			
			return (string)m[3017541717u];
		}
		
		public  string getHideTrigger(string key)
		{
			var m = get(key);			
			if( m == null )
			return string.Empty;
			
			return (string)m[2103213795u];
		}
		
		public  string getDeactiveTrigger(string key)
		{
			var m = get(key);			
			if( m == null )
			return string.Empty;
			
			return (string)m[2873593076u];
		}
		
		/// <summary>
		/// The uint overloads from here on mirror the string-key ones entry key for entry key,
		/// calling get(keyHash) instead of get(key). A change to an entry key has to be made in
		/// both overloads.
		/// </summary>
		public  string getId(uint keyHash)
		{
			var m = get(keyHash);			
			if( m == null )
			return string.Empty;
			
			return (string)m[3208210256u];
		}
		
		/// <summary>
		/// Uses the same entry key and the same ToSByte narrowing as getEventType(string).
		/// </summary>
		public  sbyte getEventType(uint keyHash)
		{
			var m = get(keyHash);			
			if( m == null )
			return 0;
			
			return PMath.NumericalConvert.ToSByte(m[1883776062u]);
		}
		
		/// <summary>
		/// Returns null for a missing row and otherwise a freshly built wrapper, matching
		/// getEffectIn(string).
		/// </summary>
		public  ParameterTable.IArray<string> getEffectIn(uint keyHash)
		{
			var m = get(keyHash);			
			if( m == null )
			return null;

			return new MsgPackArray<string>((ParameterTable.Array)m[1810512993u]);
		}
		
		public  ParameterTable.IArray<string> getEffectLoop(uint keyHash)
		{
			var m = get(keyHash);			
			if( m == null )
			return null;

			return new MsgPackArray<string>((ParameterTable.Array)m[2519515941u]);
		}
		
		public  ParameterTable.IArray<string> getEffectOut(uint keyHash)
		{
			var m = get(keyHash);			
			if( m == null )
			return null;

			return new MsgPackArray<string>((ParameterTable.Array)m[302995058u]);
		}
		
		public  ParameterTable.IArray<string> getNodes(uint keyHash)
		{
			var m = get(keyHash);			
			if( m == null )
			return null;

			return new MsgPackArray<string>((ParameterTable.Array)m[490538492u]);
		}
		
		public  ParameterTable.IArray<int> getPool(uint keyHash)
		{
			var m = get(keyHash);			
			if( m == null )
			return null;

			return new MsgPackArray<int>((ParameterTable.Array)m[2945558918u]);
		}
		
		public  ParameterTable.IArray<bool> getNodeBaseRotations(uint keyHash)
		{
			var m = get(keyHash);			
			if( m == null )
			return null;

			return new MsgPackArray<bool>((ParameterTable.Array)m[133459209u]);
		}
		
		public  ParameterTable.IArray<float> getEffectScales(uint keyHash)
		{
			var m = get(keyHash);			
			if( m == null )
			return null;

			return new MsgPackArray<float>((ParameterTable.Array)m[3092383794u]);
		}
		
		/// <summary>
		/// Uses the same entry key and the same ToInt32 conversion as getLimitTime(string); the
		/// next three timing getters pair up the same way.
		/// </summary>
		public  int getLimitTime(uint keyHash)
		{
			var m = get(keyHash);			
			if( m == null )
			return 0;
			
			return PMath.NumericalConvert.ToInt32(m[3033530449u]);
		}
		
		public  int getCheckTiming(uint keyHash)
		{
			var m = get(keyHash);			
			if( m == null )
			return 0;
			
			return PMath.NumericalConvert.ToInt32(m[75451523u]);
		}
		
		public  int getCancelTiming(uint keyHash)
		{
			var m = get(keyHash);			
			if( m == null )
			return 0;
			
			return PMath.NumericalConvert.ToInt32(m[1849754365u]);
		}
		
		public  int getHideTimeing(uint keyHash)
		{
			var m = get(keyHash);			
			if( m == null )
			return 0;
			
			return PMath.NumericalConvert.ToInt32(m[3480482522u]);
		}
		
		/// <summary>
		/// Uses the same entry key and cast as getActiveTrigger(string).
		/// </summary>
		public  string getActiveTrigger(uint keyHash)
		{
			var m = get(keyHash);			
			if( m == null )
			return string.Empty;
			
			return (string)m[3017541717u];
		}
		
		public  string getHideTrigger(uint keyHash)
		{
			var m = get(keyHash);			
			if( m == null )
			return string.Empty;
			
			return (string)m[2103213795u];
		}
		
		/// <summary>
		/// The last getter; it mirrors getDeactiveTrigger(string) and returns string.Empty when
		/// get(keyHash) finds no row.
		/// </summary>
		public  string getDeactiveTrigger(uint keyHash)
		{
			var m = get(keyHash);			
			if( m == null )
			return string.Empty;
			
			return (string)m[2873593076u];
		}
	}
} 
