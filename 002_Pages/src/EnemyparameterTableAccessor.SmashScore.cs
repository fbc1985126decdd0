public partial class EnemyparameterTableAccessor
{
	/// <summary>
	/// The smash score of an enemy row; a derived row without its own (0) takes its base row's, as EnemyParams does.
	/// </summary>
	public int getInheritSmashScore(uint keyHash)
	{
		for (int depth = 0; depth < 16 && keyHash != 0; depth++)
		{
			int score = getSmashScore(keyHash);
			string baseId = getBaseId(keyHash);
			if (score != 0 || string.IsNullOrEmpty(baseId)) return score;
			keyHash = getHashFromKey(baseId);
		}
		return 0;
	}
}
