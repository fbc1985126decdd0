using System.Collections.Generic;

namespace Scenario
{
	/// <summary>
	/// スクリプトが setStorage / getStorage で残す値。キーは Util.convArgtoHash の値で、シーンをまたいで残る
	/// </summary>
	public class Storage
	{
		public static Storage Instance { get { return Singleton<Storage>.Instance; } }

		Dictionary<uint, ScrArg> data_ = new Dictionary<uint, ScrArg>();

		public void setData(uint key, ScrArg data)
		{
			data_[key] = data;
		}

		/// <summary>
		/// 無いキーは 0
		/// </summary>
		public ScrArg getData(uint key)
		{
			ScrArg data;
			return data_.TryGetValue(key, out data) ? data : ScrArg.ret(0L);
		}
	}
}
