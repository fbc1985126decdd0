// Stand-in for the game server's page endpoints: what the home page and each section page ask for when they open,
// answered as for a fresh account (no badges, unread scenarios; the gacha: Gacha.cs); the account's parties and their edits; the home top names the festival the server holds (Festa.cs).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    static class Pages
    {
        /// <summary>
        /// The result for a page's path, or null when the path is not a page's.
        /// </summary>
        public static Dictionary<string, object> Answer(string path, Dictionary<string, object> param, User user)
        {
            switch (path)
            {
                case "api/v2/party/modify":
                    modify(param, user);
                    return Api.map();
                case "api/v2/home/top":
                    return Api.map("badges", list(), "banners", Home.Banners(), "bingo_info", Home.BingoInfo(user), "event_rewards", list(), "has_rejoinable_lobby", false,
                        "festa", Festa.Info(), "last_login_at", DateTimeOffset.UtcNow.ToUnixTimeSeconds(), "login_count_today", 1L, "support_reward", null,
                        "unread_scenarios", list(), "web_version", 0L);
                default:
                    return null;
            }
        }

        // A party edit (its slots a list or a map by slot of unit ids, "none" for an empty one): the held units named in the
        // normal party take their slots; the favourite or rental party 0 keeps its first unit's id.
        static void modify(Dictionary<string, object> param, User user)
        {
            var slots = param["slots"] as Dictionary<string, object>;
            var ids = (slots != null ? slots.Select(kv => (int.Parse(kv.Key), kv.Value)) : ((List<object>)param["slots"]).Select((v, i) => (i, v)))
                .ToDictionary(p => p.Item1, p => (string)((Dictionary<string, object>)p.Item2)["unit_id"]);
            var type = (string)param["party_type"];
            lock (user.Party)
            {
                if (type != "normal")
                {
                    user.PartyFirst[type] = ids[0];
                    return;
                }
                foreach (var m in user.Party)
                {
                    var slot = ids.Where(id => id.Value == (string)((Dictionary<string, object>)m["unit"])["unit_id"]).Select(id => (long?)id.Key).FirstOrDefault();
                    m["slot"] = slot ?? -1L;
                }
            }
        }

        /// <summary>
        /// The account's parties as user/get_property sends them (party type → its parties): normal party 0 is the held party
        /// (each slot's unit), the favourite and rental party 0 the unit last put there, else the party's first unit.
        /// </summary>
        public static Dictionary<string, object> Parties(List<Dictionary<string, object>> party, Dictionary<string, string> firsts)
        {
            var slots = new List<object>();
            foreach (var m in party.Where(m => (long)m["slot"] >= 0))
            {
                while (slots.Count <= (long)m["slot"]) slots.Add(Api.map("unit_id", "none"));
                slots[(int)(long)m["slot"]] = Api.map("unit_id", ((Dictionary<string, object>)m["unit"])["unit_id"]);
            }
            Func<string, List<object>> first = type => firsts.ContainsKey(type) ? new List<object> { Api.map("unit_id", firsts[type]) } : new List<object>(slots.Take(1));
            Func<string, List<object>, object> one = (type, s) => new List<object> { Api.map("party_type", type, "party_number", 0L, "slots", s) };
            return Api.map("normal", one("normal", slots), "favorite", one("favorite", first("favorite")), "rental", one("rental", first("rental")));
        }

        static List<object> list()
        {
            return new List<object>();
        }
    }
}
