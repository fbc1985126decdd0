namespace Common
{
	public static class GearTypeHelper
	{
		/// <summary>
		/// The thousands digit is the part (Long 1, Short 2, Arm 3, Leg 4) and the rest the weapon
		/// type of the table, so a short weapon of type 2 is WC_HMR (2002).
		/// </summary>
		public static GearType fromWeaponType( UnitBattleParam.WeaponAttackParamSet.Part part, byte weaponType )
		{
			return (GearType)( ( (int)part + 1 ) * 1000 + weaponType );
		}
	}
}
