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
