using MsgPackTable;

public class Equipment_Evo_PhaseTableAccessor : Equipment_Evo_PhaseTableAccessorBase
{
	/// <summary>
	/// Loads the "equipment_evo_phase" table, not from Resources.
	/// </summary>
	public Equipment_Evo_PhaseTableAccessor()
		: base("equipment_evo_phase", false)
	{
	}
}
