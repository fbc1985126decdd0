namespace Pages.Frame.GachaTop.SubPages.Menu.Holder
{
	/// <summary>見出し: the title row above a mode's gachas or above the exchange.</summary>
	public sealed class ElemInfoHeader : ElemInfoBase
	{
		private readonly bool isGacha_;
		private readonly GachaManager.GachaInfo.Mode mode_;

		public ElemInfoHeader(bool isGacha, GachaManager.GachaInfo.Mode mode)
		{
			isGacha_ = isGacha;
			mode_ = mode;
		}

		public override bool IsGacha { get { return isGacha_; } }

		public override GachaManager.GachaInfo.Mode GachaMode { get { return mode_; } }
	}
}
