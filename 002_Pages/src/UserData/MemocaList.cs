/*
 * Holds memoca amounts keyed by converted ID. update clears them and refills them from a server
 * list, while the caller sets MaxTotalAmount separately.
 */
using System.Linq;

namespace UserData
{
/// <summary>
/// 所持メモカ一覧: IDごとの所持数と、所持できる総数
/// </summary>
public class MemocaList : ItemsBase
{
    /// <summary>所持数の合計</summary>
    public long TotalAmout { get { return this.Sum(e => e.amount); } }

    /// <summary>所持上限 (容量と拡張の和)</summary>
    public long MaxTotalAmount { get; set; }

    public void update(System.Collections.Generic.IEnumerable<WebApi.Decoder.CommonMemocaType> memocas)
    {
        // Clearing first means a memoca missing from the list ends up with no amount.
        clear();
        foreach (var m in memocas)
        {
            setAmount(StrId.cnv(m.MemocaId), m.Amount);
        }
    }
}
}
