/*
 * Flag set of score reasons. Bits 0x01 to 0x40 fall inside the AllAddReason mask 0xFF, and bits
 * 0x100 to 0x800 fall inside the AllSubReason mask 0xFF00.
 */
using System;

[Flags]
public enum BattleScoreReason
{
	None = 0,
	LongAttack = 1,
	ShortAttack = 2,
	FastBreak = 4,
	EnemyBullet = 8,
	EnemyChildren = 0x10,
	EnemyBoss = 0x20,
	HitBullet = 0x40,
	AllAddReason = 0xFF,
	FailToKill = 0x100,
	ReceiveDamage = 0x200,
	DeadUnit = 0x400,
	ZeroStamina = 0x800,
	/// <summary>
	/// Example: ReceiveDamage (0x200) &amp; AllSubReason gives 0x200, which is nonzero, while
	/// ReceiveDamage &amp; AllAddReason gives 0.
	/// </summary>
	AllSubReason = 0xFF00,
	All = 0xFFFF
}
