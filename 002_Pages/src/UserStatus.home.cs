using System.Collections.Generic;
using System.Linq;
using UserData;
using WebApi.Decoder.Api.User;

/// <summary>
/// ホームで使う状態：分析スロット、称号、ビンゴを出すか.
/// </summary>
public sealed partial class UserStatus
{
	public AnalyzeSlots analyzeSlots = new AnalyzeSlots();

	public List<UserData.Title> titleList = new List<UserData.Title>();

	public bool IsBingoOpen { get; private set; }

	public void setBingoOpen(bool open)
	{
		IsBingoOpen = open;
	}

	/// <summary>
	/// user/get_property の分析スロットと称号を反映する（含まれる項目だけ）.
	/// </summary>
	private void updateHomeData(GetProperty.ResultType result)
	{
		if (result.AnalyzeOrders != null)
		{
			analyzeSlots.refresh(result.AnalyzeOrders);
		}
		// titles2 carries when each title was got; the plain titles list only the ids.
		if (result.Titles2 != null)
		{
			titleList = result.Titles2.Select(t => new UserData.Title(t)).ToList();
		}
		else if (result.Titles != null)
		{
			titleList = StrId.cnv(result.Titles).Select(id => new UserData.Title(id, 0)).ToList();
		}
	}
}
