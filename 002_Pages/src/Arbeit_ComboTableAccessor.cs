using System.Linq;
using MsgPackTable;

public class Arbeit_ComboTableAccessor : Arbeit_ComboTableAccessorBase
{
	/// <summary>
	/// Loads the "arbeit_combo" table, not from Resources.
	/// </summary>
	public Arbeit_ComboTableAccessor()
		: base("arbeit_combo", false)
	{
	}

	/// <summary>
	/// Combos whose members are among the given actresses at least as often as the combo's hand lower limit.
	/// </summary>
	public uint[] solveMatchComboList(uint[] actressIds)
	{
		return HashKeys.Where(h => {
			var hit = getActressIds(h).Count(actressIds.Contains);
			return hit > 0 && hit >= getHandLowerLimit(h);
		}).ToArray();
	}
}
