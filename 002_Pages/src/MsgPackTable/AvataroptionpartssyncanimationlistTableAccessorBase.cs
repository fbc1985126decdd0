/*
 * Reads, per row, three pairs of values for arm, leg and vernier. Each pair holds a bool flag
 * saying whether that part syncs with the own unit's animation and the state name to call for it.
 * Each getter does its own row lookup through the base get, by string key or uint keyHash. Flags
 * are unboxed directly to bool and state names are cast directly to string, so a missing row gives
 * false and string.Empty.
 */
namespace MsgPackTable {
	public class AvataroptionpartssyncanimationlistTableAccessorBase : MsgPackTableAccessorBase {
		public AvataroptionpartssyncanimationlistTableAccessorBase(string tableName, bool isResources = false)
		{
			reset(tableName + ".json", tableName, isResources);
		}
		
		/// <summary>
		/// ID
		/// </summary>
		public string getId(string key)
		{
			ParameterTable.Map map = this.get(key);
			if (map == null) {
				return string.Empty;
			}
			return ((string)(map[(object)3208210256u]));
		}
		
		/// <summary>
		/// 自機腕部同期フラグ
		/// </summary>
		public bool getArmAnimationFlag(string key)
		{
			// The flag and its state name are separate columns read by separate lookups. Nothing
			// here ties them together, so a false flag can still come with a non-empty state name,
			// and the caller decides which one to honour.
			ParameterTable.Map map = this.get(key);
			if (map == null) {
				return default(bool);
			}
			return ((bool)(map[(object)2996436969u]));
		}
		
		/// <summary>
		/// 腕同期Call用ステート名
		/// </summary>
		public string getCallArmState(string key)
		{
			// A missing row returns string.Empty, which matches the false that the paired flag
			// getter returns for the same missing row.
			ParameterTable.Map map = this.get(key);
			if (map == null) {
				return string.Empty;
			}
			return ((string)(map[(object)1242935862u]));
		}
		
		/// <summary>
		/// 自機脚部同期フラグ
		/// </summary>
		public bool getLegAnimationFlag(string key)
		{
			// (bool) is an unboxing cast, so a stored null or number throws rather than reading as
			// false.
			ParameterTable.Map map = this.get(key);
			if (map == null) {
				return default(bool);
			}
			return ((bool)(map[(object)3062364030u]));
		}
		
		/// <summary>
		/// 脚部同期Call用ステート名
		/// </summary>
		public string getCallLegState(string key)
		{
			ParameterTable.Map map = this.get(key);
			if (map == null) {
				return string.Empty;
			}
			return ((string)(map[(object)3539084993u]));
		}
		
		/// <summary>
		/// 自機バーニア同期フラグ
		/// </summary>
		public bool getVernierAnimationFlag(string key)
		{
			ParameterTable.Map map = this.get(key);
			if (map == null) {
				return default(bool);
			}
			return ((bool)(map[(object)758851977u]));
		}
		
		/// <summary>
		/// バーニア同期Call用ステート名
		/// </summary>
		public string getCallVernierState(string key)
		{
			ParameterTable.Map map = this.get(key);
			if (map == null) {
				return string.Empty;
			}
			return ((string)(map[(object)1442719093u]));
		}
		
		/// <summary>
		/// ID
		/// </summary>
		public string getId(uint keyHash)
		{
			// The keyHash overloads mirror all seven getters above with the same constants.
			ParameterTable.Map map = this.get(keyHash);
			if (map == null) {
				return string.Empty;
			}
			return ((string)(map[(object)3208210256u]));
		}
		
		/// <summary>
		/// 自機腕部同期フラグ
		/// </summary>
		public bool getArmAnimationFlag(uint keyHash)
		{
			ParameterTable.Map map = this.get(keyHash);
			if (map == null) {
				return default(bool);
			}
			return ((bool)(map[(object)2996436969u]));
		}
		
		/// <summary>
		/// 腕同期Call用ステート名
		/// </summary>
		public string getCallArmState(uint keyHash)
		{
			ParameterTable.Map map = this.get(keyHash);
			if (map == null) {
				return string.Empty;
			}
			return ((string)(map[(object)1242935862u]));
		}
		
		/// <summary>
		/// 自機脚部同期フラグ
		/// </summary>
		public bool getLegAnimationFlag(uint keyHash)
		{
			ParameterTable.Map map = this.get(keyHash);
			if (map == null) {
				return default(bool);
			}
			return ((bool)(map[(object)3062364030u]));
		}
		
		/// <summary>
		/// 脚部同期Call用ステート名
		/// </summary>
		public string getCallLegState(uint keyHash)
		{
			ParameterTable.Map map = this.get(keyHash);
			if (map == null) {
				return string.Empty;
			}
			return ((string)(map[(object)3539084993u]));
		}
		
		/// <summary>
		/// 自機バーニア同期フラグ
		/// </summary>
		public bool getVernierAnimationFlag(uint keyHash)
		{
			ParameterTable.Map map = this.get(keyHash);
			if (map == null) {
				return default(bool);
			}
			return ((bool)(map[(object)758851977u]));
		}
		
		/// <summary>
		/// バーニア同期Call用ステート名
		/// </summary>
		public string getCallVernierState(uint keyHash)
		{
			// This is the last of the overloads; like its string twin, it gives string.Empty both
			// for a missing row and for an empty stored name.
			ParameterTable.Map map = this.get(keyHash);
			if (map == null) {
				return string.Empty;
			}
			return ((string)(map[(object)1442719093u]));
		}
	}
}
