using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UserData
{
/// <summary>
/// 期限付きアイテム一覧: one entry per item the server numbers, grouped by catalog id (a page each), the
/// earliest expiry first.
/// </summary>
public class ExpItems : IEnumerable<List<ExpItems.Elem>>
{
    public class Elem
    {
        public readonly uint cid;
        public readonly long number;
        public readonly long expireAt;

        public Elem(uint cid, long number, long expireAt)
        {
            this.cid = cid;
            this.number = number;
            this.expireAt = expireAt;
        }
    }

    List<List<Elem>> pages_ = new List<List<Elem>>();

    /// <summary>
    /// 所持数 (期限付きの個数)
    /// </summary>
    public long getAmount(uint cid)
    {
        var page = pages_.FirstOrDefault(p => p[0].cid == cid);
        return page != null ? page.Count : 0;
    }

    /// <summary>
    /// サーバーの一覧で置き換える
    /// </summary>
    public void update(IEnumerable<WebApi.Decoder.CommonExpirationItemType> items)
    {
        pages_ = items.Where(i => i != null)
                      .Select(i => new Elem(StrId.cnv(i.CatalogId), i.Number, i.ExpireAt))
                      .GroupBy(e => e.cid)
                      .Select(g => g.OrderBy(e => e.expireAt).ToList())
                      .ToList();
    }

    public IEnumerator<List<Elem>> GetEnumerator()
    {
        return pages_.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
}
