//-----------------------------------------------------------------
//Generated to '(json)/stepparams' by msgpack-tools.
//-----------------------------------------------------------------
using PMath;
namespace MsgPackTable
{
	/// <summary>
	/// Reads rows of one table through the base class's get and exposes a pair of getters per
	/// column. Each pair is a string-key overload and a uint key-hash overload that otherwise run
	/// the same steps: find the row, fall back on a missing row, then read one column.
	/// </summary>
	public class StepparamsTableAccessorBase : MsgPackTableAccessorBase
	{
		public StepparamsTableAccessorBase( string tableName , bool isResources = false )
		{
			// The file argument is the table name with ".json" appended, and the bare name is
			// passed as well. For example, a tableName of "stepparams" makes reset receive
			// "stepparams.json" and "stepparams". isResources is passed through unchanged.
			reset( tableName+".json" , tableName , isResources );
		}


		 //string id;
		public string getId( string key )
		{
			var map = get( key );
			// A missing row yields string.Empty, not null, so a caller cannot tell an absent row
			// from a row whose id is empty.
			if( map == null )
			{
				return string.Empty;
			}
			//CString の場合はtoString(),ただのstringはそのまま返却
			return (string)( map[3208210256U] );
		}
		/// <summary>
		/// Finds the row by a precomputed uint hash instead of a string. The id column is read with
		/// the same uint constant as in the string overload, so only the row lookup differs.
		/// </summary>
		public string getId( uint keyHash )
		{
			var map = get( keyHash );
			if( map == null )
			{
				return string.Empty;
			}
			//CString の場合はtoString(),ただのstringはそのまま返却
			return (string)( map[3208210256U] );
		}
		
		 //float needStamina;
		public float getNeedStamina( string key )
		{
			var map = get( key );
			if( map == null )
			{
				// Returning 0 for a missing row means a caller sees the same value for an absent
				// row and for a row that stores 0.
				return 0;
			}
			//変換して数値確定
			return NumericalConvert.ToSingle( map[1977844698U] );
		}
		/// <summary>
		/// Hash-key twin of getNeedStamina(string), with the same 0 default and the same conversion
		/// through NumericalConvert.ToSingle instead of a direct cast to float.
		/// </summary>
		public float getNeedStamina( uint keyHash )
		{
			var map = get( keyHash );
			if( map == null )
			{
				return 0;
			}
			//変換して数値確定
			return NumericalConvert.ToSingle( map[1977844698U] );
		}
		
		 //float useStamina;
		public float getUseStamina( string key )
		{
			// Same steps as needStamina: row lookup, 0 when no row exists, then the uint-keyed
			// column converted with NumericalConvert.ToSingle.
			var map = get( key );
			if( map == null )
			{
				return 0;
			}
			//変換して数値確定
			return NumericalConvert.ToSingle( map[3415367155U] );
		}
		public float getUseStamina( uint keyHash )
		{
			var map = get( keyHash );
			if( map == null )
			{
				return 0;
			}
			//変換して数値確定
			return NumericalConvert.ToSingle( map[3415367155U] );
		}
		
		 //float[] time;配列は通常時の配慮がいるので ParameterTable.IArray<T> にアクセス
		public ParameterTable.IArray<float> getTime( string key )
		{
			// Array getters return null rather than an empty array when the row is missing, so
			// callers must null-check before reading elements.
			var map = get( key );
			if( map == null )
			{
				return null;
			}
			// This string-key overload indexes the row with the field name boxed as object,
			// whereas getTime(uint) indexes it with a uint constant.
			var table = (ParameterTable.Array)map[(object)"time"];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		public ParameterTable.IArray<float> getTime( uint keyHash )
		{
			var map = get( keyHash );
			if( map == null )
			{
				return null;
			}
			// The cast expects the column to hold a ParameterTable.Array. A new
			// MsgPackArray<float> wrapper is created on every call, so two calls never return the
			// same object.
			var table = (ParameterTable.Array)map[(uint)0x6F949845U];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		
		 //float[] peakTiming;配列は通常時の配慮がいるので ParameterTable.IArray<T> にアクセス
		public ParameterTable.IArray<float> getPeakTiming( string key )
		{
			var map = get( key );
			if( map == null )
			{
				return null;
			}
			// Like time, the string overload reads peakTiming by its name as an object key.
			var table = (ParameterTable.Array)map[(object)"peakTiming"];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		public ParameterTable.IArray<float> getPeakTiming( uint keyHash )
		{
			var map = get( keyHash );
			if( map == null )
			{
				return null;
			}
			var table = (ParameterTable.Array)map[(uint)0x3318A341U];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		
		 //float[] invTime;配列は通常時の配慮がいるので ParameterTable.IArray<T> にアクセス
		public ParameterTable.IArray<float> getInvTime( string key )
		{
			var map = get( key );
			if( map == null )
			{
				return null;
			}
			// invTime is read by name here and by a uint constant in the hash overload.
			var table = (ParameterTable.Array)map[(object)"invTime"];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		public ParameterTable.IArray<float> getInvTime( uint keyHash )
		{
			var map = get( keyHash );
			if( map == null )
			{
				return null;
			}
			var table = (ParameterTable.Array)map[(uint)0x29CC456AU];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		
		 //float[] moveScale;配列は通常時の配慮がいるので ParameterTable.IArray<T> にアクセス
		public ParameterTable.IArray<float> getMoveScale( string key )
		{
			var map = get( key );
			if( map == null )
			{
				return null;
			}
			// Same shape as the other float-array getters: null on a missing row, otherwise the
			// column wrapped as an IArray<float>.
			var table = (ParameterTable.Array)map[(object)"moveScale"];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		public ParameterTable.IArray<float> getMoveScale( uint keyHash )
		{
			var map = get( keyHash );
			if( map == null )
			{
				return null;
			}
			var table = (ParameterTable.Array)map[(uint)0x7ECA462FU];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		
		 //float[] enableCancelTiming;配列は通常時の配慮がいるので ParameterTable.IArray<T> にアクセス
		public ParameterTable.IArray<float> getEnableCancelTiming( string key )
		{
			var map = get( key );
			if( map == null )
			{
				return null;
			}
			// The string overload reads enableCancelTiming by its name.
			var table = (ParameterTable.Array)map[(object)"enableCancelTiming"];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		public ParameterTable.IArray<float> getEnableCancelTiming( uint keyHash )
		{
			var map = get( keyHash );
			if( map == null )
			{
				return null;
			}
			var table = (ParameterTable.Array)map[(uint)0x932B4925U];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		
		 //float[] correctCancelRange;配列は通常時の配慮がいるので ParameterTable.IArray<T> にアクセス
		public ParameterTable.IArray<float> getCorrectCancelRange( string key )
		{
			var map = get( key );
			if( map == null )
			{
				return null;
			}
			// correctCancelRange follows the same name-keyed lookup in the string overload.
			var table = (ParameterTable.Array)map[(object)"correctCancelRange"];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		public ParameterTable.IArray<float> getCorrectCancelRange( uint keyHash )
		{
			var map = get( keyHash );
			if( map == null )
			{
				return null;
			}
			// Each call allocates a fresh wrapper around the same underlying array, so keep the
			// result when reading many elements.
			var table = (ParameterTable.Array)map[(uint)0x3CB06D41U];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		
	}
}
