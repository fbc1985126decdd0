/*
 * Ground grid kinds. Hidden is 0, the Locked members take 1 to 19, the plain members take Blank 20
 * to Timed 39, the Reached members take 40 to 46, and Search is 47.
 */
namespace Pages.Frame.QuestTop.SubPages.FrontierMap.Ground
{
	public enum GlidType
	{
		Hidden,
		LockedBlank,
		LockedGoal,
		LockedEnemy,
		LockedRare,
		LockedPowUpEne,
		LockedPowDwnEne,
		LockedPowUpAct,
		LockedPowDwnAct,
		LockedPowUpRwd,
		LockedPowDwnRwd,
		LockedHeal,
		LockedBoss,
		LockedInfo,
		LockedScena,
		LockedMinigame,
		LockedItem,
		LockedEndless,
		LockedGuard,
		LockedTimed,
		Blank,
		/// <summary>
		/// Start (21) has no Locked form. The gap from a Locked member to its plain match is
		/// therefore 19 for Blank (1 to 20) but 20 from Goal onward (2 to 22).
		/// </summary>
		Start,
		Goal,
		Enemy,
		Rare,
		PowUpEne,
		PowDwnEne,
		PowUpAct,
		PowDwnAct,
		PowUpRwd,
		PowDwnRwd,
		Heal,
		Boss,
		Info,
		Scena,
		MiniGame,
		Item,
		Endless,
		Guard,
		Timed,
		ReachedBtl,
		ReachedNml,
		ReachedScena,
		ReachedMinigame,
		ReachedEndless,
		ReachedHitokoeBtl,
		ReachedHitokoeNml,
		Search
	}
}
