/*
 * Title-list holder that relies entirely on the shared exchange-list setup.
 */
namespace Common.ItemShop.TitleList
{
  public sealed class ScrollHolder : ScrollHolderBase<ElemInfo>
  {
  }
}
