/*
 * Gear kinds grouped in blocks of a thousand: WS from 1001, WC from 2001, EA from 3001 and EL from
 * 4001. No member has the value 0.
 */
namespace Common
{
	public enum GearType
	{
		WS_RIF = 1001,
		WS_BAZ,
		WS_TWN,
		WS_SNP,
		WC_SWR = 2001,
		WC_HMR,
		WC_SPR,
		WC_DGR,
		WC_CQC,
		EA_ARM1 = 3001,
		EA_ARM2,
		EA_ARM3,
		EL_LEG1 = 4001,
		EL_LEG2,
		EL_LEG3
	}
}
