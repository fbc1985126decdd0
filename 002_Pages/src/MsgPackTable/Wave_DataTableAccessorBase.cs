/*
 * Reads rows of a wave-data table through MsgPackTableAccessorBase. The constructor gives reset
 * the table name and its .json file name. Every getter fetches a row with get, reads one entry of
 * it and converts that entry to the return type. Each field has a string-key overload and a
 * uint-keyHash overload that share entry keys, except the triggerGroup, position and angle arrays,
 * whose string overloads index the row by a string instead of a uint. Scalars go through
 * NumericalConvert, strings are cast, and arrays are wrapped in a new MsgPackArray; a missing row
 * yields 0, 0f, string.Empty or null.
 */
using ParameterTable;

namespace MsgPackTable {
	// テーブルアクセッサ基底クラス
	public class Wave_DataTableAccessorBase : MsgPackTableAccessorBase {
		/// <summary>
		/// For example, tableName "Foo" leads to reset("Foo.json", "Foo", isResources).
		/// </summary>
		public  Wave_DataTableAccessorBase( string tableName, bool isResources = false )
		{
			reset(tableName + ".json", tableName, isResources);
		}
		
		
		/// <summary>
		/// The id entry key is the same uint key the other three tables use, but here it is
		/// converted with NumericalConvert.ToSingle and returned as a float.
		/// </summary>
		public  float getId(string key)
		{
			var m = get(key);			
			if( m == null )
			return 0f;
			
			return PMath.NumericalConvert.ToSingle(m[3208210256u]);
		}
		
		/// <summary>
		/// Returns null for a missing row. Otherwise the entry is cast to ParameterTable.Array and
		/// wrapped as MsgPackArray&lt;float&gt;.
		/// </summary>
		public  ParameterTable.IArray<float> getTriggerGroup(string key)
		{
			var m = get(key);			
			if( m == null )
			return null;

			// Unlike most getters, this indexes the row with the string "triggerGroup" typed as
			// object, while getTriggerGroup(uint) indexes it with the uint key 3226382071.
			var array = (ParameterTable.Array)m[(object)"triggerGroup"];
			return new MsgPackArray<float>(array);
		}
		
		/// <summary>
		/// Decide and defeat each come as a function string plus an argument array. The strings
		/// fall back to string.Empty, and the arrays fall back to null.
		/// </summary>
		public  string getDecideFunc(string key)
		{
			var m = get(key);			
			if( m == null )
			return string.Empty;
			
			return (string)m[1812973593u];
		}
		
		public  ParameterTable.IArray<string> getDecideArg(string key)
		{
			var m = get(key);			
			if( m == null )
			return null;

			var array = (ParameterTable.Array)m[904248567u];
			return new MsgPackArray<string>(array);
		}
		
		public  string getDefeatFunc(string key)
		{
			var m = get(key);			
			if( m == null )
			return string.Empty;
			
			return (string)m[3993142152u];
		}
		
		public  ParameterTable.IArray<string> getDefeatArg(string key)
		{
			var m = get(key);			
			if( m == null )
			return null;

			var array = (ParameterTable.Array)m[811265185u];
			return new MsgPackArray<string>(array);
		}
		
		public  string getCondition(string key)
		{
			var m = get(key);			
			if( m == null )
			return string.Empty;
			
			return (string)m[3184953411u];
		}
		
		/// <summary>
		/// Both level bounds convert through NumericalConvert.ToInt32, so a missing row reads as 0
		/// for the lower and the upper level alike.
		/// </summary>
		public  int getUnderLevel(string key)
		{
			var m = get(key);			
			if( m == null )
			return 0;
			
			return PMath.NumericalConvert.ToInt32(m[830933343u]);
		}
		
		public  int getUpperLevel(string key)
		{
			var m = get(key);			
			if( m == null )
			return 0;
			
			return PMath.NumericalConvert.ToInt32(m[2910105453u]);
		}
		
		/// <summary>
		/// The next several getters convert through NumericalConvert.ToSingle and return 0f when
		/// get finds no row.
		/// </summary>
		public  float getExclusions(string key)
		{
			var m = get(key);			
			if( m == null )
			return 0f;
			
			return PMath.NumericalConvert.ToSingle(m[1594299152u]);
		}
		
		public  float getExclusionReward(string key)
		{
			var m = get(key);			
			if( m == null )
			return 0f;
			
			return PMath.NumericalConvert.ToSingle(m[2836096601u]);
		}
		
		public  float getLegionId(string key)
		{
			var m = get(key);			
			if( m == null )
			return 0f;
			
			return PMath.NumericalConvert.ToSingle(m[4032000883u]);
		}
		
		public  float getInterval(string key)
		{
			var m = get(key);			
			if( m == null )
			return 0f;
			
			return PMath.NumericalConvert.ToSingle(m[432467915u]);
		}
		
		public  float getAppearDelay(string key)
		{
			var m = get(key);			
			if( m == null )
			return 0f;
			
			return PMath.NumericalConvert.ToSingle(m[3127813023u]);
		}
		
		/// <summary>
		/// The five string getters from here cast the entry straight to string, with no conversion,
		/// and return string.Empty for a missing row.
		/// </summary>
		public  string getWarning(string key)
		{
			var m = get(key);			
			if( m == null )
			return string.Empty;
			
			return (string)m[1078893766u];
		}
		
		public  string getBgmName(string key)
		{
			var m = get(key);			
			if( m == null )
			return string.Empty;
			
			return (string)m[709034120u];
		}
		
		public  string getEnemy(string key)
		{
			var m = get(key);			
			if( m == null )
			return string.Empty;
			
			return (string)m[4221524649u];
		}
		
		public  string getFormation(string key)
		{
			var m = get(key);			
			if( m == null )
			return string.Empty;
			
			return (string)m[1077944767u];
		}
		
		public  string getSpline(string key)
		{
			var m = get(key);			
			if( m == null )
			return string.Empty;
			
			return (string)m[905336297u];
		}
		
		/// <summary>
		/// Converted to float and returned as 0f for a missing row.
		/// </summary>
		public  float getPlacement(string key)
		{
			var m = get(key);			
			if( m == null )
			return 0f;
			
			return PMath.NumericalConvert.ToSingle(m[1222341902u]);
		}
		
		public  ParameterTable.IArray<float> getPosition(string key)
		{
			var m = get(key);			
			if( m == null )
			return null;

			// The row is indexed by the string "position" typed as object. getPosition(uint) uses
			// the uint key 1177347317 instead.
			var array = (ParameterTable.Array)m[(object)"position"];
			return new MsgPackArray<float>(array);
		}
		
		public  ParameterTable.IArray<float> getAngle(string key)
		{
			var m = get(key);			
			if( m == null )
			return null;

			// The row is indexed by the string "angle" typed as object. getAngle(uint) uses the
			// uint key 8471817 instead.
			var array = (ParameterTable.Array)m[(object)"angle"];
			return new MsgPackArray<float>(array);
		}
		
		public  float getType(string key)
		{
			var m = get(key);			
			if( m == null )
			return 0f;
			
			return PMath.NumericalConvert.ToSingle(m[2363381545u]);
		}
		
		public  float getSpeed(string key)
		{
			var m = get(key);			
			if( m == null )
			return 0f;
			
			return PMath.NumericalConvert.ToSingle(m[254213878u]);
		}
		
		/// <summary>
		/// The element type given here is byte, so the cast array is exposed as
		/// MsgPackArray&lt;byte&gt;.
		/// </summary>
		public  ParameterTable.IArray<byte> getActions(string key)
		{
			var m = get(key);			
			if( m == null )
			return null;

			var array = (ParameterTable.Array)m[88666607u];
			return new MsgPackArray<byte>(array);
		}
		
		/// <summary>
		/// Narrows through NumericalConvert.ToByte; a missing row gives 0.
		/// </summary>
		public  byte getLogic(string key)
		{
			var m = get(key);			
			if( m == null )
			return 0;
			
			return PMath.NumericalConvert.ToByte(m[3568940973u]);
		}
		
		/// <summary>
		/// Read as a float through ToSingle, like the other count-like fields here.
		/// </summary>
		public  float getShotApproveCount(string key)
		{
			var m = get(key);			
			if( m == null )
			return 0f;
			
			return PMath.NumericalConvert.ToSingle(m[372144676u]);
		}
		
		/// <summary>
		/// The uint overloads below call get(keyHash) and otherwise repeat the string-key versions,
		/// apart from the three array keys noted above.
		/// </summary>
		public  float getId(uint keyHash)
		{
			var m = get(keyHash);			
			if( m == null )
			return 0f;
			
			return PMath.NumericalConvert.ToSingle(m[3208210256u]);
		}
		
		public  ParameterTable.IArray<float> getTriggerGroup(uint keyHash)
		{
			var m = get(keyHash);			
			if( m == null )
			return null;

			// A numeric entry key is used here, unlike getTriggerGroup(string), which indexes with
			// the string "triggerGroup".
			var array = (ParameterTable.Array)m[3226382071u];
			return new MsgPackArray<float>(array);
		}
		
		public  string getDecideFunc(uint keyHash)
		{
			var m = get(keyHash);			
			if( m == null )
			return string.Empty;
			
			return (string)m[1812973593u];
		}
		
		public  ParameterTable.IArray<string> getDecideArg(uint keyHash)
		{
			var m = get(keyHash);			
			if( m == null )
			return null;

			var array = (ParameterTable.Array)m[904248567u];
			return new MsgPackArray<string>(array);
		}
		
		public  string getDefeatFunc(uint keyHash)
		{
			var m = get(keyHash);			
			if( m == null )
			return string.Empty;
			
			return (string)m[3993142152u];
		}
		
		public  ParameterTable.IArray<string> getDefeatArg(uint keyHash)
		{
			var m = get(keyHash);			
			if( m == null )
			return null;

			var array = (ParameterTable.Array)m[811265185u];
			return new MsgPackArray<string>(array);
		}
		
		public  string getCondition(uint keyHash)
		{
			var m = get(keyHash);			
			if( m == null )
			return string.Empty;
			
			return (string)m[3184953411u];
		}
		
		/// <summary>
		/// Same entry key and ToInt32 conversion as getUnderLevel(string).
		/// </summary>
		public  int getUnderLevel(uint keyHash)
		{
			var m = get(keyHash);			
			if( m == null )
			return 0;
			
			return PMath.NumericalConvert.ToInt32(m[830933343u]);
		}
		
		public  int getUpperLevel(uint keyHash)
		{
			var m = get(keyHash);			
			if( m == null )
			return 0;
			
			return PMath.NumericalConvert.ToInt32(m[2910105453u]);
		}
		
		public  float getExclusions(uint keyHash)
		{
			var m = get(keyHash);			
			if( m == null )
			return 0f;
			
			return PMath.NumericalConvert.ToSingle(m[1594299152u]);
		}
		
		public  float getExclusionReward(uint keyHash)
		{
			var m = get(keyHash);			
			if( m == null )
			return 0f;
			
			return PMath.NumericalConvert.ToSingle(m[2836096601u]);
		}
		
		public  float getLegionId(uint keyHash)
		{
			var m = get(keyHash);			
			if( m == null )
			return 0f;
			
			return PMath.NumericalConvert.ToSingle(m[4032000883u]);
		}
		
		public  float getInterval(uint keyHash)
		{
			var m = get(keyHash);			
			if( m == null )
			return 0f;
			
			return PMath.NumericalConvert.ToSingle(m[432467915u]);
		}
		
		public  float getAppearDelay(uint keyHash)
		{
			var m = get(keyHash);			
			if( m == null )
			return 0f;
			
			return PMath.NumericalConvert.ToSingle(m[3127813023u]);
		}
		
		public  string getWarning(uint keyHash)
		{
			var m = get(keyHash);			
			if( m == null )
			return string.Empty;
			
			return (string)m[1078893766u];
		}
		
		public  string getBgmName(uint keyHash)
		{
			var m = get(keyHash);			
			if( m == null )
			return string.Empty;
			
			return (string)m[709034120u];
		}
		
		public  string getEnemy(uint keyHash)
		{
			var m = get(keyHash);			
			if( m == null )
			return string.Empty;
			
			return (string)m[4221524649u];
		}
		
		public  string getFormation(uint keyHash)
		{
			var m = get(keyHash);			
			if( m == null )
			return string.Empty;
			
			return (string)m[1077944767u];
		}
		
		public  string getSpline(uint keyHash)
		{
			var m = get(keyHash);			
			if( m == null )
			return string.Empty;
			
			return (string)m[905336297u];
		}
		
		public  float getPlacement(uint keyHash)
		{
			var m = get(keyHash);			
			if( m == null )
			return 0f;
			
			return PMath.NumericalConvert.ToSingle(m[1222341902u]);
		}
		
		public  ParameterTable.IArray<float> getPosition(uint keyHash)
		{
			var m = get(keyHash);			
			if( m == null )
			return null;

			// A numeric entry key is used here, where getPosition(string) uses the string
			// "position".
			var array = (ParameterTable.Array)m[1177347317u];
			return new MsgPackArray<float>(array);
		}
		
		public  ParameterTable.IArray<float> getAngle(uint keyHash)
		{
			var m = get(keyHash);			
			if( m == null )
			return null;

			// A numeric entry key is used here, where getAngle(string) uses the string "angle".
			var array = (ParameterTable.Array)m[8471817u];
			return new MsgPackArray<float>(array);
		}
		
		public  float getType(uint keyHash)
		{
			var m = get(keyHash);			
			if( m == null )
			return 0f;
			
			return PMath.NumericalConvert.ToSingle(m[2363381545u]);
		}
		
		public  float getSpeed(uint keyHash)
		{
			var m = get(keyHash);			
			if( m == null )
			return 0f;
			
			return PMath.NumericalConvert.ToSingle(m[254213878u]);
		}
		
		/// <summary>
		/// Returns null for a missing row; otherwise it is a new MsgPackArray&lt;byte&gt; over the
		/// cast entry.
		/// </summary>
		public  ParameterTable.IArray<byte> getActions(uint keyHash)
		{
			var m = get(keyHash);			
			if( m == null )
			return null;

			var array = (ParameterTable.Array)m[88666607u];
			return new MsgPackArray<byte>(array);
		}
		
		/// <summary>
		/// Same ToByte narrowing and entry key as getLogic(string).
		/// </summary>
		public  byte getLogic(uint keyHash)
		{
			var m = get(keyHash);			
			if( m == null )
			return 0;
			
			return PMath.NumericalConvert.ToByte(m[3568940973u]);
		}
		
		/// <summary>
		/// The last getter; it mirrors getShotApproveCount(string) and returns 0f when get(keyHash)
		/// finds no row.
		/// </summary>
		public  float getShotApproveCount(uint keyHash)
		{
			var m = get(keyHash);			
			if( m == null )
			return 0f;
			
			return PMath.NumericalConvert.ToSingle(m[372144676u]);
		}
	}
} 
