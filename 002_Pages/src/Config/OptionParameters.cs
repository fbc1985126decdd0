namespace Config
{
	/// <summary>
	/// Options kept in PlayerPrefs.
	/// </summary>
	public sealed partial class OptionParameters
	{
		/// <summary>PlayerPrefs key of the option of that name.</summary>
		public static string getKey(string name)
		{
			return "OptionParameters." + name;
		}
	}
}
