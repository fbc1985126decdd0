using System.Collections.Generic;
using WebApi.Decoder;

/// <summary>
/// 祭の素材（街づくりの施設に入れるもの）の所持数.
/// </summary>
public sealed partial class UserStatus
{
	public UserData.Items festaResources = new UserData.Items();

	/// <summary>サーバーが送ってきた素材の所持数を書き込む（get_property の一覧、API の inventory の差分）.</summary>
	public void updateFestaResources(IEnumerable<CommonFestaResouceType> list)
	{
		foreach (var r in list)
		{
			festaResources.setAmount(StrId.cnv(r.FestaResourceId), r.Amount);
		}
	}
}

/// <summary>
/// 開催中の祭（home/top の festa）. The festival's bonus characters are shown only while it runs.
/// </summary>
public sealed partial class UserStatus
{
	public readonly FestaState festa = new FestaState();

	public sealed class FestaState
	{
		/// <summary>The festival the home top last reported; null when none is held.</summary>
		public CommonFestaType data;

		public void update(CommonFestaType fesData)
		{
			data = fesData;
		}

		/// <summary>True from the festival's start until its end on the server clock.</summary>
		public bool needShowAdvCharaNow
		{
			get { return data != null && data.StartAt <= Timer.ServerClock.CurrentUTS && !Common.TimeG.ExpireChecker.isExpire(data.EndAt); }
		}
	}
}
