/*
 * Exposes six columns of one loaded table, found by string key or uint hash. Missing rows give 0f,
 * string.Empty or 0 by column type. The id column uses the same key as the string id in the other
 * accessors but is read here as a float through ToSingle. The buff sign is read as an int through
 * ToInt32. Each string-key getter has a hash-key twin reading the same column key.
 */
namespace MsgPackTable{
	public class Skill_Detail_TypeTableAccessorBase : MsgPackTableAccessorBase {
		public Skill_Detail_TypeTableAccessorBase( string tableName, bool isResources = false ) {
			reset( tableName + ".json", tableName, isResources );
		}

		/// <summary>
		/// The id is a number here, so a missing row returns 0f. That value is indistinguishable
		/// from a stored id of 0.
		/// </summary>
		public float getId( string key ){
			ParameterTable.Map map = get( key );
			if( map == null ) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle( map[ 3208210256u ] );
		}

		public string getNameUp( string key ){
			ParameterTable.Map map = get( key );
			if( map == null ) {
				return string.Empty;
			}

			return (string) map[ 938962764u ] ;
		}

		public string getNameDown( string key ){
			ParameterTable.Map map = get( key );
			if( map == null ) {
				return string.Empty;
			}

			return (string) map[ 4122160657u ] ;
		}

		public string getDescUp( string key ){
			ParameterTable.Map map = get( key );
			if( map == null ) {
				return string.Empty;
			}

			return (string) map[ 3618092788u ] ;
		}

		public string getDescDown( string key ){
			ParameterTable.Map map = get( key );
			if( map == null ) {
				return string.Empty;
			}

			return (string) map[ 648052865u ] ;
		}

		/// <summary>
		/// The value is converted with ToInt32, not cast. A missing row yields 0, which reads the
		/// same as a stored 0.
		/// </summary>
		public int getBuffSign( string key ){
			ParameterTable.Map map = get( key );
			if( map == null ) {
				return 0;
			}

			return PMath.NumericalConvert.ToInt32( map[ 2674591829u ] );
		}

		/// <summary>
		/// This mirrors getId(string) with the same column key and the same 0f default for a
		/// missing row.
		/// </summary>
		public float getId( uint keyHash ){
			ParameterTable.Map map = get( keyHash );
			if( map == null ) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle( map[ 3208210256u ] );
		}

		public string getNameUp( uint keyHash ){
			ParameterTable.Map map = get( keyHash );
			if( map == null ) {
				return string.Empty;
			}

			return (string) map[ 938962764u ] ;
		}

		public string getNameDown( uint keyHash ){
			ParameterTable.Map map = get( keyHash );
			if( map == null ) {
				return string.Empty;
			}

			return (string) map[ 4122160657u ] ;
		}

		public string getDescUp( uint keyHash ){
			ParameterTable.Map map = get( keyHash );
			if( map == null ) {
				return string.Empty;
			}

			return (string) map[ 3618092788u ] ;
		}

		public string getDescDown( uint keyHash ){
			ParameterTable.Map map = get( keyHash );
			if( map == null ) {
				return string.Empty;
			}

			return (string) map[ 648052865u ] ;
		}

		public int getBuffSign( uint keyHash ){
			ParameterTable.Map map = get( keyHash );
			if( map == null ) {
				return 0;
			}

			return PMath.NumericalConvert.ToInt32( map[ 2674591829u ] );
		}
		

	}
}
