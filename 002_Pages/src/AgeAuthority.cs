/// <summary>
/// What a player of a given age may use: the Age_Limit row whose range (both ends included) holds the age.
/// An age no row holds may use nothing.
/// </summary>
public sealed class AgeAuthority
{
	public readonly bool community;

	private AgeAuthority(bool community)
	{
		this.community = community;
	}

	public static AgeAuthority getAuthority(int age)
	{
		var table = Singleton<Age_LimitTableAccessor>.Instance;
		foreach (var key in table.Keys)
		{
			if (table.getFromAge(key) <= age && age <= table.getToAge(key))
			{
				return new AgeAuthority(table.getCommunity(key));
			}
		}
		return new AgeAuthority(false);
	}
}
