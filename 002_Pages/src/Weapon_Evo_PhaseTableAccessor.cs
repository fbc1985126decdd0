/// <summary>
/// Accessor opening the weapon_evo_phase table through its MsgPackTable base.
/// </summary>
public class Weapon_Evo_PhaseTableAccessor : MsgPackTable.Weapon_Evo_PhaseTableAccessorBase
{
	public Weapon_Evo_PhaseTableAccessor()
		: base("weapon_evo_phase", false)
	{
	}
}
