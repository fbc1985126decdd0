/*
 * Rebuilds the player's parties from the server list, grouped by Mode and then by party number,
 * and looks up each slot's character among the owned characters. getParty and getPartyCount give
 * null or zero for anything the last update left out. Slots hold Chara objects from the dictionary
 * passed in, so the characters must be loaded before update runs.
 */
using System.Collections.Generic;

namespace UserData
{
/// <summary>
/// プレイヤーのパーティ設定 (種類ごと、パーティ番号ごと)
/// </summary>
public class PlayerParty
{
    public enum Mode
    {
        Normal,
        Multi,
        Favorite,
        Rental,
    }

    public readonly Dictionary<Mode, Dictionary<int, Party>> parties = new Dictionary<Mode, Dictionary<int, Party>>();

    public Party getParty(Mode mode, int partyIdx)
    {
        Dictionary<int, Party> list;
        Party party;
        if (!parties.TryGetValue(mode, out list) || !list.TryGetValue(partyIdx, out party))
        {
            return null;
        }
        return party;
    }

    public int getPartyCount(Mode mode)
    {
        Dictionary<int, Party> list;
        return parties.TryGetValue(mode, out list) ? list.Count : 0;
    }

    /// <summary>
    /// サーバーのパーティ一覧で置き換える。スロットのキャラは所持キャラから引く ("none" や未所持は空き)。
    /// </summary>
    public void update(IEnumerable<WebApi.Decoder.CommonPartyType> list, IDictionary<uint, Chara> characters)
    {
        parties.Clear();
        foreach (var src in list)
        {
            Mode mode;
            switch (src.PartyType)
            {
                case "normal": mode = Mode.Normal; break;
                case "multi": mode = Mode.Multi; break;
                case "favorite": mode = Mode.Favorite; break;
                case "rental": mode = Mode.Rental; break;
                default:
                    // An unknown party type is logged and skipped, so one bad entry does not stop
                    // the rest.
                    Diagnostics.Error.warn("invalid party type : " + src.PartyType);
                    continue;
            }
            Dictionary<int, Party> byIdx;
            if (!parties.TryGetValue(mode, out byIdx))
            {
                byIdx = new Dictionary<int, Party>();
                parties.Add(mode, byIdx);
            }
            var party = new Party();
            var slots = src.Slots;
            // Slot i of the server list becomes slot i of the Party. A null slot, or a unit not
            // among the characters, keeps the empty unit that the Party constructor created.
            for (int i = 0; i < slots.Count; ++i)
            {
                Chara chara;
                if (slots[i] != null && characters.TryGetValue(StrId.cnv(slots[i].UnitId), out chara))
                {
                    party.setPlayerSetting(i, chara);
                }
            }
            // When two entries share a mode and number, the later one replaces the earlier one.
            byIdx[(int)src.PartyNumber] = party;
        }
    }
}
}
