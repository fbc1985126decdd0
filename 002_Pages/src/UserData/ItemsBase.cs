/*
 * Keeps item counts in a dictionary keyed by id. setAmount stores only positive counts, so
 * enumerating yields only items actually held, and getAmount reports 0 for anything absent.
 * Items.update rebuilds the whole set from the server list.
 */
using System.Collections;
using System.Collections.Generic;

namespace UserData
{
/// <summary>
/// 所持数をIDごとに持つアイテム一覧の基礎部分
/// </summary>
public abstract class ItemsBase : IEnumerable<ItemsBase.Elem>
{
    public class Elem
    {
        public readonly uint id;
        public long amount;

        public Elem(uint id, long amount)
        {
            this.id = id;
            this.amount = amount;
        }
    }

    /// <summary>
    /// 所持数 (持っていないIDは0)
    /// </summary>
    public long getAmount(uint id)
    {
        Elem elem;
        return elems_.TryGetValue(id, out elem) ? elem.amount : 0;
    }

    /// <summary>
    /// 所持数を上書きする。0以下になったIDは一覧から外す。
    /// </summary>
    public void setAmount(uint id, long amount)
    {
        // Zero or negative removes the entry: after setAmount(5, 0), getAmount(5) returns 0 and id
        // 5 is not enumerated.
        if (amount <= 0)
        {
            elems_.Remove(id);
            return;
        }
        Elem elem;
        if (elems_.TryGetValue(id, out elem))
        {
            // Updating an existing Elem changes only its field and does not alter the dictionary.
            elem.amount = amount;
        }
        else
        {
            elems_.Add(id, new Elem(id, amount));
        }
    }

    public IEnumerator<Elem> GetEnumerator()
    {
        // Enumerates the dictionary's values, which are not sorted by id.
        return elems_.Values.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    protected void clear()
    {
        elems_.Clear();
    }

    private readonly Dictionary<uint, Elem> elems_ = new Dictionary<uint, Elem>();
}

/// <summary>
/// 所持アイテム一覧
/// </summary>
public class Items : ItemsBase
{
    /// <summary>
    /// サーバーの所持アイテム一覧で置き換える
    /// </summary>
    public void update(IEnumerable<WebApi.Decoder.CommonItemType> items)
    {
        // Clearing first drops items that are missing from the server list; if an id appears
        // twice, the last amount wins.
        clear();
        foreach (var item in items)
        {
            // Entries with an amount of 0 or less are not stored.
            setAmount(StrId.cnv(item.ItemId), item.Amount);
        }
    }
}
}
