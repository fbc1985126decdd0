/*
 * Exposes two string columns of one loaded table, found by string key or uint hash. Each getter
 * returns string.Empty when no row matches, and otherwise casts the column value directly.
 */
namespace MsgPackTable{
	public class Skill_Active_DcategoryTableAccessorBase : MsgPackTableAccessorBase {
		public Skill_Active_DcategoryTableAccessorBase( string tableName, bool isResources = false ) {
			// The table name goes in twice, with ".json" appended first and bare second.
			reset( tableName + ".json", tableName, isResources );
		}

		public string getId( string key ){
			ParameterTable.Map map = get( key );
			if( map == null ) {
				return string.Empty;
			}

			return (string) map[ 3208210256u ] ;
		}

		public string getName( string key ){
			ParameterTable.Map map = get( key );
			if( map == null ) {
				return string.Empty;
			}

			return (string) map[ 1579384326u ] ;
		}

		/// <summary>
		/// This uses the same column key as getId(string), so either lookup of one row gives the
		/// same id.
		/// </summary>
		public string getId( uint keyHash ){
			ParameterTable.Map map = get( keyHash );
			if( map == null ) {
				return string.Empty;
			}

			return (string) map[ 3208210256u ] ;
		}

		public string getName( uint keyHash ){
			ParameterTable.Map map = get( keyHash );
			if( map == null ) {
				return string.Empty;
			}

			return (string) map[ 1579384326u ] ;
		}
		

	}
}
