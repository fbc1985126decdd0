/*
 * Keeps a party of three slots (0..2), each holding a Unit, so that in range a lookup never
 * returns null. A null unit, or a slot that has not been set, is a Unit with no Chara.
 */
using System.Collections.Generic;

namespace UserData
{
/// <summary>
/// パーティ (スロット番号ごとのユニット。空きスロットはキャラ無しのユニット)
/// </summary>
public class Party
{
    private const int SLOT_NUM = 3;

    public readonly Dictionary<int, Unit> Units = new Dictionary<int, Unit>();

    public Party()
    {
        for (int i = 0; i < SLOT_NUM; ++i)
        {
            // Filling every slot up front lets getPlayerSetting return a unit for each index in
            // range.
            Units.Add(i, new Unit((Chara)null));
        }
    }

    /// <summary>
    /// スロットのユニット (範囲外はnull)
    /// </summary>
    public Unit getPlayerSetting(int slotIdx)
    {
        Unit unit;
        return Units.TryGetValue(slotIdx, out unit) ? unit : null;
    }

    public void setPlayerSetting(int slotIdx, Unit unit)
    {
        // An index outside 0..2 adds a new entry to Units instead of failing.
        Units[slotIdx] = unit ?? new Unit((Chara)null);
    }

    public void setPlayerSetting(int slotIdx, Chara chara)
    {
        Units[slotIdx] = new Unit(chara);
    }
}
}
