/*
 * Catalog ids of gem and gold, converted from their names once, when the class is first used.
 */
namespace Common.ResourceIcon
{
	public static class Static
	{
		public static readonly uint GemCatId = StrId.cnv("gem");
		public static readonly uint GoldCatId = StrId.cnv("gold");
	}
}
