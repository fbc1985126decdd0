//-----------------------------------------------------------------
//Generated to '(json)/story_drop_reward' by msgpack-tools.
//-----------------------------------------------------------------
using PMath;
namespace MsgPackTable
{
	/// <summary>
	/// Gives typed access to rows that hold an id, a catalogIds string array, and ten numbered
	/// slots. Each slot has four arrays: indexesN, countsN and ratiosN as floats, and groupsN as
	/// strings. Every column has a string-key getter and a uint key-hash getter.
	/// </summary>
	public class Story_Drop_RewardTableAccessorBase : MsgPackTableAccessorBase
	{
		public Story_Drop_RewardTableAccessorBase( string tableName , bool isResources = false )
		{
			// The file argument is the table name plus ".json", and the bare name is the second
			// argument. For example, "story_drop_reward" gives "story_drop_reward.json".
			// isResources defaults to false and is forwarded as is.
			reset( tableName+".json" , tableName , isResources );
		}


		 //string id;
		public string getId( string key )
		{
			var map = get( key );
			if( map == null )
			{
				// A missing row gives string.Empty rather than null. The id column uses the same
				// uint constant as the other accessor's getId.
				return string.Empty;
			}
			//CString の場合はtoString(),ただのstringはそのまま返却
			return (string)( map[3208210256U] );
		}
		/// <summary>
		/// Differs from getId(string) only in finding the row by a uint hash; the column key and
		/// the empty-string fallback are identical.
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
		
		 //string[] catalogIds;配列は通常時の配慮がいるので ParameterTable.IArray<T> にアクセス
		public ParameterTable.IArray<string> getCatalogIds( string key )
		{
			// The string-array getters return null for a missing row; otherwise they wrap the
			// column as a MsgPackArray<string>.
			var map = get( key );
			if( map == null )
			{
				return null;
			}
			// Unlike the float-array getters, both overloads of each string-array getter read the
			// column with a uint constant, even when the row itself was found by a string key.
			var table = (ParameterTable.Array)map[(uint)0xE2EA42B4U];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<string>( table );//CString → string 解決
		}
		/// <summary>
		/// Same column key as getCatalogIds(string), so the two overloads differ only in how the
		/// row is located.
		/// </summary>
		public ParameterTable.IArray<string> getCatalogIds( uint keyHash )
		{
			var map = get( keyHash );
			if( map == null )
			{
				return null;
			}
			// A fresh wrapper is built on each call. Holding on to the returned IArray avoids
			// repeated allocation when its elements are read many times.
			var table = (ParameterTable.Array)map[(uint)0xE2EA42B4U];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<string>( table );//CString → string 解決
		}
		
		 //float[] indexes1;配列は通常時の配慮がいるので ParameterTable.IArray<T> にアクセス
		public ParameterTable.IArray<float> getIndexes1( string key )
		{
			// The indexes, counts and ratios getters share one shape: look up the row, return null
			// if it is absent, cast the column to ParameterTable.Array, then wrap it as
			// IArray<float>.
			var map = get( key );
			if( map == null )
			{
				return null;
			}
			// The string overload reads the column by its name boxed as object ("indexes1"). The
			// uint overload reads it with a uint constant instead.
			var table = (ParameterTable.Array)map[(object)"indexes1"];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		/// <summary>
		/// Hash-key variant; after the row lookup, the column is read with a uint constant rather
		/// than by name.
		/// </summary>
		public ParameterTable.IArray<float> getIndexes1( uint keyHash )
		{
			var map = get( keyHash );
			if( map == null )
			{
				return null;
			}
			// The cast expects a ParameterTable.Array in this column, and the wrapper is new on
			// every call.
			var table = (ParameterTable.Array)map[(uint)0x06E34D87U];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		
		 //float[] counts1;配列は通常時の配慮がいるので ParameterTable.IArray<T> にアクセス
		public ParameterTable.IArray<float> getCounts1( string key )
		{
			var map = get( key );
			if( map == null )
			{
				return null;
			}
			// counts1 is read by name in this overload.
			var table = (ParameterTable.Array)map[(object)"counts1"];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		public ParameterTable.IArray<float> getCounts1( uint keyHash )
		{
			var map = get( keyHash );
			if( map == null )
			{
				return null;
			}
			// The hash overload uses its own uint constant for counts1, distinct from the one for
			// indexes1.
			var table = (ParameterTable.Array)map[(uint)0x326F3185U];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		
		 //float[] ratios1;配列は通常時の配慮がいるので ParameterTable.IArray<T> にアクセス
		public ParameterTable.IArray<float> getRatios1( string key )
		{
			var map = get( key );
			if( map == null )
			{
				return null;
			}
			// ratios1 uses the same name-as-object lookup as the other float arrays in slot 1.
			var table = (ParameterTable.Array)map[(object)"ratios1"];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		public ParameterTable.IArray<float> getRatios1( uint keyHash )
		{
			var map = get( keyHash );
			if( map == null )
			{
				return null;
			}
			var table = (ParameterTable.Array)map[(uint)0x79089A17U];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		
		 //string[] groups1;配列は通常時の配慮がいるので ParameterTable.IArray<T> にアクセス
		public ParameterTable.IArray<string> getGroups1( string key )
		{
			var map = get( key );
			if( map == null )
			{
				return null;
			}
			// groups1 is read with a uint constant even though the row was found by string,
			// matching catalogIds rather than the float columns.
			var table = (ParameterTable.Array)map[(uint)0xD329F3B2U];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<string>( table );//CString → string 解決
		}
		public ParameterTable.IArray<string> getGroups1( uint keyHash )
		{
			var map = get( keyHash );
			if( map == null )
			{
				return null;
			}
			// Identical column key to getGroups1(string); only the row lookup differs.
			var table = (ParameterTable.Array)map[(uint)0xD329F3B2U];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<string>( table );//CString → string 解決
		}
		
		 //float[] indexes2;配列は通常時の配慮がいるので ParameterTable.IArray<T> にアクセス
		public ParameterTable.IArray<float> getIndexes2( string key )
		{
			var map = get( key );
			if( map == null )
			{
				return null;
			}
			// Slot 2 repeats slot 1's four-column layout, with each column under its own name and
			// constant.
			var table = (ParameterTable.Array)map[(object)"indexes2"];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		public ParameterTable.IArray<float> getIndexes2( uint keyHash )
		{
			var map = get( keyHash );
			if( map == null )
			{
				return null;
			}
			// Null when the row is missing; otherwise a new float wrapper over indexes2.
			var table = (ParameterTable.Array)map[(uint)0x9FEA1C3DU];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		
		 //float[] counts2;配列は通常時の配慮がいるので ParameterTable.IArray<T> にアクセス
		public ParameterTable.IArray<float> getCounts2( string key )
		{
			var map = get( key );
			if( map == null )
			{
				return null;
			}
			// counts2 is read by name here, so this overload does not touch the uint constant used
			// by getCounts2(uint).
			var table = (ParameterTable.Array)map[(object)"counts2"];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		public ParameterTable.IArray<float> getCounts2( uint keyHash )
		{
			var map = get( keyHash );
			if( map == null )
			{
				return null;
			}
			var table = (ParameterTable.Array)map[(uint)0xAB66603FU];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		
		 //float[] ratios2;配列は通常時の配慮がいるので ParameterTable.IArray<T> にアクセス
		public ParameterTable.IArray<float> getRatios2( string key )
		{
			var map = get( key );
			if( map == null )
			{
				return null;
			}
			// ratios2 follows the name-keyed pattern in the string overload.
			var table = (ParameterTable.Array)map[(object)"ratios2"];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		public ParameterTable.IArray<float> getRatios2( uint keyHash )
		{
			var map = get( keyHash );
			if( map == null )
			{
				return null;
			}
			var table = (ParameterTable.Array)map[(uint)0xE001CBADU];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		
		 //string[] groups2;配列は通常時の配慮がいるので ParameterTable.IArray<T> にアクセス
		public ParameterTable.IArray<string> getGroups2( string key )
		{
			var map = get( key );
			if( map == null )
			{
				return null;
			}
			// groups2 uses a uint column key in both overloads, like every other groups getter.
			var table = (ParameterTable.Array)map[(uint)0x4A20A208U];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<string>( table );//CString → string 解決
		}
		public ParameterTable.IArray<string> getGroups2( uint keyHash )
		{
			var map = get( keyHash );
			if( map == null )
			{
				return null;
			}
			// Returns null, not an empty IArray, when the row is absent.
			var table = (ParameterTable.Array)map[(uint)0x4A20A208U];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<string>( table );//CString → string 解決
		}
		
		 //float[] indexes3;配列は通常時の配慮がいるので ParameterTable.IArray<T> にアクセス
		public ParameterTable.IArray<float> getIndexes3( string key )
		{
			var map = get( key );
			if( map == null )
			{
				return null;
			}
			// Slot 3 starts here; the string overload reads indexes3 by name.
			var table = (ParameterTable.Array)map[(object)"indexes3"];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		public ParameterTable.IArray<float> getIndexes3( uint keyHash )
		{
			var map = get( keyHash );
			if( map == null )
			{
				return null;
			}
			var table = (ParameterTable.Array)map[(uint)0xE8ED2CABU];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		
		 //float[] counts3;配列は通常時の配慮がいるので ParameterTable.IArray<T> にアクセス
		public ParameterTable.IArray<float> getCounts3( string key )
		{
			var map = get( key );
			if( map == null )
			{
				return null;
			}
			// counts3 is read by name as an object key.
			var table = (ParameterTable.Array)map[(object)"counts3"];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		public ParameterTable.IArray<float> getCounts3( uint keyHash )
		{
			var map = get( keyHash );
			if( map == null )
			{
				return null;
			}
			var table = (ParameterTable.Array)map[(uint)0xDC6150A9U];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		
		 //float[] ratios3;配列は通常時の配慮がいるので ParameterTable.IArray<T> にアクセス
		public ParameterTable.IArray<float> getRatios3( string key )
		{
			var map = get( key );
			if( map == null )
			{
				return null;
			}
			// ratios3 is read by name; the hash twin uses a uint constant.
			var table = (ParameterTable.Array)map[(object)"ratios3"];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		public ParameterTable.IArray<float> getRatios3( uint keyHash )
		{
			var map = get( keyHash );
			if( map == null )
			{
				return null;
			}
			var table = (ParameterTable.Array)map[(uint)0x9706FB3BU];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		
		 //string[] groups3;配列は通常時の配慮がいるので ParameterTable.IArray<T> にアクセス
		public ParameterTable.IArray<string> getGroups3( string key )
		{
			var map = get( key );
			if( map == null )
			{
				return null;
			}
			// groups3 is read with the same uint constant in both overloads.
			var table = (ParameterTable.Array)map[(uint)0x3D27929EU];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<string>( table );//CString → string 解決
		}
		public ParameterTable.IArray<string> getGroups3( uint keyHash )
		{
			var map = get( keyHash );
			if( map == null )
			{
				return null;
			}
			var table = (ParameterTable.Array)map[(uint)0x3D27929EU];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<string>( table );//CString → string 解決
		}
		
		 //float[] indexes4;配列は通常時の配慮がいるので ParameterTable.IArray<T> にアクセス
		public ParameterTable.IArray<float> getIndexes4( string key )
		{
			var map = get( key );
			if( map == null )
			{
				return null;
			}
			// Slot 4 starts here; indexes4 is read by name in the string overload.
			var table = (ParameterTable.Array)map[(object)"indexes4"];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		public ParameterTable.IArray<float> getIndexes4( uint keyHash )
		{
			var map = get( keyHash );
			if( map == null )
			{
				return null;
			}
			var table = (ParameterTable.Array)map[(uint)0x7689B908U];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		
		 //float[] counts4;配列は通常時の配慮がいるので ParameterTable.IArray<T> にアクセス
		public ParameterTable.IArray<float> getCounts4( string key )
		{
			var map = get( key );
			if( map == null )
			{
				return null;
			}
			// counts4 follows the same null-on-missing-row rule as every array getter.
			var table = (ParameterTable.Array)map[(object)"counts4"];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		public ParameterTable.IArray<float> getCounts4( uint keyHash )
		{
			var map = get( keyHash );
			if( map == null )
			{
				return null;
			}
			var table = (ParameterTable.Array)map[(uint)0x4205C50AU];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		
		 //float[] ratios4;配列は通常時の配慮がいるので ParameterTable.IArray<T> にアクセス
		public ParameterTable.IArray<float> getRatios4( string key )
		{
			var map = get( key );
			if( map == null )
			{
				return null;
			}
			// ratios4 is read by name as an object key.
			var table = (ParameterTable.Array)map[(object)"ratios4"];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		public ParameterTable.IArray<float> getRatios4( uint keyHash )
		{
			var map = get( keyHash );
			if( map == null )
			{
				return null;
			}
			var table = (ParameterTable.Array)map[(uint)0x09626E98U];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		
		 //string[] groups4;配列は通常時の配慮がいるので ParameterTable.IArray<T> にアクセス
		public ParameterTable.IArray<string> getGroups4( string key )
		{
			var map = get( key );
			if( map == null )
			{
				return null;
			}
			// groups4 uses a uint key in both overloads; the result wraps string elements.
			var table = (ParameterTable.Array)map[(uint)0xA343073DU];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<string>( table );//CString → string 解決
		}
		public ParameterTable.IArray<string> getGroups4( uint keyHash )
		{
			var map = get( keyHash );
			if( map == null )
			{
				return null;
			}
			var table = (ParameterTable.Array)map[(uint)0xA343073DU];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<string>( table );//CString → string 解決
		}
		
		 //float[] indexes5;配列は通常時の配慮がいるので ParameterTable.IArray<T> にアクセス
		public ParameterTable.IArray<float> getIndexes5( string key )
		{
			var map = get( key );
			if( map == null )
			{
				return null;
			}
			// Slot 5 starts here; the string overload looks up indexes5 by name.
			var table = (ParameterTable.Array)map[(object)"indexes5"];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		public ParameterTable.IArray<float> getIndexes5( uint keyHash )
		{
			var map = get( keyHash );
			if( map == null )
			{
				return null;
			}
			var table = (ParameterTable.Array)map[(uint)0x018E899EU];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		
		 //float[] counts5;配列は通常時の配慮がいるので ParameterTable.IArray<T> にアクセス
		public ParameterTable.IArray<float> getCounts5( string key )
		{
			var map = get( key );
			if( map == null )
			{
				return null;
			}
			// counts5 is read by name; a missing row gives null.
			var table = (ParameterTable.Array)map[(object)"counts5"];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		public ParameterTable.IArray<float> getCounts5( uint keyHash )
		{
			var map = get( keyHash );
			if( map == null )
			{
				return null;
			}
			var table = (ParameterTable.Array)map[(uint)0x3502F59CU];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		
		 //float[] ratios5;配列は通常時の配慮がいるので ParameterTable.IArray<T> にアクセス
		public ParameterTable.IArray<float> getRatios5( string key )
		{
			var map = get( key );
			if( map == null )
			{
				return null;
			}
			// ratios5 is read by name as an object key.
			var table = (ParameterTable.Array)map[(object)"ratios5"];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		public ParameterTable.IArray<float> getRatios5( uint keyHash )
		{
			var map = get( keyHash );
			if( map == null )
			{
				return null;
			}
			var table = (ParameterTable.Array)map[(uint)0x7E655E0EU];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		
		 //string[] groups5;配列は通常時の配慮がいるので ParameterTable.IArray<T> にアクセス
		public ParameterTable.IArray<string> getGroups5( string key )
		{
			var map = get( key );
			if( map == null )
			{
				return null;
			}
			// groups5 uses the same uint constant as getGroups5(uint).
			var table = (ParameterTable.Array)map[(uint)0xD44437ABU];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<string>( table );//CString → string 解決
		}
		public ParameterTable.IArray<string> getGroups5( uint keyHash )
		{
			var map = get( keyHash );
			if( map == null )
			{
				return null;
			}
			var table = (ParameterTable.Array)map[(uint)0xD44437ABU];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<string>( table );//CString → string 解決
		}
		
		 //float[] indexes6;配列は通常時の配慮がいるので ParameterTable.IArray<T> にアクセス
		public ParameterTable.IArray<float> getIndexes6( string key )
		{
			var map = get( key );
			if( map == null )
			{
				return null;
			}
			// Slot 6 starts here; indexes6 is read by name.
			var table = (ParameterTable.Array)map[(object)"indexes6"];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		public ParameterTable.IArray<float> getIndexes6( uint keyHash )
		{
			var map = get( keyHash );
			if( map == null )
			{
				return null;
			}
			var table = (ParameterTable.Array)map[(uint)0x9887D824U];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		
		 //float[] counts6;配列は通常時の配慮がいるので ParameterTable.IArray<T> にアクセス
		public ParameterTable.IArray<float> getCounts6( string key )
		{
			var map = get( key );
			if( map == null )
			{
				return null;
			}
			// counts6 is read by name; the hash overload has its own constant.
			var table = (ParameterTable.Array)map[(object)"counts6"];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		public ParameterTable.IArray<float> getCounts6( uint keyHash )
		{
			var map = get( keyHash );
			if( map == null )
			{
				return null;
			}
			var table = (ParameterTable.Array)map[(uint)0xAC0BA426U];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		
		 //float[] ratios6;配列は通常時の配慮がいるので ParameterTable.IArray<T> にアクセス
		public ParameterTable.IArray<float> getRatios6( string key )
		{
			var map = get( key );
			if( map == null )
			{
				return null;
			}
			// ratios6 is read by name as an object key.
			var table = (ParameterTable.Array)map[(object)"ratios6"];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		public ParameterTable.IArray<float> getRatios6( uint keyHash )
		{
			var map = get( keyHash );
			if( map == null )
			{
				return null;
			}
			var table = (ParameterTable.Array)map[(uint)0xE76C0FB4U];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		
		 //string[] groups6;配列は通常時の配慮がいるので ParameterTable.IArray<T> にアクセス
		public ParameterTable.IArray<string> getGroups6( string key )
		{
			var map = get( key );
			if( map == null )
			{
				return null;
			}
			// groups6 uses a uint column key regardless of overload.
			var table = (ParameterTable.Array)map[(uint)0x4D4D6611U];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<string>( table );//CString → string 解決
		}
		public ParameterTable.IArray<string> getGroups6( uint keyHash )
		{
			var map = get( keyHash );
			if( map == null )
			{
				return null;
			}
			var table = (ParameterTable.Array)map[(uint)0x4D4D6611U];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<string>( table );//CString → string 解決
		}
		
		 //float[] indexes7;配列は通常時の配慮がいるので ParameterTable.IArray<T> にアクセス
		public ParameterTable.IArray<float> getIndexes7( string key )
		{
			var map = get( key );
			if( map == null )
			{
				return null;
			}
			// Slot 7 starts here; indexes7 is read by name in this overload.
			var table = (ParameterTable.Array)map[(object)"indexes7"];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		public ParameterTable.IArray<float> getIndexes7( uint keyHash )
		{
			var map = get( keyHash );
			if( map == null )
			{
				return null;
			}
			var table = (ParameterTable.Array)map[(uint)0xEF80E8B2U];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		
		 //float[] counts7;配列は通常時の配慮がいるので ParameterTable.IArray<T> にアクセス
		public ParameterTable.IArray<float> getCounts7( string key )
		{
			var map = get( key );
			if( map == null )
			{
				return null;
			}
			// counts7 is read by name; the result is a new wrapper on each call.
			var table = (ParameterTable.Array)map[(object)"counts7"];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		public ParameterTable.IArray<float> getCounts7( uint keyHash )
		{
			var map = get( keyHash );
			if( map == null )
			{
				return null;
			}
			var table = (ParameterTable.Array)map[(uint)0xDB0C94B0U];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		
		 //float[] ratios7;配列は通常時の配慮がいるので ParameterTable.IArray<T> にアクセス
		public ParameterTable.IArray<float> getRatios7( string key )
		{
			var map = get( key );
			if( map == null )
			{
				return null;
			}
			// ratios7 is read by name as an object key.
			var table = (ParameterTable.Array)map[(object)"ratios7"];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		public ParameterTable.IArray<float> getRatios7( uint keyHash )
		{
			var map = get( keyHash );
			if( map == null )
			{
				return null;
			}
			var table = (ParameterTable.Array)map[(uint)0x906B3F22U];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		
		 //string[] groups7;配列は通常時の配慮がいるので ParameterTable.IArray<T> にアクセス
		public ParameterTable.IArray<string> getGroups7( string key )
		{
			var map = get( key );
			if( map == null )
			{
				return null;
			}
			// groups7 uses a uint column key in both overloads.
			var table = (ParameterTable.Array)map[(uint)0x3A4A5687U];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<string>( table );//CString → string 解決
		}
		public ParameterTable.IArray<string> getGroups7( uint keyHash )
		{
			var map = get( keyHash );
			if( map == null )
			{
				return null;
			}
			var table = (ParameterTable.Array)map[(uint)0x3A4A5687U];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<string>( table );//CString → string 解決
		}
		
		 //float[] indexes8;配列は通常時の配慮がいるので ParameterTable.IArray<T> にアクセス
		public ParameterTable.IArray<float> getIndexes8( string key )
		{
			var map = get( key );
			if( map == null )
			{
				return null;
			}
			// Slot 8 starts here; indexes8 is read by name.
			var table = (ParameterTable.Array)map[(object)"indexes8"];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		public ParameterTable.IArray<float> getIndexes8( uint keyHash )
		{
			var map = get( keyHash );
			if( map == null )
			{
				return null;
			}
			var table = (ParameterTable.Array)map[(uint)0x7F3FF523U];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		
		 //float[] counts8;配列は通常時の配慮がいるので ParameterTable.IArray<T> にアクセス
		public ParameterTable.IArray<float> getCounts8( string key )
		{
			var map = get( key );
			if( map == null )
			{
				return null;
			}
			// counts8 is read by name as an object key.
			var table = (ParameterTable.Array)map[(object)"counts8"];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		public ParameterTable.IArray<float> getCounts8( uint keyHash )
		{
			var map = get( keyHash );
			if( map == null )
			{
				return null;
			}
			var table = (ParameterTable.Array)map[(uint)0x4BB38921U];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		
		 //float[] ratios8;配列は通常時の配慮がいるので ParameterTable.IArray<T> にアクセス
		public ParameterTable.IArray<float> getRatios8( string key )
		{
			var map = get( key );
			if( map == null )
			{
				return null;
			}
			// ratios8 is read by name; the hash twin uses a uint constant.
			var table = (ParameterTable.Array)map[(object)"ratios8"];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		public ParameterTable.IArray<float> getRatios8( uint keyHash )
		{
			var map = get( keyHash );
			if( map == null )
			{
				return null;
			}
			var table = (ParameterTable.Array)map[(uint)0x00D422B3U];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		
		 //string[] groups8;配列は通常時の配慮がいるので ParameterTable.IArray<T> にアクセス
		public ParameterTable.IArray<string> getGroups8( string key )
		{
			var map = get( key );
			if( map == null )
			{
				return null;
			}
			// groups8 uses the same uint constant in both overloads.
			var table = (ParameterTable.Array)map[(uint)0xAAF54B16U];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<string>( table );//CString → string 解決
		}
		public ParameterTable.IArray<string> getGroups8( uint keyHash )
		{
			var map = get( keyHash );
			if( map == null )
			{
				return null;
			}
			var table = (ParameterTable.Array)map[(uint)0xAAF54B16U];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<string>( table );//CString → string 解決
		}
		
		 //float[] indexes9;配列は通常時の配慮がいるので ParameterTable.IArray<T> にアクセス
		public ParameterTable.IArray<float> getIndexes9( string key )
		{
			var map = get( key );
			if( map == null )
			{
				return null;
			}
			// Slot 9 starts here; indexes9 is read by name.
			var table = (ParameterTable.Array)map[(object)"indexes9"];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		public ParameterTable.IArray<float> getIndexes9( uint keyHash )
		{
			var map = get( keyHash );
			if( map == null )
			{
				return null;
			}
			var table = (ParameterTable.Array)map[(uint)0x0838C5B5U];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		
		 //float[] counts9;配列は通常時の配慮がいるので ParameterTable.IArray<T> にアクセス
		public ParameterTable.IArray<float> getCounts9( string key )
		{
			var map = get( key );
			if( map == null )
			{
				return null;
			}
			// counts9 is read by name as an object key.
			var table = (ParameterTable.Array)map[(object)"counts9"];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		public ParameterTable.IArray<float> getCounts9( uint keyHash )
		{
			var map = get( keyHash );
			if( map == null )
			{
				return null;
			}
			var table = (ParameterTable.Array)map[(uint)0x3CB4B9B7U];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		
		 //float[] ratios9;配列は通常時の配慮がいるので ParameterTable.IArray<T> にアクセス
		public ParameterTable.IArray<float> getRatios9( string key )
		{
			var map = get( key );
			if( map == null )
			{
				return null;
			}
			// ratios9 is read by name; a missing row gives null.
			var table = (ParameterTable.Array)map[(object)"ratios9"];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		public ParameterTable.IArray<float> getRatios9( uint keyHash )
		{
			var map = get( keyHash );
			if( map == null )
			{
				return null;
			}
			var table = (ParameterTable.Array)map[(uint)0x77D31225U];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		
		 //string[] groups9;配列は通常時の配慮がいるので ParameterTable.IArray<T> にアクセス
		public ParameterTable.IArray<string> getGroups9( string key )
		{
			var map = get( key );
			if( map == null )
			{
				return null;
			}
			// groups9 uses a uint column key, like every groups getter.
			var table = (ParameterTable.Array)map[(uint)0xDDF27B80U];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<string>( table );//CString → string 解決
		}
		public ParameterTable.IArray<string> getGroups9( uint keyHash )
		{
			var map = get( keyHash );
			if( map == null )
			{
				return null;
			}
			var table = (ParameterTable.Array)map[(uint)0xDDF27B80U];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<string>( table );//CString → string 解決
		}
		
		 //float[] indexes10;配列は通常時の配慮がいるので ParameterTable.IArray<T> にアクセス
		public ParameterTable.IArray<float> getIndexes10( string key )
		{
			var map = get( key );
			if( map == null )
			{
				return null;
			}
			// Slot 10 is the last slot; indexes10 is read by its two-digit-suffixed name.
			var table = (ParameterTable.Array)map[(object)"indexes10"];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		public ParameterTable.IArray<float> getIndexes10( uint keyHash )
		{
			var map = get( keyHash );
			if( map == null )
			{
				return null;
			}
			// Hash overload for indexes10; the cast expects a ParameterTable.Array here.
			var table = (ParameterTable.Array)map[(uint)0x87012AEFU];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		
		 //float[] counts10;配列は通常時の配慮がいるので ParameterTable.IArray<T> にアクセス
		public ParameterTable.IArray<float> getCounts10( string key )
		{
			var map = get( key );
			if( map == null )
			{
				return null;
			}
			// counts10 is read by name as an object key.
			var table = (ParameterTable.Array)map[(object)"counts10"];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		public ParameterTable.IArray<float> getCounts10( uint keyHash )
		{
			var map = get( keyHash );
			if( map == null )
			{
				return null;
			}
			var table = (ParameterTable.Array)map[(uint)0x693BC7BFU];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		
		 //float[] ratios10;配列は通常時の配慮がいるので ParameterTable.IArray<T> にアクセス
		public ParameterTable.IArray<float> getRatios10( string key )
		{
			var map = get( key );
			if( map == null )
			{
				return null;
			}
			// ratios10 is read by name; the hash twin below uses a uint constant.
			var table = (ParameterTable.Array)map[(object)"ratios10"];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		public ParameterTable.IArray<float> getRatios10( uint keyHash )
		{
			var map = get( keyHash );
			if( map == null )
			{
				return null;
			}
			var table = (ParameterTable.Array)map[(uint)0x7771527CU];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<float>( table );
		}
		
		 //string[] groups10;配列は通常時の配慮がいるので ParameterTable.IArray<T> にアクセス
		public ParameterTable.IArray<string> getGroups10( string key )
		{
			var map = get( key );
			if( map == null )
			{
				return null;
			}
			// groups10 uses the same uint constant in both overloads and wraps string elements.
			var table = (ParameterTable.Array)map[(uint)0xD1672472U];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<string>( table );//CString → string 解決
		}
		public ParameterTable.IArray<string> getGroups10( uint keyHash )
		{
			var map = get( keyHash );
			if( map == null )
			{
				return null;
			}
			// The last getter ends the same way as the rest: a new MsgPackArray<string> over the
			// row's array, or null if the row was not found.
			var table = (ParameterTable.Array)map[(uint)0xD1672472U];
			//各要素をそのまま取得
			return new ParameterTable.MsgPackArray<string>( table );//CString → string 解決
		}
		
	}
}
