namespace Common.SelectCatWin.Holder
{
	/// <summary>A catalog icon of the select window's list (the tutorial finds it by InfoId).</summary>
	[UnityEngine.AddComponentMenu("Common/SelectCatWin/Holder/ElemSmpl")]
	public class ElemSmpl : Common.CatalogHolder.ElemSmpl
	{
	}
}
