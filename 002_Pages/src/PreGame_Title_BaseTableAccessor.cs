using ParameterTable;
using PMath;

/// <summary>
/// Title screen settings read before any download ("pregame_title_base" from Resources): each row a
/// time window with the title models and title-call sounds to pick from.
/// </summary>
public class PreGame_Title_BaseTableAccessor : MsgPackTableAccessorBase
{
	static readonly uint startAt_g = CRC32.compute("startAt");
	static readonly uint endAt_g = CRC32.compute("endAt");
	static readonly uint modelNames_g = CRC32.compute("modelNames");
	static readonly uint seIds_g = CRC32.compute("seIds");

	public PreGame_Title_BaseTableAccessor()
	{
		reset("pregame_title_base.json", "pregame_title_base", true);
	}

	public string getStartAt(uint keyHash)
	{
		Map row = get(keyHash);
		return row == null ? string.Empty : (string)row[startAt_g];
	}

	public string getEndAt(uint keyHash)
	{
		Map row = get(keyHash);
		return row == null ? string.Empty : (string)row[endAt_g];
	}

	public IArray<string> getModelNames(uint keyHash)
	{
		Map row = get(keyHash);
		return row == null ? null : new MsgPackArray<string>((Array)row[modelNames_g]);
	}

	public IArray<string> getSeIds(uint keyHash)
	{
		Map row = get(keyHash);
		return row == null ? null : new MsgPackArray<string>((Array)row[seIds_g]);
	}
}
