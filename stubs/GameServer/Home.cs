// Stand-in for the game server's home endpoints: the analyze orders (analyze/*). The account holds one order slot, two cubes
// at its start and the tickets that hurry an order; an order takes a held cube into the free slot for the cube's minutes and
// gives its reward at once, a hurry ends the wait for tickets, a sale takes every cube held for its gold. What the account
// cannot do (no cube or free slot, too few tickets, no gems, nothing to sell) is refused (400).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public sealed class Home
    {
        // The cube a new account holds two of, its minutes, reward and price; the ticket that hurries an order and its minutes
        // (the tables served say the same: addTables).
        public const string Cube = "cube_001", Ticket = "ticket_010_01";
        const long CubeMinutes = 60, CubeGold = 100, TicketMinutes = 60;

        public sealed class Refused : Exception { }

        // The account's items and resource (Server.Items, Server.Resource).
        readonly Dictionary<string, long> items_, resource_;
        long readyAt_;

        public Home(Dictionary<string, long> items, Dictionary<string, long> resource)
        {
            items_ = items;
            resource_ = resource;
            items_[Cube] = 2L;
        }

        internal static void addTables()
        {
            Tables.add<MsgPackTable.CatalogTableAccessorBase>("catalog", Cube, "type", 150L, "icon", "icon_" + Cube + ".unity3d",
                "sellPriceIds", new List<object> { (long)StrId.cnv("gold") }, "sellPriceAmounts", new List<object> { CubeGold });
            Tables.add<MsgPackTable.CatalogTableAccessorBase>("catalog", Ticket, "type", 170L, "icon", "icon_" + Ticket + ".unity3d");
            Tables.add<MsgPackTable.Analyze_CubeTableAccessorBase>("analyze_cube", Cube, "analyzeMinute", (double)CubeMinutes, "catalogIds", new List<object> { Ticket });
            Tables.add<MsgPackTable.DefinesTableAccessorBase>("defines", "analyzeMinutePerTicket", "value", TicketMinutes);
            Tables.add<MsgPackTable.DefinesTableAccessorBase>("defines", "analyzeMinutePerPrice", "value", 30L);
            Tables.add<MsgPackTable.DefinesTableAccessorBase>("defines", "analyzeBulkBonus", "value", new List<object> { 1.0 });
        }

        /// <summary>The account's part in user/get_property: its order slot.</summary>
        public void Property(Dictionary<string, object> d)
        {
            lock (items_)
            {
                d["analyze_orders"] = new List<object> { order() };
            }
        }

        /// <summary>
        /// The result for an analyze path, or null when the path is not one (property: the account as get_property sends it).
        /// </summary>
        public Dictionary<string, object> Answer(string path, Dictionary<string, object> param, Func<Dictionary<string, object>> property)
        {
            lock (items_)
            {
                var now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                switch (path)
                {
                    case "api/v2/analyze/get_orders":
                        return Api.map("orders", new List<object> { order() }, "sell_ready_at", 0L);
                    case "api/v2/analyze/request_order":
                        var before = Api.map("items", itemList(), "resource", property()["resource"]);
                        var orders = (List<object>)param["orders"];
                        if (orders.Count != 1 || readyAt_ > now || held(Cube) == 0) throw new Refused();
                        items_[Cube]--;
                        readyAt_ = now + CubeMinutes * 60;
                        items_[Ticket] = held(Ticket) + 1;
                        return Api.map("before", before, "after", Api.map("items", itemList(), "resource", property()["resource"]),
                            "inventory", inventory(), "lot_status", 0L, "orders", new List<object> { order() },
                            "rewards", new List<object> { Api.map("catalog_id", Ticket, "amount", 1L) });
                    case "api/v2/analyze/force_ready":
                        var cost = (readyAt_ - now + 59) / 60;
                        cost = (cost + TicketMinutes - 1) / TicketMinutes;
                        if ((string)param["cost_case"] != "ticket" || readyAt_ <= now || held(Ticket) < cost) throw new Refused();
                        items_[Ticket] -= cost;
                        readyAt_ = 0;
                        return Api.map("inventory", inventory(), "order", order(), "orders", new List<object> { order() }, "resource", property()["resource"]);
                    case "api/v2/analyze/sell_all":
                        if (held(Cube) == 0) throw new Refused();
                        resource_["gold"] += items_[Cube] * CubeGold;
                        items_[Cube] = 0;
                        return Api.map("inventory", inventory(), "resource", property()["resource"], "sell_ready_at", now);
                    default:
                        return null;
                }
            }
        }

        long held(string id)
        {
            long n;
            return items_.TryGetValue(id, out n) ? n : 0;
        }

        // The one slot: waiting (status 1) until its ready time, else free.
        Dictionary<string, object> order()
        {
            return Api.map("order_index", 0L, "status", readyAt_ > 0 ? 1L : 0L, "ready_at", readyAt_, "remain_count", 0L);
        }

        List<object> itemList()
        {
            return items_.Select(kv => (object)Api.map("item_id", kv.Key, "amount", kv.Value)).ToList();
        }

        // The inventory a change hands back: the items, nothing else changed.
        Dictionary<string, object> inventory()
        {
            var d = Api.map("items", itemList());
            foreach (var list in new[] { "accessories", "achievements", "actresses", "costumes", "equipments", "expiration_items", "memocas", "offerboards", "units", "user_festas", "weapons" })
                d[list] = new List<object>();
            return d;
        }
    }
}
