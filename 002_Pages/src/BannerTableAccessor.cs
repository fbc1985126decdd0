/*
 * Binds the base table accessor to the "banner" table.
 */
using UnityEngine;
using MsgPackTable;

public class BannerTableAccessor : BannerTableAccessorBase
{
	public BannerTableAccessor()
		: base("banner", false)
	{
	}
}
