/*
 * Byte flag set where SkillActive (0x1) and DisableShining (0x2) combine to 0x3, and 0 has no
 * name.
 */
using System;

namespace UnitCtrl.Skill
{
	[Flags]
	public enum InvincibleFlags : byte
	{
		SkillActive = 0x1,
		DisableShining = 0x2
	}
}
