/*
 * Element data for the log list: a sort index and the log entry. CatId is always 0, so every
 * element shares one category.
 */
using UnityEngine;

namespace Scenario.LogHolder
{
	/// <summary>
	/// ログのエレメントデータ
	/// </summary>
	public class ElemInfo : Common.PageLayout.BaseHolders.ElemInfo
	{
		public readonly int sortIndex;
		public readonly LogData data;

		public ElemInfo(int sortIndex, LogData data)
		{
			this.sortIndex = sortIndex;
			this.data = data;
		}


		/// <summary> Elemを識別するID </summary>
		public override uint CatId
		{
			get { return 0; }
		}
	}
}
