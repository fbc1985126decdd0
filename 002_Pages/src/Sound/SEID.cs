namespace Sound
{
	/// <summary>
	/// Ids of the common SE for Player.playSE(uint): the CRC32 of the cue name, as the players key their SE tables.
	/// </summary>
	public static class SEID
	{
		public static readonly uint BUTTON_POSITIVE = PMath.CRC32.compute("button_positive");
		public static readonly uint BUTTON_NEGATIVE = PMath.CRC32.compute("button_negative");
	}
}
