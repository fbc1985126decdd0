/*
 * Extends the catalog element info with Num, where -1 means no number; numSelect sets it and
 * outSelect clears it back to -1.
 */
namespace Pages.Frame.HomeTop.AnalyzeWin.ScrollHolder
{
	using Common.CatalogHolder;
	using System.Runtime.CompilerServices;
	using UserData;

	public sealed class ElemInfo : Common.CatalogHolder.ElemInfo
	{
		private int num_ = -1;

		public ElemInfo(uint uid, long uniId)
			: base(uid, -1L, uniId)
		{
			this.num_ = -1;
		}

		public void numSelect(int n)
		{
			this.num_ = n;
		}

		public void outSelect()
		{
			this.num_ = -1;
		}

		public int Num
		{
			get
			{
				return this.num_;
			}
		}
	}
}
