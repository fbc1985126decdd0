namespace Constants
{
	/// <summary>
	/// Values of the option settings that callers compare by name.
	/// </summary>
	public static class Option
	{
		/// <summary>OptionParameters.IsForce9x16Mode: 2 forces the 9x16 layout everywhere, scenarios included.</summary>
		public enum Force9x16Mode
		{
			Off = 0,
			On = 2,
		}
	}
}
