// Stand-in for the game server's gacha: one machine on offer (gacha3/get_list), paid in the account's free gems, whose one
// prize is the material (gacha3/lot: a single draw or ten, the gems taken and the materials given); its tables' rows.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    static class Gacha
    {
        public const string GroupId = "gacha_001", PrizeTable = "gacha_001_prize";
        // The gems a single draw and ten draws cost (a guess: no price is in the tree).
        const long SingleGem = 300, BulkGem = 3000, BulkCount = 10;

        /// <summary>The result for a gacha's path, or null when the path is not one.</summary>
        public static Dictionary<string, object> Answer(string path, Dictionary<string, object> param, User user, Func<Dictionary<string, object>> property)
        {
            switch (path)
            {
                case "api/v2/gacha3/get_list":
                    return Api.map("headers", new List<object> { Api.map("gacha_group_id", GroupId, "gacha_machine_id", GroupId + "_1", "status", 0L, "message", "",
                        "end_at", DateTimeOffset.UtcNow.AddDays(7).ToUnixTimeSeconds(), "rank", 1L, "type", "normal", "possible_count", 0L,
                        "single", Api.map("lot_count", 1L, "cost", Api.map("gem", Api.map("amount", SingleGem))),
                        "bulk", Api.map("lot_count", BulkCount, "cost", Api.map("gem", Api.map("amount", BulkGem)))) },
                        "exchange_headers", new List<object>(), "gacha_rank", rank(user));
                case "api/v2/gacha3/lot":
                    var bulk = (string)param["lot_case"] == "bulk";
                    var cost = bulk ? BulkGem : SingleGem;
                    var count = bulk ? BulkCount : 1;
                    lock (user.Resource)
                    {
                        if (user.Resource["gem"] < cost) return Api.map("status", 1L);
                        user.Resource["gem"] -= cost;
                        user.GachaGem += cost;
                    }
                    var inventory = Battle.Given(user.Items, Server.MaterialId, count);
                    return Api.map("status", 0L, "detail", Api.map("rewards", Enumerable.Range(0, (int)count).Select(_ => (object)Api.map("catalog_id", Server.MaterialId,
                        "amount", 1L, "level", 1L)).ToList(), "prize_ids", Enumerable.Repeat((object)1L, (int)count).ToList(), "inventory", inventory,
                        "resource", property()["resource"], "gacha_rank", rank(user)));
                default:
                    return null;
            }
        }

        // The user's gacha rank: the first, with the gems spent (the next rank's gems a guess).
        static Dictionary<string, object> rank(User user)
        {
            lock (user.Resource) return Api.map("rank", 1L, "gem", user.GachaGem, "current_rank_gem", 0L, "next_rank_gem", 10000L);
        }
    }

    public static partial class Tables
    {
        // The machine's group (a normal one, its prize table named) and its one prize, the material (prize ids are numbers), picked up:
        // the machine's view shows a pickup's character, the starter.
        static void addGacha()
        {
            rows<MsgPackTable.Gacha_GroupTableAccessorBase>("gacha_group", (Gacha.GroupId, new object[] { "prize", Gacha.PrizeTable, "stageAsset", "stage_" + Gacha.GroupId,
                "banner", "banner_" + Gacha.GroupId + ".unity3d", "vcrPrefab", "gacha_vcr_normal" }));
            rows<MsgPackTable.Gacha3_PrizeTableAccessorBase>(Gacha.PrizeTable, ("1", new object[] { "catalogId", (long)StrId.cnv(Server.MaterialId), "rarity", 2L, "level", 1L,
                "pickup", true, "movieCharaId", (long)StrId.cnv(Server.StarterId) }));
            // The fades into and out of the draw's result (SubPageRoot.beginUnivFade), as the page fades.
            foreach (var id in new[] { "other_gacha_movie", "other_gacha_simple" })
                tables_g["universal_fade"][id] = new Dictionary<string, object>(tables_g["universal_fade"]["Gacha"]) { ["id"] = id };
            // (A character made from its row alone, as the pickup's is, takes its first special skill and its default costume: the starter's.)
            tables_g["chara_base"][Server.StarterId]["spSkillIds"] = ids("sp_001");
            tables_g["chara_base"][Server.StarterId]["defaultCostume"] = (long)StrId.cnv("costume_001_b_001");
        }
    }
}
