/*
 * Reads eighteen columns of a table row by string key or by uint key: store product ids, an item
 * id, an icon and a name as strings, seven floats, two uint ids, two time strings and a bool. Each
 * getter fetches the row with the inherited get and returns string.Empty, 0 or false when the row
 * is absent. Otherwise it reads one column at a numeric constant. Numbers go through
 * PMath.NumericalConvert from object, while strings and the bool are cast directly.
 */
namespace MsgPackTable
{
	/// <summary>
	/// TableReader から Payment_Element テーブルを扱いやすい Collection に上げるためのキャッシュ繰り返し projectScript で上書きするとカスタムロジックだけ残して他は最新で上書きされるファイルの作り方
	/// </summary>
	public class Payment_ElementTableAccessorBase : MsgPackTableAccessorBase
	{
		public Payment_ElementTableAccessorBase(string tableName, bool isResources = false)
		{
			reset(tableName + ".json", tableName, isResources);
		}
		/// <summary>
		/// Sort priority is read as a float. A missing row gives 0, which sorts the same as a
		/// stored 0.
		/// </summary>
		public float getSortPriority(string key)
		{
			var m = get (key);
			if (m == null){
				return 0;
			}
			return (float)PMath.NumericalConvert.ToSingle((object)(m[1244418545U]));
		}
		/// <summary>
		/// The store product ids and the iOS item id are separate columns. Each returns
		/// string.Empty for a missing row, just as for a row with an empty id.
		/// </summary>
		public string getAndroid_productId(string key)
		{
			var m = get (key);
			if (m == null){
				return string.Empty;
			}
			return (string)m[53912210U];
		}
		public string getIos_productId(string key)
		{
			var m = get (key);
			if (m == null){
				return string.Empty;
			}
			return (string)m[595267281U];
		}
		public string getTorvatra_productId(string key)
		{
			var m = get (key);
			if (m == null){
				return string.Empty;
			}
			return (string)m[1961631741U];
		}
		public string getIosItemId(string key)
		{
			var m = get (key);
			if (m == null){
				return string.Empty;
			}
			return (string)m[3239331860U];
		}
		public float getFgem(string key)
		{
			var m = get (key);
			if (m == null){
				return 0;
			}
			// A float amount such as this one holds whole numbers exactly only up to 16,777,216.
			// The value is converted from object by NumericalConvert.ToSingle rather than unboxed.
			return (float)PMath.NumericalConvert.ToSingle((object)(m[1494755425U]));
		}
		public float getPgem(string key)
		{
			var m = get (key);
			if (m == null){
				return 0;
			}
			return (float)PMath.NumericalConvert.ToSingle((object)(m[745152546U]));
		}
		public float getAndroid_yen_tax(string key)
		{
			var m = get (key);
			if (m == null){
				return 0;
			}
			// The three yen_tax getters read separate columns and do no arithmetic. Each returns
			// the stored value converted to float, or 0 for a missing row.
			return (float)PMath.NumericalConvert.ToSingle((object)(m[3948489421U]));
		}
		public float getIos_yen_tax(string key)
		{
			var m = get (key);
			if (m == null){
				return 0;
			}
			return (float)PMath.NumericalConvert.ToSingle((object)(m[3233801851U]));
		}
		public float getTorvatra_yen_tax(string key)
		{
			var m = get (key);
			if (m == null){
				return 0;
			}
			return (float)PMath.NumericalConvert.ToSingle((object)(m[1809638050U]));
		}
		public string getStartAt(string key)
		{
			var m = get (key);
			if (m == null){
				return string.Empty;
			}
			// Start and end times come back as raw strings with no parsing here. Callers must
			// parse them and must handle string.Empty for a missing row.
			return (string)m[1489594136U];
		}
		public string getEndAt(string key)
		{
			var m = get (key);
			if (m == null){
				return string.Empty;
			}
			return (string)m[3185387405U];
		}
		public bool getShowEndAt(string key)
		{
			var m = get (key);
			if (m == null){
				return false;
			}
			// A missing row gives false, the same as a stored false.
			return (bool)m[4258180689U];
		}
		public uint getBonusId(string key)
		{
			var m = get (key);
			if (m == null){
				return 0;
			}
			// The value is converted with ToUInt32, so the result is never negative. A result of 0
			// means either a missing row or a stored 0.
			return (uint)PMath.NumericalConvert.ToUInt32((object)(m[1071063483U]));
		}
		public float getBonusAmount(string key)
		{
			var m = get (key);
			if (m == null){
				return 0;
			}
			return (float)PMath.NumericalConvert.ToSingle((object)(m[3599571531U]));
		}
		public uint getCatId(string key)
		{
			var m = get (key);
			if (m == null){
				return 0;
			}
			// The category id uses the same uint conversion and 0 default as getBonusId.
			return (uint)PMath.NumericalConvert.ToUInt32((object)(m[2746678119U]));
		}
		public string getIcon(string key)
		{
			var m = get (key);
			if (m == null){
				return string.Empty;
			}
			// The icon and name constants match those used by the other accessors in this
			// namespace that read icon or name columns.
			return (string)m[1704208859U];
		}
		public string getName(string key)
		{
			var m = get (key);
			if (m == null){
				return string.Empty;
			}
			return (string)m[1579384326U];
		}

		/// <summary>
		/// The uint-key overloads below read the same eighteen columns with the same constants and
		/// defaults.
		/// </summary>
		public float getSortPriority(uint keyHash)
		{
			var m = get(keyHash);
			if (m == null){
				return 0;
			}
			return (float)PMath.NumericalConvert.ToSingle((object)(m[1244418545U]));
		}
		public string getAndroid_productId(uint keyHash)
		{
			var m = get(keyHash);
			if (m == null){
				return string.Empty;
			}
			return (string)m[53912210U];
		}
		public string getIos_productId(uint keyHash)
		{
			var m = get(keyHash);
			if (m == null){
				return string.Empty;
			}
			return (string)m[595267281U];
		}
		public string getTorvatra_productId(uint keyHash)
		{
			var m = get(keyHash);
			if (m == null){
				return string.Empty;
			}
			return (string)m[1961631741U];
		}
		public string getIosItemId(uint keyHash)
		{
			var m = get(keyHash);
			if (m == null){
				return string.Empty;
			}
			return (string)m[3239331860U];
		}
		public float getFgem(uint keyHash)
		{
			var m = get(keyHash);
			if (m == null){
				return 0;
			}
			return (float)PMath.NumericalConvert.ToSingle((object)(m[1494755425U]));
		}
		public float getPgem(uint keyHash)
		{
			var m = get(keyHash);
			if (m == null){
				return 0;
			}
			return (float)PMath.NumericalConvert.ToSingle((object)(m[745152546U]));
		}
		public float getAndroid_yen_tax(uint keyHash)
		{
			var m = get(keyHash);
			if (m == null){
				return 0;
			}
			return (float)PMath.NumericalConvert.ToSingle((object)(m[3948489421U]));
		}
		public float getIos_yen_tax(uint keyHash)
		{
			var m = get(keyHash);
			if (m == null){
				return 0;
			}
			return (float)PMath.NumericalConvert.ToSingle((object)(m[3233801851U]));
		}
		public float getTorvatra_yen_tax(uint keyHash)
		{
			var m = get(keyHash);
			if (m == null){
				return 0;
			}
			return (float)PMath.NumericalConvert.ToSingle((object)(m[1809638050U]));
		}
		public string getStartAt(uint keyHash)
		{
			var m = get(keyHash);
			if (m == null){
				return string.Empty;
			}
			return (string)m[1489594136U];
		}
		public string getEndAt(uint keyHash)
		{
			var m = get(keyHash);
			if (m == null){
				return string.Empty;
			}
			return (string)m[3185387405U];
		}
		public bool getShowEndAt(uint keyHash)
		{
			var m = get(keyHash);
			if (m == null){
				return false;
			}
			return (bool)m[4258180689U];
		}
		public uint getBonusId(uint keyHash)
		{
			var m = get(keyHash);
			if (m == null){
				return 0;
			}
			return (uint)PMath.NumericalConvert.ToUInt32((object)(m[1071063483U]));
		}
		public float getBonusAmount(uint keyHash)
		{
			var m = get(keyHash);
			if (m == null){
				return 0;
			}
			return (float)PMath.NumericalConvert.ToSingle((object)(m[3599571531U]));
		}
		public uint getCatId(uint keyHash)
		{
			var m = get(keyHash);
			if (m == null){
				return 0;
			}
			return (uint)PMath.NumericalConvert.ToUInt32((object)(m[2746678119U]));
		}
		public string getIcon(uint keyHash)
		{
			var m = get(keyHash);
			if (m == null){
				return string.Empty;
			}
			return (string)m[1704208859U];
		}
		public string getName(uint keyHash)
		{
			var m = get(keyHash);
			if (m == null){
				return string.Empty;
			}
			return (string)m[1579384326U];
		}
    }
    
    
}
