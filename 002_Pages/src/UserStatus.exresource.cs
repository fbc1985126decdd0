/*
 * Writes each exchange resource's received amount into exResourceList, keyed by converted ID.
 */
using System.Collections.Generic;
using UserData;

/// <summary>
/// 交換用リソース（メダルなど）.
/// </summary>
public sealed partial class UserStatus
{
	public Items exResourceList = new Items();

	/// <summary>
	/// 交換用リソースを受け取った数で上書きする（0 になったものは外れる）.
	/// </summary>
	private void updateExResources(IEnumerable<WebApi.Decoder.CommonExchangeResourceType> list)
	{
		foreach (var r in list)
		{
			exResourceList.setAmount(StrId.cnv(r.ItemId), r.Amount);
		}
	}
}
