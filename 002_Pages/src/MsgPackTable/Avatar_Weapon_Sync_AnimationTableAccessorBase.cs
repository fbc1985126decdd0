/*
 * Reads five string columns per row, each a state-slot name. They cover shot weapons, melee
 * weapons, their secondary-armament counterparts, and everything else. Every getter does its own
 * row lookup through the base get, by string key or uint keyHash, and returns its field by direct
 * string cast. A missing row gives string.Empty for all five, which a caller cannot tell apart
 * from a row that stores an empty name.
 */
namespace MsgPackTable {
	public class Avatar_Weapon_Sync_AnimationTableAccessorBase : MsgPackTableAccessorBase {
		public Avatar_Weapon_Sync_AnimationTableAccessorBase(string tableName, bool isResources = false)
		{
			reset(tableName + ".json", tableName, isResources);
		}
		
		/// <summary>
		/// 射撃武器同期ステートスロットName(パラメータキー)
		/// </summary>
		public string getShotWeapon(string key)
		{
			// The direct string cast means a stored non-string value throws InvalidCastException
			// instead of falling back to string.Empty.
			ParameterTable.Map map = this.get(key);
			if (map == null) {
				return string.Empty;
			}
			return ((string)(map[(object)3623759885u]));
		}
		
		/// <summary>
		/// 格闘武器同期ステートスロットName(パラメータキー)
		/// </summary>
		public string getMeleeWeapon(string key)
		{
			ParameterTable.Map map = this.get(key);
			if (map == null) {
				return string.Empty;
			}
			return ((string)(map[(object)3817216441u]));
		}
		
		/// <summary>
		/// 副兵装射撃武器同期ステートスロットName(パラメータキー)
		/// </summary>
		public string getSpShotWeapon(string key)
		{
			ParameterTable.Map map = this.get(key);
			if (map == null) {
				return string.Empty;
			}
			return ((string)(map[(object)2903153715u]));
		}
		
		/// <summary>
		/// 副兵装格闘武器同期ステートスロットName(パラメータキー)
		/// </summary>
		public string getSpMeleeWeapon(string key)
		{
			ParameterTable.Map map = this.get(key);
			if (map == null) {
				return string.Empty;
			}
			return ((string)(map[(object)580776126u]));
		}
		
		/// <summary>
		/// 射撃・格闘武器以外の同期ステートスロットName(パラメータキー)
		/// </summary>
		public string getSpOther(string key)
		{
			// This slot covers anything that is neither shot nor melee; reading it does not
			// consult the other four fields.
			ParameterTable.Map map = this.get(key);
			if (map == null) {
				return string.Empty;
			}
			return ((string)(map[(object)2507535664u]));
		}
		
		/// <summary>
		/// 射撃武器同期ステートスロットName(パラメータキー)
		/// </summary>
		public string getShotWeapon(uint keyHash)
		{
			// From here the uint keyHash overloads repeat the five getters with identical field
			// constants; only the row lookup changes.
			ParameterTable.Map map = this.get(keyHash);
			if (map == null) {
				return string.Empty;
			}
			return ((string)(map[(object)3623759885u]));
		}
		
		/// <summary>
		/// 格闘武器同期ステートスロットName(パラメータキー)
		/// </summary>
		public string getMeleeWeapon(uint keyHash)
		{
			ParameterTable.Map map = this.get(keyHash);
			if (map == null) {
				return string.Empty;
			}
			return ((string)(map[(object)3817216441u]));
		}
		
		/// <summary>
		/// 副兵装射撃武器同期ステートスロットName(パラメータキー)
		/// </summary>
		public string getSpShotWeapon(uint keyHash)
		{
			ParameterTable.Map map = this.get(keyHash);
			if (map == null) {
				return string.Empty;
			}
			return ((string)(map[(object)2903153715u]));
		}
		
		/// <summary>
		/// 副兵装格闘武器同期ステートスロットName(パラメータキー)
		/// </summary>
		public string getSpMeleeWeapon(uint keyHash)
		{
			ParameterTable.Map map = this.get(keyHash);
			if (map == null) {
				return string.Empty;
			}
			return ((string)(map[(object)580776126u]));
		}
		
		/// <summary>
		/// 射撃・格闘武器以外の同期ステートスロットName(パラメータキー)
		/// </summary>
		public string getSpOther(uint keyHash)
		{
			ParameterTable.Map map = this.get(keyHash);
			if (map == null) {
				return string.Empty;
			}
			return ((string)(map[(object)2507535664u]));
		}
	}
}
