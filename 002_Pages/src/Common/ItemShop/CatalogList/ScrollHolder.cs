/*
 * Catalog list holder that uses the shared exchange-list setup unchanged.
 */
namespace Common.ItemShop.CatalogList
{
  public sealed class ScrollHolder : ScrollHolderBase<ElemInfo>
  {
  }
}
