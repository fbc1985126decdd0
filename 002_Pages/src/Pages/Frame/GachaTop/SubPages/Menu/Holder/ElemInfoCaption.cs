/*
 * A caption row holding fixed text. It always reports that it is not a gacha and has Normal mode.
 */
namespace Pages.Frame.GachaTop.SubPages.Menu.Holder
{
	/// <summary>説明文の行.</summary>
	public sealed class ElemInfoCaption : ElemInfoBase
	{
		public readonly string labelStr;

		public ElemInfoCaption(string labelStr)
		{
			this.labelStr = labelStr;
		}

		public override bool IsGacha { get { return false; } }

		public override GachaManager.GachaInfo.Mode GachaMode { get { return GachaManager.GachaInfo.Mode.Normal; } }
	}
}
